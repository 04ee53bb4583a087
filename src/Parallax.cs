/*
 * Moves up to seven background layers with the camera each frame to produce parallax scrolling.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
public Vector2 BasePos;

public Transform Cam;
public Transform Background;
public Transform Background2;
public Transform Background3;
public Transform Background4;
public Transform Background5;
public Transform Sky;
public Transform Moon;
	
public void Start () {
	}
/// <summary>
/// LateUpdate runs after the frame's Update calls, so the camera has already moved. Each layer sits
/// at BasePos plus (cam.x, cam.y·k)·f with z set to 0: for Background and a camera at (10, 4) that
/// is BasePos + (1, 0.2). A larger f keeps a layer nearer the camera, so Sky at 0.98 barely scrolls
/// on screen; null layers are skipped.
/// </summary>
public void LateUpdate () {
	if (Background != null)
		Background.position = BasePos + new Vector2 (Cam.position.x, Cam.position.y *0.5f) * 0.1f;
	if (Background2 != null)
		Background2.position = BasePos + new Vector2 (Cam.position.x, Cam.position.y *0.35f) * 0.2f;
	if (Background3 != null)
		Background3.position = BasePos + new Vector2 (Cam.position.x, Cam.position.y *0.2f) * 0.3f;
	if (Background4 != null)
		Background4.position = BasePos + new Vector2 (Cam.position.x, Cam.position.y *0.16f) * 0.5f;
	if (Background5 != null)
		Background5.position = BasePos + new Vector2 (Cam.position.x, Cam.position.y *0.13f) * 0.7f;
	if (Sky != null)
		Sky.position = BasePos + new Vector2 (Cam.position.x, Cam.position.y *0.1f) * 0.98f;
	if (Moon != null)
		Moon.position = BasePos + new Vector2 (Cam.position.x, Cam.position.y *0.15f) * 0.975f;
	}
}
