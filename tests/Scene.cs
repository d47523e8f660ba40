using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The demo scene as the example builds it, driven by the same input lines a player types.</summary>
static class Scene
{
	/// <summary>Loads the scene and plays until the start weapon is selected.</summary>
	public static void Ready()
	{
		Demo.Load();
		Demo.Play("70");
	}

	public static string Play(string line) => Demo.Play(line);
	public static GameObject Get(string name) => GameObject.Find(name);
	public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	public static bool Shown(string text) => Host.screen.Any(s => s.Contains(text));
	public static int Heard(string text) => Host.events.Count(e => e.Contains(text));

	public static void Near(Vector3 expected, Vector3 actual) =>
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not near {expected}");

	/// <summary>The health bar's width, which is the player's health.</summary>
	public static int Health() => int.Parse(Host.screen.First(s => s.StartsWith("Box \"\" (50, 540,")).Split(", ")[2]);
}
