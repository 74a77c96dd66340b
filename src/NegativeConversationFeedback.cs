/*
 * Plays a short sequence of two or three tweened elements: top first, bottom 0.3 seconds later
 * and, when playThree is set, middle 0.35 seconds after that. The whole object is then deactivated
 * 1.1 seconds later. StartAnimation resets every position and alpha tween and hides the middle and
 * bottom elements so the coroutine can show them in turn. The InPosition methods fade an element
 * out by reversing its alpha tween.
 */
using System.Collections;
using UnityEngine;

public class NegativeConversationFeedback : MonoBehaviour
{
    public TweenPosition topTweenPosition;

    public TweenAlpha topTweenAlpha;

    public TweenPosition middleTweenPosition;

    public TweenAlpha middleTweenAlpha;

    public TweenPosition bottomTweenPosition;

    public TweenAlpha bottomTweenAlpha;

    /// <summary>
    /// Runs the three-element sequence as soon as the object starts.
    /// </summary>
    private void Start()
    {
        this.StartAnimation(true);
    }

    public void StartAnimation(bool playThree)
    {
        NGUITools.SetActive(base.gameObject, true);
        NGUITools.SetActive(this.middleTweenAlpha.gameObject, false);
        NGUITools.SetActive(this.bottomTweenAlpha.gameObject, false);
        this.topTweenPosition.ResetToBeginning();
        this.topTweenAlpha.PlayForward();
        this.topTweenAlpha.ResetToBeginning();
        this.middleTweenPosition.ResetToBeginning();
        this.middleTweenAlpha.PlayForward();
        this.middleTweenAlpha.ResetToBeginning();
        this.bottomTweenPosition.ResetToBeginning();
        this.bottomTweenAlpha.PlayForward();
        this.bottomTweenAlpha.ResetToBeginning();
        this.topTweenPosition.PlayForward();
        this.topTweenAlpha.PlayForward();
        base.StartCoroutine(this.ContinueSequence(playThree));
    }

    private IEnumerator ContinueSequence(bool playThree)
    {
        yield return new WaitForSeconds(0.3f);
        NGUITools.SetActive(this.bottomTweenAlpha.gameObject, true);
        this.bottomTweenPosition.PlayForward();
        this.bottomTweenAlpha.PlayForward();
        if (playThree)
        {
            yield return new WaitForSeconds(0.35f);
            NGUITools.SetActive(this.middleTweenAlpha.gameObject, true);
            this.middleTweenPosition.PlayForward();
            this.middleTweenAlpha.PlayForward();
        }
        // With three elements the sequence lasts 0.3 + 0.35 + 1.1 = 1.75 seconds in total.
        yield return new WaitForSeconds(1.1f);
        NGUITools.SetActive(base.gameObject, false);
        yield break;
    }

    public void TopInPosition()
    {
        this.topTweenAlpha.PlayReverse();
    }

    public void MiddleInPosition()
    {
        this.middleTweenAlpha.PlayReverse();
    }

    public void BottomInPosition()
    {
        this.bottomTweenAlpha.PlayReverse();
    }
}
