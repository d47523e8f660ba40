/*
 * Lifts explosion particles in LateUpdate once their energy is at most 1.5, with a random rise of
 * up to 10·(1.5 − energy) per second, e.g. 10 at energy 0.5.
 */
using UnityEngine;

[System.Serializable]
public class ExplosionScript : MonoBehaviour
{
	public virtual void Update ()
	{
		
	}

	public virtual void LateUpdate ()
	{
		Particle[] particles = particleEmitter.particles;

		for (int i = 0; i < particles.Length; i++) {
			if (particles [i].energy <= 1.5f) {
				float offsetY = Random.Range (0, 10f * (1.5f - particles [i].energy));
				Vector3 newPos;
				newPos = particles [i].position;
				newPos.y = particles [i].position.y + offsetY * Time.deltaTime;

				particles [i].position = newPos;
			}
		}

		particleEmitter.particles = particles;
	}
}
