/*
 * While Fire1 is held, raises the light by 10 per second with a flicker on a quarter-second cycle;
 * on release it fades down at the same rate.
 */
using UnityEngine;

[System.Serializable]
public class FlameLightScript : MonoBehaviour
{
	public virtual void Update ()
	{
		if (Input.GetButton ("Fire1")) {

			light.intensity = Mathf.Clamp01 (light.intensity + 10f * Time.deltaTime);
			
			int intervalsBetweenBursts = (int)(Time.time * 4);

			// The phase is the time since the last quarter second: at 0.1 it adds 0.1, at 0.2 it
			// adds 0.3.
			if (Time.time - (intervalsBetweenBursts / 4f) < 0.125f)
				light.intensity += (Time.time - intervalsBetweenBursts / 4f) * 1f;
			else
				light.intensity += (0.5f - (Time.time - intervalsBetweenBursts / 4f)) * 1f;

		} else {

			light.intensity = Mathf.Clamp01 (light.intensity - 10f * Time.deltaTime);

		}
	}
}
