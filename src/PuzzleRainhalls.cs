/*
 * Switches a three-way room state: Switch(n) for n 0, 1 or 2 moves stuff[0] to height -8, 0 or
 * -16, disables the switch at stuff[n + 1] and re-enables the other two, and toggles stuff[4],
 * [5], [7] and [8]. Any value, including one outside 0 to 2, still sends CamShake to stuff[6].
 */
using UnityEngine;

public class PuzzleRainhalls : MonoBehaviour {

	int choice;
	
	public Transform[] stuff;
	
	public void Switch(int switchNum)
	{
		choice = switchNum;
		if (choice == 0)
		{
			var POS = stuff[0].transform.position;
			POS.y = -8.0f;
			stuff[0].transform.position = POS;
			stuff[1].SendMessage("Unactive");
			stuff[2].SendMessage("Active");
			stuff[3].SendMessage("Active");
			stuff[4].gameObject.active = false;
			stuff[5].gameObject.active = true;
			stuff[7].gameObject.active = true;
			stuff[8].gameObject.active = false;
		}
		else if (choice == 1)
		{
			var POS2 = stuff[0].transform.position;
			POS2.y = 0.0f;
			stuff[0].transform.position = POS2;
			stuff[1].SendMessage("Active");
			stuff[2].SendMessage("Unactive");
			stuff[3].SendMessage("Active");
			stuff[4].gameObject.active = false;
			stuff[5].gameObject.active = true;
			stuff[7].gameObject.active = false;
			stuff[8].gameObject.active = true;
		}
		else if (choice == 2)
		{
			var POS3 = stuff[0].transform.position;
			POS3.y = -16.0f;
			stuff[0].transform.position = POS3;
			stuff[1].SendMessage("Active");
			stuff[2].SendMessage("Active");
			stuff[3].SendMessage("Unactive");
			stuff[4].gameObject.active = true;
			stuff[5].gameObject.active = false;
			stuff[7].gameObject.active = true;
			stuff[8].gameObject.active = false;
		}
		stuff[6].SendMessage("CamShake", 2);
	}
	
}
