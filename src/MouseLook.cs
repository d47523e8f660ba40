/*
 * Turns the object from mouse movement. Each frame it adds the scaled mouse deltas for the chosen
 * axes to running angles, clamps them, and applies yaw and pitch on top of the rotation saved in
 * Start. Start must run first so originalRotation holds the starting local rotation, and it
 * freezes any rigidbody's rotation so physics does not turn the object. Aiming and NormalSpeed
 * switch the sensitivity between 1 and 8.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Mouse Look JS")]
public class MouseLook : MonoBehaviour
{
	public RotationAxes axes;

	public float sensitivityX;

	public float sensitivityY;

	public float minimumX;

	public float maximumX;

	public float minimumY;

	public float maximumY;

	/// <summary>
	/// Running angles in degrees, kept between frames so each frame's mouse delta adds to them.
	/// </summary>
	public float rotationX;

	public float rotationY;

	private Quaternion originalRotation;

	public MouseLook()
	{
		axes = RotationAxes.MouseXAndY;
		sensitivityX = 8f;
		sensitivityY = 8f;
		minimumX = -360f;
		maximumX = 360f;
		minimumY = -60f;
		maximumY = 60f;
	}

	public virtual void Update()
	{
		if (axes == RotationAxes.MouseXAndY)
		{
			rotationX += Input.GetAxis("Mouse X") * sensitivityX;
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationX = ClampAngle(rotationX, minimumX, maximumX);
			rotationY = ClampAngle(rotationY, minimumY, maximumY);
			Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
			Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, Vector3.left);
			// Yaw comes before pitch, so pitch turns about the already yawed axis and adds no
			// roll.
			transform.localRotation = originalRotation * xQuaternion * yQuaternion;
		}
		else if (axes == RotationAxes.MouseX)
		{
			rotationX += Input.GetAxis("Mouse X") * sensitivityX;
			rotationX = ClampAngle(rotationX, minimumX, maximumX);
			Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
			transform.localRotation = originalRotation * xQuaternion;
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = ClampAngle(rotationY, minimumY, maximumY);
			Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, Vector3.left);
			transform.localRotation = originalRotation * yQuaternion;
		}
	}

	public virtual void Start()
	{
		if (rigidbody)
		{
			rigidbody.freezeRotation = true;
		}
		originalRotation = transform.localRotation;
	}

	public static float ClampAngle(float angle, float min, float max)
	{
		// Wraps once by 360 before clamping, so 370 becomes 10, and with the default -360..360 yaw
		// range the yaw does not stop at a limit.
		if (angle < -360f)
		{
			angle += 360f;
		}
		if (angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}

	public virtual void Aiming()
	{
		sensitivityX = 1f;
		sensitivityY = 1f;
	}

	public virtual void NormalSpeed()
	{
		sensitivityX = 8f;
		sensitivityY = 8f;
	}

	public virtual void Main()
	{
	}
}
