/*
 * Runs a stationary boss fight. Start sends Transforms[0] to a set point, then enables the fight,
 * and FixedUpdate keeps the boss pinned to an anchor transform. Each frame, Update refreshes the
 * health bar fraction and counts down WaitDelay. When the delay has run out and no attack holds
 * AILock, it starts one of two attack coroutines at random and turns the boss toward the player.
 * Each attack takes AILock at once, fires more shots the lower the boss's health is, and sets a
 * new WaitDelay when it finishes. Die sets Dead, which stops later shots, and OnGUI draws the bar
 * only while Enabled is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossPitDemon : MonoBehaviour
{

	//-------------------//
	// Custom Properties //
	//-------------------//

	//
	// Fight Vars;//
	//

	/** You must have Boss control enabled. */
	public bool Enabled;
	/** Is the boss currently doing something? */
	private bool AILock;
	/** Is the boss currently moving(generally to follow player) ? */
	private bool Moving;
	private int MoveSpeed;
	// Put enemy move speed
	private Animator Anim;
	/** Is the boss dead? */
	private bool Dead;
	/** Player target. */
	private GameObject Target;
	/** How long until boss goes to next move. */
	private float WaitDelay;
	/** Transforms used throughout the boss. */
	public Transform[] Transforms;
 
	/// <summary>
	/// Holds the result of Random.Range(0, 2), so it is only ever 0 or 1, giving each attack even
	/// odds.
	/// </summary>
	private int choicenum; // Random Attack Selection Var
	private bool jumplock; // To make sure boss doesnt do more then one jump
	public Transform FirePos; // Position the projectile will spawn at.
	/** An optional attack sound.*/
	public AudioClip AttackSound;
	/** Attack projective for the boss. */
	public GameObject[] Projectiles;	// Spawn Boss Summon Enemies 
	public Transform[] SpawnPos;		// [0]is top left,[1]is top spike,[2]is top right,[3]is middle
	public GameObject SpawnEff;
	public GameObject Enemies;
	/// <summary>
	/// Has three slots; Die sends "Die" to each slot that is not null.
	/// </summary>
	GameObject[] TheEnemies;
	public Transform Cutscene;
	public GameObject DestroyEffect;
	public GameObject DestroyEffect2;
	public GameObject Reward;
	private int Aim;
	/** GUI textures for the health bar. */
	public Texture[] GUITextures;
	/// <summary>
	/// Health over MaxHealth, divided by 2.7, so full health gives about 0.370 of the screen width,
	/// close to the 0.372 frame that OnGUI draws.
	/// </summary>
	private float HealthBarLeft;
	private bool FacingRight;
	public GUISkin Skin;
	public BossPitDemon()
	{
		// Because of this, the first attack comes about two seconds after Enabled turns on.
		WaitDelay = 2f;
		TheEnemies = new GameObject[3];
	}

	// Move into position and start the fight
	public virtual IEnumerator Start()
	{
		Anim = Transforms[1].GetComponent<Animator>();
		// Waits one frame, so the messages to Transforms[0] go out after this Start has begun
		// rather than inside its first call.
		yield return null;
		Transforms[0].SendMessage("StopY");
		Transforms[0].SendMessage("MoveToVector", new Vector2(Transforms[2].position.x, Transforms[2].position.y));
		// Turns on the attack loop in Update and the health bar in OnGUI.
		Enabled = true;
		Moving = true;
	}

	// Follow the anchor point
	public virtual void FixedUpdate()
	{
		if (Moving)
		{
			// Snaps the boss to Transforms[4] every physics step, so it moves wherever that anchor
			// moves. Once Die clears Moving, the boss stays where it died.
			transform.position = Transforms[4].position;
		}
	}

	// Every frame
	public virtual void Update()
	{
		float health = gameObject.GetComponent<Enemy>().Health;
		float maxHealth = gameObject.GetComponent<Enemy>().MaxHealth;
		HealthBarLeft = health / maxHealth;
		HealthBarLeft /= 2.7f;
		if (Target == null)
		{
			// Locate player if we dont know where he is
			Target = GameObject.FindGameObjectWithTag("Player");
		}
		if (Enabled)
		{
			// Handle attacking after wait time
			if (!(WaitDelay <= 0))
			{
				// The delay can end slightly below zero; any value at or below zero counts as
				// expired.
				WaitDelay -= 1 * Time.deltaTime;
			}
			if (Target != null && !Dead)
			{
				// While an attack runs, WaitDelay stays expired, so AILock is the only guard.
				// StartCoroutine runs the attack up to its first yield at once, so the lock is
				// already set before this frame ends.
				if (!(WaitDelay > 0) && !AILock)
				{
					// If in mid combo don't select random attack
					choicenum = Random.Range(0, 2);
					if (choicenum == 0)
					{
						StartCoroutine(Attack());
					}
					else
					{
						if (choicenum == 1)
						{
							StartCoroutine(Attack2());
						}
					}
				}
				// Likely very ineffecient but i cant get player facing to work
				if (!(Target.transform.position.x >= transform.position.x))
				{
					// Mirrors the sprite through the X scale. If both x positions are equal,
					// neither branch runs and the old facing stays.
					transform.localScale = new Vector3(-1, 1, 1);
					FacingRight = false;
				}
				else if (!(Target.transform.position.x <= transform.position.x))
				{
					transform.localScale = new Vector3(1, 1, 1);
					FacingRight = true;
				}
			}
			else
			{
				// This branch also runs once Dead is set, so the player search then repeats every
				// frame.
				Target = GameObject.FindGameObjectWithTag("Player");
			}
		}
		// Die sets Dead before its first yield, so it starts only once.
		if (gameObject.GetComponent<Enemy>().Health <= 0 && !Dead)
		{
			// If health is less then or = to zero the boss is defeated//
			StartCoroutine(Die());
		}
	}

	// Regular attack
	public virtual IEnumerator Attack()
	{
		if (!AILock)
		{
			AILock = true;
			//  DECIDE THE AMOUNT OF PROJECTILES TO SPAWN	 //
			Anim.SetBool("Attacking", true);
			yield return new WaitForSeconds(.5f);
			// After it is Fire away!
			GameObject theshot;
			// The boss may have died during the wait. Die does not stop this coroutine, so each
			// shot checks Dead first.
			if (!Dead)
			{
				theshot = (GameObject)Instantiate(Projectiles[0], Transforms[3].position, Quaternion.identity);
				theshot.BroadcastMessage("IOwnYou", transform);
				// The offset to the target is not normalized, so the push grows with distance. For
				// example, a target 4 units away gets a force of 200.
				theshot.GetComponent<Rigidbody2D>().AddForce((Vector2)((Target.transform.position - theshot.transform.position) * 50));
			}
			// Each threshold reads Health again after the previous shot. At health 350 the volley
			// is 4 shots (the first, plus the ones under 600, 500 and 400); under 200 it is 6.
			// Damage taken during the volley can add shots.
			if (gameObject.GetComponent<Enemy>().Health < 600)
			{
				yield return new WaitForSeconds(.5f);
				if (!Dead)
				{
					theshot = (GameObject)Instantiate(Projectiles[0], Transforms[3].position, Quaternion.identity);
					theshot.BroadcastMessage("IOwnYou", transform);
					theshot.GetComponent<Rigidbody2D>().AddForce((Vector2)((Target.transform.position - theshot.transform.position) * 50));
				}
			}
			if (gameObject.GetComponent<Enemy>().Health < 500)
			{
				yield return new WaitForSeconds(.5f);
				if (!Dead)
				{
					theshot = (GameObject)Instantiate(Projectiles[0], Transforms[3].position, Quaternion.identity);
					theshot.BroadcastMessage("IOwnYou", transform);
					theshot.GetComponent<Rigidbody2D>().AddForce((Vector2)((Target.transform.position - theshot.transform.position) * 50));
				}
			}
			if (gameObject.GetComponent<Enemy>().Health < 400)
			{
				yield return new WaitForSeconds(.5f);
				if (!Dead)
				{
					theshot = (GameObject)Instantiate(Projectiles[0], Transforms[3].position, Quaternion.identity);
					theshot.BroadcastMessage("IOwnYou", transform);
					theshot.GetComponent<Rigidbody2D>().AddForce((Vector2)((Target.transform.position - theshot.transform.position) * 50));
				}
			}
			if (gameObject.GetComponent<Enemy>().Health < 300)
			{
				yield return new WaitForSeconds(.5f);
				if (!Dead)
				{
					theshot = (GameObject)Instantiate(Projectiles[0], Transforms[3].position, Quaternion.identity);
					theshot.BroadcastMessage("IOwnYou", transform);
					theshot.GetComponent<Rigidbody2D>().AddForce((Vector2)((Target.transform.position - theshot.transform.position) * 50));
				}
			}
			if (gameObject.GetComponent<Enemy>().Health < 200)
			{
				yield return new WaitForSeconds(.5f);
				if (!Dead)
				{
					theshot = (GameObject)Instantiate(Projectiles[0], Transforms[3].position, Quaternion.identity);
					theshot.BroadcastMessage("IOwnYou", transform);
					theshot.GetComponent<Rigidbody2D>().AddForce((Vector2)((Target.transform.position - theshot.transform.position) * 50));
				}
			}
			Anim.SetBool("Attacking", false);
			// With the one-second hold and the delay of 2, attacks are about three seconds apart
			// after a volley ends.
			yield return new WaitForSeconds(1f);
			AILock = false;
			WaitDelay = 2f;
		}
	}

	public virtual IEnumerator Attack2()
	{
		if (!AILock)
		{
			AILock = true;
			Anim.SetBool("Attacking2", true);
			yield return new WaitForSeconds(1f);
			GameObject theshot;
			if (!Dead)
			{
				// Spawns at Transforms[5]. The direction code depends on facing and on which side
				// of y = 0 the boss is: facing right and above gives 5, right and at or below
				// gives 4, left and above gives 7, left and at or below gives 6.
				theshot = (GameObject)Instantiate(Projectiles[1], Transforms[5].position, Quaternion.identity);
				theshot.BroadcastMessage("IOwnYou", transform);
				if (FacingRight)
				{
					if (!(transform.position.y <= 0))
					{
						theshot.BroadcastMessage("SetDir", 5);
					}
					else
					{
						theshot.BroadcastMessage("SetDir", 4);
					}
				}
				else
				{
					if (!(transform.position.y <= 0))
					{
						theshot.BroadcastMessage("SetDir", 7);
					}
					else
					{
						theshot.BroadcastMessage("SetDir", 6);
					}
				}
			}
			yield return new WaitForSeconds(.5f);
			if (!Dead)
			{
				theshot = (GameObject)Instantiate(Projectiles[1], Transforms[5].position, Quaternion.identity);
				theshot.BroadcastMessage("IOwnYou", transform);
				if (FacingRight)
				{
					if (!(transform.position.y <= 0))
					{
						theshot.BroadcastMessage("SetDir", 5);
					}
					else
					{
						theshot.BroadcastMessage("SetDir", 4);
					}
				}
				else
				{
					if (!(transform.position.y <= 0))
					{
						theshot.BroadcastMessage("SetDir", 7);
					}
					else
					{
						theshot.BroadcastMessage("SetDir", 6);
					}
				}
			}
			// This attack always fires two shots, plus one each under 600, 500 and 300, so at most
			// five. There is no 400 step here.
			if (gameObject.GetComponent<Enemy>().Health < 600)
			{
				yield return new WaitForSeconds(.5f);
				if (!Dead)
				{
					theshot = (GameObject)Instantiate(Projectiles[1], Transforms[5].position, Quaternion.identity);
					theshot.BroadcastMessage("IOwnYou", transform);
					if (FacingRight)
					{
						if (!(transform.position.y <= 0))
						{
							theshot.BroadcastMessage("SetDir", 5);
						}
						else
						{
							theshot.BroadcastMessage("SetDir", 4);
						}
					}
					else
					{
						if (!(transform.position.y <= 0))
						{
							theshot.BroadcastMessage("SetDir", 7);
						}
						else
						{
							theshot.BroadcastMessage("SetDir", 6);
						}
					}
				}
			}
			if (gameObject.GetComponent<Enemy>().Health < 500)
			{
				yield return new WaitForSeconds(.5f);
				if (!Dead)
				{
					theshot = (GameObject)Instantiate(Projectiles[1], Transforms[5].position, Quaternion.identity);
					theshot.BroadcastMessage("IOwnYou", transform);
					if (FacingRight)
					{
						if (!(transform.position.y <= 0))
						{
							theshot.BroadcastMessage("SetDir", 5);
						}
						else
						{
							theshot.BroadcastMessage("SetDir", 4);
						}
					}
					else
					{
						if (!(transform.position.y <= 0))
						{
							theshot.BroadcastMessage("SetDir", 7);
						}
						else
						{
							theshot.BroadcastMessage("SetDir", 6);
						}
					}
				}
			}
			if (gameObject.GetComponent<Enemy>().Health < 300)
			{
				yield return new WaitForSeconds(.5f);
				if (!Dead)
				{
					theshot = (GameObject)Instantiate(Projectiles[1], Transforms[5].position, Quaternion.identity);
					theshot.BroadcastMessage("IOwnYou", transform);
					if (FacingRight)
					{
						if (!(transform.position.y <= 0))
						{
							theshot.BroadcastMessage("SetDir", 5);
						}
						else
						{
							theshot.BroadcastMessage("SetDir", 4);
						}
					}
					else
					{
						if (!(transform.position.y <= 0))
						{
							theshot.BroadcastMessage("SetDir", 7);
						}
						else
						{
							theshot.BroadcastMessage("SetDir", 6);
						}
					}
				}
			}
			Anim.SetBool("Attacking2", false);
			yield return new WaitForSeconds(1f);
			AILock = false;
			// Gives a longer pause after this attack than after Attack, which sets 2.
			WaitDelay = 5f;
		}
	}

	// Summon enemies
	public virtual void Spawn()
	{
		if (!AILock)
		{
			// Nothing yields between setting and clearing the lock, so the only effect of a call
			// made while unlocked is a WaitDelay of 3.
			AILock = true;
			AILock = false;
			WaitDelay = 3f;
		}
	}

	// Boss Death
	public virtual IEnumerator Die()
	{
		// Set first, so that Update cannot start Die again and any attack still running skips its
		// remaining shots.
		Dead = true;
		Moving = false;
		Anim.SetBool("Dead", Dead);
		// Make sure no enemies left over if we killed boss//
		if (!(TheEnemies[0] == null))
		{
			TheEnemies[0].SendMessage("Die");
		}
		if (!(TheEnemies[1] == null))
		{
			TheEnemies[1].SendMessage("Die");
		}
		if (!(TheEnemies[2] == null))
		{
			TheEnemies[2].SendMessage("Die");
		}
		// Play boss death effects//
		Instantiate(DestroyEffect2, new Vector2(transform.position.x, transform.position.y - .5f), Quaternion.identity);
		yield return new WaitForSeconds(2f);
		Instantiate(DestroyEffect, new Vector2(transform.position.x, transform.position.y - .5f), Quaternion.identity);
		// The boss is removed three seconds after death. Destroying the object also ends any
		// coroutines still running on it.
		yield return new WaitForSeconds(1f);
		// Destroy the boss//
		Destroy(gameObject);
	}

	// The Graphical User Interface (draws healthbar)
	public virtual void OnGUI()
	{
		if (Enabled)
		{
			GUI.skin = Skin;
			// The font size is 1.3% of screen width, cast down to an int; a 1920-wide screen gives
			// 24.
			var style = new GUIStyle("label");
			// The Text Size
			style.fontSize = (int)(Screen.width * .013f);
			// Layers are drawn in order: the frame, then the fill, then an overlay, then the icon.
			// The negative y starts the bar partly above the top edge of the screen.
			GUI.DrawTexture(new Rect(Screen.width * .314f, -Screen.height * .06f, Screen.width * .372f, Screen.width * .124f), GUITextures[0]);
			// The fill width follows HealthBarLeft; at half health it is about 0.185 of the screen
			// width, half of the frame.
			GUI.DrawTexture(new Rect(Screen.width * .314f, -Screen.height * .06f, Screen.width * HealthBarLeft, Screen.width * .124f), GUITextures[1], ScaleMode.ScaleAndCrop, true, 0);
			GUI.DrawTexture(new Rect(Screen.width * .314f, -Screen.height * .06f, Screen.width * .372f, Screen.width * .124f), GUITextures[2]);
			GUI.DrawTexture(new Rect(Screen.width * .26f, -Screen.height * .008f, Screen.width * .062f, Screen.width * .062f), GUITextures[3]);
			GUI.Label(new Rect(Screen.width * .35f, Screen.height * .034f, Screen.width * 1, Screen.height * 1), "Pit Demon", style);
		}
	}
}
