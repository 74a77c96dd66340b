/*
 * Makes every sprite under this object pulse its alpha between 0.5 and 1, each starting at a
 * random point in the cycle.
 */
using UnityEngine;

public class PersonalityUnlockDecoration : MonoBehaviour
{
	public float fadeSpeed = 2;
	const float minAlpha = 0.5f;
	
	UISprite[] sprites;
	float[] timeOffset;
	
	// Use this for initialization
	void Start ()
	{
		// Collected once in Start, including sprites on this object itself, so sprites added later
		// are not animated.
		sprites = gameObject.GetComponentsInChildren<UISprite>();
		timeOffset = new float[sprites.Length];
		for(int i=0; i<sprites.Length; i++)
		{
			timeOffset[i] = Random.Range(0,5f);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		for(int i=0; i<sprites.Length; i++)
		{
			// Sine is mapped from -1..1 to 0..1 and then lerped; at fadeSpeed 2, one cycle takes
			// about 3.14 s.
			sprites[i].alpha = 
				Mathf.Lerp(minAlpha, 1f, (Mathf.Sin (fadeSpeed * (Time.time + timeOffset[i])) + 1f)/2f);
		}
	}
}
