/*
 * Destroys its object once all four watched Transforms are gone or unset, after DestroyDelay,
 * optionally stopping emitters and spawning an effect.
 */
using System.Collections;

[System.Serializable]
public class Dependant : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
	}
	public virtual IEnumerator Bam()
	{
		// Update starts Bam on every frame while all four are null, so Lock makes only the first
		// run do anything.
		if (!( Lock )) 
		{
			Lock = true;
			if (StopEmitters == true)
			{
				this.gameObject.BroadcastMessage("StopEmit");
			}
			yield return new UnityEngine.WaitForSeconds(DestroyDelay);
			if (DestroyEffect != null)
			{
				UnityEngine.Object.Instantiate(DestroyEffect, this.gameObject.transform.position, UnityEngine.Quaternion.identity);
			}
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
	public virtual void Update()
	{
		// Destroyed Unity objects compare equal to null, and so do references never assigned; both
		// count as gone here.
		if (theObject == null && theObject2 == null && theObject3 == null && theObject4 == null)
		{
			StartCoroutine(Bam());
		}
	}
	public UnityEngine.Transform theObject;
	public UnityEngine.Transform theObject2;
	public UnityEngine.Transform theObject3;
	public UnityEngine.Transform theObject4;
	public float DestroyDelay;
	public bool StopEmitters;
	private bool Lock;
	public UnityEngine.GameObject DestroyEffect;
	public virtual void Main()
	{
		
	}
}
