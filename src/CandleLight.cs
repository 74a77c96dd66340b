/*
 * Creates a flicker by toggling an alpha tween, with a random duration between bottomTime and
 * topTime on each call.
 */
using UnityEngine;

public class CandleLight : MonoBehaviour 
{
	public TweenAlpha alphaTween;
	
	public float topTime = 1.0f;
	public float bottomTime = 0.3f;

	public void ChangeTime()
	{
		float time = Random.Range(bottomTime, topTime);
	
		alphaTween.duration = time;
		
		alphaTween.Toggle();
	}
}
