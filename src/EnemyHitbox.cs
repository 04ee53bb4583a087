/*
 * Forwards damage and death calls from a hitbox to the Enemy object through SendMessage.
 */
using UnityEngine;

[System.Serializable]
public class EnemyHitbox : MonoBehaviour {
	public GameObject Enemy;

	public void DMG (int newDMG)
	{
		Enemy.SendMessage("DMG", newDMG);
	}
	
	public void Die ()
	{
		Enemy.SendMessage("Die");
	}
}
