/*
 * Removes its own GameObject when Delete is called.
 */
using UnityEngine;

public class PerfumeCloud : MonoBehaviour
{
	public void Delete()
	{
		Destroy(gameObject);
	}
}
