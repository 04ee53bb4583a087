/*
 * Destroys its game object timeOut seconds after Awake, and can first detach its children.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
    public float timeOut = 1;
    public bool detachChildren;

    public void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }

    public void DestroyNow()
    {
        // Detached children no longer belong to this object, so they are not destroyed with it.
        if(detachChildren)
            this.transform.DetachChildren();
        UnityEngine.Object.DestroyObject(this.gameObject);
    }
}
