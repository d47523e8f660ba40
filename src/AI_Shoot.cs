/*
 * Drives an enemy that hovers and, when the player is in range and in plain sight, turns and
 * drifts toward them and fires. Start finds the target by the Player tag and records the starting
 * height. Update then checks CanSeeTarget and starts the Shoot coroutine once the enemy faces
 * close enough. Shooting is shared by Update and the coroutines and acts as a lock, so at most one
 * shot runs per 0.15 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AI_Shoot : MonoBehaviour
{
	public virtual void Main()
	{
	}

	public float attackRange;

	public float shootAngleDistance;

	public float Damage;

	public Transform target;

	public GameObject ShootPoint;

	public bool NoGravity;

	public Rigidbody Bullet;

	public AudioClip Shot;

	private bool Shooting;

	/// <summary>
	/// Local height the enemy eases back to; Start overwrites the constructor's 5 with the starting
	/// height.
	/// </summary>
	private float HeightZ;

	public AI_Shoot()
	{
		attackRange = 30f;
		shootAngleDistance = 10f;
		Damage = 10f;
		HeightZ = 5f;
	}

	public virtual void Start()
	{
		if (target == null && GameObject.FindWithTag("Player"))
		{
			target = GameObject.FindWithTag("Player").transform;
		}
		HeightZ = transform.localPosition.y;
	}

	public virtual void Update()
	{
		if (NoGravity)
		{
			transform.rigidbody.useGravity = false;
			// A t of deltaTime*0.2 closes only a small part of the gap per frame, about 0.3% at 60
			// fps, so the height settles slowly.
			float y = Mathf.Lerp(transform.localPosition.y, HeightZ, Time.deltaTime * 0.2f);
			Vector3 position = transform.localPosition;
			position.y = y;
			transform.localPosition = position;
		}
		// At or above HeightZ the enemy gets a small upward nudge each frame.
		if (transform.localPosition.y >= HeightZ)
		{
			transform.localPosition = transform.localPosition + Mathf.Sin(Time.deltaTime * 0.5f) * Vector3.up * 0.05f;
		}
		if (CanSeeTarget())
		{
			Quaternion rotation = Quaternion.LookRotation(target.position - transform.position, Vector3.up);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 15f);
			transform.position = Vector3.Lerp(transform.position, target.transform.position + new Vector3(0.5f, 0f, 0.5f), Time.deltaTime * 0.5f);
			Vector3 from = transform.TransformDirection(Vector3.forward);
			Vector3 to = target.position - transform.position;
			// Fires only when forward is within shootAngleDistance degrees (10 by default) of the
			// target and no shot is running.
			if (Vector3.Angle(from, to) < shootAngleDistance && !Shooting)
			{
				StartCoroutine(Shoot());
			}
		}
	}

	public virtual bool CanSeeTarget()
	{
		// Needs the target within attackRange and also the first collider on the line, so anything
		// in between blocks sight.
		return target && Vector3.Distance(transform.position, target.position) <= attackRange && Physics.Linecast(transform.position, target.position, out var hitInfo) && hitInfo.transform == target;
	}

	public virtual IEnumerator Shoot()
	{
		Shooting = true;
		Rigidbody shots = (Rigidbody)Instantiate(Bullet, ShootPoint.transform.position, target.rotation);
		shots.velocity = transform.TransformDirection(Vector3.forward * 40f);
		Vector3 direction = Spread();
		RaycastHit hit;
		audio.PlayOneShot(Shot);
		// The damage ray takes the spread direction and twice attackRange, 60 units by default,
		// apart from the bullet body's path.
		if (Physics.Raycast(transform.position, direction, out hit, attackRange * 2f))
		{
			hit.collider.SendMessageUpwards("ApplyDamage", (int)Damage, SendMessageOptions.DontRequireReceiver);
			if (hit.rigidbody)
			{
				hit.rigidbody.AddForceAtPosition(250f * direction, hit.point);
			}
		}
		yield return new WaitForSeconds(0.15f);
		Shooting = false;
	}

	public virtual IEnumerator ShootProjectile()
	{
		float vx = (1 - 2 * UnityEngine.Random.value) * 0.08f;
		Shooting = true;
		Rigidbody projectile = (Rigidbody)Instantiate(Bullet, transform.position, target.rotation);
		projectile.velocity = transform.TransformDirection(new Vector3(UnityEngine.Random.Range(-vx, vx), 0f, 1f) * 35f);
		yield return new WaitForSeconds(0.15f);
		Shooting = false;
	}

	public virtual Vector3 Spread()
	{
		// Each offset is uniform in [-0.2, 0.2] against a forward of 1, tilting the ray up to
		// about 11 degrees per axis.
		float x = (1 - 2 * UnityEngine.Random.value) * 0.2f;
		float y = (1 - 2 * UnityEngine.Random.value) * 0.2f;
		return ShootPoint.transform.TransformDirection(new Vector3(x, y, 1f));
	}
}
