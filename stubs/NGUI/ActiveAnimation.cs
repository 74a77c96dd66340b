// Stand-in for NGUI's ActiveAnimation: plays a clip on an Animation and, once it has stopped playing, runs onFinished and may disable the object.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
	/// <summary>The ActiveAnimation whose onFinished list is running.</summary>
	public static ActiveAnimation current;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	Animation mAnim;
	Direction mDirection;
	DisableCondition mDisable;
	bool mPlaying;

	public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection, EnableCondition enableBeforePlay, DisableCondition disableCondition)
	{
		if (anim == null) return null;
		if (!NGUITools.GetActive(anim.gameObject))
		{
			if (enableBeforePlay != EnableCondition.EnableThenPlay) return null;
			NGUITools.SetActive(anim.gameObject, true);
		}

		ActiveAnimation aa = NGUITools.FindOn<ActiveAnimation>(anim.gameObject);
		if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		// Direction.Toggle plays forward here, while NGUI's ActiveAnimation plays the opposite of
		// the last direction it played.
		aa.mDirection = playDirection == Direction.Reverse ? Direction.Reverse : Direction.Forward;
		aa.mDisable = disableCondition;

		if (string.IsNullOrEmpty(clipName)) anim.Play();
		else
		{
			anim.Play(clipName);
			AnimationState state = anim[clipName];
			if (state != null && aa.mDirection == Direction.Reverse)
			{
				state.speed = -Mathf.Abs(state.speed);
				state.time = state.length;
			}
		}
		aa.mPlaying = true;
		aa.enabled = true;
		return aa;
	}

	protected void Update()
	{
		if (!mPlaying || (mAnim != null && mAnim.isPlaying)) return;
		mPlaying = false;

		ActiveAnimation before = current;
		current = this;
		EventDelegate.Execute(onFinished);
		current = before;

		if (mDisable != DisableCondition.DoNotDisable && (int)mDisable == (int)mDirection)
			NGUITools.SetActive(gameObject, false);
	}
}
