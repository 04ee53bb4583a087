/*
 * When talked to, sends num to the parent's Switch handler; Active and Unactive swap its two
 * lights and its collider.
 */
using UnityEngine;

public class PuzzleRainhallsSwitch : MonoBehaviour {

	public int num;
	
	public Transform[] lights;
	
	public void Talk()
	{
		transform.parent.SendMessage("Switch", num);
	}
	
	public void Active()
	{
		lights[0].gameObject.active = false;
		lights[1].gameObject.active = true;
		gameObject.GetComponent<Collider2D>().enabled = true;
	}
	public void Unactive()
	{
		lights[1].gameObject.active = false;
		lights[0].gameObject.active = true;
		gameObject.GetComponent<Collider2D>().enabled = false;
	}
}
