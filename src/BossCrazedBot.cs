using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossCrazedBot : MonoBehaviour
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
	public AudioClip AttackSound; //Sound played when shot.
	public GameObject Rocket; //The rocket that is fired.
	public Transform Cutscene; //The Ending Cutscene's Transform.
	public GameObject DestroyEffect; //The Destroyed Effect.
	public GameObject DestroyEffect2; //The Explosion Effect.
	public GameObject Reward; //The reward.
	private int Aim; //Aiming in up or down?
	public Texture[] GUITextures; //The Bar's Textures.
	private float HealthBarLeft; //The bar's width.
	public GUISkin Skin; //The GUI Skin.
	
	public BossCrazedBot()
	{
		Grounded = true; //The enemy is grounded when starting.
		Landed = true; //The enemy has landed when starting.
		WaitDelay = 2; //The AI will wait at starting.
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
		// feet and WhatIsGround must include the floor layers.
		Grounded = Physics2D.OverlapCircle(Groundcheck.position, 0.1f, WhatIsGround); //Gets the Grounded boolean to if it's grounded or not.
		// Landed drops to false on leaving the ground, so the next grounded step counts as a fresh
		// landing.
		if (!Grounded && Landed) 
		{
			Landed = false; //Has landed is false if the Ai isn't landed.
		}
		if (Grounded && !Landed) 
		{
			// LandedNow runs once per landing, not every grounded step, because it sets Landed
			// back to true.
			LandedNow(); //Calls LandedNow if the enemy wasn't landed.
		}
		
		Anim.SetBool ("Grounded", Grounded); //Updates the sprite's animations with the AI's status.
		
		// Horizontal velocity is rewritten every physics step and vertical velocity is kept, so
		// walking speed is exactly MoveSpeed (±3) and any stop is instant.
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
		// Health fraction of MaxHealth; MaxHealth must be nonzero or the bar width becomes
		// infinite or NaN.
		HealthBarLeft = myhealth / maxhealth;
		// Dividing by 2.7 turns the fraction into a share of screen width: full health gives about
		// 0.370, close to the 0.372 frame width, and half health gives about 0.185.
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
				// The timer runs only while Enabled, so a disabled boss keeps its starting
				// 2-second pause until enabled.
				WaitDelay -= (1 * Time.deltaTime); //Counting down the wait delay.
			}
			// AILock is set before an attack's first yield, so later frames skip this block and
			// never start a second attack over the first.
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
						// Attack reads Aim only after its 1-second wait, so the value in force
						// then is the one the rocket gets.
						Aim = 0; //Aiming level is at standard.
						if (WaitDelay <= 0) 
						{
							// This is called every frame while WaitDelay is at or below 0, but
							// only the first call does anything, because Attack locks the AI at
							// once and sets WaitDelay to 3 when done.
							StartCoroutine (Attack()); //Attacks if the wait delay is 0 or below 0.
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
							StartCoroutine (Attack()); //Attacks if the wait delay is 0 or below 0.
						}
						Aim = 1; //Aiming level is at a higher place.
					}
					// Facing is set by flipping the whole transform's x scale. Jump reads that
					// sign to choose its push direction. An equal x leaves the facing unchanged.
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
		
		Anim.SetBool ("Moving", Moving); //Updates the sprite's animations with the AI's status.
		
		// Dead is set on Die's first line, so this starts Die only once even though health stays
		// at or below 0.
		if (gameObject.GetComponent<Enemy>().Health <= 0 && !Dead) 
		{
			StartCoroutine (Die());
		}
	}
	
	public virtual IEnumerator Jump (int strength)
	{
		if (!jumplock) 
		{
			// Clearing velocity first makes every jump start from rest, whatever the walk speed.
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
			// The lock is cleared 0.5 seconds after the push, while FixedUpdate holds horizontal
			// speed at 0 whenever jumplock is true.
			yield return new WaitForSeconds (0.5f); //Waits for 0.5 seconds.
			jumplock = false; //Removes the lock inside of the script.
		}
	}
	
	/// <summary>
	/// Fires 1 rocket, 2 below 150 health and 3 below 50, each 1 second after its sound. A full
	/// attack takes 1 to 3 seconds, and the AI stays locked throughout.
	/// </summary>
	public virtual IEnumerator Attack ()
	{
		if (!AILock) 
		{
			AILock = true; //The AI Locks all other actions.
			Anim.SetBool ("Attacking", true); //Updates the sprite's animations with the AI's status.
			GetComponent<AudioSource>().PlayOneShot (AttackSound); //Plays the sound.
			yield return new WaitForSeconds (1); //Waiting for a second.
			GameObject theshot = (GameObject)Instantiate (Rocket, FirePos.position, Quaternion.identity); //Fires a shot.
			theshot.BroadcastMessage ("IOwnYou", transform); //Broadcast's it's owner.
			theshot.BroadcastMessage ("SetDir", Aim); //Gives the shot his move direction.
			// Health is read again here, so damage taken during the first wait can add the extra
			// rockets to this same attack.
			if (gameObject.GetComponent<Enemy>().Health < 150) 
			{
				GetComponent<AudioSource>().PlayOneShot (AttackSound); //Plays the sound.
				yield return new WaitForSeconds (1); //Waiting for a second.
				theshot = (GameObject)Instantiate (Rocket, FirePos.position, Quaternion.identity); //Fires a shot.
				theshot.BroadcastMessage ("IOwnYou", transform); //Broadcast's it's owner.
				theshot.BroadcastMessage ("SetDir", Aim); //Gives the shot his move direction.
			}
			if (gameObject.GetComponent<Enemy>().Health < 50) 
			{
				GetComponent<AudioSource>().PlayOneShot (AttackSound); //Plays the sound.
				yield return new WaitForSeconds (1); //Waiting for a second.
				theshot = (GameObject)Instantiate (Rocket, FirePos.position, Quaternion.identity); //Fires a shot.
				theshot.BroadcastMessage ("IOwnYou", transform); //Broadcast's it's owner.
				theshot.BroadcastMessage ("SetDir", Aim); //Gives the shot his move direction.
			}
			Anim.SetBool ("Attacking", false); //Updates the sprite's animations with the AI's status.
			AILock = false; //Removes the AI Lock.
			// Adds a 3-second pause after the attack before the next one.
			WaitDelay = 3; //Resets the wait delay.
		}
	}

	public virtual void LandedNow() 
	{
		Landed = true; //Landed.
		// Each landing adds a 2-second pause before the next attack.
		WaitDelay = 2; //Waits 2 seconds.
	}
	
	public virtual IEnumerator Die() 
	{
		// Dead is set before the first yield so Update stops both movement and new Die calls in
		// the same frame.
		Dead = true; //Makes the AI think the subject is dead.
		Anim.SetBool ("Dead", Dead); //Updates the sprite's animations with the AI's status.
		Cutscene.SendMessage("Defeated"); //Tells the cutscene it's defeated.
		// All death spawns are placed 0.5 units below the boss's centre. The reward appears about
		// 3 seconds after death, just before the boss is destroyed.
		Instantiate (DestroyEffect2, new Vector2 (transform.position.x, transform.position.y - 0.5f), Quaternion.identity); //Instantiates the explosion effect.
		yield return new WaitForSeconds (2); //Waits for 2 seconds.
		Instantiate (DestroyEffect, new Vector2 (transform.position.x, transform.position.y - 0.5f), Quaternion.identity); //Instantiates the destroy effect.
		yield return new WaitForSeconds (1); //Waits for 1 second.
		Instantiate (Reward, new Vector2 (transform.position.x, transform.position.y - 0.5f), Quaternion.identity); //Instantiates the reward.
		Destroy (gameObject); //Destroyes it.
	}
	
	public virtual void OnGUI () 
	{
		if (Enabled) 
		{
			GUI.skin = Skin;
			GUIStyle myLabel = new GUIStyle ("label");
			// Font size, and every rectangle size below, scale with screen width so the bar keeps
			// its proportions. The negative y places the frame partly above the screen's top edge.
			myLabel.fontSize = (int)(Screen.width * 0.013f);
			GUI.DrawTexture (new Rect ((Screen.width * 0.314f), -Screen.height * 0.06f, (Screen.width * 0.372f), (Screen.width * 0.124f)), GUITextures [0]); //Draws the blue border box.
			// Same origin as the frame, with the width taken from HealthBarLeft, so the meter
			// shrinks toward the left.
			GUI.DrawTexture (new Rect ((Screen.width * 0.314f), -Screen.height * 0.06f, (Screen.width * HealthBarLeft), (Screen.width * 0.124f)), GUITextures [1], ScaleMode.ScaleAndCrop, true, 0); //Draws the actually meter.
			GUI.DrawTexture (new Rect ((Screen.width * 0.314f), -Screen.height * 0.06f, (Screen.width * 0.372f), (Screen.width * 0.124f)), GUITextures [2]); //Draws the blue border box's design.
			GUI.DrawTexture (new Rect ((Screen.width * 0.26f), -Screen.height * 0.008f, (Screen.width * 0.062f), (Screen.width * 0.062f)), GUITextures [3]); //Draws the symbol next to it.
			GUI.Label (new Rect (Screen.width * 0.35f, Screen.height * 0.034f, (Screen.width * 1), (Screen.height * 1)), "Crazed Robot", myLabel);
		}
	}
}
