/*
 * Darkens an object while flame particles touch it, then replaces it with an explosion once
 * contact has lasted long enough. Contact time grows by one frame's deltaTime per frame, so
 * several particle hits in the same frame count only once.
 */
using UnityEngine;

[System.Serializable]
public class ExplodingObjectScript : MonoBehaviour
{
	public GameObject explosionPrefab;
	public float neededBurningTime;
	float burningTime;
	
	float previousTimeMoment;

	public virtual void Update ()
	{
	}

	public virtual void OnParticleCollision (GameObject other)
	{
		if (Time.time != previousTimeMoment) {
			previousTimeMoment = Time.time;
			
			burningTime += Time.deltaTime;
			
			// Fading runs at 1/(1.5·neededBurningTime) per second, so with neededBurningTime 2 a
			// white object drops to about 0.33 before exploding; fading stops once red would go
			// below zero.
			if (renderer.material.color.r - Time.deltaTime / (neededBurningTime * 1.5f) >= 0) {
				
				renderer.material.color = new Color (
					renderer.material.color.r - Time.deltaTime / (neededBurningTime * 1.5f),
			    	renderer.material.color.g - Time.deltaTime / (neededBurningTime * 1.5f),
			    	renderer.material.color.b - Time.deltaTime / (neededBurningTime * 1.5f),
			    	renderer.material.color.a
				);
				
			}
			
			if (burningTime >= neededBurningTime) {
				
				Instantiate (explosionPrefab, transform.position, Quaternion.identity);
				Destroy (gameObject);
				
			}
		}
	}
}
