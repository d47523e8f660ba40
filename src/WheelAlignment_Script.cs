/*
 * Each frame, this puts the visible wheel where its WheelCollider touches the ground. It casts a
 * ray down from the collider centre over the suspension travel plus the radius. On a hit, the
 * wheel sits one radius above the hit point; with no hit, it sits at full suspension extension.
 * The wheel then turns with the steer angle and its built-up spin, and a slip prefab spawns
 * wherever sideways slip exceeds 2.
 */
using UnityEngine;

[System.Serializable]
public class WheelAlignment_Script : MonoBehaviour
{
	public WheelCollider CorrespondingCollider;

	public GameObject SlipPrefab;

	private float RotationValue;

	public virtual void Update()
	{
		RaycastHit hit;
		Vector3 wheelCenter = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
		if (Physics.Raycast(wheelCenter, -CorrespondingCollider.transform.up, out hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius))
		{
			transform.position = hit.point + CorrespondingCollider.transform.up * CorrespondingCollider.radius;
		}
		else
		{
			transform.position = wheelCenter - CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance;
		}
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0);
		// rpm times 6 converts revolutions per minute to degrees per second (360/60); for example,
		// 100 rpm adds 600 degrees a second, or 10 degrees in a 60 fps frame.
		RotationValue += CorrespondingCollider.rpm * 6 * Time.deltaTime;
		WheelHit wheelHit;
		CorrespondingCollider.GetGroundHit(out wheelHit);
		// This spawns a new instance every frame that the slip magnitude stays above 2.
		if (Mathf.Abs(wheelHit.sidewaysSlip) > 2f && SlipPrefab) Instantiate(SlipPrefab, wheelHit.point, Quaternion.identity);
	}

	public virtual void Main()
	{
	}
}
