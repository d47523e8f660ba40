/*
 * While the player is mounted, each Fire1 press clones the scene object at
 * FlameThrowerFlames/FlameEmitter, parents the clone here and calls setIsPrefab(false). That call
 * lets the clone's FlameScript emit and later destroy itself.
 */
using UnityEngine;

[System.Serializable]
public class FlameCoreScript : MonoBehaviour
{
	GameObject FlamePrefab;
	
	bool mounted;

	public virtual void Start ()
	{			
		FlamePrefab = GameObject.Find ("FlameThrowerFlames/FlameEmitter");
	}
	
	public virtual void Update ()
	{
		if (mounted && Input.GetButtonDown ("Fire1") && FlamePrefab != null) {
			
			var Spawn = (GameObject)Instantiate (FlamePrefab, transform.position, transform.rotation);
			
			Spawn.transform.parent = transform;

			((FlameScript)Spawn.GetComponent ("FlameScript")).setIsPrefab (false);
		}
	}
	
	public virtual void VehicleOn ()
	{
		mounted = true;
	}

	public virtual void VehicleOff ()
	{
		mounted = false;
	}
}
