/*
 * Runs a series of scripted dialogue scenes. Each one locks control and shows a text block through
 * Playerspawn with a mugshot on TextManager. It then waits for TextManager.TextNum to reach a
 * count, restores control, autosaves, sends NewItem and advances the PitRainhalls stage. Cutscene
 * sets stage 1, Cutscene2 stage 2, Cutscene3 stage 3 and Cutscene4 stage 4. Start removes parts
 * already played based on that stage and num. The four methods are coroutines, so they must be
 * started with StartCoroutine after Start has found Playerspawn and TextManager.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CutsceneBottomlessPitRainhalls : MonoBehaviour {
	/// <summary>
	/// Selects which stages this instance reacts to in Start. Only 0 and 1 are checked.
	/// </summary>
	public int num;
	public Transform Cam;
	public Transform Cam2;
	private GameObject Playerspawn;
	private GameObject Textmanager;
	public Texture[] Mugshots;
	public string[] Text;
	public string[] Text2;
	public string[] Text3;
	public string[] Text4;
	public Transform Scene1;
	public Transform Scene2;
	public void Start () {
		// PitRainhalls moves through 1 to 5 as the scenes play, and played scenes are gone on load:
		// the object with num 0 handles 1 and goes from 2 on, the one with num 1 handles 3 to 5.
		if (PlayerPrefs.GetInt("PitRainhalls") >= 1 && num == 0) {
			if (PlayerPrefs.GetInt("PitRainhalls") == 1) {
				Destroy(Scene1.gameObject);
				}else if (PlayerPrefs.GetInt("PitRainhalls") >= 2) {
				Destroy(gameObject);
				}
			}else if (PlayerPrefs.GetInt("PitRainhalls") >= 3 && num == 1) {
				// Example: with the stage at 4, the num 1 object drops Scene1 and Scene2 but keeps
				// itself. At 5 the whole object goes.
				if (PlayerPrefs.GetInt("PitRainhalls") == 3) {
					Destroy(Scene1.gameObject);
					}else if (PlayerPrefs.GetInt("PitRainhalls") == 4) {
				Destroy(Scene1.gameObject);
				Destroy(Scene2.gameObject);
						}else if (PlayerPrefs.GetInt("PitRainhalls") == 5) {
				Destroy(gameObject);
						}
				}
		// These lookups still run after a Destroy above, because Unity destroys objects at the end
		// of the frame, not at once.
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
	}
	public IEnumerator Cutscene () {
		Playerspawn.SendMessage ("DisableControl");
		Playerspawn.SendMessage("NewText", Text);
		// TextManagerDontEnableControl2 is sent before the wait and turned off after it,
		// bracketing the dialogue in each scene.
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		Textmanager.SendMessage("SetMugshot", Mugshots[2]);
		// Polls once per frame; the scene goes on only once three lines of Text have been passed.
		while (Textmanager.GetComponent<TextManager>().TextNum < 3) {
			yield return null;
			}
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Playerspawn.SendMessage ("EnableControl");
		Playerspawn.SendMessage("HideP2", false);
		Playerspawn.SendMessage ("AutoSave");
		PlayerPrefs.SetInt("PitRainhalls", 1);
		Playerspawn.SendMessage ("NewItem");
		}
	public IEnumerator Cutscene2 () {
		Playerspawn.SendMessage ("DisableControl");
		// Counts 2.5 seconds down by frame time after Call. At 60 fps that is about 150 frames
		// before the text appears.
		float wait = 2.5f;
		Playerspawn.SendMessage ("Call");
		while (wait > 0) {
			wait = wait-1*Time.deltaTime;
			yield return null;
			}
		Playerspawn.SendMessage("NewText", Text2);
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		// Mugshots[1] shows for the first three lines of Text2, then Mugshots[0] until TextNum
		// reaches 4.
		while (Textmanager.GetComponent<TextManager>().TextNum < 3) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 4) {
			yield return null;
			}
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Playerspawn.SendMessage ("EnableControl");
		Playerspawn.SendMessage("HideP2", false);
		Playerspawn.SendMessage ("AutoSave");
		PlayerPrefs.SetInt("PitRainhalls", 2);
		Playerspawn.SendMessage ("NewItem");
	}
	public IEnumerator Cutscene3 () {
		Playerspawn.SendMessage ("DisableControl");
		float wait = 2.5f;
		Playerspawn.SendMessage ("Call");
		while (wait > 0) {
			wait = wait-1*Time.deltaTime;
			yield return null;
			}
		// Waits for nine lines of Text4 here.
		Playerspawn.SendMessage("NewText", Text4);
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 9) {
			yield return null;
			}
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Playerspawn.SendMessage ("EnableControl");
		Playerspawn.SendMessage("HideP2", false);
		Playerspawn.SendMessage ("AutoSave");
		// Stage 3 makes the num 1 object drop Scene1 on the next load.
		PlayerPrefs.SetInt("PitRainhalls", 3);
		Playerspawn.SendMessage ("NewItem");
	}
	public IEnumerator Cutscene4 () {
		Playerspawn.SendMessage ("DisableControl");
		float wait = 2.5f;
		Playerspawn.SendMessage ("Call");
		while (wait > 0) {
			wait = wait-1*Time.deltaTime;
			yield return null;
			}
		// Text3 shows here with Mugshots[1] and is read until TextNum reaches 8.
		Playerspawn.SendMessage("NewText", Text3);
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 8) {
			yield return null;
			}
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Playerspawn.SendMessage ("EnableControl");
		Playerspawn.SendMessage("HideP2", false);
		Playerspawn.SendMessage ("AutoSave");
		// Stage 4 makes the num 1 object drop both Scene1 and Scene2 on the next load.
		PlayerPrefs.SetInt("PitRainhalls", 4);
		Playerspawn.SendMessage ("NewItem");
	}
}
