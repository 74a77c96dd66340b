/*
 * Pulses the attached sprite's alpha between 0.25 and 1 on a sine wave, with each instance offset
 * by a random start time.
 */
using UnityEngine;

public class GeneralUnlockRay : MonoBehaviour
{
	const float fadeSpeed = 7.5f;
	const float minAlpha = 0.25f;

	UISprite sprite;
    float timeOffset;

    void Start()
    {
        sprite = GetComponent<UISprite>();
        timeOffset = Random.Range(0.0f, 5.0f);
    }
	
	void Update ()
	{
		sprite.alpha = Mathf.Lerp(minAlpha,1.0f,(Mathf.Sin(fadeSpeed * (Time.time + timeOffset)) + 1f)/2);
	}
}
