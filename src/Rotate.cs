using UnityEngine;

public class Rotate : MonoBehaviour {
	private Vector3 angle;
		
	// Use this for initialization
	void Start () {
		// The starting x and z angles are kept; only y changes afterwards.
		angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 100 degrees per second around y, independent of frame rate.
		angle.y += Time.deltaTime * 100.0f;
		transform.eulerAngles = angle;
	}
}
