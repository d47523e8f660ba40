/*
 * Drives the flamethrower scene through the Scene helpers and checks four things: FlameEmitter
 * bursts cloned under FlameCore while mounted, the light, local flames, sparks and sound that
 * follow Fire1, barrel shading that ends in an explosion, and smoke rising from two explosion
 * prefabs. The text that Play returns is searched for the notes Instantiate writes, such as "made
 * ... at ...".
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

public class FlameTests
{
	/// <summary>
	/// Moves the player to (-8, 1, -2) and presses Action between two empty Plays. After this,
	/// Fire1 clones FlameEmitter, which the first test shows it doesn't do before.
	/// </summary>
	static void OnTheTurret()
	{
		Ready();
		Get("Player").transform.position = new Vector3(-8, 1, -2);
		Play("");
		Play("Action");
		Play("");
	}

	[Fact]
	public void EachPressWhileMountedSendsABurstThatEndsWithItsParticles()
	{
		Ready();
		Assert.DoesNotContain("FlameEmitter(Clone)", Play("Fire1"));
		OnTheTurret();
		Assert.Contains("made FlameEmitter(Clone)", Play("Fire1"));
		var burst = GameObject.Find("FlameEmitter(Clone)");
		Assert.True(burst.transform.parent == Get("FlameCore").transform);
		Play("20 Fire1");
		var flames = burst.particleEmitter.particles;
		Assert.True(flames.Length > 10);
		Assert.True(flames.Max(p => p.position.z) > Get("FlameCore").transform.position.z + 1);
		Play("");
		Assert.False(burst.particleEmitter.emit);
		// The burst outlives a further Play of 20 but is destroyed within the next 100.
		Assert.DoesNotContain("destroyed FlameEmitter(Clone)", Play("20"));
		Assert.Contains("destroyed FlameEmitter(Clone)", Play("100"));
		var own = Get<ParticleEmitter>("FlameThrowerFlames/FlameEmitter");
		Assert.False(own.emit);
		Assert.Empty(own.particles);
	}

	[Fact]
	public void LightLocalFlamesSparksAndSoundFollowFire1()
	{
		Ready();
		Play("10 Fire1");
		Assert.True(Get<Light>("FlameLight").intensity >= 1);
		Assert.True(Get<ParticleEmitter>("FlameLocal").emit && !Get<ParticleEmitter>("FlameLocal").useWorldSpace);
		Assert.True(Get<ParticleEmitter>("FlameSparks").emit);
		Assert.Equal(1f, Get<AudioSource>("FlameSound").volume);
		var flicker = Get<Light>("FlameLight").intensity;
		Play("Fire1");
		Assert.NotEqual(flicker, Get<Light>("FlameLight").intensity);
		Play("10");
		Assert.Equal(0f, Get<Light>("FlameLight").intensity);
		Assert.True(!Get<ParticleEmitter>("FlameLocal").emit && Get<ParticleEmitter>("FlameLocal").useWorldSpace);
		Assert.False(Get<ParticleEmitter>("FlameSparks").emit);
		Assert.Equal(0.8f, Get<AudioSource>("FlameSound").volume, 2);
		Assert.True(Get<AudioSource>("FlameSound").isPlaying);
	}

	[Fact]
	public void FlamesDarkenTheBarrelUntilItExplodes()
	{
		OnTheTurret();
		var barrel = Get<Renderer>("Barrel");
		Play("Fire1");
		Play("60 Fire1");
		var shade = barrel.material.color.r;
		Assert.InRange(shade, 0.5f, 0.95f);
		// Red must equal blue, so the shading darkens those channels alike.
		Assert.Equal(shade, barrel.material.color.b);
		var heard = Play("100 Fire1");
		Assert.Contains("made BarrelExplosion(Clone) at (-8.00, 1.00, 3.50)", heard);
		Assert.Contains("destroyed Barrel", heard);
	}

	[Fact]
	public void ExplosionSmokeRises()
	{
		Ready();
		var blasts = new[] { Get<ExplodingObjectScript>("Barrel").explosionPrefab, Get<RayExplosiveLuncher>("Launcher").explosive[0].GetComponent<RayExplosive>().Explosion };
		foreach (var prefab in blasts)
		{
			// Instantiate of a GameObject returns the copied GameObject rather than a component,
			// so the cast holds.
			var blast = (GameObject)Object.Instantiate(prefab, new Vector3(0, 5, -10), Quaternion.identity);
			Play("40");
			Assert.True(blast.particleEmitter.particles.Max(p => p.position.y) > 5.1f);
			Assert.True(blast.particleEmitter.particles.All(p => p.energy <= 1.5f || p.position.y == 5));
		}
	}
}
