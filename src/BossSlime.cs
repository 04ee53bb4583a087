/*
 * Runs a boss enemy that stays hidden until Enable is called, then steps sideways while grounded
 * and, on a timer, vanishes, reappears above the player and drops down. FixedUpdate checks whether
 * it is on the ground and sets its horizontal velocity. Update reads health from the Enemy
 * component on the same object, sets Moving, MoveSpeed and the facing, starts the Attack and Die
 * coroutines, and spawns minion waves. WaitDelay is shared: Update counts it down, and LandedNow
 * and Attack reset it. OnGUI draws the health bar from the fraction Update stores in
 * HealthBarLeft.
 */
using UnityEngine;
using System.Collections;

public class BossSlime : MonoBehaviour
{
    public bool Enabled = false;
    public Transform Sprite;
    /// <summary>
    /// While true, Update leaves Moving false and starts no new Attack; Attack holds it for its
    /// whole sequence.
    /// </summary>
    bool AILock = false;					
    bool Grounded = true;				// Declares the grounded variable as true
    /// <summary>
    /// Turns false on leaving the ground, so that LandedNow fires only once per landing.
    /// </summary>
    bool Landed = true;
    public Transform Groundcheck;		// Transform at the feet used for the ground check
    public LayerMask WhatIsGround;		// Determines what is ground
    bool Moving = false;					// If the slime is moving
    float MoveSpeed = 0.3f;				// Sets the speed of the slime
    private Animator Anim;					// Animator on the sprite
    bool Dead = false;
    GameObject Target;					// The target to follow
    float WaitDelay = 5;				// Time until the next attack
    public Transform[] DMGAreas;
    /// <summary>
    /// Counts the minion waves spawned so far, from 0 to 9; each Update threshold below fires only
    /// at its own count.
    /// </summary>
    int choicenum;
    bool jumplock;
    public Transform FirePos;
    public AudioClip AttackSound;
    public GameObject Rocket;
    public Transform Cutscene;
    public GameObject Enemies;
    int EnemySpawnNum = 0;
    public GameObject DestroyEffect;
    public GameObject DestroyEffect2;
    public GameObject Reward;
    int Aim;			
    public Texture[] GUITextures;
    float HealthBarLeft;
    public GUISkin Skin;
    
	// Use this for initialization
	void Start () 
	{
        Anim = Sprite.GetComponent("Animator") as Animator;			// Gets the animator component on the sprite
        // The boss stays invisible until Enable shows its renderer.
        Sprite.GetComponent<Renderer>().enabled = false;
	}
    
    public void Enable ()
    {
        Enabled = true;
        Sprite.GetComponent<Renderer>().enabled = true;
        Anim.SetBool("Enabled", true);
    }
	
	void FixedUpdate()
	{
        Grounded = Physics2D.OverlapCircle(Groundcheck.position, 0.1f, WhatIsGround);	// With a circle we check if the Groundcheck touches something designated ground

        if (!Grounded && Landed) Landed = false;
        
        // Grounded but not yet marked as landed means this is the first grounded physics step
        // after being airborne.
        if(Grounded && !Landed) LandedNow();
        
        // Only the x velocity is overwritten, so gravity and jump forces on y are kept.
        if (Moving && Grounded && !jumplock) transform.GetComponent<Rigidbody2D>().velocity = new Vector2(MoveSpeed, transform.GetComponent<Rigidbody2D>().velocity.y); else transform.GetComponent<Rigidbody2D>().velocity = new Vector2 (0, transform.GetComponent<Rigidbody2D>().velocity.y);
        // Moves horizontally if Moving is true, Grounded is true and jumplock is false
	}
	
	// Update is called once per frame
	void Update () 
	{
        float Health = gameObject.GetComponent<Enemy>().Health;
        float MaxHealth = gameObject.GetComponent<Enemy>().MaxHealth;
        HealthBarLeft = (Health / MaxHealth);
        // At full health this gives 1 / 2.7 ≈ 0.370 of the screen width, about the 0.372 width of
        // the bar frame in OnGUI; at half health, 0.185.
        HealthBarLeft /= 2.7f;
        
        if (Target == null) Target = GameObject.FindGameObjectWithTag("Player");	//  If the target is not found, it will search for it by Tag
        
        // The checks run in order within one frame, so a hit from 95% to 75% spawns two waves in
        // the same Update: the count goes 0 to 1, then 1 to 2.
        if (Health < MaxHealth * 0.9f && EnemySpawnNum == 0) Spawn();
        if (Health < MaxHealth * 0.8f && EnemySpawnNum == 1) Spawn();
        if (Health < MaxHealth * 0.7f && EnemySpawnNum == 2) Spawn();
        if (Health < MaxHealth * 0.6f && EnemySpawnNum == 3) Spawn();
        if (Health < MaxHealth * 0.5f && EnemySpawnNum == 4) Spawn();
        if (Health < MaxHealth * 0.4f && EnemySpawnNum == 5) Spawn();
        if (Health < MaxHealth * 0.3f && EnemySpawnNum == 6) Spawn();
        if (Health < MaxHealth * 0.2f && EnemySpawnNum == 7) Spawn();
        if (Health < MaxHealth * 0.1f && EnemySpawnNum == 8) Spawn();
        

        if(Enabled)
        {
            // The timer only runs while enabled; it is reset to 2 on each landing and to 7 after
            // an attack.
            if (WaitDelay > 0)
                WaitDelay -= 1 * Time.deltaTime;

            if(Target != null && !Dead)
            if (!AILock)
            {
                if (Grounded == true)
                {
                    // If the target is to the right (dx > 0), MoveSpeed ends at -0.5; if it is to
                    // the left or level (dx <= 0), the block below sets +0.5. The boss therefore
                    // steps away from the player along x.
                    if(MoveSpeed == 3)
                    {
                        if ((Target.transform.position.x - transform.position.x) <= 1 || (Target.transform.position.x - transform.position.x) >= 6)
                            MoveSpeed = 0.5f;
                        else
                            MoveSpeed = -0.5f;
                    }
                    else
                        MoveSpeed = -0.5f;

                    
                    if ((Target.transform.position.x - transform.position.x) <= 0)
                    {
                        if (MoveSpeed == 3)
                        {
                            if ((Target.transform.position.x - transform.position.x) >= -1 || (Target.transform.position.x - transform.position.x) <= 6)
                                MoveSpeed = -0.5f;
                            else
                                MoveSpeed = 0.5f;
                        }
                        else
                            MoveSpeed = 0.5f;
                    }
                    Aim = 0;

                    Moving = true;
                    // Attack sets AILock when it starts, so later frames skip this branch and no
                    // second attack starts while one is running.
                    if (WaitDelay <= 0) StartCoroutine(Attack());
                }
                else
                    Moving = false;
            }
            else
                Moving = false;

            
            // The sign of localScale.x holds the facing, which Jump also reads to choose the
            // direction of its push.
            if(Target != null)
                if (Target.transform.position.x < transform.position.x)	transform.localScale = new Vector3(-1, 1, 1); 
                else if (Target.transform.position.x > transform.position.x) transform.localScale = new Vector3(1, 1, 1);
            
        }

        
        
        // Dead is set at the start of Die, so the coroutine starts once.
        if(gameObject.GetComponent<Enemy>().Health <= 0 && !Dead) StartCoroutine(Die());
	}


