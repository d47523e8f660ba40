/*
 * Makes explosion smoke rise: after a particle's energy drops to 1.5 or below, each frame it is
 * lifted by a random amount of up to 10·(1.5 − energy) per second.
 */
using UnityEngine;

[System.Serializable]
public class Explosion : MonoBehaviour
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

		// The particles property hands out a copy, so the edits take effect only once the array is
		// assigned back.
		particleEmitter.particles = particles;
	}
}
