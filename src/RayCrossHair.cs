/*
 * Drives two crosshairs. The first is a GUITexture whose size eases toward maxguiSize while
 * movement input or the left mouse button is held, and back toward minguiSize otherwise. A ray
 * from the main camera along this object's forward turns it red over anything tagged Enemy within
 * 100 units. The second is a texture that OnGUI draws centred on the screen unless Sights is held.
 * Start must run first to place and colour the GUITexture.
 */
using System;
using UnityEngine;

[Serializable]
public class RayCrossHair : MonoBehaviour
{
	public Texture2D crosshair;

	public GUITexture guiCrosshair;

	public Vector3 GuiPos;

	public Color guiColor;

	public float Speed;

	public float minguiSize;

	public float maxguiSize;

	private float guiSize;

	private Rect position;

	private bool moving;

	public RayCrossHair()
	{
		GuiPos = new Vector3(0.5f, 0.5f, 0f);
		guiColor = Color.green;
		Speed = 0.1f;
		minguiSize = 48f;
		maxguiSize = 128f;
		guiSize = 0.1f;
	}

	public virtual void Start()
	{
		guiCrosshair.transform.position = GuiPos;
		guiSize = minguiSize;
		guiCrosshair.color = guiColor;
	}

	public virtual void Update()
	{
		guiCrosshair.enabled = true;
		if (Input.GetAxis("Horizontal") != 0f || Input.GetAxis("Vertical") != 0f || Input.GetMouseButton(0))
		{
			moving = true;
			// SmoothDamp starts from the current inset width and settles in about 0.1 seconds;
			// Speed holds its velocity between calls.
			guiSize = Mathf.SmoothDamp(guiCrosshair.pixelInset.width, maxguiSize, ref Speed, 0.1f);
		}
		else if (Input.GetAxis("Horizontal") == 0f || Input.GetAxis("Vertical") == 0f || !Input.GetMouseButton(0))
		{
			moving = false;
			if (!moving)
			{
				guiSize = Mathf.SmoothDamp(guiCrosshair.pixelInset.width, minguiSize, ref Speed, 0.1f);
			}
		}
		Vector3 direction = transform.TransformDirection(Vector3.forward);
		if (Physics.Raycast(Camera.main.transform.position, direction, out var hitInfo, 100f))
		{
			if (hitInfo.collider.transform.CompareTag("Enemy"))
			{
				guiCrosshair.color = Color.red;
			}
			else
			{
				guiCrosshair.color = guiColor;
			}
		}
		else
		{
			guiCrosshair.color = guiColor;
		}
		// Rect is a struct, so the fields are set on a copy that is written back. The inset sits at
		// -guiSize/2 + 8 on both axes, so a size of 48 gives x = y = -16.
		Rect pixelInset = guiCrosshair.pixelInset;
		pixelInset.width = guiSize;
		pixelInset.height = guiSize;
		pixelInset.x = -guiSize / 2f + 8f;
		pixelInset.y = -guiSize / 2f + 8f;
		guiCrosshair.pixelInset = pixelInset;
	}

	public virtual void OnGUI()
	{
		// Draws at half the texture size, so a 64-pixel texture is drawn 32 wide; the position
		// puts its centre at the screen centre.
		int width = crosshair.width / 2;
		int height = crosshair.height / 2;
		position = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
		if (!Input.GetButton("Sights"))
		{
			GUI.DrawTexture(position, crosshair);
		}
	}

	public virtual void Main()
	{
	}
}
