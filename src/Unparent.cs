/*
 * After waiting Timer seconds from start, detaches this object from its parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Unparent : MonoBehaviour
{
    public float Timer;
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(Timer);
        // With a null parent, the object becomes a root in the scene hierarchy.
        this.transform.parent = null;
    }

    public void Update()
    {

    }
}
