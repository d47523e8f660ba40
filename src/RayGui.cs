using System;
using UnityEngine;
[Serializable()]
public class RayGui : MonoBehaviour
{
	public Texture2D LGui;
	public Texture2D RGui;
	public virtual void OnGUI()
	{
		// Draws two HUD textures 106 pixels above the bottom edge, one at the left edge and one
		// 245 pixels from the right, each drawn 10 pixels narrower than its texture.
		GUI.Label(new Rect(1, Screen.height - 106, this.LGui.width - 10, this.LGui.height), this.LGui);
		GUI.Label(new Rect(Screen.width - 245, Screen.height - 106, this.RGui.width - 10, this.RGui.height), this.RGui);
	}
	public virtual void Main()
	{
	}
}
