using UnityEngine;
using System.Collections;

/// <summary>
/// Trigger area of one cutscene scene (the Scene1..Scene3 objects): when a Player-tagged collider
/// enters it, Message is sent to the cutscene object once and the trigger goes.
/// </summary>
public class CutsceneTrigger : MonoBehaviour
{
	public GameObject Cutscene;
	public string Message = "Cutscene";
	bool used;
	
	public void OnTriggerEnter2D(Collider2D other)
	{
		if (!used && other.tag == "Player")
		{
			used = true;
			Cutscene.SendMessage(Message);
			Destroy(gameObject);
		}
	}
}
