/*
 * Tests for the player's weapons. Each test starts from Scene.Ready and drives the scene with Play
 * input lines. It then checks the returned event text, the screen entries through Shown and the
 * event counts through Heard. Together they cover rifle hits and impact effects, fire modes, ammo
 * and reload, recoil, the shotgun's pellets and the gravity gun's catch, hold and throw.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class GunTests
{
	[Fact]
	public void RifleShotHitsAndPushesTheCrateWithASparkAndFlash()
	{
		Ready();
		// Taken before firing so the push can be read from the crate's position after the shot.
		var crate = Get("Crate").transform;
		var heard = Play("Fire1");
		// One shot takes the rifle from a full 20 rounds to 19, while the number after the tilde
		// stays at 2.
		Assert.True(Shown("Ammo: 19~2"));
		Assert.Contains("sound Shot (Rifle)", heard);
		Assert.Contains("made Spark(Clone) at (0.30, 1.50, 7.00)", heard);
		// A hit on the crate leaves a spark but no bullet hole; the wall test below gets the hole.
		Assert.DoesNotContain("BulletHole", heard);
		Assert.True(Get<Renderer>("Muzzle").enabled);
		// Twenty steps later the muzzle flash is off, and the crate has been knocked from about z
		// 7 to between 8.3 and 8.5.
		Play("20");
		Assert.False(Get<Renderer>("Muzzle").enabled);
		Assert.InRange(crate.position.z, 8.3f, 8.5f);
		// Aims down at the floor; ten shots there must leave the player at its start point (0, 1,
		// 0).
		Play("Mouse_Y=-6");
		for (int i = 0; i < 10; i++)
			Play("10 Fire1");
		Near(new Vector3(0, 1, 0), Get("Player").transform.position);
	}

	[Fact]
	public void ShotAtALevelWallLeavesAHoleAndSmokeAndLiftsTheCamera()
	{
		Ready();
		Play("Mouse_Y=1");
		var look = Get<MouseLook>("Main Camera");
		// Read before firing so the shot's lift of the camera shows as a larger rotationY.
		var before = look.rotationY;
		var heard = Play("Fire1");
		Assert.Contains("made BulletHole(Clone)", heard);
		Assert.Contains("made Smoke(Clone)", heard);
		// The hole is parented to the wall it hit.
		Assert.True(GameObject.Find("BulletHole(Clone)").transform.parent == Get("Wall").transform);
		Assert.True(look.rotationY > before);
	}

	[Fact]
	public void ShotAtTheEnemyMakesNoSparkButPushesIt()
	{
		Ready();
		// With the horizontal sensitivity of 8 seen in PlayerTests, 22.5 turns the player 180
		// degrees to face the enemy.
		Play("Mouse_X=22.5 Mouse_Y=0.1");
		var heard = Play("Fire1");
		Assert.Contains("sound Shot (Rifle)", heard);
		Assert.DoesNotContain("made Spark", heard);
		// The enemy is pushed along negative z, the way the turned player now faces.
		Assert.True(Get<Rigidbody>("Enemy").velocity.z < -1);
	}

	[Fact]
	public void XStepsTheModesAndAutoAndBurstFireAtTheirRate()
	{
		Ready();
		Play("x");
		Play("");
		Assert.True(Shown("Mode:  Auto"));
		// Holding fire for 25 steps in Auto gives 3 shots.
		Play("25 Fire1");
		Assert.Equal(3, Heard("sound Shot (Rifle)"));
		Play("20");
		Play("x");
		Play("");
		Assert.True(Shown("Mode:  Burst"));
		Play("Fire1");
		Play("40");
		Assert.Equal(2, Heard("sound Shot (Rifle)"));
		// 14 left means six of the 20 rounds were spent across the Auto and Burst firing.
		Assert.True(Shown("Ammo: 14~2"));
	}

	[Fact]
	public void EmptyClipPlaysTheEmptySoundAndReloadsAfterTheRate()
	{
		Ready();
		// Turns off endless ammo so the clip can run dry.
		Get<RayGunShoot>("Rifle").NeverEmpty = false;
		Play("x");
		Play("215 Fire1");
		Assert.True(Shown("Ammo: 0~2"));
		var heard = Play("10 Fire1");
		Assert.Contains("sound Empty (Rifle)", heard);
		Assert.Contains("sound Reload (Rifle)", heard);
		// The reload is still running after 180 steps and done by 200: the clip is back to 20 and
		// the spare count drops from 2 to 1.
		Play("180");
		Assert.True(Shown("Ammo: 0~2"));
		Play("20");
		Assert.True(Shown("Ammo: 20~1"));
		// With autoReload on, the last clip loads during the 200 idle steps, so two more emptied
		// clips end at 0~0 with no empty sound.
		Get<RayGunShoot>("Rifle").autoReload = true;
		Play("215 Fire1");
		Play("200");
		Play("215 Fire1");
		Assert.True(Shown("Ammo: 0~0"));
		Play("10");
		Assert.Equal(0, Heard("sound Empty (Rifle)"));
	}

	[Fact]
	public void KickBackMovesTheGunBackAndReturnsIt()
	{
		Ready();
		var rifle = Get("Rifle").transform;
		// The poser is disabled so only recoil moves the rifle, and a 30 degree upward kick makes
		// the tilt easy to measure.
		Get<RayGunPoser>("Rifle").enabled = false;
		Get<RayGunShoot>("Rifle").recoilRot = Quaternion.Euler(-30, 0, 0);
		var pos = rifle.localPosition;
		Play("Fire1");
		Assert.True(rifle.localPosition.z < pos.z);
		var kick = Vector3.Angle(Vector3.forward, rifle.localRotation * Vector3.forward);
		Play("10");
		// The tilt shrinks within 10 steps, and after four more shots spaced 20 steps apart the
		// rifle is back at its start position, so kicks do not build up.
		Assert.True(Vector3.Angle(Vector3.forward, rifle.localRotation * Vector3.forward) < kick);
		for (int i = 0; i < 4; i++)
		{
			Play("20");
			Play("Fire1");
		}
		Play("20");
		Near(pos, rifle.localPosition);
	}

	[Fact]
	public void ReloadButtonReloads()
	{
		Ready();
		Play("Fire1");
		Play("Reload");
		// Reloading mid-clip shows 0~2 while loading and 20~2 when done; unlike the empty-clip
		// case, the spare count stays at 2.
		Assert.Contains("sound Reload (Rifle)", Play(""));
		Assert.True(Shown("Ammo: 0~2"));
		Play("200");
		Assert.True(Shown("Ammo: 20~2"));
	}

	[Fact]
	public void BuckShotFiresItsPelletsAndTheShot()
	{
		Ready();
		Play("Alpha2");
		Play("70");
		Play("Mouse_Y=2");
		var heard = Play("Fire1");
		// Splitting on the text and subtracting one counts the holes: six from one pull, yet only
		// one round leaves the clip.
		Assert.Equal(6, heard.Split("made BulletHole(Clone)").Length - 1);
		Assert.True(Shown("Ammo: 19~2"));
	}

	[Fact]
	public void GravityGunCatchesHoldsChargesAndThrows()
	{
		Ready();
		Play("Alpha5");
		Play("70");
		var crate = Get("Crate").transform;
		Play("Fire1");
		Assert.True(Shown("State: Catch"));
		Play("10 Fire1");
		Play("10");
		Assert.True(Shown("State: Occupied"));
		// Once held, the crate sits 4 units ahead of the gun along z.
		Near(Get("GravityGun").transform.position + new Vector3(0, 0, 4), crate.position);
		// Fire1 while holding starts a charge, and two steps later the crate flies off at a z
		// speed of 80 to 85.
		Play("20 Fire1");
		Assert.True(Shown("State: Charge"));
		Play("");
		Play("");
		Assert.True(Shown("State: Free"));
		Assert.InRange(crate.rigidbody.velocity.z, 80, 85);
	}

	[Fact]
	public void GravityGunLeavesWhatIsTooHeavyOrTooFar()
	{
		Ready();
		Play("Alpha5");
		Play("70");
		// A crate of mass 600 is left alone, and so is a light one moved out to z 40.
		Get<Rigidbody>("Crate").mass = 600;
		Play("Fire1");
		Assert.True(Shown("State: Free"));
		Get<Rigidbody>("Crate").mass = 1;
		Get("Crate").transform.position = new Vector3(0, 1, 40);
		Play("");
		Play("Fire1");
		Assert.True(Shown("State: Free"));
	}
}
