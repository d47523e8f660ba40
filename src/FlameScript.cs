/*
 * Shapes one flame burst's particles and removes the burst once it has burned out. An object whose
 * isPrefab stays true is never switched on or destroyed by Update. A clone given
 * setIsPrefab(false) emits while Fire1 is held, becomes inactive for good on release, and destroys
 * itself when no particles remain. LateUpdate reads the particle array and makes the aging
 * particles rise and scatter. While the burst is active, it also pulls new particles into a
 * jittered stream along forward and grows a random sample. Then it writes the array back.
 */
using UnityEngine;

[System.Serializable]
public class FlameScript : MonoBehaviour
{
	public float sizeGrowAtFirst = 3.5f;
	
	public float scatterVelocity = 50;
	public float flyUpVelocity = 8f;

	bool isPrefab = true;
	
	/// <summary>
	/// Only Start sets this to true, so once a release clears it the clone never emits again and
	/// fires just one burst.
	/// </summary>
	bool isActive = true;

	public virtual void Start ()
	{		
		isActive = true;
	}
	
	public virtual void Update ()
	{
		if (Input.GetButton ("Fire1")) {
			if (!particleEmitter.emit && isActive && !isPrefab)
				particleEmitter.emit = true;
		} else {
			isActive = false;
			particleEmitter.emit = false;
		}
			
		// Destroying waits until existing particles have died, so a released burst finishes
		// visibly.
		if (!isActive && !isPrefab && particleEmitter.particles.Length == 0) {
			Destroy (gameObject);
		}
	}

