/*
 * Plays the dialogue before and after the slime boss fight and records the win. Cutscene shows
 * Text, waits for TextNum to reach 3, plays the Bot's appear animation, then enables the Bot's
 * collider and physics and closes Block. Defeated shows the reward text, removes Wyrms between
 * FadeOut and FadeIn, and sets SlimeDefeated. Once SlimeDefeated is 1, Start destroys this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CutsceneSlime : MonoBehaviour
{
	public Transform Cam;
	private GameObject Playerspawn;
	private GameObject Textmanager;
	public Texture Mugshot;
	
	public string[] Text;
	public string[] Text2;
	public string[] TextWin;
	public Transform Wyrms;
	public Transform Bot;
	public Animator BotAnim;

	public AudioClip Music;

	public Transform Block;
	
	public void Start()
	{
		if(PlayerPrefs.GetInt("SlimeDefeated") == 1)
			Destroy(gameObject);
		
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
	}

	public IEnumerator Cutscene()
	{
		Cam.GetComponent<Camera>().enabled = true;
		
		Playerspawn.SendMessage("DisableControl");
		
		Playerspawn.SendMessage("NewText", Text);
		
		Textmanager.SendMessage("SetMugshot", Mugshot);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 3)
			yield return null;
		
		Playerspawn.SendMessage("ChangeMusic", Music);

		BotAnim.SetBool("Appear", true);

		// Appear is held true for 0.7 seconds and then cleared, so the appear animation plays once
		// instead of staying on.
		yield return new WaitForSeconds(0.7f);

		BotAnim.SetBool("Appear", false);

		Playerspawn.SendMessage("EnableControl");
		
		Playerspawn.SendMessage("BossLock", true);
		
		Cam.GetComponent<Camera>().enabled = false;
		
		Bot.SendMessage("Enable");
		
		Bot.GetComponent<Collider2D>().enabled = true;
		// The Bot has no active collider and stays kinematic during the dialogue. Turning both on
		// here hands it over to physics for the fight.
		Bot.GetComponent<Rigidbody2D>().isKinematic = false;
		
		Block.GetComponent<Collider2D>().enabled = true;
	}
	public IEnumerator Defeated()
	{
		Playerspawn.SendMessage("DisableControl");
		
		yield return new WaitForSeconds(2);

		Playerspawn.SendMessage("ResetMusic");
		
		yield return new WaitForSeconds(2);
		
		Playerspawn.SendMessage("NewText", TextWin);
		
		Playerspawn.SendMessage("NewItem");
		Playerspawn.SendMessage("NewItemSound");
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 1)
			yield return null;
		
		Cam.GetComponent<Camera>().enabled = true;
		
		Playerspawn.SendMessage("NewText", Text2);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 4)
			yield return null;
		
		Playerspawn.SendMessage("DisableControl");
		Playerspawn.SendMessage("FadeOut");

		// Wyrms is removed and the flag set during the two seconds after FadeOut, before FadeIn is
		// sent.
		yield return new WaitForSeconds(2);
		
		Destroy(Wyrms.gameObject);
		
		PlayerPrefs.SetInt("SlimeDefeated", 1);
		
		Playerspawn.SendMessage("FadeIn");

		yield return new WaitForSeconds(1);
		
		Cam.GetComponent<Camera>().enabled = false;
		
		Playerspawn.SendMessage("EnableControl");
		
		Playerspawn.SendMessage("BossLock", false);
		
		Block.GetComponent<Collider2D>().enabled = false;
	}

	public void Main()
	{
	}
}
