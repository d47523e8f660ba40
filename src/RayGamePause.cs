/*
 * Pauses and resumes the game with the escape key. SetPause sends DidPause to every GameObject,
 * tells weaponHolder to pause or resume, and sets Time.timeScale to 0 or 1. Update frees the
 * cursor while paused and locks it while playing. wasLocked, set through DidPause, decides whether
 * OnGUI draws the Menu, Options, Reset and Quit buttons. Web player builds start paused.
 */
using System;
using UnityEngine;

[Serializable]
public class RayGamePause : MonoBehaviour
{
	[NonSerialized]
	public bool paused;

	private bool wasLocked;

	public GameObject weaponHolder;

	public virtual void Start()
	{
		if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			SetPause(pause: true);
			return;
		}
		SetPause(pause: false);
		Screen.lockCursor = true;
	}

	public virtual void OnApplicationQuit()
	{
		// Sets time back to its normal rate when the application quits.
		Time.timeScale = 1f;
	}

	public virtual void SetPause(bool pause)
	{
		Input.ResetInputAxes();
		// The message also reaches this object, so its own DidPause sets wasLocked here as well.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			go.SendMessage("DidPause", pause, SendMessageOptions.DontRequireReceiver);
		}
		transform.position = Vector3.zero;
		if (pause)
		{
			weaponHolder.SendMessage("pauseWeapon", SendMessageOptions.DontRequireReceiver);
			Time.timeScale = 0f;
			paused = true;
			return;
		}
		weaponHolder.SendMessage("unpauseWeapon", SendMessageOptions.DontRequireReceiver);
		Time.timeScale = 1f;
		paused = false;
	}

	public virtual void DidPause(bool pause)
	{
		if (pause)
		{
			wasLocked = false;
		}
		else
		{
			wasLocked = true;
		}
	}

	public virtual void Update()
	{
		if (paused)
		{
			if (Input.GetKey("escape"))
			{
				SetPause(pause: false);
				DidPause(pause: false);
			}
			Screen.lockCursor = false;
		}
		if (!paused)
		{
			if (Input.GetKey("escape"))
			{
				SetPause(pause: true);
				DidPause(pause: true);
			}
			Screen.lockCursor = true;
		}
	}

	public virtual void OnGUI()
	{
		// The buttons show only while wasLocked is false, that is, after a DidPause(true).
		if (!wasLocked)
		{
			Time.timeScale = 0f;
			if (GUI.Button(new Rect(50f, Screen.height - 240, 60f, 20f), new GUIContent("Menu")))
			{
			}
			if (GUI.Button(new Rect(50f, Screen.height - 210, 60f, 20f), new GUIContent("Options")))
			{
			}
			if (GUI.Button(new Rect(50f, Screen.height - 180, 60f, 20f), new GUIContent("Reset")))
			{
				// Loads the scene at build index 0.
				Application.LoadLevel(0);
			}
			if (GUI.Button(new Rect(50f, Screen.height - 150, 60f, 20f), new GUIContent("Quit")))
			{
				Application.Quit();
			}
		}
	}

	public virtual void Main()
	{
	}
}
