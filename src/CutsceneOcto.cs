/*
 * Runs a fight's introduction and the long scene after it. Cutscene plays text, changes the music,
 * plays the WakingUp animation for 1.5 s, then turns on Bot's collider and physics along with
 * BossLock and the Block collider. Defeated shows the win text and item and a second text, then
 * fades out, moves the player to Center and destroys Wyrms. Under the fade it sets
 * "BloodsquidDefeated", which makes Start remove the object on later loads. After fading in,
 * Pauline walks on, talks while the mugshot changes at set TextNum values, and walks off. Mugshot
 * needs entries 0 to 4.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CutsceneOcto : MonoBehaviour
{
	public Transform Cam;

	private GameObject Playerspawn;

	private GameObject Textmanager;

	public Texture[] Mugshot;

	public string[] Text;

	public string[] TextWin;

	public string[] Text2;

	public string[] Text3;

	public Transform Wyrms;

	public Transform Bot;

	public Animator BotAnim;

	public AudioClip Music;

	public Transform Block;

	public Transform Pauline;

	public Transform Center;

	public virtual void Start()
	{
		if (PlayerPrefs.GetInt("BloodsquidDefeated") == 1)
		{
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
		Textmanager.SendMessage("SetMugshot", Mugshot[0]);
		while (TextNum() < 3)
		{
			yield return null;
		}
		Playerspawn.SendMessage("ChangeMusic", Music);
		BotAnim.SetBool("WakingUp", true);
		yield return new WaitForSeconds(1.5f);
		BotAnim.SetBool("WakingUp", false);
		BotAnim.SetBool("Enabled", true);
		Playerspawn.SendMessage("EnableControl");
		Playerspawn.SendMessage("BossLock", true);
		Cam.GetComponent<Camera>().enabled = false;
		Bot.SendMessage("Enable");
		Bot.GetComponent<Collider2D>().enabled = true;
		// Turning off isKinematic lets physics move the Bot.
		Bot.GetComponent<Rigidbody2D>().isKinematic = false;
		Block.GetComponent<Collider2D>().enabled = true;
	}

	public virtual IEnumerator Defeated()
	{
		Playerspawn.SendMessage("DisableControl");
		// Paired with the call at the end of Defeated, so the flag covers every text in between.
		Textmanager.SendMessage("TextManagerDontEnableControl2");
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
		Cam.GetComponent<Camera>().enabled = true;
		Playerspawn.SendMessage("NewText", Text2);
		while (TextNum() < 3)
		{
			yield return null;
		}
		Playerspawn.SendMessage("FadeOut");
		yield return new WaitForSeconds(2f);
		Playerspawn.SendMessage("HideP2", true);
		// Only Center's x and y are passed; z is dropped.
		Playerspawn.SendMessage("MoveToVector", new Vector2(Center.position.x, Center.position.y));
		Playerspawn.SendMessage("FaceRight");
		UnityEngine.Object.Destroy(Wyrms.gameObject);
		// Written before Pauline's scene, so a reload from here on removes the whole object.
		PlayerPrefs.SetInt("BloodsquidDefeated", 1);
		Playerspawn.SendMessage("FadeIn");
		yield return new WaitForSeconds(2f);
		Pauline.gameObject.SetActive(true);
		Animator paulineAnim = Pauline.GetComponent<Animator>();
		paulineAnim.SetBool("Moving", true);
		// The velocity is set every frame for 2.5 s and isn't cleared until after the 0.5 s wait
		// below. At 3 units/s that is about 9 units with no drag.
		float wait = 2.5f;
		while (wait > 0f)
		{
			wait -= Time.deltaTime;
			Pauline.GetComponent<Rigidbody2D>().velocity = new Vector2(3f, 0f);
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		paulineAnim.SetBool("Moving", false);
		Pauline.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
		Playerspawn.SendMessage("FaceLeft");
		Textmanager.SendMessage("SetMugshot", Mugshot[1]);
		Playerspawn.SendMessage("NewText", Text3);
		// Each loop holds until TextNum reaches the next count, then swaps the mugshot. The result
		// is index 1 at 0, 4 at 1, 1 at 2, 3 at 3–4, 1 at 5–6, 4 at 7, 2 at 8, 1 at 9 and 3 at 10.
		while (TextNum() < 1)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshot[4]);
		while (TextNum() < 2)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshot[1]);
		while (TextNum() < 3)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshot[3]);
		while (TextNum() < 5)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshot[1]);
		while (TextNum() < 7)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshot[4]);
		while (TextNum() < 8)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshot[2]);
		while (TextNum() < 9)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshot[1]);
		while (TextNum() < 10)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshot[3]);
		while (TextNum() < 11)
		{
			yield return null;
		}
		// Mirrors Pauline before she walks back left.
		Vector3 scale = Pauline.localScale;
		scale.x = -scale.x;
		Pauline.localScale = scale;
		yield return new WaitForSeconds(0.5f);
		wait = 1.5f;
		paulineAnim.SetBool("Moving", true);
		while (wait > 0f)
		{
			wait -= Time.deltaTime;
			Pauline.GetComponent<Rigidbody2D>().velocity = new Vector2(-3f, 0f);
			yield return null;
		}
		paulineAnim.SetBool("Moving", false);
		Pauline.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
		yield return new WaitForSeconds(2f);
		wait = 1f;
		paulineAnim.SetBool("Moving", true);
		while (wait > 0f)
		{
			wait -= Time.deltaTime;
			Pauline.GetComponent<Rigidbody2D>().velocity = new Vector2(-3f, 0f);
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		// Hidden without clearing her leftward velocity.
		Pauline.gameObject.SetActive(false);
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Cam.GetComponent<Camera>().enabled = false;
		Playerspawn.SendMessage("EnableControl");
		Playerspawn.SendMessage("HideP2", false);
		Playerspawn.SendMessage("BossLock", false);
		Block.GetComponent<Collider2D>().enabled = false;
	}

	public virtual void Main()
	{
	}
}
