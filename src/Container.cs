/*
 * Opens an object once and remembers it. Start reads a PlayerPrefs flag keyed by ItemName to
 * restore the opened look. Open plays the animation and shows Text with Mugshot through
 * Playerspawn and TextManager. Unless ItemName is "Empty", Open also saves the flag and grants the
 * item.
 */
using UnityEngine;

[System.Serializable]
public class Container : MonoBehaviour {
	public string[] Text;
	public string ItemName;
	public Texture Mugshot;
	private GameObject Playerspawn;
	private GameObject Textmanager;
	private Animator Anim;
	public void Start () {
		Anim = GetComponent<Animator>();
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
		// PlayerPrefs.GetInt returns 0 for a missing key, so a container never opened stays
		// closed. Turning the collider off keeps a restored container from being opened again.
		if (PlayerPrefs.GetInt(ItemName) == 1) {
			Anim.SetBool("Opened", true);
			GetComponent<Collider2D>().enabled = false;
		}
	}
	public void Open () {
		// "Empty" containers save no flag, so they appear closed again on the next load.
		if (ItemName != "Empty") {
			PlayerPrefs.SetInt(ItemName, 1);
		}
		Anim.SetBool("Opened", true);
		GetComponent<Collider2D>().enabled = false;
		Playerspawn.SendMessage("NewText", Text);
		Textmanager.SendMessage("SetMugshot", Mugshot);
		// NewItem, the sound and AutoSave are sent only for real items, after the text, so the
		// save already holds the flag set above.
		if (ItemName != "Empty") {
			Playerspawn.SendMessage("NewItem");
			Playerspawn.SendMessage("NewItemSound");
			Playerspawn.SendMessage("AutoSave");
		}
	} 
	public void Update () {
		
	}
}
