/*
 * Spawns the local player or players for the scene and then acts as the hub other objects talk to.
 * Offline, it spawns them from saved PlayerPrefs; online, it spawns them through a buffered RPC.
 * It relays commands to them by SendMessage and runs the camera follow and shake, screen fade,
 * music fade, pause and game-over menu. Methods and coroutines only set direction or duration
 * fields such as FadeDir, MusicVolumeFadeDir, ShakeDur and GameOverAlphaDir; Update steps the
 * matching values each frame, and OnGUI draws from them. Player must be assigned, by Start or
 * NewPlayer1, before Save or any relay method runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class PlayerSpawn : MonoBehaviour 
{
	/// <summary>
	/// Shown on screen by AreaNameNow at the end of Start.
	/// </summary>
	public string AreaName;
	/// <summary>
	/// With a value below 2 the camera follows Player alone. Offline with 2 it centres between both
	/// players. Start reloads it from "Playercount", and Update toggles it while paused.
	/// </summary>
	internal int PlayerCount = 1;
	public GameObject[] PlayerPrefabs;
	public GameObject Player;
	public GameObject Player2;
	public AudioClip Music;
	/// <summary>
	/// Ramped in Update at 1 per second toward 0 or MusicVolumeMax. For example, a fade from 0 up
	/// to 0.5 takes about half a second.
	/// </summary>
	float MusicVolume;
	float MusicVolumeMax = 0.5f;
	int MusicVolumeFadeDir = 1;
	public AudioClip ComCall;
	public GUISkin Skin;
	/// <summary>
	/// Starts at 1 and FadeDir defaults to 0, so each scene opens fully covered by Fade and clears
	/// at FadeSpeed per second, taking one second at the default.
	/// </summary>
	float FadeAlpha = 1;
	int FadeDir;
	float FadeSpeed = 1;
	public Texture Fade;
	bool Paused;
	bool autosave;
	public AudioClip[] GameOverMusic;
	public Texture[] GameOverTextures;
	bool GameOver;
	int GameOverAlphaDir;
	float GameOverAlpha;
	/// <summary>
	/// 0 selects "Yes", which reloads SavedScene; 1 selects "No", which loads "Menu".
	/// </summary>
	int GameOverSelect;
	public Transform Cam;
	public Transform AreaText;
	public Transform TextManager;
	public Transform PlayerHurtEff;
	public Transform SFXSource;
	/// <summary>
	/// While set, the paused character switch in Update is refused.
	/// </summary>
	bool thebosslock;
	
	/// <summary>
	/// Shake amplitude; the offset also shrinks with the remaining ShakeDur.
	/// </summary>
	float shakepower;
	float ShakeDur;
	float ShakeDel;
	/// <summary>
	/// Camera follow position captured this frame, which shake offsets are added to.
	/// </summary>
	Vector3 oldpos;
	
	/// <summary>
	/// Offline, the spawn point comes from the saved position, or from the door position when
	/// DoorSpawn is 1. Character values below 2 use prefab 0 and the value 2 uses prefab 1. Online,
	/// the RPC is AllBuffered so that peers joining later also run it; the server passes number 0
	/// and a client passes its MPPlayerNum.
	/// </summary>
	public IEnumerator Start() 
	{
		Vector2 spawnpos = default(Vector2);
		if (PlayerPrefs.GetInt("PVP") == 0 && !Network.isClient && !Network.isServer)
		{
			if (PlayerPrefs.GetInt("DoorSpawn") == 0)
			{
				spawnpos = new Vector2(PlayerPrefs.GetFloat("SpawnX"), PlayerPrefs.GetFloat("SpawnY"));
			}
			else if (PlayerPrefs.GetInt("DoorSpawn") == 1)
			{
				spawnpos = new Vector2(PlayerPrefs.GetInt("DoorSpawnX"), PlayerPrefs.GetInt("DoorSpawnY"));
			}
			if (Player == null)
			{
				if (PlayerPrefs.GetInt("Character") < 2)
				{
					Player = Instantiate(PlayerPrefabs[0], spawnpos, Quaternion.identity) as GameObject;
				}
				else if (PlayerPrefs.GetInt("Character") == 2)
				{
					Player = Instantiate(PlayerPrefabs[1], spawnpos, Quaternion.identity) as GameObject;
				}
			}
			PlayerCount = PlayerPrefs.GetInt("Playercount");
			if (Player2 == null && PlayerCount > 1)
			{
				Player2 = Instantiate(PlayerPrefabs[1], spawnpos, Quaternion.identity) as GameObject;
				// Lets components on the second player switch themselves to the second player's
				// role.
				Player2.BroadcastMessage("Player2");
			}
		}
		else 
		{
			 if (Network.isServer) 
			 {
			 	GetComponent<NetworkView>().RPC("SpawnMe", RPCMode.AllBuffered, 0, PlayerPrefs.GetString("Username")); 
			 }
			 else if (Network.isClient)
			 {
			 	GetComponent<NetworkView>().RPC("SpawnMe", RPCMode.AllBuffered, PlayerPrefs.GetInt("MPPlayerNum"), PlayerPrefs.GetString("Username")); 
			 }
			 	PlayerCount = PlayerPrefs.GetInt("Playercount"); 
		}
		GetComponent<AudioSource>().clip = Music;
		GetComponent<AudioSource>().Play();
		// A CreatedGame value of 1 marks a freshly created game. Setting it to 2 first means this
		// initial save runs once, writing SpawnX/SpawnY and SavedScene for later loads and the
		// game-over reload.
		if (PlayerPrefs.GetInt("CreatedGame") == 1)
		{
			PlayerPrefs.SetInt("CreatedGame", 2);
			Save ();
		}
		yield return new WaitForSeconds(0.01f);
		if (PlayerPrefs.GetInt("DoorSpawn") == 1)
		{
			// Cleared after the short wait so the next scene load falls back to the saved
			// SpawnX/SpawnY.
			PlayerPrefs.SetInt("DoorSpawn", 0);
		}
		StartCoroutine(AreaNameNow(AreaName));
	}
	
	/// <summary>
	/// The bool is true for exactly one frame and then cleared, pulsing the animator like a
	/// trigger.
	/// </summary>
	public IEnumerator AreaNameNow(string newname)
	{
		AreaText.GetComponent<Text>().text = newname;
		AreaText.GetComponent<Animator>().SetBool("areanamenow", true);
		yield return null;
		AreaText.GetComponent<Animator>().SetBool("areanamenow", false);
		
	}
	
	/// <summary>
	/// The autosave flag keeps the "Autosaved!" label in OnGUI visible for two seconds.
	/// </summary>
	public IEnumerator AutoSave() 
	{
		Save();
		autosave = true;
		yield return new WaitForSeconds(2);
		autosave = false;
	}
	
	public void Save()
	{
		PlayerPrefs.SetFloat("SpawnX", Player.transform.position.x);
		PlayerPrefs.SetFloat("SpawnY", Player.transform.position.y);
		
		PlayerPrefs.SetString("SavedScene", Application.loadedLevelName);
		// Sent without DontRequireReceiver, so Player is expected to handle "Save", while for
		// Player2 a handler is optional.
		Player.SendMessage("Save");
		if (Player2 != null)
		{
			Player2.SendMessage("Save", SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Same relay pattern as Save: Player gets the message first and Player2, if present, may
	/// ignore it.
	/// </summary>
	public void LevelLoad() 
	{
		Player.SendMessage("LevelLoad");
		if (Player2 != null)
		{
			Player2.SendMessage("LevelLoad", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void Heal() 
	{
		Player.SendMessage("Heal");
		if (Player2 != null)
		{
			Player2.SendMessage("Heal", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void RefillAmmo() 
	{
		Player.SendMessage("RefillAmmo");
		if (Player2 != null)
		{
			Player2.SendMessage("RefillAmmo", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void NewItem() 
	{
		Player.SendMessage("NewItem");
		if (Player2 != null)
		{
			Player2.SendMessage("NewItem", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void NewItemSound() 
	{
		TextManager.SendMessage("NewItemSound", SendMessageOptions.DontRequireReceiver);
	}
	public void EnableControl() 
	{
		Player.SendMessage("EnableControl");
		if (Player2 != null)
		{
			Player2.SendMessage("EnableControl", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void DisableControl() 
	{
		Player.SendMessage("DisableControl");
		if (Player2 != null)
		{
			Player2.SendMessage("DisableControl", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void FaceRight() 
	{
		Player.SendMessage("FaceRight");
		if (Player2 != null)
		{
			Player2.SendMessage("FaceRight", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void FaceLeft() 
	{
		Player.SendMessage("FaceLeft");
		if (Player2 != null)
		{
			Player2.SendMessage("FaceLeft", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void MoveToVector(Vector2 vector) 
	{
		// Moves only Player; Player2 stays where it is.
		Player.transform.position = vector;
	}
	public void NewText(string[] aText) 
	{
		TextManager.SendMessage("NewText", aText);
	}
	public void StopY() 
	{
		// Assigning replaces the whole constraint set, so any other constraint flags on the body
		// are cleared.
		Player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
		if (Player2 != null)
		{
			Player2.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
		}
	}
	
	/// <summary>
	/// The GameOver guard makes repeated calls do nothing. About 1 s in, the screen fades out and
	/// the music fades down. At about 3 s, the overlay starts fading in at 0.3 per second and the
	/// game-over music fades up.
	/// </summary>
	public IEnumerator GameOverNow()
	{
		if (!GameOver )
		{
			GameOver = true;
			yield return new WaitForSeconds(1);
			FadeDir = 1;
			MusicVolumeFadeDir = 0;
			yield return new WaitForSeconds(2);
			GameOverAlphaDir = 1;
			GetComponent<AudioSource>().clip = GameOverMusic[0];
			GetComponent<AudioSource>().Play();
			MusicVolumeFadeDir = 1;
			FadeSpeed = 0.3f;
		}
	}
	public IEnumerator ChangeMusic(AudioClip newmusic)
	{
		MusicVolumeFadeDir = 0;
		// From the 0.5 maximum, the volume reaches zero in about 0.5 s, so the clip is swapped
		// while silent.
		yield return new WaitForSeconds(1);
		GetComponent<AudioSource>().clip = newmusic;
		GetComponent<AudioSource>().Play();
		MusicVolumeFadeDir = 1;
	}
	public IEnumerator ResetMusic()
	{
		MusicVolumeFadeDir = 0;
		yield return new WaitForSeconds(1);
		GetComponent<AudioSource>().clip = Music;
		GetComponent<AudioSource>().Play();
		MusicVolumeFadeDir = 1;
	}
	public void StartMusic()
	{
		MusicVolumeFadeDir = 1;
	}
	public void StopMusic()
	{
		MusicVolumeFadeDir = 0;
	}
	public void BossLock(bool zelock)
	{
		thebosslock = zelock;
		Player.SendMessage("BossLock", zelock);
		if (Player2 != null)
		{
			// Unlike the other relays, this one to Player2 does not pass DontRequireReceiver.
			Player2.SendMessage("BossLock", zelock);
		}
	}
	public void HideP2(bool hide)
	{
		if (Player2 != null)
		{
			if (hide)
			{
				Player2.gameObject.active = false;
			}
			else
			{
				Player2.gameObject.active = true;
				// On re-showing, Player2 is placed on Player rather than where it was hidden.
				Player2.transform.position = Player.transform.position;
			}
		}
	}
	
	[RPC]
	public void SpawnMe ( int playernum, string playername)
	{
		// Only the machine with this number spawns it (Network.Instantiate reaches every peer),
		// and that player becomes its player 1.
		if (playernum == (Network.isServer ? 0 : PlayerPrefs.GetInt("MPPlayerNum")))
		{
			// The networked instance reaches this scene's Player slot through NewPlayer1.
			GameObject spawned = Network.Instantiate(PlayerPrefabs[0], new Vector2(0,0), Quaternion.identity, 0) as GameObject;
			NewPlayer1(spawned);
		}
	}
	
	public IEnumerator PlayerHurt()
	{
		// A power of 4 over the 0.2 s duration gives offsets up to ±0.8 units, shrinking to zero.
		CamShake(4);
		PlayerHurtEff.GetComponent<Animator>().SetBool("Hurt", true);
		yield return null;
		PlayerHurtEff.GetComponent<Animator>().SetBool("Hurt", false);
	}
	
	public IEnumerator Call()
	{
		StopMusic();
		// Music is restored one second after the call sound starts, whatever the clip's length.
		yield return new WaitForSeconds(0.3f);
		SFXSource.GetComponent<AudioSource>().clip = ComCall;
		SFXSource.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		StartMusic();
	}
	
	public void FadeIn()
	{
		FadeDir = 0;
	}
	public void FadeOut()
	{
		FadeDir = 1;
	}
	public void NewPlayer1(GameObject newplayer1)
	{
		Player = newplayer1;
	}
	/// <summary>
	/// Amplitude each shaken frame is shakepower times the remaining ShakeDur, so the shake decays
	/// linearly to nothing over 0.2 s.
	/// </summary>
	public void CamShake(float newpower)
	{
		shakepower = newpower;
		ShakeDur = 0.2f;
		ShakeDel = 0.01f;
	}
	
	public void Update()
	{
		if (PlayerCount < 2 || Network.isServer || Network.isClient)
		{
			if (Player != null)
			{
				Cam.position = Player.transform.position;
				Vector3 campos = Cam.position;
				// Z is forced to -10 so the camera keeps its depth instead of taking the player's
				// z.
				campos.z = -10;
				Cam.position = campos;
				if (ShakeDur > 0)
				{
				// Captured after the follow step so shake offsets start from the current follow
				// point instead of piling up from frame to frame.
				oldpos = Cam.position;
				}
			}
		}
		else
		{
			// Halfway point between the two players.
			var midpoint = Vector3.Lerp(Player.transform.position, Player2.transform.position, 0.5f);
			midpoint.z = -10;				
			Cam.position = midpoint;
			if (ShakeDur > 0)
			{
				oldpos = Cam.position;
			}
		}
		
		if (ShakeDur > 0)
		{
			ShakeDur -= 1 * Time.deltaTime;
			
			// Frames alternate: one frame only clears ShakeDel and leaves the camera at its follow
			// position, and the next applies a fresh random offset.
			if (ShakeDel > 0)
			{
				ShakeDel = 0;
			}
			else
			{
				float _x;
				float _y;
				
				_x = Random.Range (-shakepower * ShakeDur, shakepower * ShakeDur);
				_y = Random.Range (-shakepower * ShakeDur, shakepower * ShakeDur);
				
				Cam.position = oldpos + new Vector3(_x,_y);
				ShakeDel = 0.01f;
			}
		}
		// One step can overshoot past 0 or 1; OnGUI only draws the fade while FadeAlpha is above
		// 0.
		if (FadeDir == 0)
		{
			if (FadeAlpha > 0)
			{
				FadeAlpha -= FadeSpeed * Time.deltaTime;
			}
		}
		else if (FadeDir == 1)
		{
			if (FadeAlpha < 1)
			{
				FadeAlpha += FadeSpeed * Time.deltaTime;
			}
		}
		
		// Applied before stepping, so the source's volume trails MusicVolume by a frame.
		GetComponent<AudioSource>().volume = MusicVolume;
		if (MusicVolumeFadeDir == 0)
		{
			if (MusicVolume > 0)
			{
				MusicVolume -= 1 * Time.deltaTime;
			}
		}
		else if (MusicVolumeFadeDir == 1)
		{
			if (MusicVolume < MusicVolumeMax)
			{
				MusicVolume += 1 * Time.deltaTime;
			}
		}
		
		if (Input.GetButtonDown("Pause"))
		{
			Pause();
		}
		// Stick input past ±0.5 moves the selection. Fire1 is accepted only after GameOverNow has
		// set GameOverAlphaDir to 1, about 3 s after game over.
		if (GameOver)
		{
			if (Input.GetAxis("Horizontal1") > 0.5f)
			{
				GameOverSelect = 1;
			}
			else if (Input.GetAxis("Horizontal1") < -0.5f)
			{
				GameOverSelect = 0;
			}
			if (Input.GetButtonDown("Fire1") && GameOverAlphaDir == 1)
			{
				if (GameOverSelect == 0)
				{
					Application.LoadLevel(PlayerPrefs.GetString("SavedScene"));
				}
				else if (GameOverSelect == 1)
				{
					Application.LoadLevel("Menu");
				}
			}
			if (GameOverAlphaDir == 0)
			{
				if (GameOverAlpha > 0)
				{
					GameOverAlpha -= 0.3f * Time.deltaTime;
				}
			}
			else if (GameOverAlphaDir == 1)
			{
				if (GameOverAlpha < 1)
				{
					GameOverAlpha += 0.3f * Time.deltaTime;
				}
			}
		}
		
		
		// Toggles between one and two players, but only while paused, with PiUnlocked set to 1 and
		// no boss lock. The count is saved to "Playercount" so Start restores it in the next
		// scene, and a new Player2 appears at Player's position.
		if (Paused)
		{
			if (Input.GetButtonDown("CharacterSwitch"))
			{
				if (PlayerPrefs.GetInt("PiUnlocked") == 1 && !thebosslock)
				{
					if (PlayerCount != 2 )
					{
						PlayerPrefs.SetInt("Playercount", 2);
						PlayerCount = 2;
						if (Player2 == null)
						{
							Player2 = Instantiate(PlayerPrefabs[1], Player.transform.position, Quaternion.identity) as GameObject;
							Player2.BroadcastMessage("Player2");
						}
					}
					else
					{
						PlayerPrefs.SetInt("Playercount", 1);
						PlayerCount = 1;
						if (Player2 != null){
						Destroy(Player2);}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A timeScale of 0 makes Time.deltaTime 0, so fades, shake and WaitForSeconds coroutines stall
	/// while paused. Update still runs, so the Pause button can resume the game.
	/// </summary>
	public void Pause ()
	{
		if (!Paused)
		{
			Paused = true;
			Time.timeScale = 0;
		}
		else if (Paused)
		{
			Paused = false;
			Time.timeScale = 1;
		}
	}
	
	public void OnGUI()
	{
		   // Font sizes scale with screen width; for example, at 1920 pixels wide ourStyle is
		   // (int)38.4 = 38.
		   GUI.depth = -10;
		var temppppppp = GUI.color;
		temppppppp.a = 100;
		GUI.color = temppppppp;
		GUI.skin = Skin;
	       var ourStyle = new GUIStyle("label");
           ourStyle.fontSize = (int)(Screen.width * 0.02f);
           
           var GamerOverStyle = new GUIStyle("label");
           GamerOverStyle.fontSize = (int)(Screen.width * 0.04f);
           GamerOverStyle.normal.textColor = Color.red;
           
           var PausedStyle = new GUIStyle("label");
           PausedStyle.fontSize = (int)(Screen.width * 0.05f);
           
           var autoStyle = new GUIStyle("label");
           autoStyle.fontSize = (int)(Screen.width * 0.03f);
           autoStyle.normal.textColor = Color.red;
           
		if (FadeAlpha > 0)
		{
		var alpha2 = FadeAlpha;
		var temp = GUI.color;
		temp.a = alpha2;
		GUI.color = temp;
		
		// Full-screen fade texture drawn at the current FadeAlpha.
		GUI.DrawTexture (new Rect ( 0 * 0.5f , 0 * 0.5f , Screen.width * 1 , Screen.height * 1 ), Fade);
		}
		if (Paused)
		{
			var alpha = 100;
			var temppp = GUI.color;
			temppp.a = alpha;
			GUI.color = temppp;
			GUI.Label (new Rect( (Screen.width * 0.41f), (Screen.height * 0.1f), Screen.width * 1, Screen.height * 1), "Paused", PausedStyle);
			GUI.Label (new Rect( (Screen.width * 0.41f), (Screen.height * 0.95f), Screen.width * 1, Screen.height * 1), "V: Add/Remove Player 2", ourStyle);
		
		}
		if (autosave)
		{
			var alpha1 = 100;
			var tempp = GUI.color;
			tempp.a = alpha1;
			GUI.color = tempp;
			GUI.Label (new Rect( (Screen.width * 0.8f), (Screen.height * 0.01f), Screen.width * 1, Screen.height * 1), "Autosaved!", autoStyle);
		}
		
		if (GameOver)
		{
			var alpha3 = GameOverAlpha;
			var temp1 = GUI.color;
			temp1.a = alpha3;
			GUI.color = temp1;
			
			GUI.Label (new Rect( (Screen.width * 0.39f), (Screen.height * 0.2f), Screen.width * 1, Screen.height * 1), "GAME OVER", GamerOverStyle);
			// GameOverTextures needs at least three entries: two images here and the selection
			// marker below.
			GUI.DrawTexture (new Rect ((Screen.width * 0.4f), (Screen.height * 0.3f), Screen.width * 0.2f ,Screen.width  *0.2f), GameOverTextures[0]);
			GUI.DrawTexture (new Rect ((Screen.width * 0.45f), (Screen.height * 0.3f), Screen.width * 0.1f ,Screen.width  *0.1f), GameOverTextures[1]);
			
			GUI.Label (new Rect ((Screen.width * 0.455f),  (Screen.height * 0.65f), Screen.width * 1, Screen.height * 1), "Continue?", ourStyle);
		
			GUI.Label (new Rect ((Screen.width * 0.41f),  (Screen.height * 0.7f), Screen.width * 1, Screen.height * 1), "Yes", ourStyle);
			GUI.Label (new Rect ((Screen.width * 0.56f), (Screen.height * 0.7f), Screen.width * 1, Screen.height * 1), "No", ourStyle);
		
			// The marker sits under "Yes" or "No" according to GameOverSelect.
			if (GameOverSelect == 0)
			{
				GUI.DrawTexture (new Rect ((Screen.width * 0.42f), (Screen.height * 0.75f), Screen.width * 0.02f ,Screen.width  *0.02f), GameOverTextures[2]);
			}
			else if (GameOverSelect == 1)
			{
				GUI.DrawTexture (new Rect ((Screen.width * 0.565f), (Screen.height * 0.75f), Screen.width * 0.02f ,Screen.width  *0.02f), GameOverTextures[2]);
			}
		}
	}
}
