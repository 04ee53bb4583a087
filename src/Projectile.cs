/*
 * Moves a 2D projectile through its Rigidbody2D in one of eight directions coded by MoveDir,
 * optionally speeding up over time. Start waits one frame, then sets on so FixedUpdate begins
 * driving velocity, and runs the acceleration loop. Update keeps the sprite's facing in line with
 * MoveDir. It destroys the object once it strays more than 15 units from the main camera on either
 * axis. SetDir and Reflect change MoveDir from outside.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Projectile : MonoBehaviour
{
	public int MoveDir;

	public float MoveSpeed;

	public float AccelerateSpeed;

	public float AccelerateSpeedMax;

	public float MoveSpeedMax;

	public bool Rotate;

	private bool on;

	public Projectile()
	{
		MoveSpeed = 15f;
		MoveSpeedMax = 30f;
		Rotate = true;
	}

	/// <summary>
	/// Each frame MoveSpeed grows by AccelerateSpeed * deltaTime, and AccelerateSpeed itself grows
	/// by AccelerateSpeedMax * deltaTime until it reaches that cap. Example: MoveSpeed 15,
	/// AccelerateSpeed 10 and deltaTime 0.02 add 0.2 per frame. The final assignment snaps any
	/// overshoot back to MoveSpeedMax.
	/// </summary>
	public virtual IEnumerator Start()
	{
		yield return null;
		on = true;
		if (!(AccelerateSpeed <= 0f))
		{
			while (MoveSpeed < MoveSpeedMax)
			{
				MoveSpeed += AccelerateSpeed * Time.deltaTime;
				if (!(AccelerateSpeedMax <= 0f))
				{
					if (!(AccelerateSpeed >= AccelerateSpeedMax))
					{
						AccelerateSpeed += AccelerateSpeedMax * Time.deltaTime;
					}
					else
					{
						AccelerateSpeed = AccelerateSpeedMax;
					}
				}
				yield return null;
			}
			MoveSpeed = MoveSpeedMax;
		}
	}

	/// <summary>
	/// The float is truncated toward zero, so 2.7 gives direction 2.
	/// </summary>
	public virtual void SetDir(float newdir)
	{
		MoveDir = (int)newdir;
	}

	public virtual void FlipHorizontal()
	{
		Vector3 localScale = transform.localScale;
		localScale.x = -transform.localScale.x;
		transform.localScale = localScale;
	}

	public virtual void FlipVerticalUp()
	{
		transform.localEulerAngles = new Vector3(0f, 0f, 90f);
	}

	public virtual void FlipVerticalDown()
	{
		transform.localEulerAngles = new Vector3(0f, 0f, 270f);
	}

	/// <summary>
	/// Reverses the direction: 0 and 1 swap, 2 and 3 swap, and each diagonal becomes its opposite
	/// (4, up-right, turns into 7, down-left, and 5 into 6). A negative MoveDir becomes 0, and
	/// values of 8 or more stay unchanged.
	/// </summary>
	public virtual void Reflect(GameObject obj)
	{
		if (MoveDir < 2)
		{
			if (MoveDir == 0)
			{
				MoveDir = 1;
			}
			else
			{
				MoveDir = 0;
			}
		}
		else if (MoveDir >= 2 && MoveDir < 4)
		{
			if (MoveDir == 2)
			{
				MoveDir = 3;
			}
			else if (MoveDir == 3)
			{
				MoveDir = 2;
			}
		}
		else if (MoveDir >= 4 && MoveDir < 6)
		{
			if (MoveDir == 4)
			{
				MoveDir = 7;
			}
			else if (MoveDir == 5)
			{
				MoveDir = 6;
			}
		}
		else if (MoveDir >= 6)
		{
			if (MoveDir == 6)
			{
				MoveDir = 5;
			}
			else if (MoveDir == 7)
			{
				MoveDir = 4;
			}
		}
	}

	public virtual void Update()
	{
		if (Rotate)
		{
			// Only exact x scales of 1 and -1 are checked. Moving left (1) with scale 1 flips to
			// -1, and moving right (0) with scale -1 flips back.
			if (!(transform.localScale.x != 1f || MoveDir == 0 || MoveDir >= 2))
			{
				FlipHorizontal();
			}
			else if (!(transform.localScale.x != -1f || MoveDir == 1 || MoveDir >= 2))
			{
				FlipHorizontal();
			}
			if (transform.localRotation.z != 90f && MoveDir == 2)
			{
				FlipVerticalUp();
			}
			else if (transform.localRotation.z != 270f && MoveDir == 3)
			{
				FlipVerticalDown();
			}
			// Diagonals set both angle and x scale every frame: up-right is 45° facing right,
			// down-right -45°, up-left -45° mirrored and down-left 45° mirrored.
			if (MoveDir == 4)
			{
				transform.localEulerAngles = new Vector3(0f, 0f, 45f);
				Vector3 localScale = transform.localScale;
				localScale.x = 1f;
				transform.localScale = localScale;
			}
			if (MoveDir == 5)
			{
				transform.localEulerAngles = new Vector3(0f, 0f, -45f);
				Vector3 localScale = transform.localScale;
				localScale.x = 1f;
				transform.localScale = localScale;
			}
			if (MoveDir == 6)
			{
				transform.localEulerAngles = new Vector3(0f, 0f, -45f);
				Vector3 localScale = transform.localScale;
				localScale.x = -1f;
				transform.localScale = localScale;
			}
			if (MoveDir == 7)
			{
				transform.localEulerAngles = new Vector3(0f, 0f, 45f);
				Vector3 localScale = transform.localScale;
				localScale.x = -1f;
				transform.localScale = localScale;
			}
		}
		if (transform.position.x > Camera.main.transform.position.x + 15f || transform.position.x < Camera.main.transform.position.x - 15f)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else if (transform.position.y > Camera.main.transform.position.y + 15f || transform.position.y < Camera.main.transform.position.y - 15f)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void FixedUpdate()
	{
		if (on)
		{
			// Cardinal directions set one axis and keep the other, so other forces still act on
			// it. Diagonals set both axes to 0.75 of MoveSpeed; for example, speed 20 in direction
			// 4 gives (15, 15).
			if (MoveDir == 0)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(MoveSpeed, GetComponent<Rigidbody2D>().velocity.y);
			}
			else if (MoveDir == 1)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(0f - MoveSpeed, GetComponent<Rigidbody2D>().velocity.y);
			}
			else if (MoveDir == 2)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, MoveSpeed);
			}
			else if (MoveDir == 3)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0f - MoveSpeed);
			}
			else if (MoveDir == 4)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(MoveSpeed * 0.75f, MoveSpeed * 0.75f);
			}
			else if (MoveDir == 5)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(MoveSpeed * 0.75f, (0f - MoveSpeed) * 0.75f);
			}
			else if (MoveDir == 6)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2((0f - MoveSpeed) * 0.75f, MoveSpeed * 0.75f);
			}
			else if (MoveDir == 7)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2((0f - MoveSpeed) * 0.75f, (0f - MoveSpeed) * 0.75f);
			}
		}
	}
}
