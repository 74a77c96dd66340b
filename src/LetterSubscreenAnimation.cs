/*
 * Plays the letter screen's badge, XP and reputation clips on this object's Animation component
 * and passes each completion call on to LetterSubscreen, whose sequence chooses the next step.
 * ShowRepXPOverlay activates the overlay before the badge-in clip plays.
 */
using UnityEngine;

public class LetterSubscreenAnimation : MonoBehaviour
{
	public LetterSubscreen letterScreen;
	public GameObject repXPOverlay;

	public void ShowRepXPOverlay()
	{
		NGUITools.SetActive(repXPOverlay, true);
		GetComponent<Animation>().Play("letterAnimateInBadge");
	}
	
	public void AnimateBadgeOut()
	{
		GetComponent<Animation>().Play("letterAnimateOutBadge");
	}
	
	public void BadgeAnimateInComplete()
	{
		letterScreen.BadgeAnimateInComplete();
	}
	
	public void BadgeAnimateOutComplete()
	{
		letterScreen.BadgeAnimateOutComplete();
	}
	
	public void PlayXPAnimation()
	{
		GetComponent<Animation>().Play("letterAnimateXP");
	}
	
	public void XPAnimationFinished()
	{
		letterScreen.XPAnimationFinished();
	}

	public void PlayRepAnimation()
	{
		GetComponent<Animation>().Play("letterAnimateRep");
	}

	public void RepAnimationFinished()
	{
		letterScreen.RepAnimationFinished();
	}
}
