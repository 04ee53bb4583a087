using UnityEngine;
using System.Collections;

/// <summary>
/// Trigger area of one cutscene scene (the Scene1..Scene3 objects): when a Player-tagged collider
/// enters it, Message is sent to the cutscene object once, a frame later, and the trigger goes.
/// </summary>
public class CutsceneTrigger : MonoBehaviour
{
	public GameObject Cutscene;
	public string Message = "Cutscene";
	bool used;
	
	public IEnumerator OnTriggerEnter2D(Collider2D other)
	{
		if (!used && other.tag == "Player")
		{
			used = true;
			// A frame later, so a trigger its cutscene's Start removes on load (Destroy lands at the frame's end) never sends.
			yield return null;
			Cutscene.SendMessage(Message);
			Destroy(gameObject);
		}
	}
}
