/*
 * Plays and reports the two animation clips of one result-screen speech bubble: the bubble itself
 * and its tip box. BubbleAnimateInFinished and TipAnimateInFinished call whichever handler was
 * last assigned, and do nothing when none is set.
 */
using UnityEngine;

public class AnalysisSpeechBubble : MonoBehaviour {

	public delegate void EventHandler();
	
	public EventHandler BubbleAnimationFinished;
	public EventHandler TipAnimationFinished;
	
	public void BubbleAnimateInFinished() {
		if (BubbleAnimationFinished != null) {
			BubbleAnimationFinished();
		}
	}
	
	public void TipAnimateInFinished() {
		if (TipAnimationFinished != null) {
			TipAnimationFinished();
		}
	}
	
	public void PlaySpeechBubbleAnimation() {
		// Speed is set back to 1 because the reverse method leaves it at -1.
		GetComponent<Animation>()["postGameSpeechBubble"].speed = 1.0f;
		GetComponent<Animation>().Play("postGameSpeechBubble");
	}

	public void PlaySpeechBubbleAnimationReverse() {
		GetComponent<Animation>()["postGameSpeechBubble"].speed = -1.0f;
		// Starting at the clip's end with negative speed plays it backward to the start.
		GetComponent<Animation>()["postGameSpeechBubble"].time = GetComponent<Animation>()["postGameSpeechBubble"].length;
		GetComponent<Animation>().Play("postGameSpeechBubble");
	}	
	
	public void PlayTipAnimation() {
		GetComponent<Animation>().Play("postGameTipBox");
	}

	public void Stop() {
		// For each clip, enabling it at its full length and sampling once applies the final pose.
		// Disabling it afterwards holds that pose without playing on.
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play("postGameSpeechBubble");
		AnimationState state = GetComponent<Animation>()["postGameSpeechBubble"];
		state.enabled = true;
		state.time = state.clip.length;
		GetComponent<Animation>().Sample();
		state.enabled = false;
		
		GetComponent<Animation>().Play("postGameTipBox");
		AnimationState state2 = GetComponent<Animation>()["postGameTipBox"];
		state2.enabled = true;
		state2.time = state2.clip.length;
		GetComponent<Animation>().Sample();
		state2.enabled = false;
	}
}
