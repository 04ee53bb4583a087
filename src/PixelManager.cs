/*
 * Sizes the main camera so 50 screen pixels span one world unit.
 */
using UnityEngine;

public class PixelManager : MonoBehaviour
{

public void Start () {
	if (Camera.main != null)
		{
		var y = Screen.height / 50.0f / 2.0f;
		Camera.main.orthographicSize = y;
		}
	}

public void Update () {
	}
}
