/*
 * Emits in local space while Fire1 is held so the flames follow the emitter; on release it stops
 * and switches to world space, so the remaining particles stop following.
 */
using UnityEngine;

[System.Serializable]
public class FlameLocalScript : MonoBehaviour
{
	public virtual void Update ()
	{
		if (Input.GetButtonDown ("Fire1") && !particleEmitter.emit) {
			
			particleEmitter.emit = true;
			particleEmitter.useWorldSpace = false;
		}
		
		if (!Input.GetButton ("Fire1") && particleEmitter.emit) {
			
			particleEmitter.emit = false;
			particleEmitter.useWorldSpace = true;
		}
	}
}
