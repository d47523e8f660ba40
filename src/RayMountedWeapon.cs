/*
 * Fires raycast shots from a vehicle-mounted gun while the player is mounted. Update starts the
 * Fire coroutine while Fire1 is held and no shot is pending. Fire casts along a slightly jittered
 * camera direction, damages and pushes what it hits, marks Level surfaces, starts KickBack and
 * records the frame. LateUpdate shows the muzzle renderer and light only on that recorded frame.
 * VehicleOn and VehicleOff toggle the mounted flag, which gates both firing and the ammo box in
 * OnGUI.
 */
using System;
using UnityEngine;

[Serializable]
public class RayMountedWeapon : MonoBehaviour
{
    /// <summary>
    /// When true, shots never lower ammo.
    /// </summary>
    public bool neverEmpty = true;

    public Transform weapon;

    /// <summary>
    /// Rest local position recorded in Start; KickTO snaps the weapon back to it.
    /// </summary>
    private Vector3 weaponPos;

    public Transform shootPos;

    public GameObject Mcam;

    public Renderer Muzzle;

    public AudioClip Sound;

    public GameObject BulletHole;

    public GameObject Smoke;

    public float fireRate = 0.08f;

    public int ammo = 100;

    public int Damage = 5;

    public int force = 1000;

    public int range = 100;

    public float KickAmount = 0.5f;

    /// <summary>
    /// Frame number of the latest shot; -1 matches no frame, so the muzzle starts hidden.
    /// </summary>
    private int m_FrameShot = -1;

    private bool mounted;

    /// <summary>
    /// Set to 1 while a Fire coroutine waits out fireRate, and 0 when another shot may start.
    /// </summary>
    private int nextFire;

    public virtual void Start()
    {
        weaponPos = weapon.transform.localPosition;
        VehicleOff();
        // Fire plays its sound through the audio component, so one is added here.
        gameObject.AddComponent("AudioSource");
        Muzzle.enabled = false;
    }

    public virtual void Update()
    {
        if (mounted)
            if (Input.GetButton("Fire1"))
                if (nextFire == 0)
                    StartCoroutine(Fire());
    }

    public virtual void LateUpdate()
    {
        if (Muzzle)
            if (m_FrameShot == Time.frameCount)
            {
                Muzzle.enabled = true;
                Muzzle.light.enabled = true;
            }
            else
            {
                Muzzle.enabled = false;
                Muzzle.light.enabled = false;
            }
    }

    public virtual System.Collections.IEnumerator Fire()
    {
        Vector3 direction = Spread();
        RaycastHit hit = default(RaycastHit);
        if (ammo > 0)
        {
            nextFire = 1;
            audio.PlayOneShot(Sound);
            // range caps the ray length; a miss still plays the sound, kicks back and counts the
            // shot.
            if (Physics.Raycast(shootPos.position, direction, out hit, range))
            {
                Debug.DrawLine(transform.position, hit.point, Color.blue);
                // ApplyDamage travels up the hierarchy from the hit collider, and objects without
                // a receiver are skipped.
                hit.collider.SendMessageUpwards("ApplyDamage", Damage, SendMessageOptions.DontRequireReceiver);
                if (hit.rigidbody)
                    hit.rigidbody.AddForceAtPosition(force * direction, hit.point);
                if (hit.collider.transform.CompareTag("Level"))
                {
                    // Turns the prefab's up axis onto the surface normal so marks lie flat on the
                    // surface.
                    Quaternion rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                    if (BulletHole)
                    {
                        Instantiate(BulletHole, hit.point, rotation);
                    }

                    if (Smoke)
                    {
                        Instantiate(Smoke, hit.point, rotation);
                    }
                }
            }
            StartCoroutine(KickBack());
            m_FrameShot = Time.frameCount;
            if (!neverEmpty)
                ammo--;
            yield return new WaitForSeconds(fireRate);
            nextFire = 0;
        }
    }

    public virtual System.Collections.IEnumerator KickBack()
    {
        // Moves the gun back along local z by KickAmount scaled by frame time, e.g. 0.5 at 60 fps
        // is about 0.008 units.
        float kickedZ = (weapon.transform.localPosition.z - KickAmount * Time.deltaTime);
        Vector3 position = weapon.transform.localPosition;
        position.z = kickedZ;
        weapon.transform.localPosition = position;
        yield return new WaitForSeconds(0.1f);
        // Restores the recorded rest position after 0.1 s instead of undoing the offset, so
        // overlapping kicks don't build up.
        KickTO();
    }

    public virtual void KickTO()
    {
        weapon.transform.localPosition = weaponPos;
    }

    public virtual Vector3 Spread()
    {
        // Each axis gets a random offset in [0, 0.005] against a forward part of 0.5, at most
        // about 0.6 degrees off the camera's forward.
        float x = 0.5f * UnityEngine.Random.value * 0.01f;
        float y = 0.5f * UnityEngine.Random.value * 0.01f;
        const float z = 0.5f;
        return Mcam.camera.transform.TransformDirection(new Vector3(x, y, z));
    }

    public virtual void OnGUI()
    {
        if (mounted)
            GUI.Box(new Rect(Screen.width - 190, Screen.height - 40, 100f, 20f), new GUIContent("Ammo: " + ammo));
    }

    public virtual void VehicleOn()
    {
        mounted = true;
    }

    public virtual void VehicleOff()
    {
        mounted = false;
    }

    public virtual void Main()
    {
    }
}
