/*
 * Switches between weapon objects by scroll wheel or per-weapon keys and animates the holder.
 * Update picks a new index and starts the Select coroutine. Select sets selecting, sends
 * selectWeapon to the chosen weapon and deselectWeapon to the others one by one, plays a sound,
 * then clears selecting. While selecting is set, Update lowers the holder and ignores input;
 * otherwise it raises the holder back to y = 0. A short forward ray also tips the holder up when a
 * Level surface is close.
 */
using System;
using UnityEngine;

[Serializable]
public class RayWeaponsSelect : MonoBehaviour
{
    /// <summary>
    /// Weapons and GunKey are indexed together, so GunKey needs at least as many entries as
    /// Weapons.
    /// </summary>
    public GameObject[] Weapons;

    public KeyCode[] GunKey;

    /// <summary>
    /// Index into Weapons shown at start; it must be in range.
    /// </summary>
    public int StartGun;

    /// <summary>
    /// Passed to SmoothDamp as its velocity argument, so it changes each frame while also setting
    /// Select's per-weapon wait.
    /// </summary>
    public float Transition;

    public AudioClip sSounds;

    /// <summary>
    /// Set for the whole Select run; it blocks new input and drives the lowering.
    /// </summary>
    private bool selecting;

    private int numWeapons;

    private int currentWeapon;

    /// <summary>
    /// Target index chosen this frame.
    /// </summary>
    private int targetWeapon;

    public void Start()
    {
        // The weapon count is read only here, so later changes to the Weapons array are not seen.
        numWeapons = Weapons.Length;
        StartCoroutine(Select(StartGun));
        currentWeapon = StartGun;
        gameObject.AddComponent("AudioSource");
    }

    public void Update()
    {
        if (!selecting)
        {
            // Scrolling up moves to the next weapon and wraps, e.g. with 3 weapons index 2 goes to
            // 0.
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                if (currentWeapon + 1 <= numWeapons - 1)
                    targetWeapon = currentWeapon + 1;
                else if (currentWeapon + 1 > numWeapons - 1)
                    targetWeapon = 0;
                StartCoroutine(Select(targetWeapon));
                currentWeapon = targetWeapon;
            }
            // Scrolling down moves back and wraps, e.g. index 0 goes to numWeapons - 1.
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                if (currentWeapon - 1 >= 0)
                    targetWeapon = currentWeapon - 1;
                else if (currentWeapon - 1 < 0)
                    targetWeapon = numWeapons - 1;
                StartCoroutine(Select(targetWeapon));
                currentWeapon = targetWeapon;
            }
            for (int i = 0; i < numWeapons; i++)
                if (Input.GetKeyDown(GunKey[i]))
                {
                    targetWeapon = i;
                    // Pressing the key for the current weapon does nothing.
                    if (currentWeapon != targetWeapon)
                    {
                        StartCoroutine(Select(targetWeapon));
                        currentWeapon = targetWeapon;
                    }
                }
            // Eases the holder back up to y = 0 over about 0.1 s once switching ends.
            if (transform.localPosition.y != 0)
            {
                float raisedY = Mathf.SmoothDamp(transform.localPosition.y, 0, ref Transition, 0.1f);
                Vector3 position = transform.localPosition;
                position.y = raisedY;
                transform.localPosition = position;
            }
        }
        else if (selecting)
        {
            // Lowers the holder toward y = -0.2 while weapons are being switched.
            float loweredY = Mathf.SmoothDamp(transform.localPosition.y, -0.2f, ref Transition, 0.1f);
            Vector3 position = transform.localPosition;
            position.y = loweredY;
            transform.localPosition = position;
        }
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        RaycastHit hit = default(RaycastHit);
        // The ray is one unit long and starts at the holder's position.
        if (Physics.Raycast(transform.position, forward, out hit, 1))
        {
            // Close to level geometry the gun tips to -50 degrees and pulls in to z = 0.1; during
            // a switch the pose is left as it is.
            if (hit.collider.transform.CompareTag("Level") && !selecting)
            {
                Vector3 angles = transform.localEulerAngles;
                angles.x = -50f;
                transform.localEulerAngles = angles;
                Vector3 position = transform.localPosition;
                position.z = 0.1f;
                transform.localPosition = position;
            }
            // Returning skips the reset below, so the tilt holds while the surface stays within
            // one unit.
            return;
        }
        // With nothing ahead within one unit, the holder returns to its rest pose of 0 degrees and
        // z = 0.21.
        Vector3 restAngles = transform.localEulerAngles;
        restAngles.x = 0;
        transform.localEulerAngles = restAngles;
        Vector3 restPosition = transform.localPosition;
        restPosition.z = 0.21f;
        transform.localPosition = restPosition;
    }

    public virtual System.Collections.IEnumerator Select(int index)
    {
        selecting = true;
        // Each weapon adds a Transition * 4 wait before its message, so a switch lasts numWeapons
        // waits plus 0.2 s.
        for (int i = 0; i < numWeapons; i++)
            if (i == index)
            {
                yield return new WaitForSeconds(Transition * 4);
                Weapons[i].SendMessage("selectWeapon");
            }
            else
            {
                yield return new WaitForSeconds(Transition * 4);
                Weapons[i].SendMessage("deselectWeapon");
            }
        audio.PlayOneShot(sSounds);
        yield return new WaitForSeconds(0.2f);
        // Only now does Update accept input again.
        selecting = false;
    }

    public virtual void deactivateWeapons()
    {
        for (int i = 0; i < numWeapons; i++)
            Weapons[i].SendMessage("deselectWeapon");
    }

    public virtual void pauseWeapon()
    {
        // The message goes only to the current weapon, and a missing handler is ignored.
        Weapons[currentWeapon].SendMessage("Paused", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void unpauseWeapon()
    {
        Weapons[currentWeapon].SendMessage("UnPause", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void OnGUI()
    {
    }

    public virtual void Main()
    {
    }
}
