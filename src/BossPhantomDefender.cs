using UnityEngine;
using System.Collections;

/// <summary>
/// Boss controller that stays idle until StartFight enables it, then alternates movement, attacks
/// and minion summons on a timer, and draws its own health bar.
/// </summary>
[System.Serializable]
public class BossPhantomDefender : MonoBehaviour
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
	GameObject[] TheEnemies;
	public Transform Cutscene;
	public GameObject DestroyEffect;
	public GameObject DestroyEffect2;
	public GameObject Reward;
	private int Aim;
	public AudioClip Music;
	/** GUI textures for the health bar. */
	public Texture[] GUITextures;
	private float HealthBarLeft;
	private float HealthBarLeft2;
	private bool FacingRight;
	public GUISkin Skin;
	/// <summary>
	/// WaitDelay starts at 2 so the first action comes two seconds after the fight is enabled;
	/// TheEnemies holds at most three summoned minions.
	/// </summary>
	public BossPhantomDefender()
	{
		WaitDelay = 2f;
		TheEnemies = new GameObject[3];
	}

	// Hide the boss sprites until the fight starts
	public virtual void Start()
	{
		// Transforms[6] carries the Animator, while Transforms[1] and [2] are the sprites made
		// fully transparent until the intro fades them in.
		Anim = Transforms[6].GetComponent<Animator>();
		Color firstColor = Transforms[1].GetComponent<SpriteRenderer>().color;
		firstColor.a = 0;
		Transforms[1].GetComponent<SpriteRenderer>().color = firstColor;
		Color secondColor = Transforms[2].GetComponent<SpriteRenderer>().color;
		secondColor.a = 0;
		Transforms[2].GetComponent<SpriteRenderer>().color = secondColor;
	}

	// Start Cutscene
	public virtual IEnumerator StartFight()
	{
		// Transforms[0] receives the player control and music messages, so the player cannot move
		// during the intro.
		Transforms[0].SendMessage("DisableControl");
		Transforms[0].SendMessage("FaceRight");
		Transforms[0].SendMessage("StopMusic");
		yield return new WaitForSeconds(2f);
		GameObject player = Transforms[0].GetComponent<PlayerSpawn>().Player;
		// The loop ends only once the Animator brings sprite 1 to full alpha; each FadeIn value
		// picks the fade matching the side the player faces.
		while (Transforms[1].GetComponent<SpriteRenderer>().color.a < 1)
		{
			// If facing right, trigger the Fade In right animation
			if (player.GetComponent<Player>().FacingRight)
			{
				Anim.SetInteger("FadeIn", 1);
				// Let the player turn left
				if (!(Input.GetAxis("Horizontal1") >= -.5f))
				{
					Transforms[0].SendMessage("FaceLeft");
				}
			}
			else
			{
				Anim.SetInteger("FadeIn", 2);
				if (!(Input.GetAxis("Horizontal1") <= .5f))
				{
					Transforms[0].SendMessage("FaceRight");
				}
			}
			yield return null;
		}
		Anim.SetInteger("FadeIn", 0);
		// The fight does not start until the player faces left, though the player may turn early
		// with a left push past -0.5 on the axis.
		while (player.GetComponent<Player>().FacingRight)
		{
			if (!(Input.GetAxis("Horizontal1") >= -.5f))
			{
				Transforms[0].SendMessage("FaceLeft");
			}
			yield return null;
		}
		Anim.SetBool("Fight", true);
		Transforms[0].SendMessage("ChangeMusic", Music);
		yield return new WaitForSeconds(1f);
		Transforms[0].SendMessage("EnableControl");
		Enabled = true;
		Moving = true;
		Transforms[3].gameObject.active = true;
		Transforms[4].gameObject.active = true;
	}

	// Physics movement
	public virtual void FixedUpdate()
	{
		if (Moving)
		{
			// Push the boss only while it is slower than asked in the move direction
			if (!(GetComponent<Rigidbody2D>().velocity.x >= MoveSpeed) && MoveSpeed > 0 || !(GetComponent<Rigidbody2D>().velocity.x <= MoveSpeed) && MoveSpeed < 0)
			{
				// Force scales with the fixed step, so the push per step stays constant whatever
				// the frame rate.
				GetComponent<Rigidbody2D>().AddForce(new Vector2(MoveSpeed * 5 * Time.fixedDeltaTime, 0));
			}
		}
	}

	// Every frame
	public virtual void Update()
	{
		float health = gameObject.GetComponent<Enemy>().Health;
		float maxHealth = gameObject.GetComponent<Enemy>().MaxHealth;
		// The fraction is divided by 2.7 so full health gives about 0.37 of screen width, matching
		// the 0.372 frame width in OnGUI; at 150 of 300 health the fill is about 0.185.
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
				WaitDelay -= 1 * Time.deltaTime;
			}
			if (Target != null && !Dead)
			{
				if (!(WaitDelay > 0) && !AILock)
				{
					// If in mid combo don't select random attack
					choicenum = Random.Range(0, 10);
					// Values 0 to 5 attack and 6 to 9 try a summon, so a summon is chosen 40% of
					// the time, and only when no earlier minion is still alive.
					if (choicenum < 6)
					{
						StartCoroutine(Attack());
					}
					else
					{
						if (choicenum >= 6)
						{
							if (TheEnemies[0] == null && TheEnemies[1] == null && TheEnemies[2] == null)
							{
								StartCoroutine(Spawn());
							}
							else
							{
								StartCoroutine(Attack());
							}
						}
					}
				}
				// Moving code
				float distance = Target.transform.position.x - transform.position.x;
				if (!(distance <= 0))
				{
					// Hysteresis keeps direction: the boss keeps advancing until within 2 units
					// and keeps backing off until more than 6 units away, so it hovers between 2
					// and 6 units from the player instead of flipping every frame.
					if (!(distance <= 2) && MoveSpeed == 100 || !(distance <= 6) && MoveSpeed == -100)
					{
						MoveSpeed = 100;
						Moving = true;
					}
					else
					{
						MoveSpeed = -100;
						Moving = true;
					}
					Aim = 0;
				}
				else
				{
					if (!(distance >= -2) && MoveSpeed == -100 || !(distance >= -6) && MoveSpeed == 100)
					{
						MoveSpeed = -100;
						Moving = true;
					}
					else
					{
						MoveSpeed = 100;
						Moving = true;
					}
					Aim = 1;
				}
				// When the x positions are equal neither branch runs, so the last facing is kept.
				if (!(Target.transform.position.x >= transform.position.x))
				{
					// Handle facing
					transform.localScale = new Vector3(-1, 1, 1);
					FacingRight = false;
				}
				// Likely very ineffecient but i cant get player facing to work
				else if (!(Target.transform.position.x <= transform.position.x))
				{
					transform.localScale = new Vector3(1, 1, 1);
					FacingRight = true;
				}
			}
			else
			{
				Target = GameObject.FindGameObjectWithTag("Player");
			}
		}
		// The Dead check keeps Die from being started again on later frames while the death
		// coroutine runs.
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
			// AILock blocks new choices in Update until the coroutine clears it, and WaitDelay
			// then adds one more second before the next choice.
			AILock = true;
			yield return new WaitForSeconds(1f);
			AILock = false;
			WaitDelay = 1f;
		}
	}

	// Summon enemies
	public virtual IEnumerator Spawn()
	{
		if (!AILock)
		{
			AILock = true;
			yield return new WaitForSeconds(2f);
			// Death during the two-second wind-up stops the summon, but the lock is still released
			// afterward.
			if (!Dead)
			{
				TheEnemies[0] = (GameObject)Instantiate(Enemies, SpawnPos[0].position, Quaternion.identity);
				// Lower health summons more minions: one always, two below 300 health, three below
				// 200.
				if (gameObject.GetComponent<Enemy>().Health < 300)
				{
					TheEnemies[1] = (GameObject)Instantiate(Enemies, SpawnPos[1].position, Quaternion.identity);
					if (gameObject.GetComponent<Enemy>().Health < 200)
					{
						TheEnemies[2] = (GameObject)Instantiate(Enemies, SpawnPos[2].position, Quaternion.identity);
					}
				}
			}
			AILock = false;
			WaitDelay = 1f;
		}
	}

	// Boss Death
	public virtual IEnumerator Die()
	{
		Dead = true;
		Moving = false;
		Anim.SetBool("Dead", Dead);
		Transforms[5].SendMessage("Defeated");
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
		// Destroy the boss//
		Destroy(gameObject);
	}

	// The Graphical User Interface (draws healthbar)
	public virtual void OnGUI()
	{
		if (Enabled)
		{
			GUI.skin = Skin;
			var style = new GUIStyle("label");
			// The Text Size
			style.fontSize = (int)(Screen.width * .013f);
			// The frame, fill and overlay share one rectangle so the fill lines up inside the
			// frame; only the fill width follows HealthBarLeft.
			GUI.DrawTexture(new Rect(Screen.width * .314f, -Screen.height * .06f, Screen.width * .372f, Screen.width * .124f), GUITextures[0]);
			GUI.DrawTexture(new Rect(Screen.width * .314f, -Screen.height * .06f, Screen.width * HealthBarLeft, Screen.width * .124f), GUITextures[1], ScaleMode.ScaleAndCrop, true, 0);
			GUI.DrawTexture(new Rect(Screen.width * .314f, -Screen.height * .06f, Screen.width * .372f, Screen.width * .124f), GUITextures[2]);
			GUI.DrawTexture(new Rect(Screen.width * .26f, -Screen.height * .008f, Screen.width * .062f, Screen.width * .062f), GUITextures[3]);
			GUI.Label(new Rect(Screen.width * .35f, Screen.height * .034f, Screen.width * 1, Screen.height * 1), "Phantom Defender", style);
		}
	}
}
