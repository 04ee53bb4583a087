/*
 * On Start, asks Playerspawn to shake the camera for dur.
 */
using System;
using UnityEngine;

[Serializable]
public class Screenshake : MonoBehaviour
{
	public float dur;

	public virtual void Start()
	{
		GameObject.Find("Playerspawn").SendMessage("CamShake", dur);
	}
}
