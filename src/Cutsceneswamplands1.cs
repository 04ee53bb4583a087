/*
 * Plays the Swamplands cutscenes in order and records the player's progress under the PlayerPrefs
 * key "Swamplands". An instance with num 0 runs Cutscene, Cutscene2 and Cutscene3, which store 1,
 * 2 and 3 when they end. Any other num runs Cutscene4 and Cutscene5, which store 4 and 5. Start
 * reads the stored value and destroys the Scene objects, or this whole object, for cutscenes
 * already played. Each cutscene coroutine takes control from the player through the Playerspawn
 * object and feeds text arrays to the text manager. It polls TextManager.TextNum every frame to
 * time mugshots and movement, then hands control back and saves.
 */
using System.Collections;

[System.Serializable]
public class Cutsceneswamplands1 : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
		// The num 0 instance covers steps 1 to 3. For example, a stored value of 2 destroys Scene1
		// and Scene2 but keeps this object, so Cutscene3 can still play.
		if (num == 0)
		{
			if (UnityEngine.PlayerPrefs.GetInt("Swamplands") >= 3)
			{
				// At 3 or more the first three cutscenes are done, so Scene3 and this object are
				// destroyed. Scene1 and Scene2 are not touched in this branch.
				UnityEngine.Object.Destroy(Scene3.gameObject);
				// Unity destroys the object at the end of the frame, so the lookups below still
				// run in this frame.
				UnityEngine.Object.Destroy(this.gameObject);
			}
			else
			{
				if (UnityEngine.PlayerPrefs.GetInt("Swamplands") >= 1)
				{
					UnityEngine.Object.Destroy(Scene1.gameObject);
				}
				if (UnityEngine.PlayerPrefs.GetInt("Swamplands") >= 2)
				{
					UnityEngine.Object.Destroy(Scene2.gameObject);
				}
			}
		}
		else
		{
			// Other instances count from 4. At 5 both of their cutscenes are done and the object
			// goes; at 4 only Scene1 is removed.
			if (UnityEngine.PlayerPrefs.GetInt("Swamplands") >= 5)
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
			else
			{
				if (UnityEngine.PlayerPrefs.GetInt("Swamplands") >= 4)
				{
					UnityEngine.Object.Destroy(Scene1.gameObject);
				}
			}
		}
		// Both objects are found by name on every Start. If the scene has no object with one of
		// these names, Find returns null and the cutscenes throw at their first SendMessage to it.
		Playerspawn = UnityEngine.GameObject.Find("Playerspawn");
		Textmanager = UnityEngine.GameObject.Find("TextManager");
		// Only the first three cutscenes move Yohn, Pi and Pauline, so their Animators are fetched
		// only when num is 0. With any other num these fields stay null.
		if (num == 0)
		{
			YohnAnim = Yohn.GetComponent<UnityEngine.Animator>();
			PiAnim = Pi.GetComponent<UnityEngine.Animator>();
			PaulineAnim = Pauline.GetComponent<UnityEngine.Animator>();
		}
	}
	/// <summary>
	/// Step 1, run as a coroutine that yields once per frame while waiting. Yohn walks in, three
	/// text exchanges play, Yohn walks off and the value 1 is stored.
	/// </summary>
	public virtual IEnumerator Cutscene()
	{
		// Each cutscene switches on its own camera while it runs and switches it off again at the
		// end.
		Cam.GetComponent<UnityEngine.Camera>().enabled = true;
		Playerspawn.SendMessage("DisableControl");
		Playerspawn.SendMessage("HideP2", true);
		Playerspawn.SendMessage("FaceLeft");
		Yohn.gameObject.active = true;
		YohnAnim.SetBool("Walk", true);
		// The countdown subtracts deltaTime each frame, so 2.6 is about 2.6 seconds. At a speed of
		// 4, Yohn covers roughly 10.4 units to the left.
		var wait = 2.6f;
		while (wait > 0)
		{
			wait -= 1 * UnityEngine.Time.deltaTime;
			// Velocity is set again every frame rather than once, so it holds at -4 for the whole
			// walk.
			Yohn.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(-4, 0);
			yield return null;
		}
		YohnAnim.SetBool("Walk", false);
		Yohn.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(0, 0);
		Playerspawn.SendMessage("FaceRight");
		Playerspawn.SendMessage("NewText", Text);
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		// TextNum is read from the TextManager component each frame, and the loop ends once it
		// reaches 1.
		while (Textmanager.GetComponent<TextManager>().TextNum < 1)
		{
			yield return null;
		}
		// One extra frame passes before the next text is sent, so the new text does not start in
		// the same frame the previous count was reached.
		yield return null;
		Textmanager.SendMessage("NewText", Text3);
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		Playerspawn.SendMessage("NewItemSound");
		while (Textmanager.GetComponent<TextManager>().TextNum < 1)
		{
			yield return null;
		}
		yield return null;
		Playerspawn.SendMessage("NewText", Text2);
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		// Yohn only turns and leaves once TextNum reaches 6.
		while (Textmanager.GetComponent<TextManager>().TextNum < 6)
		{
			yield return null;
		}
		YohnAnim.SetBool("Walk", true);
		var scale = Yohn.transform.localScale;
		// Negating x mirrors the sprite from whatever facing it has, so Yohn turns round before
		// walking right at 3.5.
		scale.x = -scale.x;
		Yohn.transform.localScale = scale;
		wait = 2.6f;
		while (wait > 0)
		{
			wait -= 1 * UnityEngine.Time.deltaTime;
			Yohn.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(3.5f, 0);
			yield return null;
		}
		// Yohn is deactivated rather than destroyed. The camera, text-manager flag and player
		// control are then restored, matching what was taken at the start.
		Yohn.gameObject.active = false;
		Cam.GetComponent<UnityEngine.Camera>().enabled = false;
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Playerspawn.SendMessage("EnableControl");
		Playerspawn.SendMessage("HideP2", false);
		Playerspawn.SendMessage("AutoSave");
		// Storing 1 is what makes Start destroy Scene1 on later loads.
		UnityEngine.PlayerPrefs.SetInt("Swamplands", 1);
		Playerspawn.SendMessage("NewItem");
	}
	public virtual IEnumerator Cutscene2()
	{
		Cam2.GetComponent<UnityEngine.Camera>().enabled = true;
		Playerspawn.SendMessage("DisableControl");
		Playerspawn.SendMessage("HideP2", true);
		Playerspawn.SendMessage("FaceLeft");
		var wait = 1f;
		while (wait > 0)
		{
			wait -= 1 * UnityEngine.Time.deltaTime;
			yield return null;
		}
		// Pi's facing is set to an absolute x of 1 here, unlike the flip used for Yohn.
		var scale = Pi.transform.localScale;
		scale.x = 1;
		Pi.transform.localScale = scale;
		Playerspawn.SendMessage("NewText", Text4);
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		Textmanager.SendMessage("SetMugshot", Mugshots[2]);
		// Mugshots switch by TextNum range: Mugshots[2] until it reaches 3, Mugshots[3] while it
		// is 3, and Mugshots[2] again until it reaches 10.
		while (Textmanager.GetComponent<TextManager>().TextNum < 3)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[3]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 4)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[2]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 10)
		{
			yield return null;
		}
		PiAnim.SetBool("Moving", true);
		// At 4 units per second for 2.9 seconds, Pi moves roughly 11.6 units right before being
		// deactivated.
		wait = 2.9f;
		while (wait > 0)
		{
			wait -= 1 * UnityEngine.Time.deltaTime;
			Pi.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(4, 0);
			yield return null;
		}
		Pi.gameObject.active = false;
		Cam2.GetComponent<UnityEngine.Camera>().enabled = false;
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Playerspawn.SendMessage("EnableControl");
		Playerspawn.SendMessage("HideP2", false);
		Playerspawn.SendMessage("AutoSave");
		// Storing 2 makes Start also destroy Scene2.
		UnityEngine.PlayerPrefs.SetInt("Swamplands", 2);
		Playerspawn.SendMessage("NewItem");
	}
	public virtual IEnumerator Cutscene3()
	{
		Cam3.GetComponent<UnityEngine.Camera>().enabled = true;
		Playerspawn.SendMessage("DisableControl");
		Playerspawn.SendMessage("HideP2", true);
		Playerspawn.SendMessage("FaceLeft");
		Playerspawn.SendMessage("NewText", Text5);
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		// Each wait below changes the mugshot when TextNum reaches the next threshold. For
		// example, 0 shows Mugshots[6], 1 shows [4], 2 shows [7], 3 and 4 show [5], and 5 to 7
		// show [8].
		Textmanager.SendMessage("SetMugshot", Mugshots[6]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 1)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[4]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 2)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[7]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 3)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[5]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 5)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[8]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 8)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[5]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 9)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[3]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 10)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[5]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 12)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[3]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 13)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[6]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 14)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[7]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 15)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[4]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 16)
		{
			yield return null;
		}
		Textmanager.SendMessage("SetMugshot", Mugshots[5]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 17)
		{
			yield return null;
		}
		// Pauline is set to face x = -1, then walks left at 3 for about 2 seconds.
		var scale = Pauline.transform.localScale;
		scale.x = -1;
		Pauline.transform.localScale = scale;
		PaulineAnim.SetBool("Moving", true);
		var wait = 2f;
		while (wait > 0)
		{
			wait -= 1 * UnityEngine.Time.deltaTime;
			Pauline.GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector2(-3, 0);
			yield return null;
		}
		Pauline.gameObject.active = false;
		Cam3.GetComponent<UnityEngine.Camera>().enabled = false;
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Playerspawn.SendMessage("EnableControl");
		Playerspawn.SendMessage("HideP2", false);
		Playerspawn.SendMessage("AutoSave");
		// At 3, Start destroys Scene3 and this whole object, so none of the first three cutscenes
		// can replay.
		UnityEngine.PlayerPrefs.SetInt("Swamplands", 3);
		Playerspawn.SendMessage("NewItem");
	}
	/// <summary>
	/// Step 4 has no camera switch or walking character. It sends Call to Playerspawn and waits
	/// about 2.5 seconds before the text starts.
	/// </summary>
	public virtual IEnumerator Cutscene4()
	{
		Playerspawn.SendMessage("DisableControl");
		var wait = 2.5f;
		Playerspawn.SendMessage("Call");
		while (wait > 0)
		{
			wait -= 1 * UnityEngine.Time.deltaTime;
			yield return null;
		}
		Playerspawn.SendMessage("NewText", Text);
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 6)
		{
			yield return null;
		}
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Playerspawn.SendMessage("EnableControl");
		Playerspawn.SendMessage("HideP2", false);
		Playerspawn.SendMessage("AutoSave");
		// Storing 4 makes Start remove Scene1 on an instance whose num is not 0.
		UnityEngine.PlayerPrefs.SetInt("Swamplands", 4);
		Playerspawn.SendMessage("NewItem");
	}
	public virtual IEnumerator Cutscene5()
	{
		Playerspawn.SendMessage("DisableControl");
		var wait = 2.5f;
		Playerspawn.SendMessage("Call");
		while (wait > 0)
		{
			wait -= 1 * UnityEngine.Time.deltaTime;
			yield return null;
		}
		Playerspawn.SendMessage("NewText", Text2);
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 12)
		{
			yield return null;
		}
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Playerspawn.SendMessage("EnableControl");
		Playerspawn.SendMessage("HideP2", false);
		Playerspawn.SendMessage("AutoSave");
		// At 5, Start destroys the whole object of an instance whose num is not 0.
		UnityEngine.PlayerPrefs.SetInt("Swamplands", 5);
		Playerspawn.SendMessage("NewItem");
	}
	/// <summary>
	/// Selects which steps this instance handles: 0 for steps 1 to 3, any other value for steps 4
	/// and 5.
	/// </summary>
	public int num;
	public UnityEngine.Transform Cam;
	public UnityEngine.Transform Cam2;
	public UnityEngine.Transform Cam3;
	UnityEngine.GameObject Playerspawn;
	UnityEngine.GameObject Textmanager;
	/// <summary>
	/// Indexed directly by the cutscenes, up to index 8 in Cutscene3. It needs at least nine
	/// entries when num is 0 and two otherwise.
	/// </summary>
	public UnityEngine.Texture[] Mugshots;
	public string[] Text;
	public string[] Text2;
	public string[] Text3;
	public string[] Text4;
	public string[] Text5;
	public UnityEngine.Transform Yohn;
	UnityEngine.Animator YohnAnim;
	int Move;
	public UnityEngine.Transform Pi;
	UnityEngine.Animator PiAnim;
	int Move2;
	public UnityEngine.Transform Pauline;
	UnityEngine.Animator PaulineAnim;
	/// <summary>
	/// Each Scene object is destroyed by Start once the matching stored progress is reached.
	/// </summary>
	public UnityEngine.Transform Scene1;
	public UnityEngine.Transform Scene2;
	public UnityEngine.Transform Scene3;
	public virtual void Main()
	{
	}
}
