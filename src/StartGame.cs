/*
 * Plays the opening splash: a full-screen Fade cover drawn over a logo. Start steps alphanum
 * through 0, 1 and 2 on timers. The cover fades out, the logo shows with a sound, then the cover
 * fades back in and the Menu scene loads. Update eases both alphas toward those steps, and OnGUI
 * draws with them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartGame : MonoBehaviour {
	public Texture Fade;
	private float alphafade = 1;
	private int alphanum;
	public Texture CaltaNiaLogo;
	public AudioClip CaltaNiaSound;
	private float alpha;
	public IEnumerator Start () {
		yield return new WaitForSeconds (2);
		alphanum++;
		GetComponent<AudioSource>().PlayOneShot (CaltaNiaSound);
		yield return new WaitForSeconds(3);
			alphanum++;
		yield return new WaitForSeconds(2);
		Application.LoadLevel("Menu");

	}
	public void Update () {
		// alpha rises 0.7 per second while alphanum is 1, reaching 1 in about 1.4 seconds, and
		// falls at the same rate otherwise.
		if (alphanum == 1) {
			if (alpha < 1) {
				alpha = alpha + 0.7f * Time.deltaTime;
			}
		} else {
			if (alpha > 0) {
				alpha = alpha - 0.7f* Time.deltaTime;
			}
		}
		// alphafade falls 0.5 per second at step 0, clearing the cover in about 2 seconds. At step
		// 2 it rises back over the 2 seconds before the load.
		if (alphanum == 0) {
						if (alphafade > 0) {
								alphafade = alphafade - 0.5f * Time.deltaTime;
						}
				} else if (alphanum == 2) {
			if (alphafade < 1) {
								alphafade = alphafade + 0.5f * Time.deltaTime;
						}
		}
	}
	public void OnGUI () {
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;
		GUI.DrawTexture (new Rect (Screen.width * 0.3f, Screen.height * 0.1f, Screen.width * 0.4f, Screen.width * 0.4f), CaltaNiaLogo);
		// The cover is drawn after the logo, so it sits on top of it.
		color = GUI.color;
		color.a = alphafade;
		GUI.color = color;
		GUI.DrawTexture (new Rect (0, 0, Screen.width*1, Screen.height*1), Fade);
	}
	
}
