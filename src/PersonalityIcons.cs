/*
 * Shows the five personality trait icons for a character and animates them. Enter and Exit slide
 * the panel in and out. Fill sets each icon to locked, unknown or the trait's own sprite. Reveal
 * marks one trait as known, refills the icons, and plays a scale-up with a happy or angry particle
 * burst, depending on whether the client and candidate share that trait. ComparePersonality
 * colours the backing sprites green or red by the same comparison, and PulseIcon and StopPulse
 * drive the scale tweens of single icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PersonalityIcons : MonoBehaviour
{
	public TweenScale[] tweenScales;
	public UISprite[] personalityIcons;
	public UISprite[] personalityBackings;
	public UIParticles revealEffect;
	public Animation anim;
	/// <summary>
	/// When true, Fill skips both the unlock check and the revealed check and shows the real
	/// traits.
	/// </summary>
	public bool forceShow = false;

	/// <summary>
	/// Guards Enter and Exit so that repeated calls do not restart the slide animation.
	/// </summary>
	private bool onDisplay;
	public bool Displayed
	{
		get { return onDisplay; }
	}

	public void Enter()
	{
		if(onDisplay == false)
		{
			onDisplay = true;
			NGUITools.SetActive(gameObject,true);
			anim.Stop ();
			anim.Play("SlideIn");
			Debug.Log ("Enter");
		}
	}

	public void Exit()
	{
		if(onDisplay == true)
		{
			// The object stays active after sliding out; only Enter activates it.
			onDisplay = false;
			anim.Stop ();
			anim.Play ("SlideOut");
			StopPulse();
		}
	}
	
	
	public void Reveal(Character character, int category)
	{
		// category counts from 1, so 1 to 5 map to slots 0 to 4.
		int index = category-1;
		
		// A trait that is already revealed does nothing here, so the reveal animation plays once
		// per trait.
		if(character.personalityRevealed[index] == false)
		{
			UISprite personalityIcon = null;
			character.personalityRevealed[index] = true;
			
			personalityIcon = personalityIcons[index];
			
			Fill(character);
			
			if(personalityIcon != null)
			{
				bool personalityMatch = false;
				// The match compares Top.client with Top.candidate, not the character passed in.
				switch(index)
				{
				case 0:
					personalityMatch = Top.client.pActive == Top.candidate.pActive;
					break;
				case 1:
					personalityMatch = Top.client.pControl == Top.candidate.pControl;
					break;
				case 2:
					personalityMatch = Top.client.pIntro == Top.candidate.pIntro;
					break;
				case 3:
					personalityMatch = Top.client.pOld == Top.candidate.pOld;
					break;
				case 4:
					personalityMatch = Top.client.pRom == Top.candidate.pRom;
					break;
				}
				PlayRevealAnimation(personalityIcon, personalityMatch);
			}
		}
	}

	public void Fill(Character character)
	{
		// Slot 0 is locked until conversation id 8 is in the unlocked list, and slots 1 to 4 check
		// ids 9 to 12 in order. Each slot checks locked first, then not yet revealed ("Question"),
		// then the trait value.
		if(Progression.conversationsUnlocked.Contains(8) == false && forceShow == false)
		{
			personalityIcons[0].spriteName = "locked_icon";

		}
		else if(character.personalityRevealed[0] == false && forceShow == false)
		{
			personalityIcons[0].spriteName = "Question";
		}
		else if(character.pActive == true)
		{
			personalityIcons[0].spriteName = "active";
		}
		else
		{
			personalityIcons[0].spriteName = "relaxed";
		}
		
		
		if(Progression.conversationsUnlocked.Contains(9) == false && forceShow == false)
		{
			personalityIcons[1].spriteName = "locked_icon";

		}
		else if(character.personalityRevealed[1] == false && forceShow == false)
		{
			personalityIcons[1].spriteName = "Question";
		}
		else if(character.pControl == true)
		{
			personalityIcons[1].spriteName = "control";
		}
		else
		{
			personalityIcons[1].spriteName = "free";
		}
		
		
		if(Progression.conversationsUnlocked.Contains(10) == false && forceShow == false)
		{
			personalityIcons[2].spriteName = "locked_icon";

		}
		else if(character.personalityRevealed[2] == false && forceShow == false)
		{
			personalityIcons[2].spriteName = "Question";
		}
		else if(character.pIntro == true)
		{
			personalityIcons[2].spriteName = "introvert";
		}
		else
		{
			personalityIcons[2].spriteName = "extrovert";
		}
		
		if(Progression.conversationsUnlocked.Contains(11) == false && forceShow == false)
		{
		personalityIcons[3].spriteName = "locked_icon";

		}
		else if(character.personalityRevealed[3] == false && forceShow == false)
		{
			personalityIcons[3].spriteName = "Question";
		}
		else if(character.pOld == true)
		{
			personalityIcons[3].spriteName = "oldschool";
		}
		else
		{
			personalityIcons[3].spriteName = "experimental";
		}
		
		if(Progression.conversationsUnlocked.Contains(12) == false && forceShow == false)
		{
			personalityIcons[4].spriteName = "locked_icon";

		}
		else if(character.personalityRevealed[4] == false && forceShow == false)
		{
			personalityIcons[4].spriteName = "Question";
		}
		else if(character.pRom == true)
		{
			personalityIcons[4].spriteName = "romantic";
		}
		else
		{
			personalityIcons[4].spriteName = "spicy";
		}

		personalityIcons[0].MakePixelPerfect();
		personalityIcons[1].MakePixelPerfect();
		personalityIcons[2].MakePixelPerfect();
		personalityIcons[3].MakePixelPerfect();
		personalityIcons[4].MakePixelPerfect();

		//scale back
		for(int i = 0; i < 5; i++)
		{
			// This runs after MakePixelPerfect so that locked icons end at 0.8 scale.
			if(personalityIcons[i].spriteName == "locked_icon")
			{
				personalityIcons[i].transform.localScale = new Vector3(0.8f, 0.8f, 1);
			}
		}
	}

	public void ComparePersonality(int indexToCompare)
	{
		// Read as (revealed and index matches) or index is -1. So -1 shows every backing, revealed
		// or not. An index from 0 to 4 shows only that slot, and only if the candidate has
		// revealed it; all other slots are hidden, and any other value hides them all.
		if(Top.candidate.personalityRevealed[0] == true && indexToCompare == 0 || indexToCompare == -1)
		{
			NGUITools.SetActive(personalityBackings[0].gameObject, true);
			
			if(Top.client.pActive == Top.candidate.pActive)
			{
				personalityBackings[0].color = Color.green;
			}
			else
			{
				personalityBackings[0].color = Color.red;
			}
		}
		else
		{
			NGUITools.SetActive(personalityBackings[0].gameObject, false);
		}		
		
		if(Top.candidate.personalityRevealed[1] == true && indexToCompare == 1 || indexToCompare == -1)
		{
			NGUITools.SetActive(personalityBackings[1].gameObject, true);
			
			if(Top.client.pControl == Top.candidate.pControl)
			{
				personalityBackings[1].color = Color.green;
			}
			else
			{
				personalityBackings[1].color = Color.red;
			}
		}
		else
		{
			NGUITools.SetActive(personalityBackings[1].gameObject, false);
		}		
		
		if(Top.candidate.personalityRevealed[2] == true && indexToCompare == 2 || indexToCompare == -1)
		{
			NGUITools.SetActive(personalityBackings[2].gameObject, true);
			
			if(Top.client.pIntro == Top.candidate.pIntro)
			{
				personalityBackings[2].color = Color.green;
			}
			else
			{
				personalityBackings[2].color = Color.red;
			}
		}
		else
		{
			NGUITools.SetActive(personalityBackings[2].gameObject, false);
		}		
		
		if(Top.candidate.personalityRevealed[3] == true && indexToCompare == 3 || indexToCompare == -1)
		{
			NGUITools.SetActive(personalityBackings[3].gameObject, true);
			
			if(Top.client.pOld == Top.candidate.pOld)
			{
				personalityBackings[3].color = Color.green;
			}
			else
			{
				personalityBackings[3].color = Color.red;
			}
		}
		else
		{
			NGUITools.SetActive(personalityBackings[3].gameObject, false);
		}		
		
		if(Top.candidate.personalityRevealed[4] == true && indexToCompare == 4 || indexToCompare == -1)
		{
			NGUITools.SetActive(personalityBackings[4].gameObject, true);
			
			if(Top.client.pRom == Top.candidate.pRom)
			{
				personalityBackings[4].color = Color.green;
			}
			else
			{
				personalityBackings[4].color = Color.red;
			}
		}
		else
		{
			NGUITools.SetActive(personalityBackings[4].gameObject, false);
		}
	}

	public void TurnOffBackings()
	{
		for(int i=0; i < personalityBackings.Length; i++)
		{
			NGUITools.SetActive(personalityBackings[i].gameObject, false);
		}
	}

	public void PulseIcon(int iconIndex)
	{
		// Only the array is checked for null, so iconIndex must be in range.
		if(tweenScales != null)
		{
			tweenScales[iconIndex].ResetToBeginning();
			tweenScales[iconIndex].PlayForward();
		}
	}
		
	public void StopPulse()
	{
		if(tweenScales != null)
		{
			for(int i=0; i<tweenScales.Length; i++)
			{
				// Running tweens snap back to their start value before all of them are disabled,
				// so no icon stays mid-pulse.
				if(tweenScales[i].enabled)
				{
					tweenScales[i].Sample(0, false);
				}
				tweenScales[i].enabled = false;				
			}	
		}
	}
	
	private void PlayRevealAnimation(UISprite personalityIcon, bool personalityMatch)
	{
		// The tween must be on the icon's own GameObject; without one, nothing plays.
		TweenScale tweenScale = personalityIcon.GetComponent<TweenScale>();
		if(tweenScale != null)
		{
			StartCoroutine(RevealAnimationCoroutine(personalityIcon, tweenScale, personalityMatch));
		}
	}

	private IEnumerator RevealAnimationCoroutine(UISprite personalityIcon, TweenScale tweenScale, bool personalityMatch)
	{
		int originalSpriteDepth = personalityIcon.depth;
		// Raised by 2 so the enlarged icon draws above its neighbours; restored at the end.
		personalityIcon.depth = originalSpriteDepth + 2;
		// ResetToBeginning between the two PlayForward calls makes the tween start from its first
		// value, even if it was mid-play.
		tweenScale.PlayForward ();
		tweenScale.ResetToBeginning ();
		tweenScale.PlayForward ();

		if(revealEffect!= null)
		{
			if(personalityMatch)
			{
				revealEffect.ChangeSprite("happy_1");
			}
			else
			{
				revealEffect.ChangeSprite("angry_1");
			}
			// The single effect moves under the icon's parent and is centred there, so it follows
			// the most recently revealed icon.
			revealEffect.transform.parent = tweenScale.transform.parent;
			revealEffect.transform.localPosition = Vector3.zero;
			revealEffect.Play();
		}
		// Keeps the icon enlarged for half a second after it grows, then shrinks it over the same
		// duration before restoring its depth.
		yield return new WaitForSeconds(tweenScale.duration + 0.5f);
		tweenScale.PlayReverse ();
		yield return new WaitForSeconds(tweenScale.duration);
		personalityIcon.depth = originalSpriteDepth;
	}
}
