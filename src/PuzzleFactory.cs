/*
 * Runs a four-button order puzzle: each ButtonPressedN swaps button N's object for its pressed
 * counterpart, records the press number in ButtonNums, and the fourth press starts Puzzle. Puzzle
 * passes only when buttons 1 to 4 were pressed in that order; success is stored under
 * FactorySwitch and swaps a further set of objects, while failure resets the buttons. Start
 * restores the solved layout and removes this component when the flag is already set.
 */
using UnityEngine;
using System.Collections;

public class PuzzleFactory : MonoBehaviour {

	int step;
	public Transform[] Transforms;
	/// <summary>
	/// Press number (1 to 4) at which each button was hit; e.g. pressing 2, 1, 3, 4 gives {2, 1, 3,
	/// 4}, which fails.
	/// </summary>
	int[] ButtonNums = new int[4];
	public AudioClip[] Sounds;
	
	public void Start()
	{
		if (PlayerPrefs.GetInt("FactorySwitch") == 1)
		{
			Transforms[0].gameObject.active = false;
			Transforms[1].gameObject.active = false;
			Transforms[2].gameObject.active = false;
			Transforms[3].gameObject.active = false;
			Transforms[4].gameObject.active = true;
			Transforms[5].gameObject.active = true;
			Transforms[6].gameObject.active = true;
			Transforms[7].gameObject.active = true;
			// With the component removed, the ButtonPressed messages no longer reach it.
			Destroy(this);
		}
	}
	
	public void ButtonPressed1()
	{
		step++;
		ButtonNums[0] = step;
		Transforms[0].gameObject.active = false;
		Transforms[4].gameObject.active = true;
		if (step >= 4)
		{
			StartCoroutine(Puzzle());
		}
	}
	
	public void ButtonPressed2()
	{
		step++;
		ButtonNums[1] = step;
		Transforms[1].gameObject.active = false;
		Transforms[5].gameObject.active = true;
		if (step >= 4)
		{
			StartCoroutine(Puzzle());
		}
	}
	
	public void ButtonPressed3()
	{
		step++;
		ButtonNums[2] = step;
		Transforms[2].gameObject.active = false;
		Transforms[6].gameObject.active = true;
		if (step >= 4)
		{
			StartCoroutine(Puzzle());
		}
	}
	
	public void ButtonPressed4()
	{
		step++;
		ButtonNums[3] = step;
		Transforms[3].gameObject.active = false;
		Transforms[7].gameObject.active = true;
		if (step >= 4)
		{
			StartCoroutine(Puzzle());
		}
	}
	
	public IEnumerator Puzzle()
	{
		// Waits one second so the fourth pressed state shows before the result.
		yield return new WaitForSeconds(1);
		if (ButtonNums[0] == 1 && ButtonNums[1] == 2 && ButtonNums[2] == 3 && ButtonNums[3] == 4)
		{
			PlayerPrefs.SetInt("FactorySwitch", 1);
			Transforms[12].SendMessage("AutoSave");
			GetComponent<AudioSource>().PlayOneShot(Sounds[0]);
			Transforms[8].gameObject.active = false;
			Transforms[9].gameObject.active = false;
			Transforms[13].gameObject.active = false;
			Transforms[14].gameObject.active = false;
			Transforms[15].gameObject.active = false;
			Transforms[16].gameObject.active = false;
			
			Transforms[10].gameObject.active = true;
			Transforms[11].gameObject.active = true;
			Transforms[17].gameObject.active = true;
			Transforms[18].gameObject.active = true;
			Transforms[19].gameObject.active = true;
			Transforms[20].gameObject.active = true;
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(Sounds[1]);
			// step restarts at 0, and each button's next press overwrites its ButtonNums entry, so
			// the next round counts from 1 again.
			step = 0;
			Transforms[0].gameObject.active = true;
			Transforms[0].GetComponent<Collider2D>().enabled = true;
			Transforms[1].gameObject.active = true;
			Transforms[1].GetComponent<Collider2D>().enabled = true;
			Transforms[2].gameObject.active = true;
			Transforms[2].GetComponent<Collider2D>().enabled = true;
			Transforms[3].gameObject.active = true;
			Transforms[3].GetComponent<Collider2D>().enabled = true;
			Transforms[4].gameObject.active = false;
			Transforms[5].gameObject.active = false;
			Transforms[6].gameObject.active = false;
			Transforms[7].gameObject.active = false;
		}
	}
	
}
