/*
 * Tests for how held weapons are posed and switched: sights, running and hip positions with the
 * camera's field of view, the scoped gun's overlay and breathing, sway while moving, which bodies
 * are drawn, selection by scroll and keys, and tilting the holder near a wall.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class WeaponTests
{
	[Fact]
	public void SightsAimAndZoomRunSprintsAndNeitherReturnsToTheHip()
	{
		Ready();
		// In the sights the rifle sits at (0, -0.2, 0.4) with a 40 degree view; running moves it
		// to (0.4, -0.4, 0.2); 200 idle steps return it to (0.3, -0.3, 0.4) and 60 degrees.
		Play("200 Sights");
		Near(new Vector3(0, -0.2f, 0.4f), Get("Rifle").transform.localPosition);
		Assert.Equal(40f, Get<Camera>("Main Camera").fieldOfView, 2);
		Play("100 Run Vertical=1");
		Near(new Vector3(0.4f, -0.4f, 0.2f), Get("Rifle").transform.localPosition);
		Play("200");
		Near(new Vector3(0.3f, -0.3f, 0.4f), Get("Rifle").transform.localPosition);
		Assert.Equal(60f, Get<Camera>("Main Camera").fieldOfView, 2);
		// Alpha4 selects the launcher, which takes the same sights position.
		Play("Alpha4");
		Play("200 Sights");
		Near(new Vector3(0, -0.2f, 0.4f), Get("Launcher").transform.localPosition);
	}

	[Fact]
	public void ScopedGunHidesItselfDrawsTheScopeAndBreathesOnFire2()
	{
		Ready();
		Play("Alpha3");
		Play("70");
		Play("30 Sights");
		// In the sights the scope covers the whole 800 by 600 screen and the gun body is hidden.
		Assert.True(Shown("Texture scope (0, 0, 800, 600)"));
		Assert.False(Get<Renderer>("SniperBody").enabled);
		// Fire2 while aiming plays one breath, and one step after the sights are released the
		// overlay is gone and the body is drawn again.
		Play("Sights Fire2");
		Assert.Equal(1, Heard("sound Breathe (ScopeSound)"));
		Play("");
		Assert.False(Shown("Texture scope"));
		Assert.True(Get<Renderer>("SniperBody").enabled);
	}

	[Fact]
	public void MovingSwaysTheGunAndStandingStillSettlesIt()
	{
		Ready();
		var body = Get("RifleBody").transform;
		float widest = 0;
		// Sixty steps of sideways movement sway the body 0.005 to 0.021 in x, and 300 still steps
		// bring it within 0.011 of its rest point.
		for (int i = 0; i < 60; i++)
		{
			Play("Horizontal=1");
			widest = System.Math.Max(widest, System.Math.Abs(body.localPosition.x));
		}
		Assert.InRange(widest, 0.005f, 0.021f);
		Play("300");
		Assert.True(body.localPosition.magnitude < 0.011f);
	}

	[Fact]
	public void StartGunIsSelectedAndTheOthersPutAway()
	{
		Ready();
		Assert.True(Shown("Arm:  Rifle"));
		Assert.True(Get<Renderer>("RifleBody").enabled);
		Assert.False(Get<Renderer>("ShotgunBody").enabled);
		Assert.False(Get<Renderer>("GravityGunBody").enabled);
	}

	[Fact]
	public void ScrollWrapsThroughTheWeaponsAndKeysPickOne()
	{
		Ready();
		// Scrolling down from the rifle wraps to the weapon showing State: Free, and the holder
		// drops below y -0.05 within 10 steps as it switches.
		Play("Mouse_ScrollWheel=-0.1");
		var heard = Play("10");
		Assert.True(Get("Weapons").transform.localPosition.y < -0.05f);
		heard += Play("60");
		Assert.Contains("sound Switch (Weapons)", heard);
		Assert.True(Shown("State: Free"));
		Play("Mouse_ScrollWheel=0.1");
		Play("70");
		Assert.True(Shown("Arm:  Rifle"));
		Play("Alpha4");
		Play("70");
		// The launcher shows a Frag box instead of the Arm line.
		Assert.True(Shown("Box \"Frag\""));
		Assert.False(Shown("Arm:"));
	}

	[Fact]
	public void HolderTipsUpCloseToALevelWall()
	{
		Ready();
		// At z 18.6 in front of the wall the holder tips to an euler x of 310; at z 10 it is
		// level.
		Get("Player").transform.position = new Vector3(0, 1, 18.6f);
		Play("");
		Assert.Equal(310f, Get("Weapons").transform.localEulerAngles.x, 1);
		Get("Player").transform.position = new Vector3(0, 1, 10);
		Play("");
		Assert.Equal(0f, Get("Weapons").transform.localEulerAngles.x, 1);
	}
}
