/*
 * Picks up and flings rigidbodies with a state machine run in FixedUpdate. While Fire1 is held, a
 * forward raycast catches a body no heavier than massCap, which is then kept holdDistance ahead of
 * the transform. Releasing Fire1 moves Catch to Occupied, pressing it again starts Charge, and
 * releasing it once more throws the body and returns to Free. gunActive, set by selectWeapon and
 * deselectWeapon, gates the whole machine.
 */
using System;
using UnityEngine;
[Serializable()]
[ExecuteInEditMode()]
public class RayGravGun : MonoBehaviour
{
	public int massCap;
	public float catchRange;
	public float holdDistance;
	public int minForce;
	public int maxForce;
	public int forceChargePerSec;
	public LayerMask layerMask;
	private bool gunActive;
	private GravityGunState gravityGunState;
	private Rigidbody rigid;
	private float currentForce;
    public RayGravGun()
    {
        this.massCap = 500;
        this.catchRange = 30f;
        this.holdDistance = 4f;
        this.maxForce = 100;
        this.forceChargePerSec = 5;
        this.layerMask = -1;
        this.currentForce = this.minForce;
    }
	public virtual void Start()
	{
		StartCoroutine(deselectWeapon());
	}
	public virtual void FixedUpdate()
	{
		// A held body that has been destroyed resets the machine to Free, and the Free branch
		// never touches rigid.
		if (rigid == null)
			gravityGunState = GravityGunState.Free;
		if (gunActive)
		{
			if (gravityGunState == GravityGunState.Free)
			{
                if (Input.GetButton("Fire1"))
				{
                    RaycastHit hit = new RaycastHit();
                    if (Physics.Raycast(transform.position, transform.forward, out hit, this.catchRange, this.layerMask) && hit.rigidbody && hit.rigidbody.mass <= this.massCap)
					{
						rigid = hit.rigidbody;
						gravityGunState = GravityGunState.Catch;
					}
				}
			}
			else if (gravityGunState == GravityGunState.Catch)
			{
                rigid.MovePosition(transform.position + transform.forward * holdDistance);
				// Gravity stays off for the whole hold and is switched back on only in Release.
				rigid.useGravity = false;
                if (!Input.GetButton("Fire1"))
					gravityGunState = GravityGunState.Occupied;
			}
			else if (gravityGunState == GravityGunState.Occupied)
			{
                rigid.MovePosition(transform.position + transform.forward * holdDistance);
                if (Input.GetButton("Fire1"))
					gravityGunState = GravityGunState.Charge;
			}
			// This is a plain if rather than else-if, so the step that moves from Occupied into
			// Charge also charges in that same step.
			if (gravityGunState == GravityGunState.Charge)
			{
                rigid.MovePosition(transform.position + transform.forward * this.holdDistance);
				if (currentForce < this.maxForce)
					currentForce = currentForce + this.forceChargePerSec * Time.deltaTime;
				else
					currentForce = this.maxForce;
                if (!Input.GetButton("Fire1"))
					gravityGunState = GravityGunState.Release;
			}
			else if (gravityGunState == GravityGunState.Release)
			{
				rigid.useGravity = true;
				// The charge is scaled by 200, so a currentForce of 10 pushes with 2000 along the
				// aim, plus a small upward push.
				rigid.AddForce(transform.forward * (currentForce * 100 * 2));
				rigid.AddForce(Vector3.up * 10);
				currentForce = this.minForce;
				gravityGunState = GravityGunState.Free;
			}
		}
		else if (gravityGunState == GravityGunState.Free)
			gravityGunState = GravityGunState.Free;
	}
	public virtual System.Collections.IEnumerator selectWeapon()
	{
		gunActive = true;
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
		Component[] gos;
		gos = GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer go in gos)
		{
			go.enabled = false;
		}
	}
	public virtual void OnGUI()
	{
		if (gunActive)
		{
            GUI.Box(new Rect(50, Screen.height - 30, 100, 20), new GUIContent("State: " + this.gravityGunState));
            GUI.Box(new Rect(Screen.width - 190, Screen.height - 60, this.currentForce, 20), new GUIContent(string.Empty));
		}
	}
	public virtual void Main()
	{
	}
}
