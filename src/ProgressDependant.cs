/*
 * Shows or hides an object according to integer values stored in PlayerPrefs. The condition is met
 * when the key CheckVar holds Checknum. If CheckVar2 is non-empty, CheckVar2 must also hold
 * Checknum2. When the condition is met the target is set to the opposite of Disable; otherwise it
 * is set to Disable. With CheckInUpdate off, Start activates or deactivates obj once. With it on,
 * Start does nothing, and Update instead toggles the Renderer and Collider2D on this component's
 * own GameObject every frame, leaving the GameObject itself active.
 */
using System;
using UnityEngine;

[Serializable]
public class ProgressDependant : MonoBehaviour
{
	public Transform obj;

	public string CheckVar;

	public int Checknum;

	public string CheckVar2;

	public int Checknum2;

	public bool Disable;

	public bool CheckInUpdate;

	/// <summary>
	/// With these defaults a key must hold 1 to count as met, and meeting the condition hides the
	/// target.
	/// </summary>
	public ProgressDependant()
	{
		Checknum = 1;
		Checknum2 = 1;
		Disable = true;
	}

	public virtual void Start()
	{
		if (obj == null)
		{
			obj = base.transform;
		}
		if (CheckInUpdate)
		{
			return;
		}
		// Missing keys read as 0, so with Checknum 1 an unset key fails the check. Example:
		// CheckVar stored as 1, CheckVar2 empty and Disable true, so this branch deactivates obj.
		if (PlayerPrefs.GetInt(CheckVar) == Checknum && CheckVar2.Length < 1)
		{
			if (Disable)
			{
				obj.gameObject.active = false;
			}
			else
			{
				obj.gameObject.active = true;
			}
		}
		else if (!(PlayerPrefs.GetInt(CheckVar) == Checknum && PlayerPrefs.GetInt(CheckVar2) == Checknum2 && CheckVar2.Length > 0))
		{
			if (Disable)
			{
				obj.gameObject.active = true;
			}
			else
			{
				obj.gameObject.active = false;
			}
		}
		else if (Disable)
		{
			obj.gameObject.active = false;
		}
		else
		{
			obj.gameObject.active = true;
		}
	}

	public virtual void Update()
	{
		if (CheckInUpdate)
		{
			if (PlayerPrefs.GetInt(CheckVar) == Checknum && CheckVar2.Length < 1)
			{
				if (Disable)
				{
					if (gameObject.GetComponent<Renderer>() != null)
					{
						GetComponent<Renderer>().enabled = false;
					}
					if (gameObject.GetComponent<Collider2D>() != null)
					{
						GetComponent<Collider2D>().enabled = false;
					}
				}
				else
				{
					if (gameObject.GetComponent<Renderer>() != null)
					{
						GetComponent<Renderer>().enabled = true;
					}
					if (gameObject.GetComponent<Collider2D>() != null)
					{
						GetComponent<Collider2D>().enabled = true;
					}
				}
				return;
			}
			if (PlayerPrefs.GetInt(CheckVar) == Checknum && PlayerPrefs.GetInt(CheckVar2) == Checknum2 && CheckVar2.Length > 0)
			{
				if (Disable)
				{
					if (gameObject.GetComponent<Renderer>() != null)
					{
						GetComponent<Renderer>().enabled = false;
					}
					if (gameObject.GetComponent<Collider2D>() != null)
					{
						GetComponent<Collider2D>().enabled = false;
					}
				}
				else
				{
					if (gameObject.GetComponent<Renderer>() != null)
					{
						GetComponent<Renderer>().enabled = true;
					}
					if (gameObject.GetComponent<Collider2D>() != null)
					{
						GetComponent<Collider2D>().enabled = true;
					}
				}
				return;
			}
			// When the condition is not met, the components end up enabled exactly when Disable is
			// true, the same outcome Start gives for obj.
			if (!Disable)
			{
				if (gameObject.GetComponent<Renderer>() != null)
				{
					GetComponent<Renderer>().enabled = false;
				}
				if (gameObject.GetComponent<Collider2D>() != null)
				{
					GetComponent<Collider2D>().enabled = false;
				}
				return;
			}
			if (gameObject.GetComponent<Renderer>() != null)
			{
				GetComponent<Renderer>().enabled = true;
			}
			if (gameObject.GetComponent<Collider2D>() != null)
			{
				GetComponent<Collider2D>().enabled = true;
			}
		}
	}
}
