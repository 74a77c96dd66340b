/*
 * Logs "Empty" when the component wakes and does nothing else.
 */
using UnityEngine;

public class Empty : MonoBehaviour
{
	private void Awake ()
	{
		Debug.Log ("Empty");
	}
}
