using UnityEngine;
using Xunit;
using static Scene;

public class VehicleTests
{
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
		Assert.Equal(0.49f, Get("MountedGun").transform.localPosition.z, 3);
		Play("10");
		Assert.Equal(0.5f, Get("MountedGun").transform.localPosition.z, 3);
		Assert.False(Get<Renderer>("GunMuzzle").enabled);
		Play("25 Fire1");
		Assert.InRange(Heard("sound MountedShot"), 4, 6);
	}

	[Fact]
	public void MountedGunPushesWhatItHits()
	{
		Ready();
		var crate = Get("Crate").transform;
		crate.position = new Vector3(8, 1, 10);
		IntoTheJeep();
		Play("Fire1");
		Play("");
		Assert.True(crate.rigidbody.velocity.z > 5);
	}
}
