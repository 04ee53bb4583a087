/*
 * Stores the parent transform when the component starts.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GoThroughPlatformTrigger : MonoBehaviour
{
    private Transform platform;
    public void Start()
    {
        platform = this.transform.parent;
    }
}
