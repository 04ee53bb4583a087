/*
 * Gives an object a circular hit area that damages, reflects or cancels what it touches. Start
 * switches the area on after one frame and can switch it off and on again after delays. While it
 * is on and visible, Update tests overlaps at the current position and halfway back to the last
 * one. It passes every collider other than the owner and itself to Hit. Hit applies owner,
 * ignore-list and tag rules, sends DMG, and may destroy this object through Destroy, which can
 * pass its owner to a spawned effect through IOwnYou.
 */
using System.Collections;

[System.Serializable]
public class Dangerous : UnityEngine.MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		previouspos = HitDetectPos.position;
		// Yields one frame before switching on, so the area is not live in the frame the object
		// appears.
		yield return default(float);
		if (!( Disabled )) 
		{
			on = true;
		}
		// The delays run one after the other. With DisableDelay 1 and EnableDelay 2, the area is
		// on at once, off after 1 second, and on again about 3 seconds after that first frame.
		if (DisableDelay > 0)
		{
			yield return new UnityEngine.WaitForSeconds(DisableDelay);
			on = false;
		}
		if (EnableDelay > 0)
		{
			yield return new UnityEngine.WaitForSeconds(EnableDelay);
			on = true;
		}
	}
	public virtual void Update()
	{
		// Without a Sprite the hit area is always live. With one, the area works only while that
		// renderer is visible to some camera.
		if (Sprite != null)
		{
			if (Sprite.GetComponent<UnityEngine.Renderer>().isVisible)
			{
				isenabled = true;
			}
			else
			{
				isenabled = false;
			}
		}
		else
		{
			isenabled = true;
		}
		if (on == true && isenabled == true)
		{
			var hitTargets = UnityEngine.Physics2D.OverlapCircleAll(HitDetectPos.position, HitBoxRange, WhatIsHittable);
			// Testing a circle halfway between the last and current positions covers part of the
			// gap a fast object jumps over. For example, moving from (0,0) to (2,0) tests circles
			// at (1,0) and (2,0).
			previouspos = previouspos + (HitDetectPos.position - previouspos) / 2;
			// The two result arrays are joined, so a collider inside both circles appears twice
			// and reaches Hit twice.
			hitTargets = ((UnityEngine.Collider2D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Collider2D), hitTargets, UnityEngine.Physics2D.OverlapCircleAll(previouspos, HitBoxRange, WhatIsHittable)));
			if (hitTargets.Length > 0)
			{
				for(var i = 0; i < hitTargets.Length; i++)
				{
					if (hitTargets[i].transform != Owner && hitTargets[i].gameObject != this.gameObject)
					{
						this.Hit(hitTargets[i].gameObject);
					}
				}
			}
			// Stored so that next frame's midpoint is measured from here.
			previouspos = HitDetectPos.position;
	  	}
	}
	public virtual void Hit(UnityEngine.GameObject hitTarget)
	{
		if (hitTarget != null)
		{
			var owncheck = true;
			var dodestroycheck = true;
			
			// A hit on an EnemyHitbox is redirected to the enemy object it points to.
			if (hitTarget.GetComponent<EnemyHitbox>() != null) hitTarget = hitTarget.GetComponent<EnemyHitbox>().Enemy;
			
			if (hitTarget.transform != Owner && hitTarget.gameObject != this.gameObject)
			{
				// Only the first five slots of ignoredobjects are checked here or filled below.
				if (hitTarget.gameObject != ignoredobjects[0] && hitTarget.gameObject != ignoredobjects[1] && hitTarget.gameObject != ignoredobjects[2] && hitTarget.gameObject != ignoredobjects[3] && hitTarget.gameObject != ignoredobjects[4] && hitTarget.tag != "PlayerColliders")
				{
					// Player-owned objects never hit targets tagged Player; other objects may hit
					// anything that passed the checks above.
					if (OwnedByPlayer == true && hitTarget.tag != "Player" || OwnedByPlayer == false)
					{
						//Check if this is the owner of the dangerous object
						if (hitTarget.GetComponent<Dangerous>() != null)
						{
							// A Dangerous target with the same owner clears owncheck. That blocks
							// PlayerCore damage and impact destruction below.
							if (hitTarget.GetComponent<Dangerous>().Owner == Owner)
							{
								owncheck = false;
							}
							if (owncheck == true && hitTarget.GetComponent<Projectile>() != null && Reflective == false)
							{
								// When two projectiles with different owners meet and this one is
								// not reflective, either this one survives the contact or the
								// other is told to destroy itself.
								if (DestroyOnImpactWithOtherProjectiles == false)
								{
									dodestroycheck = false;
								}
								else
								{
									hitTarget.SendMessage("DestroyProjectile");
								}
							}
						}
						//Reflection
						if (hitTarget.GetComponent<Projectile>() != null && hitTarget.GetComponent<Dangerous>() != null && Reflective == true)
						{
							// Reflects projectiles with a different owner, or with any owner when
							// this object has none.
							if (hitTarget.GetComponent<Dangerous>().Owner != Owner || (Owner == null && hitTarget.GetComponent<Dangerous>().Owner != null && owncheck != false))
							{
								hitTarget.SendMessage("Reflect", this.gameObject);
								if (UseIgnoring == true)
								{
									if (ignoredobjects[0] == null)
									{
										ignoredobjects[0] = hitTarget.gameObject;
									}
									else
									{
										if (ignoredobjects[1] == null)
										{
											ignoredobjects[1] = hitTarget.gameObject;
										}
										else
										{
											if (ignoredobjects[2] == null)
											{
												ignoredobjects[2] = hitTarget.gameObject;
											}
											else
											{
												if (ignoredobjects[3] == null)
												{
													ignoredobjects[3] = hitTarget.gameObject;
												}
												else
												{
													if (ignoredobjects[4] == null)
													{
														ignoredobjects[4] = hitTarget.gameObject;
													}
												}
											}
										}
									}
								}
							}
						}
						// With Damage 5, a hit deals 5, or 10 if this object was reflected. A
						// PlayerCore takes 15, sent to the theObject of its Dependant.
						if (hitTarget.tag == "Enemy" || hitTarget.tag == "Player" || (hitTarget.tag == "PlayerCore" && owncheck != false))
						{
							//Deplete health point of the target
							if (hitTarget.tag != "PlayerCore")
							{
								if (reflected == false)
								{
									hitTarget.SendMessage("DMG", Damage);
								}
								else
								{
									hitTarget.SendMessage("DMG", Damage * 2);
								}
							}
							else
							{
								var CoreTransform = hitTarget.GetComponent<Dependant>().theObject;
								CoreTransform.SendMessage("DMG", Damage * 3);
							}
							
							//Mark for destruction if we need it
							if (DestroyOnImpactWithTargets == true)
							{
								// Can run before the ignore step, but Unity only destroys the
								// object at the end of the frame, so the rest still runs.
								// destroying keeps this and the check below from destroying it again.
								if (destroying == false) this.Destroy();
								destroying = true;
							}
				
							//Ignore if it is enabled
							if (UseIgnoring == true)
							{
								// Fills the first empty slot of five. Once all are full, further
								// targets are not recorded and can be hit again.
								if (ignoredobjects[0] == null)
								{
									ignoredobjects[0] = hitTarget.gameObject;
								}
								else
								{
									if (ignoredobjects[1] == null)
									{
										ignoredobjects[1] = hitTarget.gameObject;
									}
									else
									{
										if (ignoredobjects[2] == null)
										{
											ignoredobjects[2] = hitTarget.gameObject;
										}
										else
										{
											if (ignoredobjects[3] == null)
											{
												ignoredobjects[3] = hitTarget.gameObject;
											}
											else
											{
												if (ignoredobjects[4] == null)
												{
													ignoredobjects[4] = hitTarget.gameObject;
												}
											}
										}
									}
								}
							}
						}
						if (DestroyOnImpactWithAnything == true)
						{
							if (owncheck == true)
							{
								if (dodestroycheck == true)
								{
									// Setting destroying first means a second hit in the same
									// frame does not call Destroy again or spawn a second effect.
									if (destroying == false)
									{
										destroying = true;
										this.Destroy();
									}
								}
							}
						}
					}
				}			
				hitTarget = null;
			}
		}
	}
	public virtual void DestroyProjectile()
	{
		// The request is only obeyed when this object allows destruction by other projectiles.
		if (DestroyOnImpactWithOtherProjectiles == true)
		{
			this.Destroy();
		}
	}
	public virtual void Destroy()
	{
		if (DestroyEffect != null)
		{
			var DestroyPEffect = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(DestroyEffect, HitDetectPos.position, UnityEngine.Quaternion.identity);
			if (Owner != null && Owner.tag == "Player")
			{
				// Passes a Player owner to the effect and its children, so any Dangerous parts on
				// them count as player-owned.
				DestroyPEffect.BroadcastMessage("IOwnYou", Owner, UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
		}
		UnityEngine.Object.Destroy(this.gameObject);
	}
	public virtual void Reflect(UnityEngine.GameObject reflector)
	{
		if (reflector.GetComponent<Dangerous>() != null)
		{
			if (reflector.GetComponent<Dangerous>().Owner != null)
			{
				// The projectile takes the reflector's owner and side, and reflected doubles its
				// damage from then on.
				this.Owner = reflector.GetComponent<Dangerous>().Owner;
				if (reflector.GetComponent<Dangerous>().Owner.tag == "Player")
				{
					this.OwnedByPlayer = true;
				}
				else
				{
					this.OwnedByPlayer = false;
				}
			}
			else
			{
				Owner = null;
				OwnedByPlayer = false;
			}
		}
		else
		{
			Owner = null;
			OwnedByPlayer = false;
		}
		reflected = true;
	}
	/// <summary>
	/// Called through BroadcastMessage from Destroy to set the owner of a spawned effect.
	/// </summary>
	public virtual void IOwnYou(UnityEngine.Transform newowner)
	{
		Owner = newowner;
		if (Owner.tag == "Player")
		{
			OwnedByPlayer = true;
		}
		else
		{
			OwnedByPlayer = false;
		}
	}
	bool isenabled;
	public UnityEngine.Transform Sprite;
	private UnityEngine.Transform Owner;
	private bool OwnedByPlayer;
	public UnityEngine.LayerMask WhatIsHittable;
	public UnityEngine.Transform HitDetectPos;
	public float HitBoxRange = 0.1f;
	public int Damage = 5;
	public bool DestroyOnImpactWithTargets = true;
	public bool DestroyOnImpactWithAnything = true;
	public bool DestroyOnImpactWithOtherProjectiles = true;
	public UnityEngine.GameObject DestroyEffect;
	public bool Reflective;
	private bool on;
	public bool Disabled;
	public float EnableDelay;
	public float DisableDelay;
	public bool UseIgnoring = true;
	private UnityEngine.GameObject[] ignoredobjects = new UnityEngine.GameObject[10];
	private UnityEngine.Vector3 previouspos;
	public bool destroying;
	private bool reflected;
	public virtual void Main()
	{
	}
}
