/*
 * While Fire1 is held, the gun fires at most once per weapon_Fire_Delay seconds. Each shot plays
 * the emitter's audio and turns on its particle emission for that frame. It also raycasts forward
 * from the emitter and places an impact prefab facing away from the hit surface.
 */
using UnityEngine;

[System.Serializable]
public class Helicopter_Weapon_Script : MonoBehaviour
{
	public GameObject gun_Emitter_Object;

	public float weapon_Fire_Delay;

	public GameObject bullet_Impact_Prefab;

	private float weapon_Fire_Timer;

	public virtual void Update()
	{
		// Emission is cleared every frame, so the muzzle flash lasts only the firing frame.
		gun_Emitter_Object.particleEmitter.emit = false;
		if (Input.GetButton("Fire1"))
		{
			if (weapon_Fire_Timer >= weapon_Fire_Delay)
			{
				weapon_Fire_Timer = 0;
				gun_Emitter_Object.audio.Play();
				gun_Emitter_Object.particleEmitter.emit = true;
				RaycastHit hit;
				if (Physics.Raycast(gun_Emitter_Object.transform.position, gun_Emitter_Object.transform.forward, out hit)) Instantiate(bullet_Impact_Prefab, hit.point, Quaternion.LookRotation(hit.normal));
			}
		}
		// The timer keeps running while idle, so the first press fires at once; with a delay of
		// 0.1 at 60 fps, shots land about every sixth frame.
		weapon_Fire_Timer += Time.deltaTime;
	}

	public virtual void Main()
	{
	}
}
