using System;
using UnityEngine;
[Serializable()]
public class RayGui : MonoBehaviour
{
	public Texture2D LGui;
	public Texture2D RGui;
	public virtual void OnGUI()
	{
		GUI.Label(new Rect(1, Screen.height - 106, this.LGui.height - 10, this.LGui.width), this.LGui);
		GUI.Label(new Rect(Screen.width - 245, Screen.height - 106, this.RGui.height - 10, this.RGui.width), this.RGui);
	}
	public virtual void Main()
	{
	}
}
