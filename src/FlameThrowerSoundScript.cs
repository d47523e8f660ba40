/*
 * While Fire1 is held, raises the volume by 5 per second; otherwise lowers it by 1 per second,
 * kept within 0 to 1.
 */
using UnityEngine;

[System.Serializable]
public class FlameThrowerSoundScript : MonoBehaviour
{
	public virtual void Update ()
	{
		if (Input.GetButton ("Fire1"))
			audio.volume = Mathf.Clamp01 (audio.volume + 5f * Time.deltaTime);
		else
			audio.volume = Mathf.Clamp01 (audio.volume - 1f * Time.deltaTime);
	}
}
