using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossOctopus : MonoBehaviour
{
	public bool Enabled;
	public Transform Sprite; //The sprite with the animations.
	private bool AILock; //This is for functions like attacking, so they don't interrupt eachother.
	private bool Grounded; //If the enemy is standing on the ground.
	private bool Landed; //If the enemy had landed.
	public Transform Groundcheck; //The groundcheck object.
	public LayerMask WhatIsGround; //What is considerd ground.
	private bool Moving; //If the enemy is moving.
	private int MoveSpeed; //How fast to move.
	private Animator Anim; //The animations.
	private bool Dead; //If the enemy is dead.
	private GameObject Target; //The enemy's target.
	private float WaitDelay; //The delay between actions.
	public Transform[] DMGAreas; //The areas that CAN deal damage.
	private int choicenum; //Attack method choice.
	private bool jumplock; //Is jumping locked?
	public Transform FirePos; //The firing position.
	public AudioClip AttackSound; //Audio clip when attacking.
	public GameObject Rocket; //The rocket that is fired.
	public Transform[] SpawnPos; //The spawn positions.
	public GameObject SpawnEff; //The spawn effect.
	public GameObject Enemies; //The enemies to spawn.
	private GameObject[] TheEnemies; //The enemies spawned.
	public Transform Cutscene; //The Ending Cutscene's Transform.
	public GameObject DestroyEffect; //The Destroyed Effect.
	public GameObject DestroyEffect2; //The Explosion Effect.
	public GameObject Reward; //The reward.
	private int Aim; //Aiming in up or down?
	public Texture[] GUITextures; //The Bar's Textures.
	private float HealthBarLeft; //The bar's width.
	public GUISkin Skin; //The GUI Skin.
	
	public BossOctopus ()
	{
		Grounded = true; //The enemy is grounded when starting.
		Landed = true; //The enemy has landed when starting.
		WaitDelay = 2; //The AI will wait at starting.
		TheEnemies = new GameObject[3];
	}
	
	public virtual void Start() 
	{
		Anim = Sprite.GetComponent<Animator>(); //Gets the sprite's animations.
	}
	
	public virtual void Enable() 
	{
		Enabled = true; //Enables this script when the EnableScript Function is used.
	}

	public virtual void FixedUpdate () //Executes every frame at the same rate.
	{
		// A 0.1-radius circle at Groundcheck decides grounding, so Groundcheck must sit at the
		// feet.
		Grounded = Physics2D.OverlapCircle(Groundcheck.position, 0.1f, WhatIsGround); //Gets the Grounded boolean to if it's grounded or not.
		if (!Grounded && Landed) 
		{
			Landed = false; //Has landed is false if the Ai isn't landed.
		}
		// LandedNow runs once per landing because it sets Landed back to true.
		if (Grounded && !Landed) 
		{
			LandedNow(); //Calls LandedNow if the enemy wasn't landed.
		}
		
		// Horizontal velocity is rewritten every physics step and vertical velocity is kept, so
		// walking is exactly ±3 and stops are instant.
		if (Moving && Grounded && !jumplock) 
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2 (MoveSpeed, GetComponent<Rigidbody2D>().velocity.y); //Applies the movement to the enemy.
		}
		else 
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2 (0, GetComponent<Rigidbody2D>().velocity.y); //Stops the enemy if it's not following the conditions.
		}
	}

	public virtual void Update () //Executes every frame.
	{
		float myhealth = gameObject.GetComponent<Enemy>().Health;
		float maxhealth = gameObject.GetComponent<Enemy>().MaxHealth;
		// MaxHealth must be nonzero or the bar width becomes infinite or NaN.
		HealthBarLeft = myhealth / maxhealth;
		// Full health gives about 0.370 of screen width, matching the 0.372 frame. Half health
		// gives about 0.185.
		HealthBarLeft /= 2.7f;
		if (Target == null) 
		{
			Target = GameObject.FindGameObjectWithTag("Player"); //Finding the Human player to chase.
		}
		
		if (Enabled) 
		{
			//If AI script is enabled...
			if (WaitDelay > 0) 
			{
				WaitDelay -= (1 * Time.deltaTime); //Counting down the wait delay.
			}
			// Every action sets AILock before its first yield, so later frames skip this block and
			// never overlap actions.
			if (Target != null && !Dead && !AILock) 
			{
				//If this subject has a target, isn't dead and the AI is not frozen.......
				if (Grounded) 
				{
					//If the enemy is grounded.......
					float targetpos = Target.transform.position.x - transform.position.x; //Getting the target's relative position.
					if (targetpos > 0) 
					{
						//If the target is to the right of the enemy.......
						if (((targetpos > 1) && (MoveSpeed == 3)) || ((targetpos > 6) && (MoveSpeed == -3))) 
						{
							MoveSpeed = 3; //Moving to the right.
							Moving = true; //Moving is true.
						}
						else 
						{
							MoveSpeed = -3; //Moving to the left.
							Moving = true; //Moving is true.
						}
						Aim = 0; //Aiming level is at standard.
						if (WaitDelay <= 0) 
						{
							// Spawning is offered only when all three minion slots are empty. A
							// destroyed minion compares equal to null under Unity's overloaded ==,
							// so killing the minions frees the slots again.
							if (TheEnemies[0] == null && TheEnemies[1] == null && TheEnemies[2] == null) 
							{
								// The integer Random.Range excludes the upper bound. Range(0, 3)
								// yields 0, 1 or 2, so each choice has a one-in-three chance.
								choicenum = Random.Range(0, 3); //If there's no enemies, it will pick any attack.
							}
							else 
							{
								// Range(0, 2) yields only 0 or 1, which rules out Spawn.
								choicenum = Random.Range(0, 2); //If there are enemies, it will pick a non-spawn attack.
							}
							if (choicenum == 0) 
							{
								StartCoroutine (Attack()); //Attacks if the wait delay is 0 or below 0.
							}
							else if (choicenum == 1) 
							{
								StartCoroutine (Attack2()); //Attacks if the wait delay is 0 or below 0.
							}
							else if (choicenum == 2) 
							{
								StartCoroutine (Spawn()); //Spawns minions if the wait delay is 0 or below 0.
							}
						}
					}
					else 
					{
						//If the target is to the left of the enemy.......
						if (((targetpos < -1) && (MoveSpeed == -3)) || ((targetpos < -6) && (MoveSpeed == 3))) 
						{
							MoveSpeed = -3; //Moving to the left.
							Moving = true; //Moving is true.
						}
						else 
						{
							MoveSpeed = 3; //Moving to the right.
							Moving = true; //Moving is true.
						}
						if (WaitDelay <= 0) 
						{
							if (TheEnemies[0] == null && TheEnemies[1] == null && TheEnemies[2] == null) 
							{
								choicenum = Random.Range(0, 3); //If there's no enemies, it will pick any attack.
							}
							else 
							{
								choicenum = Random.Range(0, 2); //If there are enemies, it will pick a non-spawn attack.
							}
							if (choicenum == 0) 
							{
								StartCoroutine (Attack()); //Attacks if the wait delay is 0 or below 0.
							}
							else if (choicenum == 1) 
							{
								StartCoroutine (Attack2()); //Attacks if the wait delay is 0 or below 0.
							}
							else if (choicenum == 2) 
							{
								StartCoroutine (Spawn()); //Spawns minions if the wait delay is 0 or below 0.
							}
						}
						// The attack coroutines read Aim only after their first wait, so the value
						// in force then applies.
						Aim = 1; //Aiming level is at a higher place.
					}
					if (Target.transform.position.x < transform.position.x) 
					{
						//Scale the enemy to the left.
						transform.localScale = new Vector3(-1, 1, 1);
					}
					else if (Target.transform.position.x > transform.position.x) 
					{
						//Scale the enemy to the right.
						transform.localScale = new Vector3(1, 1, 1);
					}
				}
			}
			else 
			{
				//If this subject has no target, is dead or the AI is frozen...
				Moving = false; //Stops the enemy.
			}
		}
		
		// Die sets Dead first, so it starts only once.
		if (gameObject.GetComponent<Enemy>().Health <= 0 && !Dead) 
		{
			StartCoroutine (Die());
		}
	}
	
	public virtual IEnumerator Jump (int strength)
	{
		if (!jumplock) 
		{
			// Clearing velocity first makes every jump start from rest.
			GetComponent<Rigidbody2D>().velocity = new Vector2 (0, 0); //Stops subject.
			if (transform.localScale.x < 0) 
			{
				//Scale to the left.........
				GetComponent<Rigidbody2D>().AddForce (new Vector2 (-100, strength)); //Jump.
			}
			else if (transform.localScale.x > 0) 
			{
				//Scale to the right........
				GetComponent<Rigidbody2D>().AddForce (new Vector2 (100, strength)); //Jump.
			}
			yield return new WaitForSeconds (0.5f); //Waits for 0.5 seconds.
			jumplock = false; //Removes the lock inside of the script.
		}
	}
	
	/// <summary>
	/// A single rocket after 0.3 seconds, with no sound and no Dead check, followed by a 2-second
	/// pause.
	/// </summary>
	public virtual IEnumerator Attack ()
	{
		if (!AILock) 
		{
			AILock = true; //The AI Locks all other actions.
			Anim.SetBool ("Attacking", true); //Updates the sprite's animations with the AI's status.
			yield return new WaitForSeconds (0.3f); //Waiting for the animation to start.
			GameObject theshot = (GameObject)Instantiate (Rocket, FirePos.position, Quaternion.identity); //Fires a shot.
			theshot.BroadcastMessage ("IOwnYou", transform); //Broadcast's it's owner.
			theshot.BroadcastMessage ("SetDir", Aim); //Gives the shot his move direction.
			Anim.SetBool ("Attacking", false); //Updates the sprite's animations with the AI's status.
			AILock = false; //Removes the AI Lock.
			WaitDelay = 2; //Resets the wait delay.
		}
	}
	
	/// <summary>
	/// A volley of up to seven rockets 0.1 seconds apart after a 1-second wind-up. The volley ends
	/// as soon as Dead becomes true, and a full volley ends with a 5-second pause.
	/// </summary>
	public virtual IEnumerator Attack2 ()
	{
		if (!AILock) 
		{
			AILock = true; //The AI Locks all other actions.
			Anim.SetBool ("Attacking", true); //Updates the sprite's animations with the AI's status.
			GetComponent<AudioSource>().PlayOneShot (AttackSound);
			yield return new WaitForSeconds (1); //Waiting for the animation to start.
			// Dead is checked before each shot because the boss may die during the wind-up or the
			// volley. The remaining blocks then do nothing, and the lock and pause are still
			// reset.
			if (!Dead)
			{
				GameObject theshot1 = (GameObject)Instantiate (Rocket, FirePos.position, Quaternion.identity); //Fires a shot.
				theshot1.BroadcastMessage ("IOwnYou", transform); //Broadcast's it's owner.
				theshot1.BroadcastMessage ("SetDir", Aim); //Gives the shot his move direction.
				yield return new WaitForSeconds (0.1f); //Waiting before the next shot.
			}
			if (!Dead)
			{
				GameObject theshot2 = (GameObject)Instantiate (Rocket, FirePos.position, Quaternion.identity); //Fires a shot.
				theshot2.BroadcastMessage ("IOwnYou", transform); //Broadcast's it's owner.
				theshot2.BroadcastMessage ("SetDir", Aim); //Gives the shot his move direction.
				yield return new WaitForSeconds (0.1f); //Waiting before the next shot.
			}
			if (!Dead)
			{
				GameObject theshot3 = (GameObject)Instantiate (Rocket, FirePos.position, Quaternion.identity); //Fires a shot.
				theshot3.BroadcastMessage ("IOwnYou", transform); //Broadcast's it's owner.
				theshot3.BroadcastMessage ("SetDir", Aim); //Gives the shot his move direction.
				yield return new WaitForSeconds (0.1f); //Waiting before the next shot.
			}
			if (!Dead)
			{
				GameObject theshot4 = (GameObject)Instantiate (Rocket, FirePos.position, Quaternion.identity); //Fires a shot.
				theshot4.BroadcastMessage ("IOwnYou", transform); //Broadcast's it's owner.
				theshot4.BroadcastMessage ("SetDir", Aim); //Gives the shot his move direction.
				yield return new WaitForSeconds (0.1f); //Waiting before the next shot.
			}
			if (!Dead)
			{
				GameObject theshot5 = (GameObject)Instantiate (Rocket, FirePos.position, Quaternion.identity); //Fires a shot.
				theshot5.BroadcastMessage ("IOwnYou", transform); //Broadcast's it's owner.
				theshot5.BroadcastMessage ("SetDir", Aim); //Gives the shot his move direction.
				yield return new WaitForSeconds (0.1f); //Waiting before the next shot.
			}
			if (!Dead)
			{
				GameObject theshot6 = (GameObject)Instantiate (Rocket, FirePos.position, Quaternion.identity); //Fires a shot.
				theshot6.BroadcastMessage ("IOwnYou", transform); //Broadcast's it's owner.
				theshot6.BroadcastMessage ("SetDir", Aim); //Gives the shot his move direction.
				yield return new WaitForSeconds (0.1f); //Waiting before the next shot.
			}
			if (!Dead)
			{
				GameObject theshot7 = (GameObject)Instantiate (Rocket, FirePos.position, Quaternion.identity); //Fires a shot.
				theshot7.BroadcastMessage ("IOwnYou", transform); //Broadcast's it's owner.
				theshot7.BroadcastMessage ("SetDir", Aim); //Gives the shot his move direction.
				yield return new WaitForSeconds (0.5f); //Waiting for the attack to finish.
			}
			Anim.SetBool ("Attacking", false); //Updates the sprite's animations with the AI's status.
			AILock = false; //Removes the AI Lock.
			WaitDelay = 5; //Resets the wait delay.
		}
	}
	
	/// <summary>
	/// Spawns 1 minion, 2 below 200 health and 3 below 100, 2 seconds after the matching spawn
	/// effects. SpawnPos must hold as many entries as minions spawned.
	/// </summary>
	public virtual IEnumerator Spawn ()
	{
		if (!AILock) 
		{
			AILock = true; //The AI Locks all other actions.
			Anim.SetBool ("Spawning", true); //Updates the sprite's animations with the AI's status.
			yield return new WaitForSeconds (1); //Waiting for the animation to start.
			if (!Dead)
			{
				Instantiate (SpawnEff, SpawnPos[0].position, Quaternion.identity); //Instantiates the spawn effect.
				// Health is read separately for the effects and the minions, so damage taken
				// during the 2-second wait can add a minion that had no effect shown.
				if (gameObject.GetComponent<Enemy>().Health < 200) 
				{
					Instantiate (SpawnEff, SpawnPos[1].position, Quaternion.identity); //Instantiates the spawn effect.
				}
				if (gameObject.GetComponent<Enemy>().Health < 100) 
				{
					Instantiate (SpawnEff, SpawnPos[2].position, Quaternion.identity); //Instantiates the spawn effect.
				}
				yield return new WaitForSeconds (2); //Waiting for the spawn effect.
			}
			if (!Dead)
			{
				// Each slot is overwritten on a new spawn. Spawn is offered only when all slots
				// are empty, so no minion already present is dropped from tracking.
				TheEnemies[0] = (GameObject)Instantiate (Enemies, SpawnPos[0].position, Quaternion.identity); //Instantiates the enemy.
				if (gameObject.GetComponent<Enemy>().Health < 200) 
				{
					TheEnemies[1] = (GameObject)Instantiate (Enemies, SpawnPos[1].position, Quaternion.identity); //Instantiates the enemy.
				}
				if (gameObject.GetComponent<Enemy>().Health < 100) 
				{
					TheEnemies[2] = (GameObject)Instantiate (Enemies, SpawnPos[2].position, Quaternion.identity); //Instantiates the enemy.
				}
			}
			Anim.SetBool ("Spawning", false); //Updates the sprite's animations with the AI's status.
			AILock = false; //Removes the AI Lock.
			WaitDelay = 3; //Resets the wait delay.
		}
	}

	public virtual void LandedNow() 
	{
		Landed = true; //Landed.
		// Each landing adds a 2-second pause before the next action.
		WaitDelay = 2; //Waits 2 seconds.
	}
	
	public virtual IEnumerator Die() 
	{
		// Dead is set before any yield so Update and the attack coroutines see it in the same
		// frame.
		Dead = true; //Makes the AI think the subject is dead.
		Anim.SetBool ("Dead", Dead); //Updates the sprite's animations with the AI's status.
		Cutscene.SendMessage("Defeated"); //Tells the cutscene it's defeated.
		// Each minion that still exists is sent Die, and each must have a receiver for it or
		// SendMessage reports an error. Empty or destroyed slots are skipped.
		if (TheEnemies[0] != null) 
		{
			TheEnemies[0].SendMessage("Die"); //Broadcasts it's dying to the minions.
		}
		if (TheEnemies[1] != null) 
		{
			TheEnemies[1].SendMessage("Die"); //Broadcasts it's dying to the minions.
		}
		if (TheEnemies[2] != null) 
		{
			TheEnemies[2].SendMessage("Die"); //Broadcasts it's dying to the minions.
		}
		// Both effects appear 0.5 units below the centre. This boss leaves no reward, and it is
		// destroyed about 3 seconds after death.
		Instantiate (DestroyEffect2, new Vector2 (transform.position.x, transform.position.y - 0.5f), Quaternion.identity); //Instantiates the explosion effect.
		yield return new WaitForSeconds (2); //Waits for 2 seconds.
		Instantiate (DestroyEffect, new Vector2 (transform.position.x, transform.position.y - 0.5f), Quaternion.identity); //Instantiates the destroy effect.
		yield return new WaitForSeconds (1); //Waits for 1 second.
		Destroy (gameObject); //Destroyes it.
	}
	
	public virtual void OnGUI () 
	{
		if (Enabled) 
		{
			GUI.skin = Skin;
			GUIStyle myLabel = new GUIStyle ("label");
			// Font size and rectangle sizes scale with screen width, and the negative y places the
			// frame partly above the top edge.
			myLabel.fontSize = (int)(Screen.width * 0.013f);
			GUI.DrawTexture (new Rect ((Screen.width * 0.314f), -Screen.height * 0.06f, (Screen.width * 0.372f), (Screen.width * 0.124f)), GUITextures [0]); //Draws the blue border box.
			// Same origin as the frame, with the width taken from HealthBarLeft, so the meter
			// shrinks toward the left.
			GUI.DrawTexture (new Rect ((Screen.width * 0.314f), -Screen.height * 0.06f, (Screen.width * HealthBarLeft), (Screen.width * 0.124f)), GUITextures [1], ScaleMode.ScaleAndCrop, true, 0); //Draws the actually meter.
			GUI.DrawTexture (new Rect ((Screen.width * 0.314f), -Screen.height * 0.06f, (Screen.width * 0.372f), (Screen.width * 0.124f)), GUITextures [2]); //Draws the blue border box's design.
			GUI.DrawTexture (new Rect ((Screen.width * 0.26f), -Screen.height * 0.008f, (Screen.width * 0.062f), (Screen.width * 0.062f)), GUITextures [3]); //Draws the symbol next to it.
			GUI.Label (new Rect (Screen.width * 0.35f, Screen.height * 0.034f, (Screen.width * 1), (Screen.height * 1)), "King Bloodsquid", myLabel);
		}
	}
}
