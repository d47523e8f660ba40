/*
 * Throws rigidbody explosives from a launch point. Holding Fire1 charges a launch speed, releasing
 * it spawns a copy of the selected prefab at that speed, and the x key cycles through the prefabs.
 * Ammo for each slot lives in counts and is copied into count every frame for the HUD.
 * selectWeapon and deselectWeapon show or hide the child renderers and switch the sibling
 * RayGunPoser, while gunActive and throwing gate the input.
 */
using System;
using UnityEngine;
[Serializable()]
public class RayExplosiveLuncher : MonoBehaviour
{
	public Rigidbody[] explosive;
	private int i;
	public int[] counts;
	private int count;
	public bool neverEmpty;
	public float ThrowRate;
	public float Speed;
	public float MinSpeed;
	public Transform ThrowPos;
	private float Power;
	private bool gunActive;
	private bool throwing;
	private MonoBehaviour Poser;
    public RayExplosiveLuncher()
    {
        this.ThrowRate = 0.5f;
        this.MinSpeed = 5f;
        this.gunActive = true;
    }
	public virtual void Awake()
	{
		// The coroutine clears gunActive before its first yield and touches Poser only after 0.15
		// s, by which time the next line has assigned it.
		StartCoroutine(deselectWeapon());
		Poser = ((MonoBehaviour)GetComponent(typeof(RayGunPoser)));
		Power = MinSpeed;
		count = counts[i];
	}
	public virtual void Update()
	{
		count = counts[i];
        if (Input.GetButton("Fire1") && gunActive && !throwing && Power < Speed)
			Power += MinSpeed * Time.deltaTime * 5;
		if (Input.GetButtonUp("Fire1") && gunActive && !throwing)
			StartCoroutine(Fire(Power));
		if (Input.GetKeyDown("x") && gunActive)
			if (i + 1 <= explosive.Length - 1)
				i = i + 1 ;
			else if (i + 1 > explosive.Length - 1)
				i = 0;
	}
	public virtual System.Collections.IEnumerator Fire(float power)
	{
		if (count > 0)
		{
			throwing = true;
			// The slot index is captured because x can change i during the wait, and the decrement
			// must hit the slot that was actually thrown.
			int thrown = i;
			Vector3 pos = ThrowPos.position + new Vector3(0, 0, 0.01f);
            Rigidbody release = (Rigidbody)Instantiate(explosive[i], pos, ThrowPos.rotation);
			release.velocity = ThrowPos.TransformDirection(new Vector3(0, 0, power));
			yield return new WaitForSeconds(ThrowRate);
			Power = MinSpeed;
			throwing = false;
			if (!neverEmpty)
				counts[thrown] = counts[thrown] - 1 ;
		}
		else
		{
			throwing = false;
			Power = MinSpeed;
		}
		Power = MinSpeed;
		throwing = false;
	}
	public virtual System.Collections.IEnumerator selectWeapon()
	{
		gunActive = true;
		Poser.enabled = true;
		yield return new WaitForSeconds(0.2f);
		Component[] gos;
		gos = GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer go in gos)
		{
			go.enabled = true;
		}
		gunActive = true;
	}
	public virtual System.Collections.IEnumerator deselectWeapon()
	{
		gunActive = false;
		yield return new WaitForSeconds(0.15f);
		Poser.enabled = false;
		Component[] gos;
		gos = GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer go in gos)
		{
			go.enabled = false;
		}
	}
	public virtual void Paused()
	{
		gunActive = false;
	}
	public virtual void UnPause()
	{
		gunActive = true;
	}
	public virtual void OnGUI()
	{
		if (gunActive)
		{
            GUI.Box(new Rect(Screen.width - 150, Screen.height - 60, Power * 2, 20), new GUIContent(string.Empty));
            GUI.Box(new Rect(Screen.width - 190, Screen.height - 60, 30, 20), new GUIContent(string.Empty + (i + 1)));
            GUI.Box(new Rect(50, Screen.height - 30, 100, 20), new GUIContent(explosive[i].name));
		}
        GUI.Box(new Rect(Screen.width - 190, Screen.height - 25, 100, 19.5f), new GUIContent("Count:   " + count));
	}
	public virtual void Main()
	{
	}
}
