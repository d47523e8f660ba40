/*
 * Tests for player movement, falls, footsteps, the crosshair, the enemy and the helicopter gun.
 * Each test loads the scene with Scene.Ready and reads positions, screen entries and event counts
 * after Play steps.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class PhysicsTests
{
	[Fact]
	public void PlayerWalksAlongItsFacingAndJumpsOnlyFromTheGround()
	{
		Ready();
		// Thirty steps with Horizontal=1 carry the player from the origin to x 3.6 while it stays
		// grounded at y 1.
		Play("30 Horizontal=1");
		Near(new Vector3(3.6f, 1, 0), Get("Player").transform.position);
		Assert.True(Get<CharacterController>("Player").isGrounded);
		float top = 0;
		// Jump is held every step; the highest point over 30 steps is 2.4 to 2.7, and the player
		// is still airborne at the end.
		for (int i = 0; i < 30; i++)
		{
			Play("Jump");
			top = System.Math.Max(top, Get("Player").transform.position.y);
		}
		Assert.InRange(top, 2.4f, 2.7f);
		Assert.False(Get<CharacterController>("Player").isGrounded);
		Play("60");
		Assert.Equal(1f, Get("Player").transform.position.y, 2);
		Assert.True(Get<CharacterController>("Player").isGrounded);
	}

	[Fact]
	public void FallOfMoreThanTenCostsHalfTheDrop()
	{
		Ready();
		Get("Player").transform.position = new Vector3(0, 9, 0);
		// A drop from y 9 costs nothing; from y 25 it costs 11 points, leaving 89.
		Play("100");
		Assert.Equal(100, Health());
		Get("Player").transform.position = new Vector3(0, 25, 0);
		Play("100");
		Assert.Equal(89, Health());
	}

	[Fact]
	public void FootstepsPlayWhileWalkingOnTheGround()
	{
		Ready();
		Assert.Equal(0, Heard("sound Step"));
		Play("60 Vertical=-1");
		// Sixty steps walking backwards give three footsteps; running for the same count gives
		// more.
		Assert.Equal(3, Heard("sound Step (Player)"));
		Play("60 Run Vertical=-1");
		Assert.True(Heard("sound Step (Player)") > 3);
	}

	[Fact]
	public void CrosshairGrowsWhenMovingShrinksWhenStillAndTurnsRedOverTheEnemy()
	{
		Ready();
		Play("Mouse_X=22.5");
		// Turned 180 degrees onto the enemy, the crosshair is red; while walking it is green and
		// its inset grows to 128 square.
		Assert.True(Shown("GUITexture Crosshair (1.00, 0.00, 0.00, 1.00)"));
		Play("30 Horizontal=1");
		Assert.True(Shown("GUITexture Crosshair (0.00, 1.00, 0.00, 1.00) inset (-56, -56, 128, 128)"));
		Play("30");
		// Thirty still steps shrink the inset to 48, and (384, 284) centres a 32 square on an 800
		// by 600 screen.
		Assert.True(Shown("inset (-16, -16, 48, 48)"));
		Assert.True(Shown("Texture crosshair (384, 284, 32, 32)"));
		Play("Sights");
		Assert.False(Shown("Texture crosshair"));
	}

	[Fact]
	public void EnemyInRangeAndSightTurnsAndShootsThePlayer()
	{
		Ready();
		var enemy = Get("Enemy").transform;
		Play("50");
		Assert.Equal(0, Heard("EnemyShot"));
		// The enemy stays silent at the start; moving the player to z -15 brings it into range.
		Get("Player").transform.position = new Vector3(0, 1, -15);
		var heard = Play("250");
		Assert.Contains("sound EnemyShot (Enemy)", heard);
		Assert.Contains("made Bullet(Clone)", heard);
		// Health ends below 100 and a multiple of 10, and the enemy faces within 10 degrees of the
		// player.
		Assert.True(Health() < 100 && Health() % 10 == 0);
		Assert.True(Vector3.Angle(enemy.forward, Get("Player").transform.position - enemy.position) < 10);
	}

	[Fact]
	public void EnemyHoversBackToItsStartingHeight()
	{
		Ready();
		var enemy = Get("Enemy").transform;
		// Dropped to y 1 far along negative z, the enemy rises back to between 1.2 and 2 within
		// 100 steps.
		enemy.position = new Vector3(0, 1, -40);
		Play("100");
		Assert.InRange(enemy.position.y, 1.2f, 2);
	}

	[Fact]
	public void HelicopterGunFiresAtItsRateWithAFlashAndAnImpact()
	{
		Ready();
		var emitter = Get<ParticleEmitter>("HeliGunEmitter");
		Play("Fire1");
		Assert.True(emitter.emit);
		Assert.Equal(1, Heard("sound HeliShot"));
		// The first shot places an impact at (10, 7, 19.5) facing back along negative z.
		var impact = GameObject.Find("Impact(Clone)").transform;
		Near(new Vector3(10, 7, 19.5f), impact.position);
		Near(new Vector3(0, 0, -1), impact.forward);
		// Right after a shot the emitter is off; holding fire for 50 steps gives 8 to 10 shots in
		// all.
		Play("Fire1");
		Assert.False(emitter.emit);
		Play("50 Fire1");
		Assert.InRange(Heard("sound HeliShot"), 8, 10);
	}
}
