/*
 * Once at Start, shifts the object's x and y independently by uniform random amounts between
 * -range and range; a range of 0 leaves it in place.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomPosition : MonoBehaviour
{
	public float range;

	public virtual void Start()
	{
		float newX = transform.position.x + UnityEngine.Random.Range(-range, range);
		Vector3 position = transform.position;
		position.x = newX;
		transform.position = position;
		float newY = transform.position.y + UnityEngine.Random.Range(-range, range);
		Vector3 position2 = transform.position;
		position2.y = newY;
		transform.position = position2;
	}
}
