/*
 * Tracks an enemy's health, hit feedback and death. DMG lowers Health, adds to a running damage
 * total and resets a one-second text timer, so Update spawns one damage number for a burst of hits
 * after a second with no hits. Update also applies the shake set by Shake, checks for water and
 * sets gravity, and calls Destroy when Health is zero or less. Destroy spawns effects and random
 * drops and can record the kill in PlayerPrefs, so Start removes the enemy on later loads. Bosses
 * scale their health when the saved player count changes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Enemy : MonoBehaviour
{
	private float ShakeDur;
	private float ShakeDel;

	public Transform Sprite;
	public Vector3 SpriteOffset;
	public Transform SpriteRenderer;
	
	/// <summary>
	/// Taken from Health in Start; Revive restores it and CheckPlayerCount scales it.
	/// </summary>
	internal int MaxHealth;
	public int Health = 10;
	private int CurrentDMG;
	private float TextDelay;
	/// <summary>
	/// Starts true so that no damage number appears before the first hit.
	/// </summary>
	private bool TextSpawned = true;

	public GameObject DMGText;
	public bool DestroyOnDeath = true;
	public GameObject DestroyEffect;
	public GameObject DestroyEffect2;
    public GameObject[] CommonDrops;
    public GameObject[] Drops;
    public GameObject[] RareDrops;	
	
	public AudioClip[] HitSounds;
	public bool StayDestroyed;
	public string StayDestroyedVar;
	public bool Boss;
	/// <summary>
	/// Starts at 0, so a boss in a two-player game doubles its health on its first check.
	/// </summary>
	private int Playercount;
	
	private int InWater;
	public bool UseGravity = true;
	public bool DieInWater = true;
	public LayerMask WhatIsWater;
	
	private Collider2D checktarget;

    public void Start()
    {
        MaxHealth = Health;
        // The enemy is removed at once if an earlier kill was recorded under StayDestroyedVar.
        if (StayDestroyed && PlayerPrefs.GetInt(StayDestroyedVar) == 1)
            Destroy(gameObject);
        if (SpriteRenderer == null)
            SpriteRenderer = Sprite;
    }

    /// <summary>
    /// Must be run as a coroutine. Hits within a second of each other add up: hits of 3 and 4 give
    /// one number showing 7.
    /// </summary>
    public IEnumerator DMG(int newDMG)
    {
        Health -= newDMG;
        CurrentDMG += newDMG;
        TextDelay = 1;
        TextSpawned = false;

        Shake();

        if (HitSounds.Length > 0)
        {
            int soundnum = Random.Range(0, HitSounds.Length);
            GetComponent<AudioSource>().PlayOneShot(HitSounds[soundnum]);
        }

        // Brightens the sprite for one frame, then sets its material colour back to plain white.
        SpriteRenderer.GetComponent<Renderer>().material.color += Color.white * 5;
        yield return null;
        SpriteRenderer.GetComponent<Renderer>().material.color = Color.white;

        if (Health <= 0) Health = 0;
    }

    public void Shake()
    {
        ShakeDur = .5f;
        ShakeDel = .01f;
    }

    /// <summary>
    /// Deals damage equal to the remaining health, so a death still gets the flash, the sound and
    /// the damage number.
    /// </summary>
    public void Die() { StartCoroutine(DMG(Health)); }

    public void Revive() { Health = MaxHealth; }

    public void InWaterNow()
    {
        InWater = 1;
        if (DieInWater == true)
            Die();
    }

    /// <summary>
    /// Doubles health when the game goes to two players and halves it when it goes back to one.
    /// Integer division rounds down: 15 becomes 7. Example: 10 → 20 with two players, then back to
    /// 10.
    /// </summary>
    public void CheckPlayerCount() {
        if (Playercount < 2 && PlayerPrefs.GetInt("Playercount") == 2) {
            MaxHealth *= 2;
            Health *= 2;
        }
        else if (Playercount == 2 && PlayerPrefs.GetInt("Playercount") < 2) {
            MaxHealth /= 2;
            Health /= 2;
        }
        Playercount = PlayerPrefs.GetInt("Playercount");
    }

    public void Update()
    {
        // The block runs for a visible enemy, for any boss, or once Health is zero or less; other
        // off-screen enemies freeze their timers.
        if (SpriteRenderer.GetComponent<Renderer>().isVisible && !Boss || Boss || Health <= 0)
        {
            if (!(TextDelay <= 0))
                TextDelay -= 1 * Time.deltaTime;

            if (!(TextDelay > 0) && !TextSpawned)
            {
                TextSpawned = true;

                if (DMGText != null)
                {
                    GameObject dmg = Instantiate(DMGText, transform.position, Quaternion.identity) as GameObject;
                    dmg.BroadcastMessage("ChangeText", CurrentDMG);                    
                }
                CurrentDMG = 0;
            }
            if (Health <= 0)
            {
                if (Health < 0 && DestroyOnDeath) Health = 0;
                if (DestroyOnDeath) Destroy();
            }

            // For half a second the sprite jumps to a random point up to 0.1 units from
            // SpriteOffset every 0.01 seconds, then returns to SpriteOffset.
            if (!(ShakeDur <= 0))
            {
                ShakeDur -= 1 * Time.deltaTime;
                if (!(ShakeDel <= 0))
                    ShakeDel -= 1 * Time.deltaTime;
                else
                {
                    float x = Random.Range(-.1f, .1f);
                    float y = Random.Range(-.1f, .1f);

                    Sprite.localPosition = SpriteOffset + new Vector3(x, y);
                    ShakeDel = .01f;
                }
            }
            else
                Sprite.localPosition = SpriteOffset;
            // Touching a collider tagged "Water" sets InWater each frame and kills the enemy if
            // DieInWater is set; leaving water clears it.
            checktarget = Physics2D.OverlapCircle (transform.position, 0.1f, WhatIsWater);
			if (checktarget != null)
			{
				if (checktarget.tag == "Water")
					InWaterNow();
				if (checktarget.tag != "Water" && InWater > 0)
					InWater = 0;
			}
			else
			{
				if (InWater > 0)
					InWater = 0;
			}
			// Gravity is 1 out of water and 0.2 in water. EnemyAI only allows vertical chasing
			// while gravity is not 1.
			if (UseGravity == true)
			{
				if (InWater == 0 && GetComponent<Rigidbody2D>().gravityScale != 1)
					GetComponent<Rigidbody2D>().gravityScale = 1;
				else if (InWater != 0 && GetComponent<Rigidbody2D>().gravityScale != 0.2f)
					GetComponent<Rigidbody2D>().gravityScale = 0.2f;
			}
			if (Boss && Playercount != PlayerPrefs.GetInt("Playercount"))
				CheckPlayerCount();
		}
    }

    public void Destroy()
    {        
        if (DestroyEffect != null)
            Instantiate(DestroyEffect, transform.position, Quaternion.identity);
        if (DestroyEffect2 != null)
            Instantiate(DestroyEffect2, transform.position, Quaternion.identity);
        if (CurrentDMG > 0 && DMGText != null)
        {
            GameObject dmg = Instantiate(DMGText, transform.position, Quaternion.identity) as GameObject;
            dmg.BroadcastMessage("ChangeText", CurrentDMG);                    
        }

        int randomitem = 0;

        // Each pool rolls on its own: common items 1 in 2, normal items 1 in 3, rare items 1 in 6.
        // One death can drop up to three items.
        if (CommonDrops.Length > 0)
        {
            randomitem = Random.Range(0, 2);
            if (randomitem == 0)
            {
                randomitem = Random.Range(0, CommonDrops.Length);
                Instantiate(CommonDrops[randomitem], transform.position, Quaternion.identity);
            }
        }
        if (Drops.Length > 0)
        {
            randomitem = Random.Range(0, 3);
            if (randomitem == 0)
            {
                randomitem = Random.Range(0, Drops.Length);
                Instantiate(Drops[randomitem], transform.position, Quaternion.identity);
            }
        }
        if (RareDrops.Length > 0)
        {
            randomitem = Random.Range(0, 6);
            if (randomitem == 0)
            {
                randomitem = Random.Range(0, RareDrops.Length);
                Instantiate(RareDrops[randomitem], transform.position, Quaternion.identity);
            }
        }

        // Records the kill so Start destroys this enemy on later loads.
        if (StayDestroyed && PlayerPrefs.GetInt(StayDestroyedVar) == 0)
            PlayerPrefs.SetInt(StayDestroyedVar, 1);

        Destroy(gameObject);
    }
}
