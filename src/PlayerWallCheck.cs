/*
 * Keeps detected true while a trigger overlap is reported. Update clears it every second frame,
 * and OnTriggerStay2D sets it again at end of frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerWallCheck : MonoBehaviour {
	[HideInInspector]
	internal bool detected = false;
	private int skip = 0;
	public void Update () {
		if (skip == 1) {
			Refresh();
			skip = 0;
		}else{
		skip = 1;
		}
	}
	public void Refresh () {

			detected = false;
	}

	public IEnumerator OnTriggerStay2D () {
		yield return new WaitForEndOfFrame();
		detected = true;
	}
}
