/*
 * Drives a 2D boss enemy: a spawn coroutine plays its transform animation and switches the
 * behaviour on, after which FixedUpdate handles ground detection and walking while Update picks
 * the next move, turns to face the player, paces footstep sounds and starts the death sequence.
 * Each move runs as a coroutine, and they share two locks: AILock stops Update from choosing
 * another move until the current one ends, and jumplock stops FixedUpdate from replacing a jump
 * impulse with walking velocity. WaitDelay is a cooldown that landing and shooting set and that
 * Update counts down. Health comes from a sibling Enemy component, and OnGUI draws a bar from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BossOreen : UnityEngine.MonoBehaviour {
    public virtual void Start() {
        this.Anim = this.Sprite.GetComponent<UnityEngine.Animator>();
    }

    public virtual System.Collections.IEnumerator Enable() {
        // The Animator is fetched again here so that Anim is set even if this coroutine is started
        // before Start has run.
        this.Anim = this.Sprite.GetComponent<UnityEngine.Animator>();
        Anim.SetBool("Transform", true);
        yield return new UnityEngine.WaitForSeconds(1.5f);
        Anim.SetBool("Transform", false);
        Anim.SetBool("Battle", true);
        yield return new UnityEngine.WaitForSeconds(0.5f);
        // Nothing else runs until Enabled is set, so the 2 seconds of animation above play with
        // the boss inert; the half-second WaitDelay then holds back its first decision a little
        // longer.
        this.WaitDelay = 0.5f;
        this.Enabled = true;
    }

    public virtual void FixedUpdate() {
        if (this.Enabled) {
            // The boss counts as grounded when a 0.1-unit circle at Groundcheck overlaps any
            // collider on the WhatIsGround layers.
            this.Grounded = UnityEngine.Physics2D.OverlapCircle(this.Groundcheck.position, 0.1f, this.WhatIsGround);
            // Landed records that the touchdown has already been handled, so LandedNow runs once
            // per landing rather than on every grounded physics step.
            if (this.Grounded == false && this.Landed == true) {
                this.Landed = false;
            }

            if (this.Grounded == true && this.Landed == false) {
                this.LandedNow();
            }

            Anim.SetBool("Grounded", this.Grounded);
            // Walking is applied only while grounded, off cooldown and outside a jump's lock;
            // otherwise the horizontal velocity from AddForce in the jump coroutines would be
            // overwritten on the next step. Only x is set, so gravity keeps acting on y.
            if (this.Moving == true && this.Grounded == true && this.WaitDelay <= 0 && this.jumplock != true) {
                this.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(this.MoveSpeed, this.GetComponent<UnityEngine.Rigidbody2D>().velocity.y);
            }
        }
    }

    public virtual void Update() {
        if (this.Enabled) {
            float Health = this.gameObject.GetComponent<Enemy>().Health;
            float MaxHealth = this.gameObject.GetComponent<Enemy>().MaxHealth;
            // Scales the health fraction by 1/2.7 into a fraction of screen width for OnGUI: at
            // full health it is about 0.370, just inside the 0.372-wide frame; at half health it
            // is about 0.185.
            this.HealthBarLeft = Health / MaxHealth;
            this.HealthBarLeft /= 2.7f;
            if (this.Target == null) {
                this.Target = UnityEngine.GameObject.FindGameObjectWithTag("Player");
            }

            // WaitDelay counts down in real seconds and may end slightly below zero, which the <=
            // 0 checks accept.
            if (!(this.WaitDelay <= 0)) {
                this.WaitDelay -= 1 * UnityEngine.Time.deltaTime;
            }

            float DifX;
            // New decisions are made only when a player exists, the cooldown is over, the boss is
            // alive and no move holds AILock; each move coroutine sets AILock before its first
            // yield, so only one move starts per decision.
            if (this.Target != null && this.WaitDelay <= 0 && this.Dead != true && this.AILock != true) {
                // While airborne with the other conditions met, nothing here changes, so Moving
                // keeps its last value.
                if (this.Grounded == true) {
                    DifX = this.Target.transform.position.x - this.transform.position.x;
                    if (DifX > 0) {
                        // MoveSpeed is ±3 and the check depends on its current sign. Heading
                        // toward the player (3) it keeps approaching until within 1 unit, then
                        // backs off; backing off (-3) it keeps retreating until more than 6 units
                        // away. At the initial MoveSpeed of 0 neither test passes, so the boss
                        // first moves away.
                        if (DifX > 1 && this.MoveSpeed == 3 || DifX > 6 && this.MoveSpeed == -3) {
                            this.MoveSpeed = 3;
                            this.Moving = true;
                        } else {
                            this.MoveSpeed = -3;
                            this.Moving = true;
                        }

                        // Aim is 0 when the player is to the right and 1 when to the left; it is
                        // passed to each projectile through SetDir.
                        this.Aim = 0;
                        if (this.WaitDelay <= 0) {
                            // Random.Range with ints excludes the upper bound, giving 0 to 3. 0
                            // splits again into JumpOnce or JumpOnce2 (1/8 each), 1 gives
                            // TripleJump (1/4), and 2 or 3 give Shoot (1/2). The nested roll
                            // leaves choicenum at 0 or 1, so the later Shoot check cannot also
                            // fire.
                            this.choicenum = UnityEngine.Random.Range(0, 4);
                            if (this.choicenum == 0) {
                                this.choicenum = UnityEngine.Random.Range(0, 2);
                                if (this.choicenum == 0) {
                                    StartCoroutine_Auto(this.JumpOnce());
                                } else {
                                    StartCoroutine_Auto(this.JumpOnce2());
                                }
                            } else 
                            if (this.choicenum == 1) {
                                StartCoroutine_Auto(this.TripleJump());
                            }

                            if (this.choicenum == 2 || this.choicenum == 3) {
                                StartCoroutine_Auto(this.Shoot());
                            }
                        }
                    } else {
                        // Mirror of the right-hand case: it approaches until within 1 unit to the
                        // left and then retreats until more than 6 units away.
                        if (DifX < -1 && this.MoveSpeed == -3 || DifX < -6 && this.MoveSpeed == 3) {
                            this.MoveSpeed = -3;
                            this.Moving = true;
                        } else {
                            this.MoveSpeed = 3;
                            this.Moving = true;
                        }

                        if (this.WaitDelay <= 0) {
                            this.choicenum = UnityEngine.Random.Range(0, 4);
                            if (this.choicenum == 0) {
                                this.choicenum = UnityEngine.Random.Range(0, 2);
                                if (this.choicenum == 0) {
                                    StartCoroutine_Auto(this.JumpOnce());
                                } else {
                                    StartCoroutine_Auto(this.JumpOnce2());
                                }
                            } else 
                            if (this.choicenum == 1) {
                                StartCoroutine_Auto(this.TripleJump());
                            }

                            if (this.choicenum == 2 || this.choicenum == 3) {
                                StartCoroutine_Auto(this.Shoot());
                            }
                        }

                        // Aim is set after the move starts, but every move reads Aim only after
                        // its first yield, and AILock keeps Update from changing it until the move
                        // ends, so the projectiles use this value.
                        this.Aim = 1;
                    }

                    // The sign of localScale.x is the facing direction that the jump coroutines
                    // read; when both x positions are equal the facing is left as it was.
                    if (this.Target.transform.position.x < this.transform.position.x) {
                        this.transform.localScale = new UnityEngine.Vector3(-1, 1, 1);
                    } else 
                    if (this.Target.transform.position.x > this.transform.position.x) {
                        this.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
                    }
                }
            } else {
                this.Moving = false;
            }

            // Die sets Dead before its first yield, so this starts it only once.
            if (this.gameObject.GetComponent<Enemy>().Health <= 0 && !(this.Dead == true)) {
                StartCoroutine_Auto(this.Die());
            }

            if (this.Moving == true && this.Grounded == true) {
                // While walking on the ground, a footstep sound plays every 0.5 seconds.
                if (DelayTime > 0) {
                    DelayTime -= 1 * UnityEngine.Time.deltaTime;
                } else {
                    this.Step();
                    DelayTime = 0.5f;
                }
            }

            if (this.Dead != true) {
                // The first damage area is active exactly while the boss is alive.
                this.DMGAreas[0].gameObject.active = true;
            } else {
                this.DMGAreas[0].gameObject.active = false;
            }
        }
    }

    public virtual System.Collections.IEnumerator Shoot() {
        // If another move already holds AILock, the call does nothing.
        if (!(this.AILock == true)) {
            this.AILock = true;
            Anim.SetBool("Attacking", true);
            // The half-second of attack animation before the first projectile serves as the
            // wind-up.
            yield return new UnityEngine.WaitForSeconds(0.5f);
            var theshot = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.Projectile, this.FirePos.position, UnityEngine.Quaternion.identity);
            // BroadcastMessage calls the named method on every script of the projectile and its
            // children, passing the boss transform and then the direction.
            theshot.BroadcastMessage("IOwnYou", this.transform);
            theshot.BroadcastMessage("SetDir", this.Aim);
            // Lower health adds extra shots 0.5 s apart: below 175 a second, below 100 a third. At
            // 90 health the shots come at 0.5, 1.0 and 1.5 s and the lock is released at 2.0 s.
            if (this.gameObject.GetComponent<Enemy>().Health < 175 && this.Dead != true) {
                yield return new UnityEngine.WaitForSeconds(0.5f);
                theshot = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.Projectile, this.FirePos.position, UnityEngine.Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", this.Aim);
            }

            if (this.gameObject.GetComponent<Enemy>().Health < 100 && this.Dead != true) {
                yield return new UnityEngine.WaitForSeconds(0.5f);
                theshot = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.Projectile, this.FirePos.position, UnityEngine.Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", this.Aim);
            }

            yield return new UnityEngine.WaitForSeconds(0.5f);
            Anim.SetBool("Attacking", false);
            this.AILock = false;
            // A further half-second cooldown follows before Update may pick again.
            this.WaitDelay = 0.5f;
        }
    }

    /// <summary>
    /// Jump, Jump2 and Jump22 push along the facing direction with 100, 400 and 600 horizontal
    /// force; Jump3 pushes 400 opposite to the facing. All zero velocity first so the force acts
    /// from rest, and all hold jumplock for 0.3 s. While jumplock is already set the call does
    /// nothing, and with a localScale.x of exactly 0 no force is added.
    /// </summary>
    public virtual System.Collections.IEnumerator Jump(int strength) {
        if (!(this.jumplock == true)) {
            this.jumplock = true;
            this.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(0, 0);
            if (this.transform.localScale.x < 0) {
                this.GetComponent<UnityEngine.Rigidbody2D>().AddForce(new UnityEngine.Vector2(-100, strength));
            } else 
            if (this.transform.localScale.x > 0) {
                this.GetComponent<UnityEngine.Rigidbody2D>().AddForce(new UnityEngine.Vector2(100, strength));
            }

            yield return new UnityEngine.WaitForSeconds(0.3f);
            this.jumplock = false;
        }
    }

    public virtual System.Collections.IEnumerator Jump2(int strength) {
        if (!(this.jumplock == true)) {
            this.jumplock = true;
            this.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(0, 0);
            if (this.transform.localScale.x < 0) {
                this.GetComponent<UnityEngine.Rigidbody2D>().AddForce(new UnityEngine.Vector2(-400, strength));
            } else 
            if (this.transform.localScale.x > 0) {
                this.GetComponent<UnityEngine.Rigidbody2D>().AddForce(new UnityEngine.Vector2(400, strength));
            }

            yield return new UnityEngine.WaitForSeconds(0.3f);
            this.jumplock = false;
        }
    }

    public virtual System.Collections.IEnumerator Jump22(int strength) {
        if (!(this.jumplock == true)) {
            this.jumplock = true;
            this.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(0, 0);
            if (this.transform.localScale.x < 0) {
                this.GetComponent<UnityEngine.Rigidbody2D>().AddForce(new UnityEngine.Vector2(-600, strength));
            } else 
            if (this.transform.localScale.x > 0) {
                this.GetComponent<UnityEngine.Rigidbody2D>().AddForce(new UnityEngine.Vector2(600, strength));
            }

            yield return new UnityEngine.WaitForSeconds(0.3f);
            this.jumplock = false;
        }
    }

    public virtual System.Collections.IEnumerator Jump3(int strength) {
        if (!(this.jumplock == true)) {
            this.jumplock = true;
            this.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(0, 0);
            if (this.transform.localScale.x < 0) {
                this.GetComponent<UnityEngine.Rigidbody2D>().AddForce(new UnityEngine.Vector2(400, strength));
            } else 
            if (this.transform.localScale.x > 0) {
                this.GetComponent<UnityEngine.Rigidbody2D>().AddForce(new UnityEngine.Vector2(-400, strength));
            }

            yield return new UnityEngine.WaitForSeconds(0.3f);
            this.jumplock = false;
        }
    }

    /// <summary>
    /// Hops backward with Jump3, shooting 0.2 s in when health is below 200, then keeps AILock
    /// until the jump lock has expired and the ground check reports contact again.
    /// </summary>
    public virtual System.Collections.IEnumerator JumpOnce() {
        this.AILock = true;
        StartCoroutine_Auto(this.Jump3(500));
        // Setting jumplock here as well keeps the wait loop below from ending before the jump's
        // 0.3 s lock runs out.
        this.jumplock = true;
        if (this.gameObject.GetComponent<Enemy>().Health < 200) {
            yield return new UnityEngine.WaitForSeconds(0.2f);
            var theshot = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.Projectile, this.FirePos.position, UnityEngine.Quaternion.identity);
            theshot.BroadcastMessage("IOwnYou", this.transform);
            theshot.BroadcastMessage("SetDir", this.Aim);
        }

        while (this.jumplock || !(this.Grounded)) {
            yield return null;
        }

        this.AILock = false;
    }

    /// <summary>
    /// Same as JumpOnce but with a forward hop from Jump2.
    /// </summary>
    public virtual System.Collections.IEnumerator JumpOnce2() {
        this.AILock = true;
        StartCoroutine_Auto(this.Jump2(500));
        this.jumplock = true;
        if (this.gameObject.GetComponent<Enemy>().Health < 200) {
            yield return new UnityEngine.WaitForSeconds(0.2f);
            var theshot = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.Projectile, this.FirePos.position, UnityEngine.Quaternion.identity);
            theshot.BroadcastMessage("IOwnYou", this.transform);
            theshot.BroadcastMessage("SetDir", this.Aim);
        }

        while (this.jumplock || !(this.Grounded)) {
            yield return null;
        }

        this.AILock = false;
    }

    /// <summary>
    /// Chains three jumps, forward, backward, then a stronger forward one, and waits for each
    /// landing before the next. Each jump can add a shot 0.1 s in, below 150, 200 and 100 health
    /// respectively. The later jumps are skipped once the boss is dead.
    /// </summary>
    public virtual System.Collections.IEnumerator TripleJump() {
        this.AILock = true;
        StartCoroutine_Auto(this.Jump2(400));
        this.jumplock = true;
        UnityEngine.GameObject theshot;
        if (this.gameObject.GetComponent<Enemy>().Health < 150) {
            yield return new UnityEngine.WaitForSeconds(0.1f);
            theshot = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.Projectile, this.FirePos.position, UnityEngine.Quaternion.identity);
            theshot.BroadcastMessage("IOwnYou", this.transform);
            theshot.BroadcastMessage("SetDir", this.Aim);
        }

        while (this.jumplock || !(this.Grounded)) {
            yield return null;
        }

        // LandedNow also sets WaitDelay on each landing, but this chain does not check it, so the
        // next jump starts at once.
        if (!(this.Dead == true)) {
            StartCoroutine_Auto(this.Jump3(450));
            this.jumplock = true;
            if (this.gameObject.GetComponent<Enemy>().Health < 200) {
                yield return new UnityEngine.WaitForSeconds(0.1f);
                theshot = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.Projectile, this.FirePos.position, UnityEngine.Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", this.Aim);
            }

            while (this.jumplock || !(this.Grounded)) {
                yield return null;
            }
        }

        if (!(this.Dead == true)) {
            StartCoroutine_Auto(this.Jump22(550));
            this.jumplock = true;
            if (this.gameObject.GetComponent<Enemy>().Health < 100) {
                yield return new UnityEngine.WaitForSeconds(0.1f);
                theshot = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.Projectile, this.FirePos.position, UnityEngine.Quaternion.identity);
                theshot.BroadcastMessage("IOwnYou", this.transform);
                theshot.BroadcastMessage("SetDir", this.Aim);
            }

            while (this.jumplock || !(this.Grounded)) {
                yield return null;
            }
        }

        this.AILock = false;
    }

    public virtual void Step() {
        this.GetComponent<UnityEngine.AudioSource>().PlayOneShot(this.Sounds[0]);
    }

    public virtual void LandedNow() {
        this.Landed = true;
        // Zeroing velocity on touchdown stops the boss sliding, and the 1-second WaitDelay holds
        // off walking and new decisions.
        this.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(0, 0);
        WaitDelay = 1;
    }

    public virtual System.Collections.IEnumerator Die() {
        this.Dead = true;
        // The death animation and the Defeated message wait until the boss is on the ground.
        while (!(this.Grounded)) {
            yield return null;
        }

        Anim.SetBool("Dead", this.Dead);
        // The Cutscene object is told through SendMessage, so any script on it with a Defeated
        // method receives the call.
        this.Cutscene.SendMessage("Defeated");
        this.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(0, 0);
    }

    public virtual void OnGUI() {
        if (this.Enabled) {
            UnityEngine.GUI.skin = this.Skin;
            var style = new UnityEngine.GUIStyle("label");
            // Sizes are fractions of screen width; on a 1920-pixel screen the font is 24 (1920 ×
            // 0.013 = 24.96, truncated).
            style.fontSize = (int) (UnityEngine.Screen.width * 0.013f);
            // The frame, fill and overlay share one rectangle that starts 6% of the screen height
            // above the top edge; the fill's width is HealthBarLeft × screen width, so it shrinks
            // from the left edge as health falls.
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width * 0.314f, -(UnityEngine.Screen.height * 0.06f), UnityEngine.Screen.width * 0.372f, UnityEngine.Screen.width * 0.124f), this.GUITextures[0]);
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width * 0.314f, -(UnityEngine.Screen.height * 0.06f), UnityEngine.Screen.width * this.HealthBarLeft, UnityEngine.Screen.width * 0.124f), this.GUITextures[1], UnityEngine.ScaleMode.ScaleAndCrop, true, 0);
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width * 0.314f, -(UnityEngine.Screen.height * 0.06f), UnityEngine.Screen.width * 0.372f, UnityEngine.Screen.width * 0.124f), this.GUITextures[2]);
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width * 0.26f, -(UnityEngine.Screen.height * 0.008f), UnityEngine.Screen.width * 0.062f, UnityEngine.Screen.width * 0.062f), this.GUITextures[3]);
            UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width * 0.35f, UnityEngine.Screen.height * 0.034f, UnityEngine.Screen.width * 1, UnityEngine.Screen.height * 1), "Oreen", style);
        }
    }

    public virtual void Main() {
    }

    /// <summary>
    /// Set only at the end of Enable; while false, FixedUpdate, Update and OnGUI do nothing.
    /// </summary>
    public bool Enabled = false;
    public UnityEngine.Transform Sprite;
    /// <summary>
    /// Held by a running move coroutine; while true Update starts no new move.
    /// </summary>
    private bool AILock = false;
    private bool Grounded = true;
    private bool Landed = true;
    public UnityEngine.Transform Groundcheck;
    public UnityEngine.LayerMask WhatIsGround;
    private bool Moving = false;
    /// <summary>
    /// Horizontal walking velocity: 3 toward the right, -3 toward the left, 0 before the first
    /// decision.
    /// </summary>
    private int MoveSpeed = 0;
    private UnityEngine.Animator Anim;
    private bool Dead = false;
    private UnityEngine.GameObject Target;
    /// <summary>
    /// Cooldown in seconds; new moves and walking wait until it reaches zero or below.
    /// </summary>
    private float WaitDelay = 0;
    public UnityEngine.Transform[] DMGAreas;
    private int choicenum = 0;
    /// <summary>
    /// Set for 0.3 s after a jump impulse; it keeps FixedUpdate from overriding the jump's velocity
    /// and keeps the move coroutines waiting.
    /// </summary>
    private bool jumplock = false;
    public UnityEngine.Transform FirePos;
    public UnityEngine.AudioClip AttackSound;
    public UnityEngine.GameObject Projectile;
    public UnityEngine.Transform Cutscene;
    public UnityEngine.AudioClip[] Sounds;
    private int Aim = 0;
    public UnityEngine.Texture[] GUITextures;
    /// <summary>
    /// Health bar fill width as a fraction of screen width, recomputed each Update.
    /// </summary>
    private float HealthBarLeft = 0;
    public UnityEngine.GUISkin Skin;
    /// <summary>
    /// Seconds left until the next footstep sound.
    /// </summary>
    private float DelayTime = 0.5f;
}
