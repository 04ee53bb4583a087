/*
 * Runs a one-time scene in the Cutscene coroutine: dialogue, a fight with Yohn, then dialogue with
 * Xander. The coroutine waits on TextManager.TextNum thresholds to change Yohn's animator flags,
 * gun objects, facing and the mugshot. It sets Fight, which Update and OnGUI read to fire shots
 * from Guns[0] and draw Yohn's health bar. When Yohn's Health reaches 0, Xander walks in and the
 * closing lines play. Camp is then set to 1, so Start removes this object on later loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CutsceneCamp1 : MonoBehaviour {
	public Transform Cam;
	private GameObject Playerspawn;
	private GameObject Textmanager;
	public Texture[] Mugshots;
	public string[] Text;
	public string[] Text2;
	public string[] Text3;
	public string[] Text4;
	public Transform Yohn;
	/// <summary>
	/// Index 0 to 3 are switched on and off by the scene. Guns[0] is also where each Shot spawns.
	/// </summary>
	public Transform[] Guns;
	public GameObject Shot;
	/// <summary>
	/// Seconds until the next Shot. It starts at 0, so the first shot fires on the first Fight
	/// frame.
	/// </summary>
	private float cooldown;
	private Animator YohnAnim;
	private bool Fight;
	public AudioClip Music;
	public Texture[] GUITextures;
	/// <summary>
	/// Fill width as a fraction of screen width, from 0 at no health to 1/2.7 (about 0.37) at full
	/// health. This nearly matches the 0.372 frame width drawn in OnGUI.
	/// </summary>
	private float HealthBarLeft;
	public Transform Xander;
	private Animator XanderAnim;
	private int MoveXander;
	public GUISkin Skin;
	public void Start () {
		if (PlayerPrefs.GetInt("Camp") >= 1) {
			Destroy(gameObject);
			}
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
		YohnAnim = Yohn.GetComponent<Animator>();
		// Yohn is set angry before the scene starts.
		YohnAnim.SetBool("Angry", true);
		XanderAnim = Xander.GetComponent<Animator>();
	}
	public IEnumerator Cutscene () {
		Cam.GetComponent<Camera>().enabled = true;
		Playerspawn.SendMessage("DisableControl");
		// HideP2 true here is undone with false at the end of the coroutine.
		Playerspawn.SendMessage("HideP2", true);
		Playerspawn.SendMessage("NewText", Text);
		Playerspawn.SendMessage("StopMusic", Music);
		Textmanager.SendMessage("TextManagerDontEnableControl2");
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		// Text's thresholds: Yohn draws Guns[0] at 4, puts it away at 10, draws Guns[1] at 13, the
		// music starts at 17 and the fight at 18.
		while (Textmanager.GetComponent<TextManager>().TextNum < 4) {
			yield return null;
			}
		YohnAnim.SetBool("Angry", false);
		YohnAnim.SetBool("Weapon", true);
		Guns[0].gameObject.active = true;
		while (Textmanager.GetComponent<TextManager>().TextNum < 10) {
			yield return null;
			}
		YohnAnim.SetBool("Angry", true);
		YohnAnim.SetBool("Weapon", false);
		Guns[0].gameObject.active = false;
		while (Textmanager.GetComponent<TextManager>().TextNum < 13) {
			yield return null;
			}
		YohnAnim.SetBool("Angry", false);
		YohnAnim.SetBool("Weapon", true);
		Guns[1].gameObject.active = true;
		while (Textmanager.GetComponent<TextManager>().TextNum < 17) {
			yield return null;
			}
		Playerspawn.SendMessage("ChangeMusic", Music);
		while (Textmanager.GetComponent<TextManager>().TextNum < 18) {
			yield return null;
			}
		// For the fight, control returns and the scene camera is turned off. Yohn's collider is
		// enabled only until the fight ends.
		Playerspawn.SendMessage("EnableControl");	
		Fight = true;
		Yohn.GetComponent<Collider2D>().enabled = true;
		Guns[2].gameObject.active = true;
		Cam.GetComponent<Camera>().enabled = false;
		// Checked each frame; the fight ends once Yohn's Enemy Health is 0 or below.
		while (Fight && Yohn.GetComponent<Enemy>().Health > 0) {
			yield return null;
			}
		Cam.GetComponent<Camera>().enabled = true;
		Fight = false;
		Playerspawn.SendMessage("ResetMusic");
		Yohn.GetComponent<Collider2D>().enabled = false;
		Guns[1].gameObject.active = false;
		Guns[2].gameObject.active = false;
		Guns[3].gameObject.active = false;
		YohnAnim.SetBool("Hurt", true);
		YohnAnim.SetBool("Weapon", false);
		Playerspawn.SendMessage("DisableControl");
		Playerspawn.SendMessage("FaceLeft");
		Playerspawn.SendMessage("NewText", Text2);
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 2) {
			yield return null;
			}
		YohnAnim.SetBool("Hurt", false);
		YohnAnim.SetBool("Defeated", true);
		while (Textmanager.GetComponent<TextManager>().TextNum < 5) {
			yield return null;
			}
		XanderAnim.SetBool("Walk", true);
		// Xander walks right at 3 units per second for 2.2 seconds, about 6.6 units. The velocity
		// is set again every frame of the wait.
		float wait = 2.2f;
		while (wait > 0) {
			wait = wait-1*Time.deltaTime;
			Xander.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
			yield return null;
			}
		XanderAnim.SetBool("Walk", false);
		Xander.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		Playerspawn.SendMessage("NewText", Text3);
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 1) {
			yield return null;
			}
		// Negating localScale.x mirrors Yohn to face the other way. The flip after Text3 turns him
		// back.
		Vector3 scale = Yohn.transform.localScale;
		scale.x = -scale.x;
		Yohn.transform.localScale = scale;
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 2) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 3) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 4) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 5) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 6) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		
		while (Textmanager.GetComponent<TextManager>().TextNum < 8) {
			yield return null;
			}
		XanderAnim.SetBool("Walk", true);
		wait = 1.5f;
		while (wait > 0) {
			wait = wait-1*Time.deltaTime;
			Xander.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
			yield return null;
			}
		XanderAnim.SetBool("Walk", false);
		Xander.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		scale = Yohn.transform.localScale;
		scale.x = -scale.x;
		Yohn.transform.localScale = scale;
		Playerspawn.SendMessage("NewText", Text4);
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 2) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 3) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 6) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 7) {
			yield return null;
			}
		scale = Xander.transform.localScale;
		scale.x = -scale.x;
		Xander.transform.localScale = scale;
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 9) {
			yield return null;
			}
		scale = Xander.transform.localScale;
		scale.x = -scale.x;
		Xander.transform.localScale = scale;
		
		while (Textmanager.GetComponent<TextManager>().TextNum < 10) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[2]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 11) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 12) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[0]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 13) {
			yield return null;
			}
		Textmanager.SendMessage("SetMugshot", Mugshots[1]);
		while (Textmanager.GetComponent<TextManager>().TextNum < 22) {
			yield return null;
			}
		Cam.GetComponent<Camera>().enabled = false;
		// This turns off the TextManagerDontEnableControl2 sent with the first text, so it spans
		// the whole scene.
		Textmanager.SendMessage("TextManagerDontEnableControl2Off");
		Playerspawn.SendMessage("EnableControl");
		Playerspawn.SendMessage("HideP2", false);
		
		// Camp is set last, so if the scene stops before this line it plays again on the next
		// load.
		PlayerPrefs.SetInt("Camp", 1);
		}
		public void Update () {
			if (Fight) {
				float NewHealth = Yohn.GetComponent<Enemy>().Health;
				float MaxHealth = Yohn.GetComponent<Enemy>().MaxHealth;
				// Example: Health 50 of MaxHealth 100 gives 0.5, and 0.5/2.7 is about 0.185 of
				// screen width, half the frame.
				HealthBarLeft = NewHealth/MaxHealth;
				HealthBarLeft = HealthBarLeft/2.7f;
				// One Shot is fired at Guns[0] every 0.3 seconds; between shots cooldown counts
				// down by frame time.
				if (cooldown <= 0) {
				// Passing a Vector2 places the shot at z 0 whatever the gun's depth.
				Instantiate(Shot, new Vector2(Guns[0].transform.position.x,Guns[0].transform.position.y), Quaternion.identity);
				cooldown = 0.3f;
				}else {
					cooldown = cooldown-1*Time.deltaTime;
					}
				}
			}
		public void OnGUI() {
			if (Fight) {
				GUI.skin = Skin;
				GUIStyle normalStyle = new GUIStyle("label");
     // Font size follows screen width; for example 1920 pixels gives 24.
     normalStyle.fontSize = (int)(Screen.width * 0.013f);
					// The bar is layered as frame background, then fill scaled by HealthBarLeft,
					// then frame overlay, then an icon to the left. The negative y pushes it
					// partly above the top edge.
					GUI.DrawTexture (new Rect (Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * 0.372f, Screen.width * 0.124f), GUITextures[0]);
					GUI.DrawTexture (new Rect (Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * HealthBarLeft, Screen.width * 0.124f), GUITextures[1], ScaleMode.StretchToFill, true, 0);
					GUI.DrawTexture (new Rect (Screen.width * 0.314f, -Screen.height * 0.06f, Screen.width * 0.372f, Screen.width * 0.124f), GUITextures[2]);
					GUI.DrawTexture (new Rect (Screen.width * 0.260f, -Screen.height * 0.008f, Screen.width * 0.062f, Screen.width * 0.062f), GUITextures[3]);
					GUI.Label (new Rect (Screen.width * 0.35f, Screen.height * 0.034f, Screen.width*1, Screen.height*1), "Yohn", normalStyle);
				}
				}
}
