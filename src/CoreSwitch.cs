/*
 * Runs a two-state switch whose look comes from the pair in Switches: index 0 shown when off,
 * index 1 when on. Interact stores PrefNum under ThePref, sends Message to MessageObj, plays SFX,
 * then flips the state unless AlwaysPressable is set. Start restores the on state when the saved
 * value has reached PrefNum.
 */
using UnityEngine;

[System.Serializable]
public class CoreSwitch : MonoBehaviour {
	public bool On;
	public bool AlwaysPressable = false;
	public string ThePref;
	public int PrefNum = 1;
	public string Message;
	public Transform MessageObj;
	public void Start () {
		// Length > 1 treats an empty or one-letter name as no pref. The >= lets a higher saved
		// stage still count as reached.
		if (ThePref.Length > 1 && PlayerPrefs.GetInt(ThePref) >= PrefNum) {
			On = true;
			Switches[0].gameObject.active = false;
			Switches[1].gameObject.active=true;
			gameObject.GetComponent<Collider2D>().enabled = false;
		}
		// Resends Message on load so MessageObj matches a switch restored as on.
		if (On && Message.Length > 1) {
		MessageObj.SendMessage(Message);
		}
	}
	[HideInInspector]
	public Transform[] Switches;
	public Transform[] OtherSwitches;
	public AudioClip SFX;
	public void Interact(){
		if (ThePref.Length > 1) {
			PlayerPrefs.SetInt(ThePref, PrefNum);
		}
		if (Message.Length > 1) {
		MessageObj.SendMessage(Message);
		}
		GetComponent<AudioSource>().PlayOneShot(SFX);
		// With AlwaysPressable the collider stays on and the look never changes, so the switch can
		// be used again and again.
		if (!AlwaysPressable) {
					Switch ();
				}
	}
	/// <summary>
	/// Turning on also disables the collider, so an on switch takes no interaction until Switch
	/// runs again.
	/// </summary>
	public void Switch () {
		if (!On) {
			On = true;
			Switches[0].gameObject.active = false;
			Switches[1].gameObject.active=true;
			gameObject.GetComponent<Collider2D>().enabled = false;
		}else{
			On = false;
			Switches[1].gameObject.active = false;
			Switches[0].gameObject.active=true;
			gameObject.GetComponent<Collider2D>().enabled = true;
		}
	}
}
