/*
 * While Enabled, each physics step moves TheEnemy's Rigidbody2D to this object's position plus
 * FollowSpeed * deltaTime along its local right axis. Enablefunction and Disablefunction switch
 * this on and off.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class StraightMovement : MonoBehaviour
{
	public Transform TheEnemy;

	public float FollowSpeed;

	public bool Enabled;

	private bool fliplock;

	public RaycastHit hit;

	public StraightMovement()
	{
		FollowSpeed = 2f;
		Enabled = true;
	}

	public virtual void Start()
	{
	}

	public virtual void Enablefunction()
	{
		Enabled = true;
	}

	public virtual void Disablefunction()
	{
		Enabled = false;
	}

	/// <summary>
	/// Turns the object 180° about y, reversing its right axis. It is skipped when a Dangerous
	/// component is present, and it stays locked for 0.2 s so that repeated calls flip only once.
	/// </summary>
	public virtual IEnumerator Reflect()
	{
		if (fliplock || GetComponent<Dangerous>())
		{
			yield break;
		}
		fliplock = true;
		float flippedY = transform.eulerAngles.y - 180f;
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.y = flippedY;
		transform.eulerAngles = eulerAngles;
		yield return new WaitForSeconds(0.2f);
		fliplock = false;
	}

	public virtual void FixedUpdate()
	{
		if (Enabled)
		{
			TheEnemy.GetComponent<Rigidbody2D>().MovePosition(GetComponent<Rigidbody2D>().position + (Vector2)(transform.right * FollowSpeed * Time.deltaTime));
		}
	}
}
