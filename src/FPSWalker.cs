/*
 * Moves the player through a CharacterController every physics step. Input sets the horizontal
 * velocity and a jump only while the player is grounded. Gravity keeps adding to the stored
 * vertical speed. Grounded comes from the previous Move's collision flags, so steering and jumping
 * are ignored in mid-air until the controller lands on something.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class FPSWalker : MonoBehaviour
{
	public float speed = 6f;
	public float jumpSpeed = 8f;
	public float gravity = 20f;

	Vector3 moveDirection = Vector3.zero;
	bool grounded;

	public virtual void FixedUpdate ()
	{
		if (grounded) {
			// We are grounded, so recalculate
			// move direction directly from axes

			moveDirection = new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical"));
			moveDirection = transform.TransformDirection (moveDirection);
			moveDirection *= speed;

			if (Input.GetButton ("Jump")) {
				moveDirection.y = jumpSpeed;
			}
		}

		// Apply gravity
		moveDirection.y -= gravity * Time.deltaTime;

		// Move the controller, and set grounded true or false depending on whether we're standing
		// on something
		CharacterController controller = (CharacterController)GetComponent (typeof(CharacterController));
		CollisionFlags flags = controller.Move (moveDirection * Time.deltaTime);
		grounded = (flags & CollisionFlags.Below) != 0;
	}
}
