/*
 * Runs a two-phase boss fight: an intro coroutine enables the AI, Update picks a random action
 * whenever the cooldown has run out and nothing holds the lock, and FixedUpdate pulls the boss
 * toward an animated point. The AILock, WaitDelay, phase2lock and Dead fields are shared by Update
 * and every action coroutine. Together they let only one attack or spawn run at a time, and they
 * make half-finished actions stop spawning during the phase change or after death. The boss starts
 * armored; once the Enemy in Transforms[3] is gone, Phase2 plays and the attacks grow denser.
 * OnGUI draws health bars from ratios that Update computes each frame.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BossStreal : MonoBehaviour
{
    public bool Enabled;

    /// <summary>
    /// Set before the first yield of Attack, Attack2 and Spawn and cleared at their end. While it
    /// is set, Update picks no new action and any second start of those coroutines does nothing.
    /// </summary>
    private bool AILock;

    /// <summary>
    /// Turned on by StartFight and off by Die; it only gates the FixedUpdate pull toward
    /// Transforms[4].
    /// </summary>
    private bool Moving;

    private int MoveSpeed;

    private Animator Anim;

    private bool Dead;

    private GameObject Target;

    /// <summary>
    /// Cooldown in seconds before the next action. Update counts it down while Enabled, and each
    /// action resets it when it finishes: 0.5 to 2 s, shorter once unarmored.
    /// </summary>
    private float WaitDelay;

    /// <summary>
    /// Scene objects used by index: [0] gets the MoveToVector and ChangeMusic messages and [1]
    /// holds the boss Animator. [3] is the Enemy whose loss ends the armored phase, [4] is the
    /// moving point the boss follows, [5] and [6] are animators switched during the fight, and [7]
    /// is hidden in the intro.
    /// </summary>
    public Transform[] Transforms;

    /// <summary>
    /// Roll from 0 to 9 that Update makes each time it chooses a new action.
    /// </summary>
    private int choicenum;

    private bool jumplock;

    public Transform FirePos;

    public AudioClip AttackSound;

    /// <summary>
    /// Indexed by use: [2] is the first shot of each Attack pair, [0] is the owned shot half a
    /// second later, and [1] makes the four-way bursts of Attack2.
    /// </summary>
    public GameObject[] Projectiles;

    public Transform[] SpawnPos;

    public GameObject SpawnEff;

    public GameObject Enemies;

    /// <summary>
    /// Minions from the last Spawn. A new Spawn is chosen only when all three slots are null, and
    /// Die sends Die to those still alive.
    /// </summary>
    private GameObject[] TheEnemies;

    public Transform Cutscene;

    public GameObject DestroyEffect;

    public GameObject DestroyEffect2;

    public GameObject Reward;

    private int Aim;

    /// <summary>
    /// True until the Enemy in Transforms[3] is gone. While it is true, Attack2 is never chosen,
    /// Attack fires one pair, Spawn makes one minion and cooldowns are 2 s.
    /// </summary>
    private bool Armored;

    public AudioClip Music;

    public Texture[] GUITextures;

    /// <summary>
    /// Boss health as a fraction of screen width, used for the bar fill and computed in Update;
    /// HealthBarLeft2 is the same for the shell.
    /// </summary>
    private float HealthBarLeft;

    private float HealthBarLeft2;

    private bool FacingRight;

    /// <summary>
    /// True during the Phase2 transition; running attacks and spawns check it and skip their
    /// projectiles and minions meanwhile.
    /// </summary>
    public bool phase2lock;

    public GUISkin Skin;

    public BossStreal()
    {
        // The first action waits 2 s after the fight is enabled, because the countdown only runs
        // while Enabled.
        this.WaitDelay = 2f;
        this.TheEnemies = new GameObject[3];
        this.Armored = true;
    }

    public virtual void Start()
    {
        // Caches the Animator that Phase2, the attacks and Die use for the boss states.
        this.Anim = this.Transforms[1].GetComponent<Animator>();
    }

    /// <summary>
    /// Intro sequence: about 4 s of staged animation pass before Enabled and Moving turn on the AI
    /// and the follow movement.
    /// </summary>
    public virtual IEnumerator StartFight()
    {
        this.Transforms[0].SendMessage("MoveToVector", new Vector2(this.Transforms[2].position.x, this.Transforms[2].position.y));
        this.Transforms[5].GetComponent<Animator>().SetBool("Wake", true);
        yield return new WaitForSeconds(1.5f);

        this.Transforms[7].gameObject.active = false;

        yield return new WaitForSeconds(0.5f);

        this.Transforms[5].GetComponent<Animator>().SetBool("Active", true);

        yield return new WaitForSeconds(1);
        this.Anim.SetBool("Active", true);

        yield return new WaitForSeconds(1);

        // From here on Update counts WaitDelay down and OnGUI draws the bars.
        this.Enabled = true;
        this.Moving = true;
        // Starts the circling animation on the follow point, so the lerp in FixedUpdate makes the
        // boss trail behind it.
        this.Transforms[4].GetComponent<Animation>().CrossFade("St Circle", 1);
    }

    public virtual void FixedUpdate()
    {
        // Lerp with t = fixedDeltaTime closes a fixed share of the gap each physics step. With a
        // 0.02 s step the boss covers 2% of the remaining distance, so it lags behind the moving
        // point. Assigning the Vector2 result sets z to 0.
        if (this.Moving)
            this.transform.position = Vector2.Lerp(this.transform.position, this.Transforms[4].position, 1 * Time.fixedDeltaTime);
    }

    public virtual void Update()
    {
        // The fill is the health ratio divided by 2.7. At full health that is 1/2.7 ≈ 0.370 of
        // screen width, close to the 0.372 frame width in OnGUI; at half health it is ≈ 0.185. A
        // MaxHealth of 0 gives an infinite or NaN width.
        float health = this.gameObject.GetComponent<Enemy>().Health;
        float maxHealth = this.gameObject.GetComponent<Enemy>().MaxHealth;
        this.HealthBarLeft = health / maxHealth;
        this.HealthBarLeft /= 2.7f;

        // Once Transforms[3] is destroyed the shell ratio keeps its last value, and OnGUI stops
        // drawing that bar.
        if (this.Transforms[3] != null)
        {
            health = this.Transforms[3].GetComponent<Enemy>().Health;
            maxHealth = this.Transforms[3].GetComponent<Enemy>().MaxHealth;
            this.HealthBarLeft2 = health / maxHealth;
            this.HealthBarLeft2 /= 2.7f;
        }

        // Searched again every frame until an object tagged Player exists, and again whenever that
        // object is destroyed.
        if (this.Target == null)
        {
            this.Target = GameObject.FindGameObjectWithTag("Player");
        }

        if (this.Enabled)
        {
            // Counts down only while Enabled and stops at or just below zero.
            if (!(this.WaitDelay <= 0))
                this.WaitDelay -= 1 * Time.deltaTime;

            if (this.Target != null && !this.Dead)
            {
                if (!(this.WaitDelay > 0))
                {
                    // Each action coroutine sets AILock before its first yield, and StartCoroutine
                    // runs that part at once, so this branch starts at most one action per
                    // cooldown.
                    if (!this.AILock)
                    {
                        // Odds per roll: 0-3 (40%) give Attack, and 4-8 (50%) give Attack2 when
                        // unarmored, else Attack. A 9 (10%) gives Spawn when all three minion
                        // slots are empty, else Attack. Each else binds to the nearest unmatched
                        // if, which yields this split.
                        this.choicenum = UnityEngine.Random.Range(0, 10);

                        if (this.choicenum < 4)
                            this.StartCoroutine(Attack());
                        else
                            if (this.choicenum >= 4 && this.choicenum < 9)
                            if (!this.Armored)
                                this.StartCoroutine(Attack2());
                            else
                                this.StartCoroutine(Attack());
                        else
                                if (this.choicenum >= 9)
                            if (this.TheEnemies[0] == null && this.TheEnemies[1] == null && this.TheEnemies[2] == null)
                                this.StartCoroutine(Spawn());
                        else
                                    this.StartCoroutine(Attack());
                    }
                }

                // A target left of the boss clears FacingRight and one to the right sets it; an
                // equal x leaves it unchanged.
                if (!(this.Target.transform.position.x >= this.transform.position.x))
                    this.FacingRight = false;
                else
                    if (!(this.Target.transform.position.x <= this.transform.position.x))
                    this.FacingRight = true;
            }


            // Armored is cleared before Phase2 starts, so this fires once. Unity's null check also
            // matches the shell after it has been destroyed.
            if (this.Armored && this.Transforms[3] == null)
            {
                this.Armored = false;
                this.StartCoroutine(Phase2());
            }
        }
        // Checked even when not Enabled. Die sets Dead before its first yield, so it starts only
        // once.
        if (this.gameObject.GetComponent<Enemy>().Health <= 0 && !this.Dead)
            this.StartCoroutine(Die());
    }

    /// <summary>
    /// Phase change: freezes the follow point's circling for 2.5 s while the animators switch and
    /// the music changes, then resumes it at speed 1.1. phase2lock stays set the whole time, so
    /// attacks already running spawn no shots.
    /// </summary>
    public virtual IEnumerator Phase2()
    {
        this.phase2lock = true;
        this.Anim.SetBool("Dead", true);

        this.Transforms[4].GetComponent<Animation>()["St Circle"].speed = 0;

        this.Transforms[5].GetComponent<Animator>().SetInteger("Num", 1);
        this.Transforms[6].GetComponent<Animator>().SetInteger("Num", 1);

        this.Transforms[0].SendMessage("ChangeMusic", this.Music);

        yield return new WaitForSeconds(2);

        this.Transforms[5].GetComponent<Animator>().SetInteger("Num", 2);
        this.Transforms[6].GetComponent<Animator>().SetInteger("Num", 2);

        yield return new WaitForSeconds(0.5f);

        this.Anim.SetBool("Dead", false);
        this.phase2lock = false;

        // The boss's own Collider2D is switched on only at the end of the transition.
        this.gameObject.GetComponent<Collider2D>().enabled = true;

        this.Transforms[4].GetComponent<Animation>()["St Circle"].speed = 1.1f;
    }

    /// <summary>
    /// Fires a Projectiles[2] shot followed by a Projectiles[0] shot half a second later: one such
    /// pair when armored, two when not. Each spawn is skipped if the boss died or Phase2 began
    /// during the wait, but the lock and cooldown are still reset at the end. Armored it takes 2 s,
    /// then a 2 s cooldown; unarmored it takes 3 s, then 1 s.
    /// </summary>
    public virtual IEnumerator Attack()
    {
        if (!this.AILock)
        {
            this.AILock = true;

            this.Anim.SetBool("Active", false);

            yield return new WaitForSeconds(0.5f);

            if (!this.Dead && !this.phase2lock)
                Instantiate(this.Projectiles[2], this.transform.position, Quaternion.identity);

            yield return new WaitForSeconds(0.5f);


            if (!this.Dead && !this.phase2lock)
            {
                GameObject theshot = (GameObject)Instantiate(this.Projectiles[0], this.transform.position, Quaternion.identity);
                // IOwnYou hands the boss's transform to every script on the shot and on its
                // children.
                theshot.BroadcastMessage("IOwnYou", this.transform);
            }

            if (!this.Armored)
            {
                yield return new WaitForSeconds(0.5f);

                if (!this.Dead && !this.phase2lock)
                {
                    Instantiate(this.Projectiles[2], this.transform.position, Quaternion.identity);

                    // This wait sits inside the check, so after death or the start of Phase2 the
                    // rest of the attack ends half a second sooner.
                    yield return new WaitForSeconds(0.5f);
                }

                if (!this.Dead && !this.phase2lock)
                {
                    GameObject theshot = (GameObject)Instantiate(this.Projectiles[0], this.transform.position, Quaternion.identity);
                    theshot.BroadcastMessage("IOwnYou", this.transform);
                }
            }

            this.Anim.SetBool("Active", true);

            yield return new WaitForSeconds(1);

            this.AILock = false;

            if (this.Armored)
                this.WaitDelay = 2;
            else
                this.WaitDelay = 1;
        }
    }

    /// <summary>
    /// Chosen only when unarmored. Fires four volleys of four Projectiles[1] shots, each given its
    /// owner and one of the direction codes 5, 7, 6 or 4 through SetDir. Volleys are 0.25 s apart
    /// and the last is followed by 1 s; a volley and its wait are skipped once the boss is dead or
    /// in Phase2. The cooldown afterward is 0.5 s.
    /// </summary>
    public virtual IEnumerator Attack2()
    {
        if (!this.AILock)
        {
            this.AILock = true;

            this.Anim.SetBool("Active", false);

            yield return new WaitForSeconds(1);

            if (!this.Dead && !this.phase2lock)
            {
                GameObject theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 5);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 7);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 6);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 4);

                yield return new WaitForSeconds(0.25f);
            }

            if (!this.Dead && !this.phase2lock)
            {
                GameObject theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 5);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 7);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 6);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 4);

                yield return new WaitForSeconds(0.25f);
            }

            if (!this.Dead && !this.phase2lock)
            {
                GameObject theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 5);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 7);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 6);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 4);

                yield return new WaitForSeconds(0.25f);
            }

            if (!this.Dead && !this.phase2lock)
            {
                GameObject theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 5);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 7);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 6);

                theshot = (GameObject)Instantiate(this.Projectiles[1], this.transform.position, Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", 4);

                yield return new WaitForSeconds(1);
            }

            // Unlike Attack, this restores the Active state and releases the lock with no extra
            // pause.
            this.Anim.SetBool("Active", true);
            this.AILock = false;
            this.WaitDelay = 0.5f;
        }
    }

    /// <summary>
    /// Shows a spawn effect at SpawnPos[0], or at all three positions when unarmored, and after 2 s
    /// places the Enemies prefab at those same positions. If the boss died or Phase2 began in the
    /// meantime, no minions appear, though the effects have already played.
    /// </summary>
    public virtual IEnumerator Spawn()
    {
        if (!this.AILock)
        {
            this.AILock = true;

            this.Transforms[5].GetComponent<Animator>().SetBool("Spawn", true);


            Instantiate(this.SpawnEff, this.SpawnPos[0].position, Quaternion.identity);

            if (!this.Armored)
            {
                Instantiate(this.SpawnEff, this.SpawnPos[1].position, Quaternion.identity);
                Instantiate(this.SpawnEff, this.SpawnPos[2].position, Quaternion.identity);
            }

            yield return new WaitForSeconds(2);

            if (!this.Dead && !this.phase2lock)
            {
                // Only slot 0 is written while armored, so slots 1 and 2 keep their old contents.
                this.TheEnemies[0] = (GameObject)Instantiate(this.Enemies, this.SpawnPos[0].position, Quaternion.identity);

                if (!this.Armored)
                {
                    this.TheEnemies[1] = (GameObject)Instantiate(this.Enemies, this.SpawnPos[1].position, Quaternion.identity);
                    this.TheEnemies[2] = (GameObject)Instantiate(this.Enemies, this.SpawnPos[2].position, Quaternion.identity);
                }
            }

            this.Transforms[5].GetComponent<Animator>().SetBool("Spawn", false);

            this.AILock = false;

            if (this.Armored)
                this.WaitDelay = 2;
            else
                this.WaitDelay = 1;
        }
    }

    /// <summary>
    /// Death sequence: stops movement, tells Cutscene the boss was defeated and kills living
    /// minions. It then plays two effects 0.5 below the boss 2 s apart and destroys the boss 3 s
    /// after starting. Dead is set first, which stops Update from picking actions and from starting
    /// Die again.
    /// </summary>
    public virtual IEnumerator Die()
    {
        this.Dead = true;
        this.Moving = false;

        this.Anim.SetBool("Dead", this.Dead);
        this.Cutscene.SendMessage("Defeated");
        this.Transforms[5].GetComponent<Animator>().SetInteger("Num", 1);
        this.Transforms[6].GetComponent<Animator>().SetInteger("Num", 1);

        // The null checks skip empty slots and minions that are already destroyed.
        if (this.TheEnemies[0] != null)
            this.TheEnemies[0].SendMessage("Die");

        if (this.TheEnemies[1] != null)
            this.TheEnemies[1].SendMessage("Die");

        if (this.TheEnemies[2] != null)
            this.TheEnemies[2].SendMessage("Die");

        Instantiate(this.DestroyEffect2, new Vector2(this.transform.position.x, this.transform.position.y - 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(2);

        Instantiate(this.DestroyEffect, new Vector2(this.transform.position.x, this.transform.position.y - 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(1);

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Draws only while Enabled. It layers frame, fill and overlay for the boss bar, adds an icon
    /// and the name label, and adds a second bar labelled Shell while Transforms[3] exists. Sizes
    /// are fractions of screen width, and the negative y places the bar partly above the top edge.
    /// </summary>
    public virtual void OnGUI()
    {
        if (this.Enabled)
        {
            GUI.skin = this.Skin;
            GUIStyle TextStyle = new GUIStyle("label");
            // Font size scales with width: at 1920 px, 24.96 is truncated to 24.
            TextStyle.fontSize = (int)(Screen.width * 0.013f);

            GUI.DrawTexture(new Rect(Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * 0.372f, Screen.width * 0.124f), this.GUITextures[0]);
            
            // Fill width is Screen.width times HealthBarLeft, so it shrinks from about 0.370 of
            // the width toward 0. ScaleAndCrop keeps the texture's aspect and crops it rather than
            // squashing it.
            GUI.DrawTexture(new Rect(Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * this.HealthBarLeft, Screen.width * 0.124f), this.GUITextures[1], ScaleMode.ScaleAndCrop, true, 0);
            
            GUI.DrawTexture(new Rect(Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * 0.372f, Screen.width * 0.124f), this.GUITextures[2]);
            GUI.DrawTexture(new Rect(Screen.width * 0.26f, -Screen.height * 0.008f, Screen.width * 0.062f, Screen.width * 0.062f), this.GUITextures[3]);

            GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.034f, Screen.width * 1, Screen.height * 1), "Streal", TextStyle);

            if (this.Transforms[3] != null)
            {
                // Same layering, 0.05 of screen height lower, using the shell ratio and texture
                // [4].
                GUI.DrawTexture(new Rect(Screen.width * 0.314f, -Screen.height * 0.01f, Screen.width * 0.372f, Screen.width * 0.124f), this.GUITextures[0]);

                GUI.DrawTexture(new Rect(Screen.width * 0.314f, -Screen.height * 0.01f, Screen.width * this.HealthBarLeft2, Screen.width * 0.124f), this.GUITextures[4], ScaleMode.ScaleAndCrop, true, 0);
                
                GUI.DrawTexture(new Rect(Screen.width * 0.314f, -Screen.height * 0.01f, Screen.width * 0.372f, Screen.width * 0.124f), this.GUITextures[2]);

                GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.084f, Screen.width * 1, Screen.height * 1), "Shell", TextStyle);
            }
        }
    }

    public virtual void Main()
    {
    }
}
