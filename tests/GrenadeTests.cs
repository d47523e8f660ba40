/*
 * Exercises the grenade launcher taken with Alpha4. Holding Fire1 grows the power box and sets the
 * throw speed, and x steps the explosive type, wrapping back to Frag. Each type is checked after a
 * throw: the frag's timer, smoke clouds, mines, impact, a chain explosion, sticking, and the Force
 * and Gravity switches. Throw presses Fire1 and then releases it.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class GrenadeTests
{
	// Takes the grenade launcher and steps to the explosive type given.
	static void Launcher(int type)
	{
		Ready();
		Play("Alpha4");
		Play("70");
		// Each x is followed by an empty Play. Four steps show ImpactGrenade, and a fifth wraps to
		// Frag.
		for (int i = 0; i < type; i++)
		{
			Play("x");
			Play("");
		}
	}

	static string Throw() => Play("Fire1") + Play("");

	[Fact]
	public void HoldingFireFillsThePowerAndReleaseThrowsAtThatSpeed()
	{
		Launcher(0);
		Assert.True(Shown("Box \"\" (650, 540, 10, 20)"));
		Play("20 Fire1");
		Assert.True(Shown("Box \"\" (650, 540, 30, 20)"));
		Assert.Contains("made Frag(Clone)", Play(""));
		Assert.Equal(15f, GameObject.Find("Frag(Clone)").rigidbody.velocity.z, 1);
		// The count still reads 3 right after the throw and drops to 2 only after a Play of 30.
		Assert.True(Shown("Count:   3"));
		Play("30");
		Assert.True(Shown("Count:   2"));
		Assert.True(Shown("Box \"\" (650, 540, 10, 20)"));
		Throw();
		Play("5");
		Play("x");
		Play("30");
		Assert.Equal(new[] { 1, 3 }, Get<RayExplosiveLuncher>("Launcher").counts[..2]);
	}

	[Fact]
	public void XStepsTheTypesAndNothingIsThrownAtZero()
	{
		Launcher(4);
		Assert.True(Shown("Box \"5\""));
		Assert.True(Shown("Box \"ImpactGrenade\""));
		Play("x");
		Play("");
		Assert.True(Shown("Box \"Frag\""));
		Get<RayExplosiveLuncher>("Launcher").counts[0] = 0;
		Assert.DoesNotContain("made Frag", Throw());
		Play("30");
		Assert.True(Shown("Count:   0"));
	}

	[Fact]
	public void FragExplodesAfterItsTimerAndTheExplosionIsRemovedAfterItsOwn()
	{
		Launcher(0);
		Throw();
		// The frag hasn't gone off after a Play of 145 but has within 5 more, at its last
		// position; its explosion then lasts the same span.
		Assert.DoesNotContain("Explosion", Play("145"));
		var frag = GameObject.Find("Frag(Clone)").transform.position;
		var heard = Play("5");
		Assert.Contains("made Explosion(Clone) at " + frag, heard);
		Assert.Contains("destroyed Frag(Clone)", heard);
		Assert.DoesNotContain("destroyed Explosion", Play("145"));
		Assert.Contains("destroyed Explosion(Clone)", Play("5"));
	}

	[Fact]
	public void SmokeGrenadeMakesTenClouds()
	{
		Launcher(1);
		Throw();
		Play("150");
		Assert.Equal(10, Heard("made SmokeCloud(Clone)"));
		Assert.Equal(0, Heard("made Explosion"));
	}

	[Fact]
	public void ImpactExplodesOnLandingButNotOnThePlayerUntilItsTimeCap()
	{
		Launcher(4);
		Throw();
		Assert.Contains("made Explosion(Clone)", Play("40"));
		var impact = Get<RayExplosiveLuncher>("Launcher").explosive[4];
		// A second impact grenade placed at (0, 2.2, 0) gives no explosion for a Play of 450, then
		// one within 60 more.
		Object.Instantiate(impact, new Vector3(0, 2.2f, 0), Quaternion.identity);
		Assert.DoesNotContain("made Explosion", Play("450"));
		Assert.Contains("made Explosion(Clone)", Play("60"));
	}

	[Fact]
	public void ProximityMineGoesOffWhenAnEnemyComesIntoItsTrigger()
	{
		Launcher(2);
		Throw();
		Assert.DoesNotContain("Explosion", Play("300"));
		var mine = GameObject.Find("ProxMine(Clone)").transform.position;
		Get("Enemy").transform.position = mine + new Vector3(1.5f, 0.5f, 0);
		Assert.Contains("made Explosion(Clone) at " + mine, Play("2"));
	}

	[Fact]
	public void RemoteMineGoesOffOnFire3()
	{
		Launcher(3);
		Throw();
		Assert.DoesNotContain("made Explosion", Play("300"));
		Assert.Contains("made Explosion(Clone)", Play("Fire3"));
		Assert.False(GameObject.Find("RemoteMine(Clone)"));
	}

	[Fact]
	public void AnExplosionSetsOffTheExplosiveBesideIt()
	{
		Launcher(3);
		Throw();
		// From type 3, two x steps pass ImpactGrenade and wrap to Frag, so the second throw is a
		// frag beside the remote mine. Two explosions and no RayExplosive left mean the blast set
		// the mine off.
		Play("30 x");
		Play("");
		Play("x");
		Play("");
		Throw();
		Play("160");
		Assert.Equal(2, Heard("made Explosion(Clone)"));
		Assert.Empty(Object.FindObjectsOfType(typeof(RayExplosive)));
	}

	[Fact]
	public void StickyGrenadeSticksToWhatItTouches()
	{
		Launcher(3);
		// This changes the prefab held by the launcher, and Instantiate copies its fields, so the
		// next thrown mine is sticky.
		Get<RayExplosiveLuncher>("Launcher").explosive[3].GetComponent<RayExplosive>().sticky = true;
		Play("20 Fire1");
		Play("");
		Play("50");
		var mine = GameObject.Find("RemoteMine(Clone)");
		Near(Get("Crate").transform.position, mine.transform.position);
		Assert.False(mine.rigidbody.useGravity);
	}

	[Fact]
	public void ForcePushesItForwardAndGravityOffFloats()
	{
		Launcher(3);
		var mine = Get<RayExplosiveLuncher>("Launcher").explosive[3].GetComponent<RayExplosive>();
		mine.Gravity = false;
		mine.Force = true;
		Throw();
		var thrown = GameObject.Find("RemoteMine(Clone)").transform;
		var height = thrown.position.y;
		Play("10");
		Assert.Equal(height, thrown.position.y, 1);
		Assert.True(thrown.rigidbody.velocity.z > 10);
	}
}
