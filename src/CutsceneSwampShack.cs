/*
 * Stages a dialogue between several characters in the swamp shack that ends in a boss fight, then
 * records the win. Actors are held by index in Transforms and Anims: 0 and 1 turn and then run off
 * in timed velocity loops, 2 is shown and later destroyed, and 3 is activated and sent Enable as
 * the opponent. Mugshot swaps follow TextNum thresholds, and both coroutines are wrapped in
 * TextManagerDontEnableControl2 and its Off message. Defeated destroys Transforms[3], sends
 * AutoSave and sets SwampShack, which makes Start remove this object on later loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CutsceneSwampShack : MonoBehaviour
{
	public Transform Cam;
	private GameObject Playerspawn;
	private GameObject Textmanager;
	/// <summary>
	/// Indexes 0 through 5 are used, so at least six textures are needed.
	/// </summary>
	public Texture[] Mugshot;

	public string[] Text;
	public string[] Text2;
	public string[] Text3;
	public string[] Text4;
	public string[] Text5;
	
	public string[] TextWin;
	/// <summary>
	/// Cutscene uses Transforms 0 to 3 and Anims 0 and 1; shorter arrays throw when the matching
	/// step is reached.
	/// </summary>
	public Transform[] Transforms;
	public Animator[] Anims;
	
	public AudioClip Music;
	public AudioClip Music2;

	public Transform Center;
	
	public void Start()
	{
		if(PlayerPrefs.GetInt("SwampShack") == 1)
			Destroy(gameObject);
		
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
	}

	public IEnumerator Cutscene()
	{
		Cam.GetComponent<Camera>().enabled = true;
		
		Playerspawn.SendMessage("FaceLeft");
		Playerspawn.SendMessage("DisableControl");
		
		Playerspawn.SendMessage("HideP2", true);
		
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		
		Playerspawn.SendMessage("NewText", Text);
		
		Textmanager.SendMessage("SetMugshot", Mugshot[0]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 2)
			yield return null;

		// Negating x here, and again after Transforms[1] stops, turns Transforms[0] around and
		// then back, whatever way it faced at the start.
		Vector3 scale = Transforms[0].transform.localScale;
		scale.x *= -1;
		Transforms[0].transform.localScale = scale;
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 6)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[1]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 7)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[0]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 9)
			yield return null;

		Transforms[1].gameObject.active = true;
		Transforms[2].gameObject.active = true;

		float wait;
		
		// GetComponent<Animator>() on an Animator returns the Animator on the same object, so this
		// acts on Anims[1] itself.
		Anims[1].GetComponent<Animator>().SetBool("Moving", true);

		wait = 1;

		// About one second at 6 units per second moves Transforms[1] roughly 6 units right while
		// keeping its vertical velocity. The body is then set to zero velocity so it stops there.
		while(wait > 0)
		{
			wait -= 1*Time.deltaTime;
			
			Transforms[1].GetComponent<Rigidbody2D>().velocity = new Vector2(6.0f, Transforms[1].GetComponent<Rigidbody2D>().velocity.y);
			
			yield return null;
		}
		
		Anims[1].GetComponent<Animator>().SetBool("Moving", false);
		Transforms[1].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

		scale = Transforms[0].transform.localScale;
		scale.x *= -1;
		Transforms[0].transform.localScale = scale;
		
		Playerspawn.SendMessage("NewText", Text2);
		
		Textmanager.SendMessage("SetMugshot", Mugshot[3]);
		
		Playerspawn.SendMessage("ChangeMusic", Music2);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 1)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[2]);

		while(Textmanager.GetComponent<TextManager>().TextNum < 3)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[3]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 4)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[4]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 5)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[5]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 6)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[4]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 7)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[5]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 8)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[4]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 9)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[5]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 10)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[2]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 11)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[5]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 13)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[4]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 14)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[0]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 15)
			yield return null;
		
		wait = 1;

		Anims[0].GetComponent<Animator>().SetBool("Moving", true);
		
		// Transforms[0] runs left at 11 units per second for about one second, roughly 11 units,
		// and is then deactivated rather than destroyed.
		while(wait > 0)
		{
			wait -= 1*Time.deltaTime;
			
			Transforms[0].GetComponent<Rigidbody2D>().velocity = new Vector2(-11.0f, Transforms[0].GetComponent<Rigidbody2D>().velocity.y);
			
			yield return null;
		}
		
		Transforms[0].gameObject.active = false;
		
		Playerspawn.SendMessage("NewText", Text3);
		
		Textmanager.SendMessage("SetMugshot", Mugshot[3]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 1)
			yield return null;
		
		wait = 1;
		
		// Transforms[1] is flipped before running so its facing matches the -10 velocity, after
		// moving right earlier.
		scale = Transforms[1].transform.localScale;
		scale.x *= -1;
		Transforms[1].transform.localScale = scale;

		Anims[1].GetComponent<Animator>().SetBool("Moving", true);

		while(wait > 0)
		{
			wait -= 1*Time.deltaTime;
			
			Transforms[1].GetComponent<Rigidbody2D>().velocity = new Vector2(-10, Transforms[1].GetComponent<Rigidbody2D>().velocity.y);
			
			yield return null;
		}
		
		Transforms[1].gameObject.active = false;
		
		Playerspawn.SendMessage("NewText", Text4);
		
		Textmanager.SendMessage("SetMugshot", Mugshot[5]);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 2)
			yield return null;
		
		Playerspawn.SendMessage("ChangeMusic", Music);
		
		// The fight music starts, Transforms[2] is destroyed, and Transforms[3] is activated and
		// sent Enable. Control returns one second later.
		Destroy(Transforms[2].gameObject);
		
		Transforms[3].gameObject.active = true;
		
		Transforms[3].SendMessage("Enable");
		
		yield return new WaitForSeconds(1);
		
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		
		Playerspawn.SendMessage("EnableControl");
		
		Playerspawn.SendMessage("BossLock", true);

		Playerspawn.SendMessage("HideP2", false);

		Cam.GetComponent<Camera>().enabled = false;
	}

	public IEnumerator Defeated()
	{
		Playerspawn.SendMessage("ResetMusic");

		Playerspawn.SendMessage("DisableControl");
		
		// Sent again for the reward dialogue and paired with the Off message sent near the end,
		// the same wrapping used in Cutscene.
		Textmanager.SendMessage("TextManagerDontEnableControl2");

		yield return new WaitForSeconds(3);

		Playerspawn.SendMessage("NewText", TextWin);
		
		Playerspawn.SendMessage("NewItem");
		Playerspawn.SendMessage("NewItemSound");
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 1)
			yield return null;
		
		Textmanager.SendMessage("SetMugshot", Mugshot[5]);
		
		Playerspawn.SendMessage("NewText", Text5);
		
		while(Textmanager.GetComponent<TextManager>().TextNum < 2)
			yield return null;

		Destroy(Transforms[3].gameObject);

		Playerspawn.SendMessage("AutoSave");

		PlayerPrefs.SetInt("SwampShack", 1);

		yield return new WaitForSeconds(1);

		Textmanager.SendMessage("TextManagerDontEnableControl2Off");

		Cam.GetComponent<Camera>().enabled = false;
		
		Playerspawn.SendMessage("EnableControl");
		
		Playerspawn.SendMessage("BossLock", false);
	}

	public void Main()
	{
	}
}
