/*
 * Runs the scripted dialogue before and after the Bravio boss fight and ties each line of dialogue
 * to changes on screen. Cutscene and Defeated are coroutines that send string arrays for display,
 * then check the TextManager's TextNum each frame. When TextNum reaches a set line, they swap
 * mugshots, flip sprites, move bodies or destroy objects. Cutscene ends by replacing the talking
 * Bravio with the BravioBoss fighter, and Defeated ends by storing the BravioDefeated and
 * PiUnlocked flags.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CutscenePi : MonoBehaviour
{
	public Transform Cam;
	private GameObject Playerspawn;
	private GameObject Textmanager;
	/// <summary>
	/// Cutscene reads up to Mugshots[6], so the array needs at least seven textures. A shorter
	/// array throws IndexOutOfRangeException when that line of dialogue is reached.
	/// </summary>
	public Texture[] Mugshots;
	public Texture[] MugshotBravio;
	public Texture MugshotZeemo;
	public GameObject ZeemoEffect;
	public Texture MugshotPi;
	
	public string[] Text;
	public string[] Text2;
	public string[] Text3;
	public string[] Text4;
	public string[] Text5;
	public string[] Text6;
	public string[] Text7;
	public string[] TextWin;
	public Transform Bravio;
	
	public Transform BravioBoss;
	public Transform BravioBossSprite;
	
	public Transform Zeemo;
	public Transform Pi;
	
	private Animator BravioAnim;
	
	private bool MoveBravio;

	public AudioClip Music;
	public AudioClip MusicFight;

	public Transform Block;
	
	public void Start()
	{
		// Destroy takes effect at the end of the frame, so the lookups below still run even when
		// the object is being removed.
		if(PlayerPrefs.GetInt("BravioDefeated") == 1)
			Destroy(gameObject);
	
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
		BravioAnim = BravioBoss.GetComponent<Animator>();
	}

	public IEnumerator Cutscene()
	{
		Cam.GetComponent<Camera>().enabled = true;
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		Playerspawn.SendMessage("DisableControl");
		
		Textmanager.SendMessage("NewText", Text);
		
		Playerspawn.SendMessage("ChangeMusic", Music);
		
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 2)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshots[3]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 5)
			yield return null;

		Textmanager.SendMessage("SetMugshot", Mugshots[6]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 6)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshots[3]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 8)
			yield return null;
		
		Vector3 zeemoScale = Zeemo.transform.localScale;
		// Setting x to -1 outright, rather than negating it, makes both characters face the same
		// way whichever way they faced before.
		zeemoScale.x = -1;
		Zeemo.transform.localScale = zeemoScale;
		Vector3 bravioScale = Bravio.transform.localScale;
		bravioScale.x = -1;
		Bravio.transform.localScale = bravioScale;
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 11)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 12)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		
		Instantiate(ZeemoEffect, Zeemo.position, Quaternion.identity);
		
		Destroy(Zeemo.gameObject);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 13)
			yield return null;
		
		Textmanager.SendMessage("NewQuestion", "So? You gonna fight me with that water pistol?");
		
		Textmanager.SendMessage("SetAnswerA", "Yes");
		Textmanager.SendMessage("SetAnswerB", "No");
		
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		
		// Answer stays 0 until the player picks an option. A value of 1 shows Text2 and a value of
		// 2 shows Text3; any other value sends neither array.
		while(Textmanager.GetComponent<TextManager>().Answer == 0)
			yield return null;
			
		yield return null;
		
		if(Textmanager.GetComponent<TextManager>().Answer == 1)
				Textmanager.SendMessage("NewText", Text2);
		else if(Textmanager.GetComponent<TextManager>().Answer == 2)
				Textmanager.SendMessage("NewText", Text3);

		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		
		// The thresholds drop back to 1 and 3 here, so these waits rely on TextNum counting from
		// zero again for each new array.
		while(Textmanager.GetComponent<TextManager>().TextNum < 1)
			yield return null;
		
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Textmanager.SendMessage("NewText", Text4);

		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 3)
			yield return null;
		
		Playerspawn.SendMessage("ChangeMusic", MusicFight);
		Playerspawn.SendMessage("EnableControl");
		
		Playerspawn.SendMessage("BossLock", true);
		
		
		Cam.GetComponent<Camera>().enabled = false;
		
		// The talking Bravio is destroyed and a separate BravioBoss object is switched on and sent
		// Enable, so the fight runs on a different object. Block is turned on last to close the
		// arena.
		Destroy(Bravio.gameObject);
		BravioBoss.gameObject.active = true;
		
		BravioBoss.SendMessage("Enable");
		
		Block.gameObject.active = true;
	}
	public IEnumerator Defeated()
	{
		Playerspawn.SendMessage("NewText", TextWin);
		
		Playerspawn.SendMessage("NewItem");
		Playerspawn.SendMessage("NewItemSound");
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 1)
			yield return null;
		
		Cam.GetComponent<Camera>().enabled = true;
		
		Playerspawn.SendMessage("NewText", Text7);
		
		Playerspawn.SendMessage("ChangeMusic", Music);
		
		Textmanager.SendMessage("SetMugshot", Mugshots[2]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 3)
			yield return null;
		
		Playerspawn.SendMessage("ResetMusic");
		
		BravioBossSprite.GetComponent<Animator>().SetBool("Moving", true);
		BravioBossSprite.GetComponent<Animator>().SetBool("Dead", false);
		
		Block.gameObject.active = false;

		float wait = 3.5f;

		// Only a positive x is flipped, so the boss always ends up facing left to match the -5
		// velocity below.
		if(BravioBoss.transform.localScale.x > 0)
		{
			Vector3 bossScale = BravioBoss.transform.localScale;
			bossScale.x *= -1;
			BravioBoss.transform.localScale = bossScale;
		}

		// Subtracting Time.deltaTime makes the loop last about 3.5 seconds at any frame rate. The
		// velocity is reapplied every frame, moving the boss about 17.5 units left before it is
		// destroyed.
		while(wait > 0)
		{
			wait -= 1*Time.deltaTime;
			
			BravioBoss.GetComponent<Rigidbody2D>().velocity = new Vector2(-5, 0);
			
			yield return null;
		}
		
		Destroy(BravioBoss.gameObject);
		
		Playerspawn.SendMessage("FaceRight");
		Playerspawn.SendMessage("NewText", Text5);
		Textmanager.SendMessage("SetMugshot", Mugshots[4]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 3)
			yield return null;

		Textmanager.SendMessage("SetMugshot", Mugshots[5]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 4)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshots[4]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 5)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshots[5]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 6)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshots[4]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 8)
			yield return null;
		
		Pi.GetComponent<Animator>().SetBool("Moving", true);
		
		wait = 4;

		// Pi walks left the same way, for about 4 seconds at 4 units per second, roughly 16 units,
		// before being removed.
		while(wait > 0)
		{
			wait -= 1*Time.deltaTime;
			
			Pi.GetComponent<Rigidbody2D>().velocity = new Vector2(-4, 0);
			
			yield return null;
		}
		
		Destroy(Pi.gameObject);
		
		Playerspawn.SendMessage("NewText", Text6);
		Playerspawn.SendMessage("NewItem");
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 2)
			yield return null;
		
		Cam.GetComponent<Camera>().enabled = false;

		// Both flags are written before AutoSave and BossLock false are sent. On later loads,
		// BravioDefeated = 1 makes Start remove this object.
		PlayerPrefs.SetInt("PiUnlocked", 1);
		PlayerPrefs.SetInt("BravioDefeated", 1);
		
		Playerspawn.SendMessage("AutoSave");
		
		Playerspawn.SendMessage("BossLock", false);
	}

	public void FixedUpdate()
	{
		// Drives Bravio right at 4 units per second and keeps its vertical velocity. The null
		// check covers the time after Cutscene has destroyed Bravio.
		if(MoveBravio && Bravio != null)
		{
			Bravio.GetComponent<Rigidbody2D>().velocity = new Vector2(4, Bravio.GetComponent<Rigidbody2D>().velocity.y);
		}
	}

	public void Main()
	{
	}
}
