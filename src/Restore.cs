/*
 * Offers a Yes/No prompt through the object named TextManager. On Yes, it asks the object named
 * Playerspawn to save, heal and/or refill ammo, depending on the flags.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Restore : MonoBehaviour
{
	private GameObject Playerspawn;

	private GameObject Textmanager;

	public Texture Mugshot;

	public string Text;

	public bool Save;

	public bool Health;

	public bool Ammo;

	public Restore()
	{
		Save = true;
	}

	public virtual void Start()
	{
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
	}

	public virtual IEnumerator Use()
	{
		Textmanager.SendMessage("SetMugshot", Mugshot);
		Textmanager.SendMessage("NewQuestion", Text);
		Textmanager.SendMessage("SetAnswerA", "Yes");
		Textmanager.SendMessage("SetAnswerB", "No");
		// Polls once per frame until the answer leaves 0, and any value other than 1 does nothing.
		// Use must run after Start has found both objects.
		while (Textmanager.GetComponent<TextManager>().Answer == 0)
		{
			yield return null;
		}
		if (Textmanager.GetComponent<TextManager>().Answer == 1)
		{
			if (Save)
			{
				Playerspawn.SendMessage("Save");
			}
			if (Health)
			{
				Playerspawn.SendMessage("Heal");
			}
			if (Ammo)
			{
				Playerspawn.SendMessage("RefillAmmo");
			}
		}
	}
}
