/*
 * Shows an NPC's dialogue through the object named TextManager and, for item givers, hands out an
 * item once, remembered under the PlayerPrefs key in ItemVar.
 */
using UnityEngine;
using System.Collections;

public class NPC : MonoBehaviour
{
	
	GameObject Playerspawn;
	
	GameObject Textmanager;
	
	public Texture Mugshot;
	
	public string[] Text;
	
	public bool GiveItem;
	public bool HasItemSound;
	
	public string ItemVar;
	public string[] TextGiveItem;
	public string[] TextGivenItem;
	
	public void Start()
	{
		Playerspawn = GameObject.Find("Playerspawn");
		Textmanager = GameObject.Find("TextManager");
	}
	
	public IEnumerator Talk()
	{
		Textmanager.SendMessage("SetMugshot", Mugshot);
		// A missing key reads as 0, so an item giver first plays Text; a stored 1 shows
		// TextGivenItem, and any other value shows nothing.
		if (GiveItem == false || (GiveItem == true && PlayerPrefs.GetInt(ItemVar) == 0))
		{
			Textmanager.SendMessage("NewText", Text);
			if (GiveItem == true)
			{
				while (Textmanager.GetComponent<TextManager>().TextNum < Text.Length) yield return null;
				// Reached once TextNum reaches Text.Length; the flag is stored before the item,
				// sound and save messages go to Playerspawn.
				yield return new WaitForSeconds(0.001f);
				PlayerPrefs.SetInt(ItemVar, 1);
				Textmanager.SendMessage("NewText", TextGiveItem);
				Playerspawn.SendMessage("NewItem");
				Textmanager.SendMessage("SetMugshot", Mugshot);
				if (HasItemSound == true)
				{
					Playerspawn.SendMessage("NewItemSound");
				}
				Playerspawn.SendMessage("AutoSave");
			}
		}
		else if (GiveItem == true && PlayerPrefs.GetInt(ItemVar) == 1)
		{
			Textmanager.SendMessage("NewText", TextGivenItem);
		}
	}
	
	public void Update()
	{
		
	}
	
}
