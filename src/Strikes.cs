/*
 * Tracks a strike count and shows it on three icons. AddStrike caps the count at 4 and plays the
 * candidate strike animation, and the icons refresh in Fill once CandidateAnimationFinished runs.
 * RemoveStrike and Reset refresh the icons immediately.
 */
using UnityEngine;

public class Strikes : MonoBehaviour 
{
	public UISprite[]	strikeIcons;
	public UISprite 	candidateStrikeIcon;

	public int 			noOfStrikes;
	public Animation	strikeAnim;

	public AudioSource 	source;

	public void AddStrike()
	{
		noOfStrikes ++;
		if(noOfStrikes > 4)
		{
			noOfStrikes = 4;
		}
		CandidateAnimateAndFill();
	}

	public void RemoveStrike()
	{
		if(noOfStrikes > 0)
		{
			noOfStrikes --;
			Fill();
		}
	}

	public void Reset()
	{
		noOfStrikes = 0;
		Fill();
	}

	public void CandidateAnimateAndFill()
	{
		NGUITools.SetActive(candidateStrikeIcon.gameObject, true);
		strikeAnim.Play("candidateStrike");
	}

	public void CandidateAnimationFinished()
	{
		NGUITools.SetActive(candidateStrikeIcon.gameObject, false);
		Fill();
	}

	/// <summary>
	/// Each counted strike shows an icon at full alpha and the rest stay at 0.25. For example, 2
	/// strikes makes icons 0 and 1 solid and icon 2 faint and plays "2"; counts of 3 and 4 look the
	/// same.
	/// </summary>
	public void Fill()
	{
		if(noOfStrikes >= 3)
		{
			strikeAnim.Play("3");
			strikeIcons[0].color = new Color(1f, 0f, 0f, 1f);
			strikeIcons[1].color = new Color(1f, 0f, 0f, 1f);
			strikeIcons[2].color = new Color(1f, 0f, 0f, 1f);
		}
		else if(noOfStrikes >= 2)
		{
			strikeAnim.Play("2");
			strikeIcons[0].color = new Color(1f, 0f, 0f, 1f);
			strikeIcons[1].color = new Color(1f, 0f, 0f, 1f);
			strikeIcons[2].color = new Color(1f, 0f, 0f, 0.25f);
		}
		else if(noOfStrikes >= 1)
		{
			strikeAnim.Play("1");
			strikeIcons[0].color = new Color(1f, 0f, 0f, 1f);
			strikeIcons[1].color = new Color(1f, 0f, 0f, 0.25f);
			strikeIcons[2].color = new Color(1f, 0f, 0f, 0.25f);
		}
		else
		{
			strikeIcons[0].color = new Color(1f, 0f, 0f, 0.25f);
			strikeIcons[1].color = new Color(1f, 0f, 0f, 0.25f);
			strikeIcons[2].color = new Color(1f, 0f, 0f, 0.25f);
		}
	}
}
