/*
 * Sends a raindrop along a random slanted path. MoveRainDrop picks an x between -600 and 600 and
 * tweens from y 550 to y -550, ending 150 units further right, with a random delay and duration.
 */
using System;
using UnityEngine;

public class RainDrop : MonoBehaviour
{
	public TweenPosition positionTween;

	private void Start()
	{
		this.MoveRainDrop();
	}

	public void MoveRainDrop()
	{
		// The tween is disabled and then reset so the new from value applies before it plays
		// again.
		this.positionTween.enabled = false;
		float num = UnityEngine.Random.Range(-600f, 600f);
		this.positionTween.from = new Vector3(num, 550f, 0f);
		this.positionTween.to = new Vector3(num + 150f, -550f, 0f);
		this.positionTween.delay = UnityEngine.Random.Range(0f, 2f);
		this.positionTween.duration = UnityEngine.Random.Range(0.2f, 0.5f);
		this.positionTween.ResetToBeginning();
		this.positionTween.PlayForward();
	}
}
