/*
 * Checks the scene's pulsing, alarm and switched lights, the escape pause with its Reset and Quit
 * buttons, and the timer that removes sparks.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class GameTests
{
	[Fact]
	public void LightsPulseFlashAndSwitch()
	{
		Ready();
		Play("");
		// Both lights are checked to 4 places against the same time: PulseLight at sin(time × 5),
		// AlarmLight's green at 1 minus a clamped PingPong.
		Assert.Equal(Mathf.Sin(Time.time * 5), Get<Light>("PulseLight").intensity, 4);
		var grey = 1 - Mathf.Clamp01(Mathf.PingPong(Time.time, 1) * 5);
		Assert.Equal(grey, Get<Light>("AlarmLight").color.g, 4);
		Play("Flashlight");
		Assert.True(Get<Light>("Flashlight").enabled);
		Play("");
		Play("Flashlight");
		Assert.False(Get<Light>("Flashlight").enabled);
	}

	[Fact]
	public void EscapePausesAndResumes()
	{
		Ready();
		Play("escape");
		Assert.Equal(0f, Time.timeScale);
		Play("");
		Assert.False(Screen.lockCursor);
		Assert.True(Shown("Button \"Reset\""));
		Assert.False(Shown("Ammo:"));
		var time = Time.time;
		Play("20");
		Assert.Equal(time, Time.time);
		Play("escape");
		Play("");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Screen.lockCursor);
		Assert.False(Shown("Button"));
		Assert.True(Shown("Ammo: 20~2"));
	}

	[Fact]
	public void ResetLoadsTheLevelAgainAndQuitEndsTheRun()
	{
		Ready();
		var player = Get("Player");
		Play("escape");
		// The click at (80, 430) reloads: the old player reads as destroyed, a new one is found,
		// and the frame count is back at 0.
		Play("click=80,430");
		Assert.False(player);
		Assert.True(Get("Player"));
		Assert.Equal(0, Time.frameCount);
		Play("");
		Play("escape");
		Play("click=80,460");
		Assert.True(Host.quit);
	}

	[Fact]
	public void SparksVanishAfterTheirTimer()
	{
		Ready();
		Play("Fire1");
		Assert.Equal(1, Heard("made Spark(Clone)"));
		Play("20");
		Assert.Equal(0, Heard("destroyed Spark(Clone)"));
		Play("10");
		Assert.Equal(1, Heard("destroyed Spark(Clone)"));
	}
}
