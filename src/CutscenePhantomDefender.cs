/*
 * Starts a fight and plays the scene after it. Cutscene sends StartFight to Transforms[0], enables
 * the Transforms[1] collider and sends BossLock. Defeated turns on the Transforms[2] camera, moves
 * the player to Transforms[4] and shows the win text and item. Transforms[3] then appears, walks
 * left to Transforms[5], talks with mugshots switched by TextNum, and walks on to Transforms[6].
 * Finally everything is restored and "Castle" is set to 2. Start reads "Castle": at 3 or more the
 * whole object is destroyed, at exactly 2 only Transforms[7] is destroyed, and below 2 nothing is
 * removed.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CutscenePhantomDefender : MonoBehaviour
{
	private GameObject Playerspawn;

	private GameObject Textmanager;

	public Texture[] Mugshots;

	public string[] Text;

	public string[] Text2;

	public string[] Text3;

	public string[] TextWin;

	public AudioClip Music;

	public Transform Pos;

	public Transform[] Transforms;

	public virtual void Start()
	{
		if (PlayerPrefs.GetInt("Castle") >= 3)
		{
			// Destroy is deferred to the end of the frame, so the lookups below still run.
			UnityEngine.Object.Destroy(gameObject);
		}
		else if (PlayerPrefs.GetInt("Castle") >= 2)
		{
			UnityEngine.Object.Destroy(Transforms[7].gameObject);
		}
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
	}

	private int TextNum()
	{
		return Textmanager.GetComponent<TextManager>().TextNum;
	}

	/// <summary>
	/// Not a coroutine: it sends its messages and returns within one call.
	/// </summary>
	public virtual void Cutscene()
	{
		Transforms[0].SendMessage("StartFight");
		Transforms[1].GetComponent<Collider2D>().enabled = true;
		Playerspawn.SendMessage("BossLock", true);
	}

	public virtual IEnumerator Defeated()
	{
		Transforms[2].GetComponent<Camera>().enabled = true;
		Playerspawn.SendMessage("DisableControl");
		yield return new WaitForSeconds(2f);
		Playerspawn.SendMessage("ResetMusic");
		Playerspawn.SendMessage("FaceLeft");
		Playerspawn.SendMessage("MoveToVector", new Vector2(Transforms[4].position.x, Transforms[4].position.y));
		// Paired with the Off message at the end, bracketing every text in this sequence.
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		yield return new WaitForSeconds(2f);
		Playerspawn.SendMessage("NewText", TextWin);
		Playerspawn.SendMessage("NewItem");
		Playerspawn.SendMessage("NewItemSound");
		while (TextNum() < 1)
		{
			yield return null;
		}
		yield return new WaitForSeconds(2f);
		Transforms[3].gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);
		Playerspawn.SendMessage("FaceRight");
		Playerspawn.SendMessage("NewText", Text);
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (TextNum() < 1)
		{
			yield return null;
		}
		Animator walkerAnim = Transforms[3].GetComponent<Animator>();
		walkerAnim.SetBool("Moving", true);
		// Velocity is set left every frame until x reaches Transforms[5].x. If the walker already
		// starts at or past that point, the loop is skipped.
		while (Transforms[3].position.x > Transforms[5].position.x)
		{
			Transforms[3].GetComponent<Rigidbody2D>().velocity = new Vector2(-3f, 0f);
			yield return null;
		}
		Transforms[3].GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
		walkerAnim.SetBool("Moving", false);
		Playerspawn.SendMessage("NewText", Text2);
		// Mugshot index by TextNum: 1 at 0, 0 at 1–2, 1 at 3, 0 at 4–5, 2 at 6, 1 at 7, 0 at 8 and
		// 1 at 9. At 10 the walker leaves.
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (TextNum() < 1)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (TextNum() < 3)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (TextNum() < 4)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (TextNum() < 6)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[2]);
		while (TextNum() < 7)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (TextNum() < 8)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (TextNum() < 9)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (TextNum() < 10)
		{
			yield return null;
		}
		walkerAnim.SetBool("Moving", true);
		while (Transforms[3].position.x > Transforms[6].position.x)
		{
			Transforms[3].GetComponent<Rigidbody2D>().velocity = new Vector2(-3f, 0f);
			yield return null;
		}
		// Hidden once it passes Transforms[6]; its velocity and Moving flag are left as set.
		Transforms[3].gameObject.SetActive(false);
		Transforms[2].GetComponent<Camera>().enabled = false;
		// Castle 2 makes Start on later loads destroy only Transforms[7]. AutoSave is sent after
		// this, with false.
		PlayerPrefs.SetInt("Castle", 2);
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Playerspawn.SendMessage("AutoSave", false);
		Playerspawn.SendMessage("EnableControl");
		Playerspawn.SendMessage("BossLock", false);
		Transforms[1].GetComponent<Collider2D>().enabled = false;
	}

	public virtual void Main()
	{
	}
}
