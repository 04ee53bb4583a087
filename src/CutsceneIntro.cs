/*
 * Plays an opening sequence as a Start coroutine, only while "Progress" is below 1. Transforms are
 * used by index: [1] receives the control and music messages, [2] holds the TextManager that shows
 * each text array, and [3] is shown early and later swapped for [0]. Each text array is started,
 * then TextNum is polled until it reaches a set count, with timed pauses between. The sequence
 * ends by restoring music and control and writing Progress 1, so later loads destroy the object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CutsceneIntro : MonoBehaviour
{
	public Texture Mugshot;

	public Transform[] Transforms;

	public string[] Text;

	public string[] Text2;

	public string[] Text3;

	public string[] Text4;

	public string[] Text5;

	private int TextNum()
	{
		return Transforms[2].GetComponent<TextManager>().TextNum;
	}

	public virtual IEnumerator Start()
	{
		if (PlayerPrefs.GetInt("Progress") >= 1)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			Transforms[3].gameObject.SetActive(true);
			// Waits one frame after activating Transforms[3] before any message is sent.
			yield return null;
			Transforms[1].SendMessage("DisableControl");
			// Set here and cleared at the end of the sequence, so the two calls bracket every text
			// below.
			Transforms[2].SendMessage("TextManagerDontEnableControl2");
			Transforms[1].SendMessage("StopMusic");
			yield return new WaitForSeconds(2f);
			Transforms[2].SendMessage("NewText", Text);
			while (TextNum() < 1)
			{
				yield return null;
			}
			yield return new WaitForSeconds(1f);
			Transforms[2].SendMessage("NewText", Text2);
			while (TextNum() < 1)
			{
				yield return null;
			}
			yield return new WaitForSeconds(1f);
			Transforms[2].SendMessage("NewText", Text3);
			// Text3 runs until TextNum reaches 7.
			while (TextNum() < 7)
			{
				yield return null;
			}
			yield return new WaitForSeconds(2f);
			Transforms[2].SendMessage("NewText", Text4);
			while (TextNum() < 5)
			{
				yield return null;
			}
			yield return new WaitForSeconds(1f);
			Transforms[0].gameObject.SetActive(true);
			Transforms[3].gameObject.SetActive(false);
			yield return new WaitForSeconds(10f);
			Transforms[2].SendMessage("NewText", Text5);
			Transforms[2].SendMessage("SetMugshot", Mugshot);
			while (TextNum() < 4)
			{
				yield return null;
			}
			Transforms[2].SendMessage("TextManagerDontEnableControl2Off");
			Transforms[1].SendMessage("ResetMusic");
			Transforms[1].SendMessage("EnableControl");
			// Progress is written before AutoSave is sent.
			PlayerPrefs.SetInt("Progress", 1);
			Transforms[1].SendMessage("AutoSave");
		}
	}

	public virtual void Main()
	{
	}
}
