/*
 * Tests for the jeep and its mounted gun. They cover getting in and out with Action, firing, kick
 * and ammo, pushing a hit crate, coasting when empty, and the wheels' placement, steering, spin
 * and slip. IntoTheJeep moves the player beside the jeep and presses Action, and the tests then
 * check which camera, tag and player object are active.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class VehicleTests
{
	/// <summary>
	/// Places the player at (5.2, 1, 0), where Action enters the jeep, and plays one empty step
	/// before pressing it.
	/// </summary>
	static void IntoTheJeep()
	{
		Get("Player").transform.position = new Vector3(5.2f, 1, 0);
		Play("");
		Play("Action");
	}

	[Fact]
	public void MountedGunFiresOnlyWhileMountedAndKicksBack()
	{
		Ready();
		// On foot, Fire1 does not fire the mounted gun and its 100-round ammo line is not shown.
		Assert.DoesNotContain("MountedShot", Play("Fire1"));
		Assert.False(Shown("Ammo: 100"));
		IntoTheJeep();
		var heard = Play("Fire1");
		Assert.Contains("sound MountedShot (Jeep)", heard);
		Assert.Contains("made BulletHole(Clone)", heard);
		Assert.Contains("made Smoke(Clone)", heard);
		Assert.DoesNotContain("error", heard);
		Assert.True(Shown("Ammo: 100"));
		Assert.True(Get<Renderer>("GunMuzzle").enabled);
		// A shot kicks the gun from z 0.5 to 0.49; within 10 steps it is back and the muzzle flash
		// is off.
		Assert.Equal(0.49f, Get("MountedGun").transform.localPosition.z, 3);
		Play("10");
		Assert.Equal(0.5f, Get("MountedGun").transform.localPosition.z, 3);
		Assert.False(Get<Renderer>("GunMuzzle").enabled);
		Play("25 Fire1");
		// Holding fire for 25 steps gives 4 to 6 shots.
		Assert.InRange(Heard("sound MountedShot"), 4, 6);
		// With endless ammo off and no rounds it cannot fire; giving it 10 rounds lets the next
		// Fire1 shoot.
		var gun = Get<RayMountedWeapon>("Jeep");
		(gun.neverEmpty, gun.ammo) = (false, 0);
		Play("10 Fire1");
		gun.ammo = 10;
		Assert.Contains("sound MountedShot", Play("Fire1"));
	}

	[Fact]
	public void MountedGunPushesWhatItHits()
	{
		Ready();
		var crate = Get("Crate").transform;
		// The crate is set ahead of the jeep, and one step after the shot it moves along z faster
		// than 5.
		crate.position = new Vector3(8, 1, 10);
		IntoTheJeep();
		Play("Fire1");
		Play("");
		Assert.True(crate.rigidbody.velocity.z > 5);
	}

	[Fact]
	public void ActionInTheTriggerGetsInAndAgainGetsOut()
	{
		Ready();
		var player = Get("Player");
		var jeep = Get("Jeep");
		// At x 3 Action leaves the player on foot; at 5.2 it gets in.
		player.transform.position = new Vector3(3, 1, 0);
		Play("");
		Play("Action");
		Assert.True(player.active);
		IntoTheJeep();
		// Inside, the player object is inactive, the jeep takes the Player tag, and the jeep
		// camera and listener replace the main camera.
		Assert.False(player.active);
		Assert.Equal("Player", jeep.tag);
		Assert.True(Get<Camera>("JeepCamera").enabled && Get<AudioListener>("JeepCamera").enabled);
		Assert.False(Camera.main);
		Play("Mouse_X=1");
		Assert.Contains("made BulletHole(Clone) at (10.", Play("Fire1"));
		Play("");
		// Leaving puts the player at (10, 1, 0), restores the Vehicle tag and the main camera, and
		// hides the gun's ammo line.
		Play("Action");
		Play("Mouse_X=1");
		Assert.Equal(8f, Get<MouseLook>("JeepCamera").rotationX);
		Assert.Equal(8f, Get<MouseLook>("Player").rotationX);
		Assert.True(player.active);
		Assert.Equal("Vehicle", jeep.tag);
		Near(new Vector3(10, 1, 0), player.transform.position);
		Assert.True(Camera.main == Get<Camera>("Main Camera"));
		Assert.False(Get<Camera>("JeepCamera").enabled || Get<AudioListener>("JeepCamera").enabled);
		Play("Fire1");
		Assert.False(Shown("Ammo: 100"));
	}

	[Fact]
	public void EmptyJeepCoastsToAStop()
	{
		Ready();
		var jeep = Get<Rigidbody>("Jeep");
		// Sideways speed is cleared in one step, while forward speed decays to 0 over 50 steps as
		// the jeep rolls past z 0.5.
		jeep.velocity = new Vector3(3, 0, 10);
		Play("");
		Assert.Equal(0f, jeep.velocity.x);
		Assert.True(jeep.velocity.z > 1);
		Play("50");
		Assert.Equal(0f, jeep.velocity.z, 2);
		Assert.True(jeep.transform.position.z > 0.5f);
	}

	[Fact]
	public void WheelsSitOnTheGroundOrHangAndSteerSpinAndSlip()
	{
		Ready();
		var wheel = Get("Wheel").transform;
		// The wheel starts at (7, 0.4, 1.5), and a 30 degree steer angle shows as 30 degrees of
		// local yaw.
		Near(new Vector3(7, 0.4f, 1.5f), wheel.position);
		Get<WheelCollider>("WheelCollider").steerAngle = 30;
		Play("");
		Assert.Equal(30f, wheel.localEulerAngles.y, 1);
		IntoTheJeep();
		// Sideways speed with the player aboard makes a slip mark, and forward speed changes the
		// wheel's spin angle between steps.
		Get<Rigidbody>("Jeep").velocity = new Vector3(5, 0, 0);
		Assert.Contains("made Slip(Clone)", Play(""));
		Get<Rigidbody>("Jeep").velocity = new Vector3(0, 0, 5);
		Play("");
		var spin = wheel.localEulerAngles.x;
		Play("");
		Assert.NotEqual(spin, wheel.localEulerAngles.x);
		// Raised to y 5, the jeep leaves the wheel hanging at y 5.2.
		Get("Jeep").transform.position = new Vector3(8, 5, 0);
		Play("");
		Assert.Equal(5.2f, wheel.position.y, 1);
	}
}
