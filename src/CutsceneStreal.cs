/*
 * Runs the short intro and reward dialogue around the fight with Bot, gated on the PitRainhalls
 * value. Cutscene shows one line, sends StartFight, waits two seconds, then returns control and
 * closes Block. Defeated shows TextWin, grants an item, sets the value and reopens Block.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CutsceneStreal : MonoBehaviour
{
	public Transform Cam;
	private GameObject Playerspawn;
	private GameObject Textmanager;
	public Texture[] Mugshots;
	
	public string[] Text;
	public string[] TextWin;
	public Transform Bot;
	public Animator BotAnim;
	
	public AudioClip Music;
	
	public Transform Block;
	public Transform Pos;
	
	public void Start()
	{
		// The >= 5 check lets any higher value also remove the cutscene, while Defeated writes
		// exactly 5.
		if(PlayerPrefs.GetInt("PitRainhalls")>=5)
			Destroy(gameObject);
		
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
	}
	public IEnumerator Cutscene()
	{
		Cam.GetComponent<Camera>().enabled = true;
		
		Playerspawn.SendMessage("DisableControl");
		
		Playerspawn.SendMessage("NewText", Text);
		
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 1)
			yield return null;

		Bot.SendMessage("StartFight");
		
		// Control and the fight music come two seconds after StartFight is sent to Bot.
		yield return new WaitForSeconds(2);
		
		Playerspawn.SendMessage("ChangeMusic", Music);
		
		Playerspawn.SendMessage("EnableControl");
		
		Playerspawn.SendMessage("BossLock", true);
		
		Cam.GetComponent<Camera>().enabled = false;
		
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
		
		PlayerPrefs.SetInt("PitRainhalls", 5);
		
		Playerspawn.SendMessage("EnableControl");
		
		Playerspawn.SendMessage("BossLock", false);
		
		Block.GetComponent<Collider2D>().enabled = false;
	}

	public void Main()
	{
	}
}
