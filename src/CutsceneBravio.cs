/*
 * Plays a one-time scene on its own camera. It shows Text with an optional mugshot and music, then
 * after two lines drives Bravio right for three seconds and removes it. Finally it records
 * BravioCutscene1, so Start destroys this object on later loads. FixedUpdate does the moving,
 * reading the MoveBravio flag that the coroutine sets.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CutsceneBravio : MonoBehaviour {
	public Transform Cam;
	private GameObject Playerspawn;
	private GameObject Textmanager;
	public Texture Mugshot;
	public string[] Text;
	public Transform Bravio;
	public Animator BravioAnim;
	private bool MoveBravio;
	public AudioClip Music;
	public void Start () {
		if (PlayerPrefs.GetInt("BravioCutscene1") == 1) {
			Destroy(gameObject);
			}
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
		// BravioAnim is public, but it is overwritten here with Bravio's own Animator.
		BravioAnim = Bravio.GetComponent<Animator>();
	}
	public IEnumerator Cutscene () {
		Cam.GetComponent<Camera>().enabled = true;
		Playerspawn.SendMessage("DisableControl");
		Textmanager.SendMessage("NewText", Text);
		Playerspawn.SendMessage("ChangeMusic", Music);
		if (Mugshot != null) {
		Textmanager.SendMessage("SetMugshot", Mugshot);
		}
		while (Textmanager.GetComponent<TextManager>().TextNum < 2) {
			yield return null;
			}
			// WaitForSeconds waits at least one frame, so the second DisableControl goes out a
			// frame or more after TextNum reaches 2.
			yield return new WaitForSeconds (0.0011f);
		Playerspawn.SendMessage("DisableControl");
		MoveBravio = true;
		BravioAnim.SetBool("Moving", true);
		yield return new WaitForSeconds (3);
		
		Playerspawn.SendMessage("ResetMusic");
		Playerspawn.SendMessage("EnableControl");
		Cam.GetComponent<Camera>().enabled = false;
		// Once Bravio is destroyed, the null check in FixedUpdate stops the push.
		Destroy(Bravio.gameObject);
		PlayerPrefs.SetInt("BravioCutscene1", 1);
		Playerspawn.SendMessage("AutoSave");
	}
	public void FixedUpdate () {
		if (MoveBravio && Bravio != null) {
			// Only x is fixed, at 4 units per second; y keeps its current value so vertical motion
			// still acts.
			Bravio.GetComponent<Rigidbody2D>().velocity = new Vector2(4, Bravio.GetComponent<Rigidbody2D>().velocity.y);
		}
	}
}
