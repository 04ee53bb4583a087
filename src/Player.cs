using UnityEngine;
using System.Collections;

/// <summary>
/// The player on the prefab PlayerSpawn instantiates: health, missiles and XP kept in PlayerPrefs,
/// walking, facing, firing its shot, and interacting with what it stands at by pushing up. Player 2 reads the
/// inputs ending in 2 and saves under keys ending in 2.
/// </summary>
[System.Serializable]
public class Player : MonoBehaviour
{
	public int StartMaxHealth = 10;
	public float Speed = 5;
	// Radius around the player in which colliders are interacted with.
	public float InteractRange = 0.5f;
	public PlayerWallCheck WallCheck;
	// The shot prefab (a Dangerous with a Projectile) fired with the Fire button.
	public GameObject Shot;
	
	public int Health;
	public int MaxHealth;
	public int Missiles;
	public int MissilesMax;
	public int XP;
	public bool FacingRight = true;
	public bool Control = true;
	public bool Bosslock;
	
	string Horizontal = "Horizontal1";
	string Vertical = "Vertical1";
	string Fire = "Fire1";
	string Suffix = "";
	bool Pushed;
	bool HadControl = true;
	GameObject Playerspawn;
	
	public void Start()
	{
		Playerspawn = GameObject.Find("Playerspawn");
		if (PlayerPrefs.GetInt("MaxHealth") == 0)
		{
			PlayerPrefs.SetInt("MaxHealth", StartMaxHealth);
		}
		NewItem();
		Health = PlayerPrefs.GetInt("Health" + Suffix);
		// No saved health means a new game (or a new player 2), which starts at full health.
		if (Health <= 0)
		{
			Health = MaxHealth;
		}
		Missiles = PlayerPrefs.GetInt("Missiles" + Suffix);
		XP = PlayerPrefs.GetInt("XP" + Suffix);
	}
	
	public void Player2()
	{
		Horizontal = "Horizontal2";
		Vertical = "Vertical2";
		Fire = "Fire2";
		Suffix = "2";
	}
	
	public void Save()
	{
		PlayerPrefs.SetInt("Health" + Suffix, Health);
		PlayerPrefs.SetInt("Missiles" + Suffix, Missiles);
		PlayerPrefs.SetInt("XP" + Suffix, XP);
	}
	public void LevelLoad()
	{
		Save();
	}
	public void NewItem()
	{
		MaxHealth = PlayerPrefs.GetInt("MaxHealth");
		MissilesMax = PlayerPrefs.GetInt("LauncherAmmoMax");
	}
	
	public void DMG(int dmg)
	{
		// A dead player takes no more hits, so the game over starts once.
		if (Health <= 0)
		{
			return;
		}
		Health -= dmg;
		Playerspawn.SendMessage("PlayerHurt");
		if (Health <= 0)
		{
			Health = 0;
			Playerspawn.SendMessage("GameOverNow");
		}
	}
	public void Heal()
	{
		Health = MaxHealth;
	}
	public void RefillHealth(int amount)
	{
		Health += amount;
		if (Health > MaxHealth)
		{
			Health = MaxHealth;
		}
	}
	public void RefillMissiles(int amount)
	{
		Missiles += amount;
		if (Missiles > MissilesMax)
		{
			Missiles = MissilesMax;
		}
	}
	public void RefillAmmo()
	{
		Missiles = MissilesMax;
	}
	public void AddXP(int amount)
	{
		XP += amount;
	}
	
	public void EnableControl()
	{
		Control = true;
	}
	public void DisableControl()
	{
		Control = false;
	}
	public void BossLock(bool zelock)
	{
		Bosslock = zelock;
	}
	public void FaceRight()
	{
		FacingRight = true;
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Abs(scale.x);
		transform.localScale = scale;
	}
	public void FaceLeft()
	{
		FacingRight = false;
		Vector3 scale = transform.localScale;
		scale.x = -Mathf.Abs(scale.x);
		transform.localScale = scale;
	}
	
	public void Update()
	{
		// Without control, dead or paused, the player stands still and does not act.
		bool acts = Control && Health > 0 && Time.timeScale > 0;
		float move = 0;
		if (acts)
		{
			move = Input.GetAxis(Horizontal);
		}
		if (move > 0)
		{
			FaceRight();
		}
		else if (move < 0)
		{
			FaceLeft();
		}
		// The wall check sits in front of the player, so a wall there stops the push into it.
		if (WallCheck != null && WallCheck.detected)
		{
			move = 0;
		}
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		body.velocity = new Vector2(move * Speed, body.velocity.y);
		
		// One push up interacts once; holding it through a text does not interact again.
		bool up = Input.GetAxis(Vertical) > 0.5f;
		if (up && !Pushed && acts)
		{
			Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, InteractRange, -1);
			for (int i = 0; i < hits.Length; i++)
			{
				if (hits[i].gameObject != gameObject)
				{
					hits[i].SendMessage("Talk", SendMessageOptions.DontRequireReceiver);
					hits[i].SendMessage("Open", SendMessageOptions.DontRequireReceiver);
					hits[i].SendMessage("Take", SendMessageOptions.DontRequireReceiver);
					hits[i].SendMessage("Interact", SendMessageOptions.DontRequireReceiver);
					hits[i].SendMessage("Use", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		Pushed = up;
		
		// The shot is handed over as the enemies hand theirs: owned by the player, flying the way it faces.
		// The press that closed a text, on the frame control came back, does not also fire.
		if (acts && HadControl && Input.GetButtonDown(Fire))
		{
			GameObject theshot = Instantiate(Shot, transform.position, Quaternion.identity) as GameObject;
			theshot.BroadcastMessage("IOwnYou", transform);
			theshot.BroadcastMessage("SetDir", FacingRight ? 0 : 1);
		}
		HadControl = acts;
	}
}
