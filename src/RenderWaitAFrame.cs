/*
 * Hides the sprite renderer for one frame at start, then shows it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RenderWaitAFrame : MonoBehaviour
{
    public IEnumerator Start()
    {
        this.GetComponent<SpriteRenderer>().enabled = false;
        // Yielding null resumes the coroutine on the next frame.
        yield return null;
        this.GetComponent<SpriteRenderer>().enabled = true;
    }
}
