/*
 * While Fire1 is held, the gun fires at most once per weapon_Fire_Delay seconds. Each shot plays
 * the emitter's audio and turns on its particle emission for that frame. It also raycasts forward
 * from the emitter and places an impact prefab facing away from the hit surface.
 */
using System;

[System.Serializable]
public class Helicopter_Weapon_Script : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject gun_Emitter_Object;

	public float weapon_Fire_Delay;

	public UnityEngine.GameObject bullet_Impact_Prefab;

	private float weapon_Fire_Timer;

	public Helicopter_Weapon_Script() {}

	public virtual void Update()
	{
		// Emission is cleared every frame, so the muzzle flash lasts only the firing frame.
		this.gun_Emitter_Object.particleEmitter.emit = false;
		if (UnityEngine.Input.GetButton("Fire1")) 
		{
			if (!(this.weapon_Fire_Timer < this.weapon_Fire_Delay)) 
			{
				this.weapon_Fire_Timer = 0;
				this.gun_Emitter_Object.audio.Play();
				this.gun_Emitter_Object.particleEmitter.emit = true;
				UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
				if (UnityEngine.Physics.Raycast(this.gun_Emitter_Object.transform.position, this.gun_Emitter_Object.transform.forward, out raycastHit)) UnityEngine.Object.Instantiate(this.bullet_Impact_Prefab, raycastHit.point, UnityEngine.Quaternion.LookRotation(raycastHit.normal));
			}
		}
		// The timer keeps running while idle, so the first press fires at once; with a delay of
		// 0.1 at 60 fps, shots land about every sixth frame.
		this.weapon_Fire_Timer += UnityEngine.Time.deltaTime;
	}

	public virtual void Main()
	{
	}
}
