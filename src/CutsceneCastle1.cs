/*
 * Plays a chain of scripted scenes in which the Butler walks right to waypoints while dialogue
 * runs, by sending messages to the Playerspawn and TextManager objects. Each dialogue coroutine
 * turns on the Cam camera, disables control, starts a text array and polls TextNum until it
 * reaches a set count. The coroutines only set the Move and Move2 flags, and FixedUpdate turns
 * those flags into Rigidbody2D velocities every physics step. Start must run before any scene
 * method, because it caches the found objects and the Butler's Animator. Cutscene6 sets "Castle1",
 * and on later loads Start then removes the component.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CutsceneCastle1 : MonoBehaviour
{
	public Transform Cam;

	private GameObject Playerspawn;

	private GameObject Textmanager;

	public Texture Mugshot;

	public string[] Text;

	public string[] Text2;

	public string[] Text3;

	public Transform Butler;

	private Animator ButlerAnim;

	/// <summary>
	/// Read by FixedUpdate: while true the Butler moves right at 3 units/s, and otherwise its
	/// velocity is set to zero on every step.
	/// </summary>
	private bool Move;

	/// <summary>
	/// Does the same for Poses[2], moving it down at 0.075 units/s.
	/// </summary>
	private bool Move2;

	/// <summary>
	/// Set only by Cutscene5, and read by Cutscene4 both when deciding to start the descent and in
	/// its loop condition.
	/// </summary>
	private bool Escaped;

	public Transform[] Poses;

	public virtual void Start()
	{
		if (PlayerPrefs.GetInt("Castle1") == 1)
		{
			// Detaches Poses[2] so it isn't destroyed with this object's hierarchy.
			Poses[2].parent = null;
			// Destroy takes effect at the end of the frame, so the lookups below still run.
			UnityEngine.Object.Destroy(gameObject);
		}
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
		ButlerAnim = Butler.GetComponent<Animator>();
	}

	private int TextNum()
	{
		return Textmanager.GetComponent<TextManager>().TextNum;
	}

	private void FlipButler()
	{
		// Negates the x scale to mirror the sprite, so a second call restores the original facing.
		Vector3 scale = Butler.localScale;
		scale.x = -scale.x;
		Butler.localScale = scale;
	}

	public virtual IEnumerator Cutscene()
	{
		Cam.GetComponent<Camera>().enabled = true;
		Playerspawn.SendMessage("DisableControl");
		Playerspawn.SendMessage("NewText", Text);
		Textmanager.SendMessage("SetMugshot", Mugshot);
		while (TextNum() < 4)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.0011f);
		Playerspawn.SendMessage("DisableControl");
		FlipButler();
		Move = true;
		ButlerAnim.SetBool("Walk", true);
		// Ends when the Butler passes Poses[0].x. Move drives it at 3 units/s, so a start at x=2
		// with Poses[0] at x=8 takes about 2 s.
		while (Butler.position.x < Poses[0].position.x)
		{
			yield return null;
		}
		Move = false;
		ButlerAnim.SetBool("Walk", false);
		Cam.GetComponent<Camera>().enabled = false;
		Cam.position = new Vector3(Poses[0].position.x, Poses[0].position.y, -10f);
		Playerspawn.SendMessage("EnableControl");
	}

	public virtual IEnumerator Cutscene2()
	{
		Cam.GetComponent<Camera>().enabled = true;
		Playerspawn.SendMessage("DisableControl");
		Playerspawn.SendMessage("NewText", Text2);
		Textmanager.SendMessage("SetMugshot", Mugshot);
		while (TextNum() < 3)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.0011f);
		Playerspawn.SendMessage("DisableControl");
		Move = true;
		ButlerAnim.SetBool("Walk", true);
		while (Butler.position.x < Poses[1].position.x)
		{
			yield return null;
		}
		Move = false;
		ButlerAnim.SetBool("Walk", false);
		// Second flip, so after Cutscene and Cutscene2 the Butler faces as it did at the start.
		FlipButler();
		Playerspawn.SendMessage("EnableControl");
		Cam.GetComponent<Camera>().enabled = false;
		Cam.position = new Vector3(Poses[1].position.x, Poses[1].position.y, -10f);
	}

	public virtual IEnumerator Cutscene3()
	{
		Cam.GetComponent<Camera>().enabled = true;
		Playerspawn.SendMessage("DisableControl");
		Playerspawn.SendMessage("NewText", Text3);
		Textmanager.SendMessage("SetMugshot", Mugshot);
		while (TextNum() < 3)
		{
			yield return null;
		}
		Playerspawn.SendMessage("EnableControl");
		Cam.GetComponent<Camera>().enabled = false;
	}

	public virtual IEnumerator Cutscene4()
	{
		// Hides the Butler, waits 10 s, then lowers Poses[2] until its y drops to Poses[3].y or
		// Escaped is set. Poses[6] is activated once Poses[2] is less than 1 unit above Poses[3].
		// At 0.075 units/s, covering that last unit takes about 13 s.
		Butler.gameObject.SetActive(false);
		yield return new WaitForSeconds(10f);
		if (!Escaped)
		{
			Move2 = true;
		}
		while (!Escaped && Poses[2].position.y > Poses[3].position.y)
		{
			if (!(Poses[2].position.y >= Poses[3].position.y + 1f))
			{
				Poses[6].gameObject.SetActive(true);
			}
			yield return null;
		}
		// Clearing Move2 lets FixedUpdate stop Poses[2].
		Move2 = false;
	}

	public virtual void Cutscene5()
	{
		Escaped = true;
	}

	public virtual void Cutscene6()
	{
		Playerspawn.SendMessage("AutoSave");
		PlayerPrefs.SetInt("Castle1", 1);
	}

	public virtual void FixedUpdate()
	{
		if (Move)
		{
			Butler.GetComponent<Rigidbody2D>().velocity = new Vector2(3f, 0f);
		}
		else
		{
			Butler.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
		}
		if (Move2)
		{
			Poses[2].GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -0.075f);
		}
		else
		{
			Poses[2].GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
		}
	}

	public virtual void Main()
	{
	}
}
