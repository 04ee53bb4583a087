/*
 * Gives the body one random push on start: x anywhere within ±StartForce.x and y between half and
 * all of StartForce.y, while zero components stay zero.
 */
using System;
using UnityEngine;

[Serializable]
public class ForceAtStart : MonoBehaviour
{
    public Vector2 StartForce;

    private Vector2 force;

    public virtual void Start()
    {
        if (this.StartForce.x != 0)
            this.force.x = UnityEngine.Random.Range(-this.StartForce.x, this.StartForce.x);


        if (this.StartForce.y != 0)
            this.force.y = UnityEngine.Random.Range(this.StartForce.y * 0.5f, this.StartForce.y);


        this.GetComponent<Rigidbody2D>().AddForce(this.force);
    }

    public virtual void Main()
    {
    }
}
