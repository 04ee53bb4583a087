/*
 * At start, waits EnableAfterTime seconds and then shows Obj, then waits DisableAfterTime more
 * seconds and hides it; a timer of zero or less skips that step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnableControl : MonoBehaviour
{
	public float EnableAfterTime;
	public float DisableAfterTime;
	public Transform Obj;
	
	public IEnumerator Start()
	{
		if (EnableAfterTime > 0)
		{		
			yield return new WaitForSeconds(EnableAfterTime);
			
			Obj.gameObject.active = true;
		}
		
		if (DisableAfterTime > 0)
		{
			yield return new WaitForSeconds(DisableAfterTime);
			
			Obj.gameObject.active = false;
		}
	}

	public void Update()
	{
	}
}
