/*
 * Waits half a second after startup, then sets the attached Rigidbody2D's drag to 10.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class DragDelay : MonoBehaviour
{
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);

        GetComponent<Rigidbody2D>().drag = 10f;
    }
}
