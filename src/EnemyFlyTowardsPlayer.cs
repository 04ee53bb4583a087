/*
 * Makes a flying enemy chase the first object on TargetLayers found within FollowRange, steering
 * with a force toward it on each physics step. Update acquires the target and flips the sprite to
 * face it, and FixedUpdate caps the speed and applies the force. With DisableAtRange set, both do
 * nothing while the sprite is off screen, and the body keeps whatever velocity it had.
 */
using UnityEngine;

[System.Serializable]
public class EnemyFlyTowardsPlayer : MonoBehaviour {
	public Transform Sprite;
	private bool FacingRight = true;
	public GameObject Target;
	public LayerMask TargetLayers;
	
	public float FollowSpeed = 20;
	public float Acceleration = 20;
	public float FollowRange = 8;
	public bool DisableAtRange = true;
	
	public void Start ()
	{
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
		if (Sprite.GetComponent<Renderer>().isVisible || DisableAtRange == false)
		{
			Collider2D Player = Physics2D.OverlapCircle(transform.position, FollowRange, TargetLayers);
			// Target is set once and never cleared here, so the chase goes on even after the
			// target leaves FollowRange.
			if (Player != null && Target == null) Target = Player.gameObject;
			
			if (Target != null)
			{
				if (Target.transform.position.x > transform.position.x && FacingRight == false) Flip();
				else if (Target.transform.position.x < transform.position.x && FacingRight) Flip();
			}
		}
	}

	public void FixedUpdate ()
	{
		if (Sprite.GetComponent<Renderer>().isVisible || DisableAtRange == false)
		{
			if (Target != null)
			{
				// Each axis is capped at FollowSpeed only while moving toward the target on that
				// axis.
				if (GetComponent<Rigidbody2D>().velocity.x > FollowSpeed && FacingRight) { Vector2 velocity = GetComponent<Rigidbody2D>().velocity; velocity.x = FollowSpeed; GetComponent<Rigidbody2D>().velocity = velocity; }
				else if (GetComponent<Rigidbody2D>().velocity.x < -FollowSpeed && FacingRight == false) { Vector2 velocity = GetComponent<Rigidbody2D>().velocity; velocity.x = -FollowSpeed; GetComponent<Rigidbody2D>().velocity = velocity; }
				
				if(GetComponent<Rigidbody2D>().velocity.y > FollowSpeed && Target.transform.position.y > transform.position.y) { Vector2 velocity = GetComponent<Rigidbody2D>().velocity; velocity.y = FollowSpeed; GetComponent<Rigidbody2D>().velocity = velocity; }
				else if(GetComponent<Rigidbody2D>().velocity.y < -FollowSpeed && Target.transform.position.y < transform.position.y) { Vector2 velocity = GetComponent<Rigidbody2D>().velocity; velocity.y = -FollowSpeed; GetComponent<Rigidbody2D>().velocity = velocity; }
				
				if(GetComponent<Rigidbody2D>().velocity.x < FollowSpeed * 0.5f && GetComponent<Rigidbody2D>().velocity.x > -FollowSpeed * 0.5f && GetComponent<Rigidbody2D>().velocity.y < FollowSpeed * 0.5f && GetComponent<Rigidbody2D>().velocity.y > -FollowSpeed * 0.5f)
				{
					// The force scales with distance: a target 4 units away with Acceleration 20
					// gives 80 times fixedDeltaTime per step. It is halved once either velocity
					// component reaches half of FollowSpeed.
					GetComponent<Rigidbody2D>().AddForce((Target.transform.position - transform.position) * Acceleration * Time.fixedDeltaTime);
				}
				else GetComponent<Rigidbody2D>().AddForce((Target.transform.position - transform.position) * (Acceleration / 2) * Time.fixedDeltaTime);
			}
		}
	}
}
