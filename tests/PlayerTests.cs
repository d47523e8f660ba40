/*
 * Tests for mouse look, the ClampAngle helper, damage, regeneration, blood splats, healing and HUD
 * placement. They send messages such as ApplyDamage to the player and read health from the health
 * bar's width.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class PlayerTests
{
	[Fact]
	public void MouseTurnsThePlayerAndTiltsTheCameraWithinItsLimits()
	{
		Ready();
		Play("Mouse_X=1");
		// One unit of mouse X turns the player 8 degrees.
		Assert.Equal(8f, Get("Player").transform.localEulerAngles.y, 2);
		// Ten units of mouse Y would be 80 degrees, but the pitch stops at 60, which the camera
		// shows as an euler x of 300.
		Play("Mouse_Y=10");
		Assert.Equal(60f, Get<MouseLook>("Main Camera").rotationY);
		Assert.Equal(300f, Get("Main Camera").transform.localEulerAngles.x, 2);
		Get("Main Camera").SendMessage("Aiming");
		Assert.Equal(1f, Get<MouseLook>("Main Camera").sensitivityY);
		Get("Main Camera").SendMessage("NormalSpeed");
		Assert.Equal(8f, Get<MouseLook>("Main Camera").sensitivityY);
	}

	[Fact]
	public void ClampAngleWrapsOnceThenClamps()
	{
		// 370 wraps to 10 and -370 to -10; -420 wraps to -60, exactly the lower limit.
		Assert.Equal(10f, MouseLook.ClampAngle(370, -360, 360), 3);
		Assert.Equal(-10f, MouseLook.ClampAngle(-370, -360, 360), 3);
		Assert.Equal(-60f, MouseLook.ClampAngle(-420, -60, 60));
	}

	[Fact]
	public void DamageShortensTheBarWithPainAndRegenerationRefillsIt()
	{
		Ready();
		Get("Player").SendMessage("ApplyDamage", 30);
		Assert.Equal(1, Heard("sound Pain (Player)"));
		Play("");
		Assert.Equal(70, Health());
		// Health has not regenerated after 150 steps but is full 750 steps later.
		Play("150");
		Assert.Equal(70, Health());
		Play("750");
		Assert.Equal(100, Health());
		Assert.False(Shown("Blood"));
		Get("Player").SendMessage("ApplyDamage", 30);
		Play("200");
		// Damage larger than what is left stops the bar at 0.
		Get("Player").SendMessage("ApplyDamage", 200);
		Play("100");
		Assert.Equal(0, Health());
	}

	[Fact]
	public void BloodSplatFollowsTheHealthBand()
	{
		Ready();
		// Health goes 95, 75, 55 and 25 while the splat moves from Blood4 to Blood1.
		foreach (var (damage, splat) in new[] { (5, "Blood4"), (20, "Blood3"), (20, "Blood2"), (30, "Blood1") })
		{
			Get("Player").SendMessage("ApplyDamage", damage);
			Play("");
			Assert.True(Shown("Texture " + splat));
		}
	}

	[Fact]
	public void HealthHealsUpToTheMaximum()
	{
		Ready();
		// 100 - 10 + 5 = 95, and a further 50 is capped at 100.
		Get("Player").SendMessage("ApplyDamage", 10);
		Get("Player").SendMessage("ApplyHealth", 5);
		Play("");
		Assert.Equal(95, Health());
		Get("Player").SendMessage("ApplyHealth", 50);
		Play("");
		Assert.Equal(100, Health());
	}

	[Fact]
	public void HudIsDrawnAtTheBottomCorners()
	{
		Ready();
		// Both labels are 246 by 128 at y 494, one at x 1 and the other at x 555.
		Assert.True(Shown("Label LGui (1, 494, 246, 128)"));
		Assert.True(Shown("Label RGui (555, 494, 246, 128)"));
	}
}
