using System;
using UnityEngine;

/// <summary>
/// What a scoped gun needs: the object whose audio plays the breathing, the breathing clip, and the
/// texture drawn over the screen while aiming.
/// </summary>
[Serializable]
public class Scope
{
	public GameObject SoundHolder;
	public AudioClip BreatheSound;
	public Texture2D ScopeTxt;
}