	public virtual void LateUpdate ()
	{		
		var particles = particleEmitter.particles;
		
		for (int i = 0; i < particles.Length; i++) {
			
			var minFlyEnergyAtBegin = 0.9f;
			if (particles [i].energy <= minFlyEnergyAtBegin) {
				// Rise speed grows with the square root of the energy lost below 0.9: at energy
				// 0.45 it is flyUpVelocity·√0.5, about 5.7 per second with the default 8.
				var offsetY = flyUpVelocity * Mathf.Sqrt ((minFlyEnergyAtBegin - particles [i].energy) / minFlyEnergyAtBegin) * Time.deltaTime;
				
				Vector3 newPos;
				newPos = particles [i].position;
				newPos.y = particles [i].position.y + offsetY;

				particles [i].position = newPos;
			}

			var minScatterEnergyAtBegin = 1.5f;
			
			if (particles [i].energy <= minScatterEnergyAtBegin) {

				// Only slow particles get scattered, by a random change of up to
				// ±scatterVelocity·(1.5 − energy) per second on each axis, e.g. ±25 at energy 1.0.
				if (particles [i].velocity.magnitude <= 10f) {
					var offsetX = Time.deltaTime * Random.Range ((minScatterEnergyAtBegin - particles [i].energy) * -scatterVelocity, (minScatterEnergyAtBegin - particles [i].energy) * scatterVelocity);
					var offsetY = Time.deltaTime * Random.Range ((minScatterEnergyAtBegin - particles [i].energy) * -scatterVelocity, (minScatterEnergyAtBegin - particles [i].energy) * scatterVelocity);
					var offsetZ = Time.deltaTime * Random.Range ((minScatterEnergyAtBegin - particles [i].energy) * -scatterVelocity, (minScatterEnergyAtBegin - particles [i].energy) * scatterVelocity);
				
					var scatteredVelocity = particles[i].velocity;
					scatteredVelocity.x = scatteredVelocity.x + offsetX;
					scatteredVelocity.y = scatteredVelocity.y + offsetY;
					scatteredVelocity.z = scatteredVelocity.z + offsetZ;
					particles[i].velocity = scatteredVelocity;
				}

			}

		}	
		
		//Update burning particles
		if (isActive && particleEmitter.emit) {
			
			for (int i = 0; i < particles.Length; i++) {
				
				var minRandomOffsetEnergyAtBegin = 0.4f;
				
				// Only particles within 0.4 energy of maxEnergy, meaning newly emitted ones, are
				// steered here.
				if (particles [i].energy >= particleEmitter.maxEnergy - minRandomOffsetEnergyAtBegin) {
					
					// With age measured as maxEnergy − energy, lerp is (age/0.4)²: at age 0.2 the
					// particle keeps 25% of its own position and takes 75% of the target point.
					var lerp = Mathf.Clamp ((particleEmitter.maxEnergy - particles [i].energy) / minRandomOffsetEnergyAtBegin, 0, 1);
					lerp *= lerp;
					
					// factor varies by up to ±age/4 around 1, so the stream spreads wider as
					// particles age.
					var factor = Random.Range (1f - (particleEmitter.maxEnergy - particles [i].energy) / 4f, 1f + (particleEmitter.maxEnergy - particles [i].energy) / 4);
					
					// targetPoint lies ahead of the emitter along forward, 2.5·factor·age/0.4 units
					// out, so about 2.5 units at age 0.4.
					var targetPoint = particleEmitter.transform.position + transform.forward * 2.5f * factor * ((particleEmitter.maxEnergy - particles [i].energy) / minRandomOffsetEnergyAtBegin);
					
					// Velocity is reset to 6 along forward every frame and then jittered on each
					// axis by up to ±age/0.4.
					particles [i].velocity = transform.forward * 6f;
					
					var velocity = particles [i].velocity;
					velocity.x = velocity.x + Random.Range (-((particleEmitter.maxEnergy - particles [i].energy) / minRandomOffsetEnergyAtBegin), (particleEmitter.maxEnergy - particles [i].energy) / minRandomOffsetEnergyAtBegin);
					velocity.y = velocity.y + Random.Range (-((particleEmitter.maxEnergy - particles [i].energy) / minRandomOffsetEnergyAtBegin), (particleEmitter.maxEnergy - particles [i].energy) / minRandomOffsetEnergyAtBegin);
					velocity.z = velocity.z + Random.Range (-((particleEmitter.maxEnergy - particles [i].energy) / minRandomOffsetEnergyAtBegin), (particleEmitter.maxEnergy - particles [i].energy) / minRandomOffsetEnergyAtBegin);
					particles [i].velocity = velocity;
					
					// Larger particles aim a quarter of their size lower.
					if (particles [i].size < 0.2f)
						particles [i].position = particles [i].position * lerp + targetPoint * (1 - lerp);
					else
						particles [i].position = particles [i].position * lerp + (targetPoint + new Vector3 (0, -particles [i].size / 4f, 0)) * (1 - lerp);
					
					// Keeps steered particles at or above y = 0.
					var y = Mathf.Clamp (particles [i].position.y, 0, 10000);
					var forClamp = particles [i].position;
					forClamp.y = y;
					particles [i].position = forClamp;
				}
				
			}
			
			// Picks about half as many random indices as there are particles; integer Random.Range
			// excludes its upper bound, so the first and last particles are never picked, and an
			// index may come up twice.
			for (var j = 0; j < particles.Length / 2f; j++) {
				var i = Mathf.Clamp (Random.Range (1, particles.Length - 1), 0, particles.Length - 1);
				
				var minEnergy = 0.04f;
				var maxEnergy = 0.25f;
				
				// Only particles aged 0.04 to 0.25 grow by sizeGrowAtFirst per second and sink by
				// 1 per second, so how much each one grows depends on how often it is picked.
				if (particles [i].energy >= particleEmitter.maxEnergy - maxEnergy &&
			particles [i].energy <= particleEmitter.maxEnergy - minEnergy) {
					
					particles [i].size += this.sizeGrowAtFirst * Time.deltaTime;
					
					var forPos = particles[i].position;
					forPos.y = particles[i].position.y - 1f * Time.deltaTime;
					particles[i].position = forPos;
				}
			}
		}
		
		// Assigning back is required, because the particles property returns a copy.
		particleEmitter.particles = particles;
	}

	/// <summary>
	/// FlameCoreScript passes false to its clones, which lets them emit and destroy themselves.
	/// </summary>
	public virtual void setIsPrefab (bool value)
	{
		isPrefab = value;
	}
}
