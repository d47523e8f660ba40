/*
 * Switches spark emission on when Fire1 is pressed and off as soon as it is no longer held.
 */
using UnityEngine;

[System.Serializable]
public class FlameSparksScript : MonoBehaviour
{
	public virtual void Update ()
	{
		if (Input.GetButtonDown ("Fire1") && !particleEmitter.emit) {
			
			particleEmitter.emit = true;
		}
		
		if (!Input.GetButton ("Fire1") && particleEmitter.emit) {
			
			particleEmitter.emit = false;	
		}
	}
}
