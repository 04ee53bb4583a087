/*
 * Moves an enemy and makes it attack while its sprite is visible. Update sets animator values,
 * counts down the attack cooldown and looks for a target every few frames. FixedUpdate sets the
 * velocity, chases the target while keeping StopRange away, starts attacks, wanders when there is
 * no target, and turns at ledges and walls. Both methods share Moving, TheMoveSpeed, Target and
 * attacking. Bounce, Jump and Attack are coroutines; lock flags stop a second copy from starting
 * while one is running.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyAI : MonoBehaviour
{
	/// <summary>
	/// Set from sprite visibility in each Update; off-screen enemies skip the AI and lose their
	/// horizontal speed.
	/// </summary>
	private bool ActiveNow;
	
	public Transform Sprite;
	private Animator Anim;
	
	private bool FacingRight = true;
	
	private bool Grounded = true;
	private bool Landed = true;
	
	public Transform Groundcheck;
	public Transform Edgecheck;
	public LayerMask WhatIsGround;
	
	public bool Targeting = true;
	
	public bool Wandering;
	private float WanderingDelay;
	
	public GameObject Target;
	public bool TargetAnywhere;
	public LayerMask TargetLayers;
	
	public float MoveSpeed = 5;
	/// <summary>
	/// Wander direction: 1 is right, -1 is left, 0 means idle.
	/// </summary>
	private int Move;
	private float TheMoveSpeed;
	private bool Moving;
	
	public float MoveSpeedY;
	private float TheMoveSpeedY;
	private bool MovingY;
	
	public float FollowRange = 8;
	public float StopRange;
	public float AttackRange = 8;
	private bool jumplock;
	
	public Transform FirePos;
	/// <summary>
	/// Passed to projectiles as a direction: 0 when the target or wander heading is to the right, 1
	/// when it is to the left.
	/// </summary>
	private int Aim;
	/// <summary>
	/// Attack cooldown. It starts at 2, so the first attack comes after about two seconds on
	/// screen.
	/// </summary>
	private float WaitDelay = 2;
	public float AttackWaitDelay = 2;
	public bool AttackAnimation;
	public float AttackAnimDur;
	public GameObject Projectile;
	public bool RotateProjectile;
	public bool Asleep;
	public bool CanMoveInAir;
	public float BounceOnGroundDelay = -1;
	public float JumpPower = 200;
	/// <summary>
	/// Frame counter that limits how often targets are searched for.
	/// </summary>
	private int skip;
	private int skip2;
	private bool attacking;

	public void Start()
    {
        Anim = Sprite.GetComponent<Animator>();
    }

    /// <summary>
    /// Mirrors the enemy by flipping the sign of its x scale and flips FacingRight to match.
    /// </summary>
    public void Flip()
    {
        FacingRight = !FacingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    public void Update()
    {
		if (Sprite.GetComponent<Renderer>().isVisible)
		{
			ActiveNow = true;
			Anim.enabled = true;
		}
		else
		{
			ActiveNow = false;
			Anim.enabled = false;
			
			// Only the vertical speed is kept, so an off-screen enemy still falls but doesn't
			// slide.
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
		}
		
		if (ActiveNow)
		{		
	        if (Anim != null)
	        {
	            if (Groundcheck != null)
	                Anim.SetBool("Grounded", Grounded);
	            if (MoveSpeed != 0)
	                Anim.SetBool("Moving", Moving);
	        }
	
	        if (!(WaitDelay <= 0))
	            if (Projectile != null || AttackAnimation)
	                WaitDelay -= 1 * Time.deltaTime;
	
	        if (Targeting == true)
	        {
				// Scans run once the counter reaches 3 without a target or 10 with one, and each
				// scan resets the counter.
				if ((skip >= 3 && Target == null || skip >= 10 && Target != null) && !attacking)
				{
					skip = 0;
					Collider2D checktarget = Physics2D.OverlapCircle(transform.position, FollowRange, TargetLayers);
					if (checktarget != null && Target == null)
	                {
						// A new target is taken only if it is in front of the enemy, unless
						// TargetAnywhere is set.
						if (checktarget.transform.position.x > transform.position.x && FacingRight ||
							checktarget.transform.position.x < transform.position.x && !FacingRight ||
							TargetAnywhere)
	                    	Target = checktarget.gameObject;
	                }
					
					if (Target != null)
	                {
	                    if (Target.transform.position.x > transform.position.x && !FacingRight)
	                        Flip();
	                    else if (Target.transform.position.x < transform.position.x && FacingRight)
	                        Flip();

	                    // The target is dropped once it is more than twice FollowRange away on
	                    // either axis; with FollowRange 8 that is beyond 16 units.
	                    if (Target.transform.position.x > transform.position.x + FollowRange * 2 ||
	                        Target.transform.position.x < transform.position.x - FollowRange * 2 ||
	                        Target.transform.position.y > transform.position.y + FollowRange * 2 || Target.transform.position.y < transform.position.y - FollowRange * 2)
	                    {
	                        Target = null;
	                    }
	                }
				}
				else
					skip++;
	        }
		}
    }

    public void FixedUpdate()
    {		
		if (ActiveNow)
		{
	        if (Groundcheck != null)
	            Grounded = Physics2D.OverlapCircle(Groundcheck.position, .1f, WhatIsGround);
	
	        if (Moving && !attacking)
	            GetComponent<Rigidbody2D>().velocity = new Vector2(TheMoveSpeed, GetComponent<Rigidbody2D>().velocity.y);
			
			// Vertical chasing only happens when gravity is not 1, for example at the 0.2 that
			// Enemy sets in water.
			if (MovingY && !attacking && Target != null && GetComponent<Rigidbody2D>().gravityScale != 1)
	            GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, TheMoveSpeedY);
			
	        if (Moving == false)
	            GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
	
	        // Bounce holds bouncelock, so only one bounce runs while the enemy is on the ground.
	        if (Grounded == true && BounceOnGroundDelay > 0 && !bouncelock)
	            StartCoroutine(Bounce());
	
	        if (Targeting == true && !attacking)
	        {
	            if (Target != null)
	            {
	                if (Grounded || (!Grounded && CanMoveInAir))
	                {
	                    // Positive when the target is to the right.
	                    float distance = Target.transform.position.x - transform.position.x;
	
	                    if (distance > 0)
	                    {
	                        // Uses a dead zone of ±0.2 around StopRange. With StopRange 3: a
	                        // distance of 5 moves right, 3.1 stops, and 1 backs away to the left.
	                        // A distance of exactly 3.2 falls to the last branch and also backs
	                        // away.
	                        if (distance > StopRange + .2f)
	                        {
	                            TheMoveSpeed = MoveSpeed;
	                            Moving = true;
	                        }
	                        else if (distance < StopRange + .2f && distance > StopRange - .2f)
	                            Moving = false;
	                        else
	                        {
	                            TheMoveSpeed = -MoveSpeed;
	                            Moving = true;
	                        }
	
	                        Aim = 0;
	
	                        // Attacks once the cooldown is over and the target is nearer than
	                        // AttackRange.
	                        if (!(WaitDelay > 0) && !(distance >= AttackRange))
	                            if (Projectile != null || AttackAnimation)
	                                StartCoroutine(Attack());
	                    }
	                    else
	                    {
	                        // The same as the right-hand case, with the distances negated.
	                        if (distance < -(StopRange + .2f))
	                        {
	                            TheMoveSpeed = -MoveSpeed;
	                            Moving = true;
	                        }
	                        else if (distance > -(StopRange + .2f) && distance < -(StopRange - .2f))
	                            Moving = false;
	                        else
	                        {
	                            TheMoveSpeed = MoveSpeed;
	                            Moving = true;
	                        }
	
							Aim = 1;
	                        if (!(WaitDelay > 0) && !(distance <= -AttackRange))
	                            if (Projectile != null || AttackAnimation)
	                                StartCoroutine(Attack());						
	                    }
						
						if (MoveSpeedY != 0 && GetComponent<Rigidbody2D>().gravityScale != 1)
						{
							// Aims for a point 2 units above the target.
							float distanceY = (Target.transform.position.y + 2) - transform.position.y;
							
							if (distanceY != 0)
							{
								if (distanceY > StopRange + .2f)
		                        {
		                            TheMoveSpeedY = MoveSpeedY;
		                            MovingY = true;
		                        }
		                        else if (distanceY < StopRange + .2f && distanceY > StopRange - .2f)
		                            MovingY = false;
		                        else
		                        {
		                            TheMoveSpeedY = -MoveSpeedY;
		                            MovingY = true;
		                        }
							}						
						}
	                    // Sets the scale straight to ±1 toward the target; FacingRight is not
	                    // changed here.
	                    if (Target.transform.position.x < transform.position.x)
	                        transform.localScale = new Vector3(-1, 1, 1);
						else if (Target.transform.position.x > transform.position.x)
							transform.localScale = new Vector3(1, 1, 1);
	                }
	            }
	            else if (Wandering == true)
	                Moving = false;
	        }
	
	        if (Wandering == true && Target == null)
	        {
	            // Each time the timer runs out, Move switches between a random direction and 0.
	            // The next wait is 2–7 seconds if the enemy was moving and 1–4 seconds if not, and
	            // Moving is toggled.
	            if (!(WanderingDelay > 0))
	            {
	                if (Moving == true)
	                    WanderingDelay = Random.Range(2f, 7f);
	                else
	                    WanderingDelay = Random.Range(1f, 4f);
	
	                Moving = !Moving;
	
	                if (Move == 0)
	                {
	                    // The integer overload returns only 0 or 1.
	                    float randomDir = Random.Range(0, 2);
	
	                    if (randomDir == 0)
	                    {
	                        Move = 1;
	                        if (!FacingRight)
	                            Flip();
	                    }
	                    else
	                    {
	                        Move = -1;
	                        if (FacingRight)
	                            Flip();
	                    }
	                }
	                else
	                    Move = 0;
	            }
	            else
	                WanderingDelay -= 1 * Time.deltaTime;
	
	            // While Move is not zero, the wandering speed and direction are applied again
	            // every step.
	            if (Move == 1)
	            {
	                TheMoveSpeed = MoveSpeed;
	                Moving = true;
	                Aim = 0;
	            }
	            if (Move == -1)
	            {
	                TheMoveSpeed = -MoveSpeed;
	                Moving = true;
	                Aim = 1;
	            }
	        }
	
	        // Casts a ray up to 100 units down from Edgecheck. If the ground is more than 1 unit
	        // below, or there is none, a chasing enemy stops and a wandering one turns round and
	        // reverses Move.
	        if (Edgecheck != null)
	        {
	            RaycastHit2D checkGround = Physics2D.Raycast(Edgecheck.transform.position, -Vector2.up, 100f, WhatIsGround);
	            if (checkGround.collider != null)
	            {
	                float checkDist = Mathf.Abs(checkGround.point.y - Edgecheck.transform.position.y);
	                if (!(checkDist <= 1))
	                    if (Targeting == true && Target != null)
	                        Moving = false;
	                    else
	                    {
	                        Flip();
	                        if (Move != 0)
	                            Move = -Move;
	                    }
	            }
	            else if (Targeting == true && Target != null)
	                Moving = false;
	            else
	            {
	                Flip();
	                if (Move != 0)
	                    Move = -Move;
	            }
	
	            // Looks for a wall up to 10 units ahead, but only reacts when it is closer than
	            // 0.5 units.
	            RaycastHit2D checkWall = new RaycastHit2D();
	            if (FacingRight)
	                checkWall = Physics2D.Raycast(Edgecheck.transform.position, Vector2.right, 10f, WhatIsGround);
	            else
	                checkWall = Physics2D.Raycast(Edgecheck.transform.position, -Vector2.right, 10f, WhatIsGround);
	            if (checkWall.collider != null)
	            {
	                float checkDist = Mathf.Abs(checkWall.point.x - Edgecheck.transform.position.x);
	                if (!(checkDist >= .5f))
	                    if (Targeting == true && Target != null)
	                        Moving = false;
	                    else
	                    {
	                        Flip();
	                        if (Move != 0)
	                            Move = -Move;
	                    }
	            }
	        }
		}
    }
	
	private bool bouncelock;
	/// <summary>
	/// Waits BounceOnGroundDelay and then jumps. bouncelock is held until 0.1 seconds after the
	/// jump starts, so FixedUpdate won't start another bounce before then.
	/// </summary>
	public IEnumerator Bounce()
	{
		if (!bouncelock)
		{
			bouncelock = true;
			
			if (BounceOnGroundDelay > 0)
				yield return new WaitForSeconds(BounceOnGroundDelay);
			
			StartCoroutine(Jump((int)JumpPower));
			
			yield return new WaitForSeconds(0.1f);
			
			bouncelock = false;
		}
	}

    /// <summary>
    /// Clears the current velocity and then pushes upward with strength as a force; jumplock blocks
    /// further jumps for half a second.
    /// </summary>
    public IEnumerator Jump(int strength)
    {
        if (!jumplock)
        {
            jumplock = true;

            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0, strength));

            yield return new WaitForSeconds(.5f);

            jumplock = false;
        }
    }

	
    /// <summary>
    /// Spawns the projectile at FirePos and sends it this transform. It either passes Aim to the
    /// projectile or mirrors it when the enemy faces left.
    /// </summary>
    public IEnumerator Attack()
    {
        if (Projectile != null)
        {
            GameObject theshot = Instantiate(Projectile, FirePos.position, Quaternion.identity) as GameObject;
            theshot.BroadcastMessage("IOwnYou", transform);

            if (!RotateProjectile)
                theshot.BroadcastMessage("SetDir", Aim);
            else if (!FacingRight)
                theshot.transform.localScale = new Vector3(-1, theshot.transform.localScale.y, theshot.transform.localScale.z);
        }

        // The cooldown covers the animation too: with AttackWaitDelay 2 and AttackAnimDur 0.5, the
        // next attack comes 2.5 seconds later.
        WaitDelay = AttackWaitDelay + AttackAnimDur;

        if (AttackAnimation)
        {
            Anim.SetInteger("Attack", 1);
            // While attacking is set, FixedUpdate neither moves nor chases, and Update does not
            // search for targets.
            attacking = true;
            yield return new WaitForSeconds(AttackAnimDur);
            attacking = false;
            Anim.SetInteger("Attack", 0);
        }
    }
}
