/*
 * Makes a flying enemy hover around its spawn point. While its sprite is visible, Update picks a
 * random point within range of the start position every 0.2 to 1 seconds, and FixedUpdate pushes
 * the body toward that point with a force proportional to the offset. The first object on
 * TargetLayers found within 20 units becomes Target, which is used only to turn the sprite toward
 * it. Off screen, the target point resets to the spawn position and velocity is zeroed.
 */
using UnityEngine;

[System.Serializable]
public class EnemyFlyRandom : MonoBehaviour {
	public Transform Sprite;
	private bool FacingRight = true;
	private GameObject Target;
	public LayerMask TargetLayers;
	public float range = 5;
	private Vector2 basepos;
	private Vector2 newpos;
	private float wait;
	
	public float FollowSpeed = 20;
	public float Acceleration = 20;
	
	public void Start ()
	{
		// Wander points are offset from this spawn position rather than from the current position,
		// so each new point lies within range of the spawn.
		basepos = transform.position;
	}
	
	public void Flip ()
	{
		FacingRight = !FacingRight;
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;
	}

	public void Update ()
	{
		if (Sprite.GetComponent<Renderer>().isVisible)
		{
			Collider2D Player = Physics2D.OverlapCircle(transform.position, 20, TargetLayers);
			if (Player != null && Target == null) Target = Player.gameObject;
			
			if (Target != null)
			{
				if (Target.transform.position.x > transform.position.x && FacingRight == false) Flip();
				else if (Target.transform.position.x < transform.position.x && FacingRight) Flip();
			}
			
			if (wait <= 0)
			{
				newpos = basepos;
				newpos.x += Random.Range(-range, range);
				newpos.y += Random.Range(-range, range);
				wait = Random.Range(0.2f, 1);
			}
			else wait -= 1 * Time.deltaTime;
		}
		else newpos = basepos;
	}

	public void FixedUpdate ()
	{
		if (Sprite.GetComponent<Renderer>().isVisible)
		{
			// Speed caps apply per axis and only in the current heading: on x while moving the way
			// the enemy faces, and on y while moving toward newpos.
			if (GetComponent<Rigidbody2D>().velocity.x > FollowSpeed && FacingRight) { Vector2 velocity = GetComponent<Rigidbody2D>().velocity; velocity.x = FollowSpeed; GetComponent<Rigidbody2D>().velocity = velocity; }
			else if (GetComponent<Rigidbody2D>().velocity.x < -FollowSpeed && FacingRight == false) { Vector2 velocity = GetComponent<Rigidbody2D>().velocity; velocity.x = -FollowSpeed; GetComponent<Rigidbody2D>().velocity = velocity; }
			
			if(GetComponent<Rigidbody2D>().velocity.y > FollowSpeed && newpos.y > transform.position.y) { Vector2 velocity = GetComponent<Rigidbody2D>().velocity; velocity.y = FollowSpeed; GetComponent<Rigidbody2D>().velocity = velocity; }
			else if(GetComponent<Rigidbody2D>().velocity.y < -FollowSpeed && newpos.y < transform.position.y) { Vector2 velocity = GetComponent<Rigidbody2D>().velocity; velocity.y = -FollowSpeed; GetComponent<Rigidbody2D>().velocity = velocity; }
			
			// With FollowSpeed 20, full Acceleration is used while both velocity components are
			// under 10, and half is used otherwise, so the push eases off at speed.
			if(GetComponent<Rigidbody2D>().velocity.x < FollowSpeed * 0.5f && GetComponent<Rigidbody2D>().velocity.x > -FollowSpeed * 0.5f && GetComponent<Rigidbody2D>().velocity.y < FollowSpeed * 0.5f && GetComponent<Rigidbody2D>().velocity.y > -FollowSpeed * 0.5f)
			{
				GetComponent<Rigidbody2D>().AddForce((newpos - (Vector2)transform.position) * Acceleration * Time.fixedDeltaTime);
			}
			else GetComponent<Rigidbody2D>().AddForce((newpos - (Vector2)transform.position) * (Acceleration / 2) * Time.fixedDeltaTime);
		}
		else GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
	}
}
