/*
 * Each frame, this puts the visible wheel where its WheelCollider touches the ground. It casts a
 * ray down from the collider centre over the suspension travel plus the radius. On a hit, the
 * wheel sits one radius above the hit point; with no hit, it sits at full suspension extension.
 * The wheel then turns with the steer angle and its built-up spin, and a slip prefab spawns
 * wherever sideways slip exceeds 2.
 */
using System;

[System.Serializable]
public class WheelAlignment_Script : UnityEngine.MonoBehaviour
{
	public UnityEngine.WheelCollider CorrespondingCollider;

	public UnityEngine.GameObject SlipPrefab;

	private float RotationValue;

	public WheelAlignment_Script() {}

	public virtual void Update()
	{
		UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
		UnityEngine.Vector3 vector = this.CorrespondingCollider.transform.TransformPoint(this.CorrespondingCollider.center);
		if (UnityEngine.Physics.Raycast(vector, -this.CorrespondingCollider.transform.up, out raycastHit, this.CorrespondingCollider.suspensionDistance + this.CorrespondingCollider.radius)) 
		{
			this.transform.position = raycastHit.point + this.CorrespondingCollider.transform.up * this.CorrespondingCollider.radius;
		}
		else
		{
			this.transform.position = vector - this.CorrespondingCollider.transform.up * this.CorrespondingCollider.suspensionDistance;
		}
		this.transform.rotation = this.CorrespondingCollider.transform.rotation * UnityEngine.Quaternion.Euler(this.RotationValue, this.CorrespondingCollider.steerAngle, 0);
		// rpm times 6 converts revolutions per minute to degrees per second (360/60); for example,
		// 100 rpm adds 600 degrees a second, or 10 degrees in a 60 fps frame.
		this.RotationValue += this.CorrespondingCollider.rpm * 6 * UnityEngine.Time.deltaTime;
		UnityEngine.WheelHit wheelHit = default(UnityEngine.WheelHit);
		this.CorrespondingCollider.GetGroundHit(out wheelHit);
		// This spawns a new instance every frame that the slip magnitude stays above 2.
		if (!(UnityEngine.Mathf.Abs(wheelHit.sidewaysSlip) <= 2f) && (bool)this.SlipPrefab) UnityEngine.Object.Instantiate(this.SlipPrefab, wheelHit.point, UnityEngine.Quaternion.identity);
	}

	public virtual void Main()
	{
	}
}
