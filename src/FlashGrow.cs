/*
 * Start waits three seconds, then clears grow so that Update begins fading the material's alpha
 * each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FlashGrow : MonoBehaviour
{
    private float rate = 0.05f;

    public bool grow = true;

    public IEnumerator Start()
    {
        yield return new WaitForSeconds(3);
        grow = false;
    }

    public void Update()
    {
        if (grow)
            return;
        Color color = this.GetComponent<Renderer>().material.color;
        // Alpha drops one unit per second, so starting from 1 it reaches 0 about a second later.
        color.a = this.GetComponent<Renderer>().material.color.a - ((1) * Time.deltaTime);
        this.GetComponent<Renderer>().material.color = color;
    }
}
