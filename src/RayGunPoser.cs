/*
 * Moves the weapon's local pose between hip, aim and sprint presets according to the Sights and
 * Run buttons, and sets the main camera's field of view for zoom. With Scoped set, aiming hides
 * the child renderers, OnGUI draws the scope texture over the whole screen, and Fire2 plays a
 * breathing clip through scope. FixedUpdate copies the public poses and Zoom into private copies
 * that Update reads. When Sights and Run are both held, none of the three branches runs and the
 * pose stays as it is.
 */
using System;
using UnityEngine;
[Serializable()]
public class RayGunPoser : MonoBehaviour
{
	public Vector3 AimPos;
	private Vector3 AimPos1;
	public Vector3 AimRot;
	public Vector3 HipPos;
	private Vector3 HipPos1;
	public Vector3 HipRot;
	public Vector3 SprintPos;
	private Vector3 SprintPos1;
	public Vector3 SprintRot;
	private Vector3 Gap;
	public float Speed;
	public float Zoom;
	private float Zoom1;
	private float FOV;
	private GameObject cmra;
	private GameObject player;
	private bool running;
	private bool aiming;
	private bool scopeOn;
	public bool Scoped;
	public Scope scope;
    public RayGunPoser()
    {
        this.Speed = 0.5f;
        this.Zoom = 1f;

        this.FOV = 60f;
        this.scope = new Scope();
    }
	public virtual void Start()
	{
        this.player = GameObject.FindWithTag("Player");
        this.cmra = GameObject.FindWithTag("MainCamera");
		Gap = HipPos - transform.localPosition;
	}
	public virtual void FixedUpdate()
	{
		AimPos1 = AimPos;
		SprintPos1 = SprintPos;
		HipPos1 = HipPos;
		Zoom1 = Zoom;
	}
	public virtual void Update()
	{
        if (Input.GetButton("Sights") && !Input.GetButton("Run"))
		{
			aiming = true;
			Gap = AimPos1 - transform.localPosition;
			if (transform.localPosition != AimPos1)
				if (Mathf.Abs(Vector3.Distance(transform.localPosition, AimPos1)) < (Gap.magnitude / Speed) * Time.deltaTime)
					transform.localPosition = AimPos1;
				else
					transform.localPosition = transform.localPosition + Gap / Speed * Time.deltaTime;
			if (transform.localEulerAngles != AimRot)
				transform.localEulerAngles = AimRot;
			if (aiming)
			{
				if (Scoped)
				{
					scopeOn = true;
					Component[] gos;
					gos = GetComponentsInChildren(typeof(Renderer));
					foreach (Renderer go in gos)
					{
						go.enabled = false;
					}
                    if (Input.GetButton("Fire2"))
						Breathe();
                    if (!Input.GetButton("Fire2"))
					{
						scope.SoundHolder.audio.mute = true;
						NoBreathe();
					}
				}
				// Zooms towards 60/Zoom1, which is 30 for a Zoom of 2. Mathf.Lerp clamps its
				// factor to 1, so with the default Speed of 0.5 the factor of 2.5 reaches the
				// target at once.
				if (cmra.camera.fieldOfView > 60 / this.Zoom1)
				{
                    FOV = Mathf.Lerp(Camera.main.fieldOfView, 60 / this.Zoom1, Speed * 5);
					cmra.camera.fieldOfView = FOV;
				}
			}
		}
        if (Input.GetButton("Run") && !Input.GetButton("Sights"))
		{
			running = true;
			aiming = false;
			Gap = SprintPos1 - transform.localPosition;
            // Squared vertical input. Zero means no forward or backward movement, and in that case
            // the weapon snaps to the hip pose instead of moving towards the sprint pose.
            float MoveD = Mathf.Abs(Input.GetAxis("Vertical") * Input.GetAxis("Vertical"));
            Vector3 spr = (Gap / Speed) * Time.deltaTime * 2;
			if (MoveD == 0)
			{
				transform.localPosition = HipPos1;
				transform.localEulerAngles = HipRot;
			}
			if (transform.localPosition != SprintPos1)
				if (Mathf.Abs(Vector3.Distance(transform.localPosition, SprintPos1)) < (Gap.magnitude / Speed) * Time.deltaTime)
				{
					if (MoveD > 0)
						transform.localPosition = SprintPos1;
				}
				else
				{
					if (MoveD > 0)
						transform.localPosition = transform.localPosition + spr;
				}
			if (transform.localEulerAngles != SprintRot)
				if (MoveD > 0)
				{
                    float repl;
                    for (repl = 0; repl < 10; repl += 0.2f)
                        transform.localEulerAngles = transform.localEulerAngles + SprintRot / 2 * Time.deltaTime * 5;
                    // The loop exits only once repl reaches 10, so this assignment leaves the
                    // rotation at exactly SprintRot.
                    if (repl >= 10)
						transform.localEulerAngles = SprintRot;
                    repl = 0;
				}
			if (cmra.camera.fieldOfView != 60)
			{
				FOV = Mathf.Lerp(cmra.camera.fieldOfView, 60, Speed * 3);
				cmra.camera.fieldOfView = FOV;
			}
			// Entering the run branch ends the scope overlay and shows again the renderers that
			// scoped aiming hid.
			scopeOn = false;
			Component[] gos;
			gos = GetComponentsInChildren(typeof(Renderer));
			foreach (Renderer go in gos)
			{
				go.enabled = true;
			}
		}
        if (!Input.GetButton("Sights") && !Input.GetButton("Run"))
		{
			aiming = false;
			running = false;
			Gap = HipPos1 - transform.localPosition;
			if (transform.localPosition != HipPos1)
				if (Mathf.Abs(Vector3.Distance(transform.localPosition, HipPos1)) < (Gap.magnitude / Speed) * Time.deltaTime)
					transform.localPosition = HipPos1;
				else
					transform.localPosition = transform.localPosition + Gap / Speed * Time.deltaTime;
			if (transform.localEulerAngles != HipRot)
				transform.localEulerAngles = HipRot;
			if (cmra.camera.fieldOfView != 60)
			{
				FOV = Mathf.Lerp(cmra.camera.fieldOfView, 60, Speed * 3);
				cmra.camera.fieldOfView = FOV;
			}
			scopeOn = false;
			Component[] gos;
			gos = GetComponentsInChildren(typeof(Renderer));
			foreach (Renderer go in gos)
			{
				go.enabled = true;
			}
		}
	}
	public virtual void Breathe()
	{
		// Starts the clip only when nothing is playing, so holding Fire2 lets the clip finish
		// before it starts again.
		if (!scope.SoundHolder.audio.isPlaying)
		{
			scope.SoundHolder.audio.clip = scope.BreatheSound;
			scope.SoundHolder.audio.Play();
			scope.SoundHolder.audio.mute = false;
		}
	}
	public virtual void NoBreathe()
	{
		scope.SoundHolder.audio.Stop();
		scope.SoundHolder.audio.mute = true;
	}
	public virtual void OnGUI()
	{
        Rect box = new Rect(0, 0, Screen.width, Screen.height);
		if (scopeOn)
            GUI.DrawTexture(box, scope.ScopeTxt, ScaleMode.StretchToFill);
	}
	public virtual void Main()
	{
	}
}
