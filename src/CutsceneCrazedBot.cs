/*
 * Runs the start and the end of a fight. Cutscene shows text with new music, then returns control,
 * sends BossLock true, enables Bot and turns on the Block collider. Defeated reverses those steps
 * after the win text and item. Start chooses a path from PlayerPrefs: when "HasLauncher" is 1 the
 * object is removed, and otherwise when "Progress" is 2 or more a Launcher is spawned at Pos
 * before removal. Defeated writes Progress 2, which selects that second path on later loads.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CutsceneCrazedBot : MonoBehaviour
{
	public Transform Cam;

	private GameObject Playerspawn;

	private GameObject Textmanager;

	public Texture Mugshot;

	public string[] Text;

	public string[] TextWin;

	public Transform Bot;

	public Animator BotAnim;

	public AudioClip Music;

	public Transform Block;

	public Transform Pos;

	public GameObject Launcher;

	public virtual void Start()
	{
		if (PlayerPrefs.GetInt("HasLauncher") == 1)
		{
			// Destroy is deferred to the end of the frame, so the lookups below still run.
			UnityEngine.Object.Destroy(gameObject);
		}
		else if (PlayerPrefs.GetInt("Progress") >= 2)
		{
			UnityEngine.Object.Instantiate(Launcher, Pos.position, Quaternion.identity);
			UnityEngine.Object.Destroy(gameObject);
		}
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
	}

	private int TextNum()
	{
		return Textmanager.GetComponent<TextManager>().TextNum;
	}

	public virtual IEnumerator Cutscene()
	{
		Cam.GetComponent<Camera>().enabled = true;
		Playerspawn.SendMessage("DisableControl");
		Playerspawn.SendMessage("NewText", Text);
		Playerspawn.SendMessage("ChangeMusic", Music);
		Textmanager.SendMessage("SetMugshot", Mugshot);
		// The fight starts only once TextNum reaches 3.
		while (TextNum() < 3)
		{
			yield return null;
		}
		Playerspawn.SendMessage("EnableControl");
		Playerspawn.SendMessage("BossLock", true);
		Cam.GetComponent<Camera>().enabled = false;
		Bot.SendMessage("Enable");
		Block.GetComponent<Collider2D>().enabled = true;
	}

	public virtual IEnumerator Defeated()
	{
		Playerspawn.SendMessage("DisableControl");
		yield return new WaitForSeconds(2f);
		Playerspawn.SendMessage("ResetMusic");
		yield return new WaitForSeconds(2f);
		Playerspawn.SendMessage("NewText", TextWin);
		Playerspawn.SendMessage("NewItem");
		Playerspawn.SendMessage("NewItemSound");
		while (TextNum() < 1)
		{
			yield return null;
		}
		// Writing Progress 2 is what lets Start spawn the Launcher on later loads.
		PlayerPrefs.SetInt("Progress", 2);
		Playerspawn.SendMessage("EnableControl");
		Playerspawn.SendMessage("BossLock", false);
		// Undoes the Block collider enabled in Cutscene.
		Block.GetComponent<Collider2D>().enabled = false;
	}

	public virtual void Main()
	{
	}
}