    public IEnumerator Jump(int strength)
    {
        // The push is horizontal (±100) in the facing direction plus the given vertical strength,
        // applied after the velocity is cleared.
        if (!jumplock)
        {
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            if (transform.localScale.x < 0) transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(-100, strength));
            else if (transform.localScale.x > 0) transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(100, strength));
            yield return new WaitForSeconds(0.5f);
            jumplock = false;
        }
    }
    

    public void Spawn()
    {
        // Each call places two Enemies instances, one unit to each side of the boss.
        Instantiate(Enemies, new Vector2(transform.position.x + 1, transform.position.y), Quaternion.identity);
        Instantiate(Enemies, new Vector2(transform.position.x - 1, transform.position.y), Quaternion.identity);
        EnemySpawnNum += 1;
    }

    public IEnumerator Attack()												// Vanishes, reappears above the target and drops down
    {
        if (!AILock)
        {
            AILock = true;
            
            Anim.SetBool("Disappear", true);
            GetComponent<AudioSource>().PlayOneShot(AttackSound);
            // With the collider off and the body kinematic, the boss cannot be hit and does not
            // fall while it is hidden.
            GetComponent<Collider2D>().enabled = false;
            transform.GetComponent<Rigidbody2D>().isKinematic = true;
            yield return new WaitForSeconds(1);
            Anim.SetBool("Disappear", false);
            Anim.SetBool("Fall", true);
            
            // Keeps its own height plus 3, so the drop starts above the player's x position.
            transform.position = new Vector2(Target.transform.position.x, transform.position.y + 3);
            yield return new WaitForSeconds(0.5f);
            GetComponent<Collider2D>().enabled = true;
            transform.GetComponent<Rigidbody2D>().isKinematic = false;
            while (!Grounded) yield return null;
            Anim.SetBool("Fall", false);
            Anim.SetBool("Land", true);

            yield return new WaitForSeconds(0.7f);
            Anim.SetBool("Land", false);
            AILock = false;
            WaitDelay = 7;
        }
    }
    
    public void LandedNow()
    {
        Landed = true;
        WaitDelay = 2;
    }

    
    public IEnumerator Die()												// This is the dying method
    {
        Dead = true;
        Anim.SetBool("Dead", Dead);
        // Notifies the Cutscene object through a Defeated message; the object itself is destroyed
        // 3 seconds later, after the two effects.
        Cutscene.SendMessage("Defeated");
        Instantiate(DestroyEffect2, new Vector2(transform.position.x, transform.position.y - 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(2);
        Instantiate(DestroyEffect, new Vector2(transform.position.x, transform.position.y - 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }

    void OnGUI()																// This displays the boss health bar
    {
        if(Enabled)
        {
        GUI.skin = Skin;
        
        GUIStyle myGUIStyle = new GUIStyle("label");
        myGUIStyle.fontSize = (int)(Screen.width * 0.013f);
        
        // Draws in layers: the frame texture, then the fill cut to HealthBarLeft of the screen
        // width, then the overlay, then the icon to the left.
        GUI.DrawTexture(new Rect(Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * 0.372f, Screen.width * 0.124f), GUITextures[0]);
        GUI.DrawTexture(new Rect(Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * (HealthBarLeft), Screen.width * 0.124f), GUITextures[1], ScaleMode.ScaleAndCrop, true, 0);
        GUI.DrawTexture(new Rect(Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * 0.372f, Screen.width * 0.124f), GUITextures[2]);
        GUI.DrawTexture(new Rect(Screen.width * 0.26f, -Screen.height * 0.008f, Screen.width * 0.062f, Screen.width * 0.062f), GUITextures[3]);
        GUI.Label(new Rect(Screen.width * 0.350f, Screen.height * 0.034f, Screen.width * 1, Screen.height * 1), "Mega Slime", myGUIStyle);
        }
    }
}
