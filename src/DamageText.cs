/*
 * Shows a damage number that rises with growing speed and deletes itself after 0.8 seconds.
 */
using System.Collections;

[System.Serializable]
public class DamageText : UnityEngine.MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		// The int overload of Random.Range excludes its maximum, so x is -1 or 0.
		Velocity.x = UnityEngine.Random.Range(-1, 1);
		yield return new UnityEngine.WaitForSeconds(0.8f);
		UnityEngine.Object.Destroy(this.gameObject);
	}
	public virtual void ChangeText(int amount)
	{
		// The value is written with a leading minus into both meshes, so 12 shows as "-12".
		var amountText = amount.ToString();
		this.gameObject.GetComponent<UnityEngine.TextMesh>().text = "-" + amountText;
		othertext.GetComponent<UnityEngine.TextMesh>().text = "-" + amountText;
	}
	public virtual void CriticalHit()
	{
		this.gameObject.GetComponent<UnityEngine.TextMesh>().GetComponent<UnityEngine.Renderer>().material.color = UnityEngine.Color.yellow;
		// Only this mesh is recoloured and doubled in size; othertext keeps its look.
		this.gameObject.GetComponent<UnityEngine.TextMesh>().characterSize = this.gameObject.GetComponent<UnityEngine.TextMesh>().characterSize * 2;
	}
	public virtual void PlayerDMG()
	{
		this.gameObject.GetComponent<UnityEngine.TextMesh>().GetComponent<UnityEngine.Renderer>().material.color = UnityEngine.Color.red;
	}
	public virtual void PlayerHeal()
	{
		this.gameObject.GetComponent<UnityEngine.TextMesh>().GetComponent<UnityEngine.Renderer>().material.color = UnityEngine.Color.green;
	}
	public virtual void PlayerAir()
	{
		this.gameObject.GetComponent<UnityEngine.TextMesh>().GetComponent<UnityEngine.Renderer>().material.color = UnityEngine.Color.blue;
	}
	public virtual void Update()
	{
		// Update adds 7 per second to the upward speed and FixedUpdate copies it to the Rigidbody,
		// so the text rises faster and faster.
		Velocity.y += 7 * UnityEngine.Time.deltaTime;
	}
	public virtual void FixedUpdate()
	{
		this.GetComponent<UnityEngine.Rigidbody>().velocity = Velocity;
	}
	UnityEngine.Vector2 Velocity;
	public UnityEngine.Transform othertext;
	public virtual void Main()
	{
	}
}
