/*
 * Fades an overlay in and then out again, calling FadeHalfway while the screen is fully covered,
 * and then deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class DatingAgencyFade : MonoBehaviour {
	
	public TweenAlpha tweenAlpha;

    public delegate void EventHandler();
    public EventHandler FadeHalfway;
	
	public void Populate () {
		
		NGUITools.SetActive (gameObject, true);
        StartCoroutine(DoFade());
	}

    IEnumerator DoFade()
    {
        // Resetting and playing forward again restarts the tween from its beginning even if it was
        // already partway through.
        tweenAlpha.PlayForward();		 // starts faded out
		tweenAlpha.ResetToBeginning ();
        
        tweenAlpha.PlayForward();
		yield return new WaitForSeconds (tweenAlpha.duration);

        // Listeners change screens here, hidden behind the overlay.
        if (FadeHalfway != null) FadeHalfway();

        yield return new WaitForSeconds(0.25f);

		tweenAlpha.PlayReverse();		// fades in to reveal restaurant screen
		yield return new WaitForSeconds (tweenAlpha.duration);
		
		NGUITools.SetActive (gameObject, false);
    }
}
