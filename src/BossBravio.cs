/*
 * Drives a ground boss that walks toward the player when far away and jumps when close, spawning
 * shockwaves on landing, and draws its health bar. Update reads health from the Enemy component on
 * the same object. It chooses an action only while the boss is grounded, not waiting, not locked
 * and enabled, and it starts jump coroutines that hold AILock until their last landing.
 * FixedUpdate tracks ground contact, and each new landing calls LandedNow, which stops the body
 * and starts a two-second WaitDelay before the next choice. Nothing acts until Enable sets
 * Enabled, and Die runs once, when health reaches zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossBravio : MonoBehaviour {
	public bool Enabled;

	public Transform Sprite;
	private bool AILock;
	private bool Grounded = true;
	private bool Landed = true;
	public Transform Groundcheck;
	public LayerMask WhatIsGround;
	private bool Moving;
	private int MoveSpeed;

	private Animator Anim;

	private bool Dead;

	private GameObject Target;
	private float WaitDelay;
	public Transform[] DMGAreas;

	private int choicenum;
	private bool jumplock;

	public GameObject[] Shockwave;
	public Transform Cutscene;

	public AudioClip[] Sounds;

	public Texture[] GUITextures;
	private float HealthBarLeft;
	public GUISkin Skin;

	private float StepTimer = 0.5f;

	public void Start ()
	{
		Anim = Sprite.GetComponent<Animator>();
	}

	public void Enable ()
	{
		Enabled = true;
	}

	public void FixedUpdate ()
	{
		Grounded = Physics2D.OverlapCircle(Groundcheck.position, 0.1f, WhatIsGround);
		// Landed latches ground contact so that LandedNow runs once per landing, on the first
		// grounded frame after being airborne.
		if (!Grounded && Landed) Landed = false;
		if (Grounded && !Landed) LandedNow();
		Anim.SetBool("Grounded", Grounded);
		
		// Walking velocity is applied only on the ground, outside the post-landing wait and the
		// 0.3 s jump lock, so a jump's arc is left to the physics body.
		if (Moving && Grounded && !(WaitDelay > 0) && !jumplock && Enabled && !Dead) GetComponent<Rigidbody2D>().velocity = new Vector2(MoveSpeed, GetComponent<Rigidbody2D>().velocity.y);
	}

	public void Update ()
	{
		float healthlocal = gameObject.GetComponent<Enemy>().Health;
		float maxhealthlocal = gameObject.GetComponent<Enemy>().MaxHealth;
		HealthBarLeft = healthlocal / maxhealthlocal;
		// Full health gives 1 / 2.7 ≈ 0.37, so the fill width in OnGUI nearly matches the frame's
		// 0.372 of screen width, and half health gives about 0.185.
		HealthBarLeft /= 2.7f;
		
		if (Target == null) Target = GameObject.FindGameObjectWithTag("Player");
		
		if (WaitDelay > 0) WaitDelay -= 1 * Time.deltaTime;
		
		if (Target != null && WaitDelay <= 0 && !Dead && !AILock && Enabled)
		{
			if (Grounded)
			{
				// A positive distance means the player is to the right. Beyond 5 units on either
				// side the boss walks toward them at speed 4. Within 5 units, Random.Range(0, 2)
				// returns 0 or 1 and picks a single jump or a triple jump.
				float distance = Target.transform.position.x - transform.position.x;
				if (distance > 0)
				{
					if (distance > 5)
					{
						MoveSpeed = 4;
						Moving = true;
					}
					else
					{
						choicenum = Random.Range(0, 2);
						if (choicenum == 0) StartCoroutine(JumpOnce());
						else if (choicenum == 1) StartCoroutine(TripleJump());
					}
				}
				else if (distance < -5)
				{
					MoveSpeed = -4;
					Moving = true;
				}
				else
				{
					choicenum = Random.Range(0, 2);
					if (choicenum == 0) StartCoroutine(JumpOnce());
					else if (choicenum == 1) StartCoroutine(TripleJump());
				}
				
				// The sign of localScale.x is the facing, and Jump reads it to choose the
				// direction of the horizontal push.
				if (Target.transform.position.x < transform.position.x) transform.localScale = new Vector3(-1, 1, 1);
				else if (Target.transform.position.x > transform.position.x) transform.localScale = new Vector3(1, 1, 1);
			}
		}
		else Moving = false;
		if (!Dead) Anim.SetBool("Moving", Moving);
		
		if (gameObject.GetComponent<Enemy>().Health <= 0 && !Dead) Die();
		
		if (Moving && Grounded)
		{
			if (StepTimer > 0) StepTimer -= 1 * Time.deltaTime;
			else
			{
				Step();
				StepTimer = 0.5f;
			}
		}
		
		if (!Dead)
		{
			if (Grounded)
			{
				// DMGAreas[0] is the damage area used on the ground and DMGAreas[1] the one used
				// in the air, and both are switched off after death.
				DMGAreas[0].gameObject.active = true;
				DMGAreas[1].gameObject.active = false;
			}
			else
			{
				DMGAreas[0].gameObject.active = false;
				DMGAreas[1].gameObject.active = true;
			}
		}
		else
		{
			DMGAreas[0].gameObject.active = false;
			DMGAreas[1].gameObject.active = false;
		}
	}

	public IEnumerator Jump (int strength)
	{
		if (!jumplock)
		{
			jumplock = true;
			// Velocity is cleared first so the jump force does not add to walking speed, and the
			// horizontal push of 100 follows the facing.
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
			if (transform.localScale.x < 0) GetComponent<Rigidbody2D>().AddForce(new Vector2(-100, strength));
			else if (transform.localScale.x > 0) GetComponent<Rigidbody2D>().AddForce(new Vector2(100, strength));
			GetComponent<AudioSource>().PlayOneShot(Sounds[1]);
			// jumplock stays set for 0.3 s, which gives the body time to leave the ground before
			// callers start waiting on Grounded.
			yield return new WaitForSeconds(0.3f);
			jumplock = false;
		}
	}

	public IEnumerator JumpOnce ()
	{
		AILock = true;
		StartCoroutine(Jump(700));
		// The loop below resumes only after the lock clears and the boss is grounded again, which
		// means after the landing.
		jumplock = true;
		while (jumplock || !Grounded) yield return null;
		if (!Dead) Instantiate(Shockwave[0], new Vector2(transform.position.x, transform.position.y - 0.5f), Quaternion.identity);
		AILock = false;
	}

	/// <summary>
	/// Makes two jumps of strength 400, each followed by Shockwave[1] on landing, then one jump of
	/// 800 that ends with Shockwave[0], and skips the later steps once Dead is set.
	/// </summary>
	public IEnumerator TripleJump ()
	{
		AILock = true;
		StartCoroutine(Jump(400));
		jumplock = true;
		while (jumplock || !Grounded) yield return null;
		Instantiate(Shockwave[1], new Vector2(transform.position.x, transform.position.y - 0.4f), Quaternion.identity);
		if (!Dead)
		{
			StartCoroutine(Jump(400));
			jumplock = true;
			while (jumplock || !Grounded) yield return null;
		}
		if (!Dead) Instantiate(Shockwave[1], new Vector2(transform.position.x, transform.position.y - 0.4f), Quaternion.identity);
		if (!Dead)
		{
			StartCoroutine(Jump(800));
			jumplock = true;
			while (jumplock || !Grounded) yield return null;
			Instantiate(Shockwave[0], new Vector2(transform.position.x, transform.position.y - 0.5f), Quaternion.identity);
		}
		AILock = false;
	}

	public void Step ()
	{
		GetComponent<AudioSource>().PlayOneShot(Sounds[0]);
	}

	public void LandedNow ()
	{
		Landed = true;
		GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		// Update counts this down, and it picks no new action for two seconds after each landing.
		WaitDelay = 2;
	}

	public void Die ()
	{
		Dead = true;
		Anim.SetBool("Dead", Dead);
		Cutscene.SendMessage("Defeated");
		GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
	}

	public void OnGUI ()
	{
		if (Enabled)
		{
			GUI.skin = Skin;
			GUIStyle style = new GUIStyle("label");
			// All sizes, heights included, are fractions of the screen width, so the bar keeps its
			// proportions at any resolution, and the negative y places its top slightly above the
			// screen edge.
			style.fontSize = (int)(Screen.width * 0.013f);
			GUI.DrawTexture(
				new Rect(Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * 0.372f, Screen.width * 0.124f),
				GUITextures[0]);
			// The fill layer is drawn between the frame background and the overlay, and its width
			// comes from HealthBarLeft.
			GUI.DrawTexture(
				new Rect(Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * HealthBarLeft, Screen.width * 0.124f),
				GUITextures[1],
				ScaleMode.ScaleAndCrop,
				true,
				0);
			GUI.DrawTexture(
				new Rect(Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * 0.372f, Screen.width * 0.124f),
				GUITextures[2]);
			GUI.DrawTexture(
				new Rect(Screen.width * 0.26f, -Screen.height * 0.008f, Screen.width * 0.062f, Screen.width * 0.062f),
				GUITextures[3]);
			GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.034f, Screen.width * 1, Screen.height * 1), "Bravio", style);
		}
	}
}
