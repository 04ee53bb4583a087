/*
 * Restores the player on contact. Each frame it scans for overlapping colliders and, on the first
 * one tagged Player, sends the nonzero refills, spawns an optional effect and removes itself.
 */
using System;
using UnityEngine;

[Serializable]
public class Item : MonoBehaviour
{
    public LayerMask TargetLayers;

    public float range;

    public int Health;

    public int Missiles;

    public int XP;

    public GameObject Effect;

    public Item() => this.range = 0.3f;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // The radius defaults to 0.3 from the constructor, and only colliders on TargetLayers
        // count, so the Player's layer must be in the mask.
        Collider2D[] targets = Physics2D.OverlapCircleAll(this.transform.position, this.range, (int)this.TargetLayers);

        if (targets.Length > 0)
        {
            for (int i = 0; i < targets.Length; i++)
            {
                if (targets[i].tag == "Player")
                {
                    // Amounts of 0 or less send nothing, so one prefab can give any mix of health,
                    // missiles and XP.
                    if (this.Health > 0)
                        targets[i].SendMessage("RefillHealth", this.Health);

                    if (this.Missiles > 0)
                        targets[i].SendMessage("RefillMissiles", this.Missiles);

                    if (this.XP > 0)
                        targets[i].SendMessage("AddXP", this.XP);

                    if (this.Effect != null)
                        Instantiate(this.Effect, this.transform.position, Quaternion.identity);

                    // Destroy takes effect at the end of the frame, so the loop stops here and
                    // more Player colliders overlapping in the same frame get nothing.
                    Destroy(this.gameObject);
                    break;
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
