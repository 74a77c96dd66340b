/*
 * Shows the kitty's speech bubble, face sprite and voice. NextLine and NextLineVO fill
 * placeholders into the dialogue, set the face and play a sound, while TipTween sets the text as
 * given and plays a scale tween. Face names map to a KittyFaceType, and asking for the same type
 * again steps through that type's numbered sprite variants. The variant counters are static, so
 * every SmallKitty shares them, while the last shown type is kept per instance.
 */
using System;
using UnityEngine;

public class SmallKitty : MonoBehaviour
{
	/// <summary>
	/// Each face type has 3 sprite variants, numbered from 1.
	/// </summary>
	private static readonly int neutralFaceCount = 3;
	private static readonly int positiveFaceCount = 3;
	private static readonly int superPositiveFaceCount = 3;
	private static readonly int negativeFaceCount = 3;
	private static readonly int superNegativeFaceCount = 3;
	private static readonly int ridiculousFaceCount = 3;

	private static int kittyNeutralFaceNumber = 1;
	private static int kittyPositiveFaceNumber = 1;
	private static int kittySuperPositiveFaceNumber = 1;
	private static int kittyNegativeFaceNumber = 1;
	private static int kittySuperNegativeFaceNumber = 1;
	private static int kittyRidiculousFaceNumber = 1;

	public static bool kittyAway;

	private const float animationInterval = 0.9f;

	public TweenScale scaleTween;
	public SpeechBubble bubble;
	public UISprite kittyFace;
	public bool autoUpdateKitty = true;
	public bool pauseMenu;
	public bool noSFX;
	
	private KittyFaceType kittyFaceType;

	/// <summary>
	/// Passes hash on to PlayKittyVO; NextLine instead uses the plain PlayKitty sound with no hash.
	/// </summary>
	public void NextLineVO(string dialogue, string expression, string hash)
	{
		KittyLine(dialogue, expression);
		PlayKittySFX(expression, true, hash);
	}

	public void NextLine(string dialogue, string expression)
	{
		KittyLine(dialogue, expression);
		PlayKittySFX(expression, false, string.Empty);
	}
	
	private void KittyLine(string dialogue, string expression)
	{
		ChangeFace(expression);
		// Placeholders are replaced in turn. Client and candidate get their custom first name only
		// when they are both a real avatar and a Facebook friend; otherwise they get their plain
		// first name.
		dialogue = dialogue.Replace("@playerfirstname", Player.character.customFirstName);
		if(Top.client.realAvatar && Top.client.facebookFriend){
			dialogue = dialogue.Replace("@clientFirstName", Top.client.customFirstName);
		} else {
			dialogue = dialogue.Replace("@clientFirstName", Top.client.firstName);
		}
		
		if(Top.candidate.realAvatar && Top.candidate.facebookFriend){
			dialogue = dialogue.Replace("@candidateFirstName", Top.candidate.customFirstName);
		} else {
			dialogue = dialogue.Replace("@candidateFirstName", Top.candidate.firstName);
		}
		dialogue = dialogue.Replace("@stereotype1", TopKittyMessage.stereotypeText1);
		dialogue = dialogue.Replace("@stereotype2", TopKittyMessage.stereotypeText2);
		dialogue = dialogue.Replace("@stereotype3", TopKittyMessage.stereotypeText3);
		
		// The object is activated before the bubble is driven, since Hide leaves it inactive.
		if(!NGUITools.GetActive(gameObject))
		{
			NGUITools.SetActive(gameObject, true);
		}
		
		if(bubble != null)
		{
			// The pauseMenu flag picks the bubble call used while the game is paused.
			if(!pauseMenu){
				bubble.NextLineSmall(dialogue, true);
			}else{
				bubble.NextLineSmallWhenPaused(dialogue);
			}
			
			//make sure its centered.
			bubble.bubbleText.transform.localPosition = new Vector3(0, bubble.bubbleText.transform.localPosition.y, 0);
			bubble.bubbleText.UpdateAnchors();
		}
	}
	
	
	/// <summary>
	/// Unlike NextLine, it shows speech without placeholder replacement and uses bubble without a
	/// null check. ResetToBeginning before PlayForward restarts the scale animation from its start
	/// on each call.
	/// </summary>
	public void TipTween(string speech, string expression)
	{
		ChangeFace(expression);
		PlayKittySFX(expression, false, string.Empty);
		bubble.bubbleText.overflowMethod = UILabel.Overflow.ResizeHeight;
		bubble.bubbleText.text = speech;
		bubble.ScaleBubble();
		scaleTween.ResetToBeginning();
		scaleTween.PlayForward();
	}
	
	public void Hide()
	{
		if(bubble != null)
			bubble.Hide();
		NGUITools.SetActive(gameObject, false);
	}

	public void ChangeFace(string face)
	{
		KittyFaceType faceType = KittyFaceType.Neutral;

		// Kitty powers on the client override any requested face with NoKitty. Both bare names and
		// their "01" forms are accepted; anything else logs a warning and shows Neutral.
		if(Top.client.IsKittyPowers()){
			faceType = KittyFaceType.NoKitty;
		} else if(face == "neutral" || face == "neutral01"){
			faceType = KittyFaceType.Neutral;
		} else if(face == "positive" || face == "positive01"){
			faceType = KittyFaceType.Positive;
		} else if(face == "superpositive" || face == "superpositive01"){
			faceType = KittyFaceType.SuperPositive;
		} else if(face == "negative" || face == "negative01"){
			faceType = KittyFaceType.Negative;
		} else if(face == "supernegative" || face == "supernegative01"){
			faceType = KittyFaceType.SuperNegative;
		} else if(face == "ridiculous" || face == "ridiculous01"){
			faceType = KittyFaceType.Ridiculous;
		} else {
			Debug.LogWarning("wrong face type: " + face);
			faceType = KittyFaceType.Neutral;
		}
		
		ChangeFace(faceType);
	}
	
	public void PlayKittySFX(string face, bool kittyVO, string hash)
	{
		// Plays nothing when noSFX is set or the client has kitty powers. Otherwise it picks the
		// vocal tools of the current stage; stages other than main menu, dating agency and date
		// only log a warning.
		if(!noSFX){
			if(!Top.client.IsKittyPowers()){
				if(kittyVO){
					switch(Top.Instance.topStage){
					case (int)TopFlow.MainMenu:
						Top.Instance.flowMainMenu.vocalTools.PlayKittyVO(face, hash);
						break;
					case (int)TopFlow.DatingAgency:
						Top.Instance.flowDatingAgency.vocalTools.PlayKittyVO(face, hash);
						break;
					case (int)TopFlow.Date:
						Top.Instance.flowDate.vocalTools.PlayKittyVO(face, hash);
						break;
					default:
						Debug.LogWarning("No vocal Tools in stage : " + Top.Instance.topStage);
						break;
					}
				} else {
					switch(Top.Instance.topStage){
					case (int)TopFlow.MainMenu:
						Top.Instance.flowMainMenu.vocalTools.PlayKitty(face);
						break;
					case (int)TopFlow.DatingAgency:
						Top.Instance.flowDatingAgency.vocalTools.PlayKitty(face);
						break;
					case (int)TopFlow.Date:
						Top.Instance.flowDate.vocalTools.PlayKitty(face);
						break;
					default:
						Debug.LogWarning("No vocal Tools in stage : " + Top.Instance.topStage);
						break;
					}
				}
			}
		}

	}
	
	private void ChangeFace(KittyFaceType faceType)
	{
		// The variant advances only when the same type is asked for twice running; switching type
		// shows the new type's current variant unchanged. Example: switching to Positive with its
		// counter at 1 shows Positive_1, asking again shows Positive_2, then Positive_3, then
		// wraps to Positive_1.
		bool updateIndex = true;
		if(faceType != kittyFaceType){
			updateIndex = false;
		}
		
		kittyFaceType = faceType;
		UpdateFaceSprite(updateIndex);
	}
	
	private void UpdateFaceSprite(bool updateIndex)
	{
		switch(kittyFaceType)
		{
		case KittyFaceType.Neutral:
			if(updateIndex){
				kittyNeutralFaceNumber += 1;
				if(kittyNeutralFaceNumber > neutralFaceCount)
				{
					kittyNeutralFaceNumber = 1;
				}
			}
			SetFaceSprite("Neutral", kittyNeutralFaceNumber);
			break;
			
		case KittyFaceType.Positive:
			if(updateIndex){
				kittyPositiveFaceNumber += 1;
				if(kittyPositiveFaceNumber > positiveFaceCount)
				{
					kittyPositiveFaceNumber = 1;
				}
			}
			
			SetFaceSprite("Positive", kittyPositiveFaceNumber);
			break;
			
		case KittyFaceType.SuperPositive:
			
			if(updateIndex){
				kittySuperPositiveFaceNumber += 1;
				if(kittySuperPositiveFaceNumber > superPositiveFaceCount)
				{
					kittySuperPositiveFaceNumber = 1;
				}
			}
			SetFaceSprite("SuperPositive", kittySuperPositiveFaceNumber);
			break;
			
		case KittyFaceType.Negative:
			
			if(updateIndex){
				kittyNegativeFaceNumber += 1;
				if(kittyNegativeFaceNumber > negativeFaceCount)
				{
					kittyNegativeFaceNumber = 1;
				}
			}
			
			SetFaceSprite("Negative", kittyNegativeFaceNumber);
			
			break;
			
		case KittyFaceType.SuperNegative:
			
			if(updateIndex){
				kittySuperNegativeFaceNumber += 1;
				if(kittySuperNegativeFaceNumber > superNegativeFaceCount)
				{
					kittySuperNegativeFaceNumber = 1;
				}
			}
			
			SetFaceSprite("SuperNegative", kittySuperNegativeFaceNumber);
			break;
			
		case KittyFaceType.Ridiculous:
			
			if(updateIndex){
				kittyRidiculousFaceNumber += 1;
				if(kittyRidiculousFaceNumber > ridiculousFaceCount)
				{
					kittyRidiculousFaceNumber = 1;
				}
			}
			
			SetFaceSprite("Ridiculous", kittyRidiculousFaceNumber);
			
			break;
			
		// NoKitty shows the "blank" sprite and moves no counter.
		case KittyFaceType.NoKitty:
			kittyFace.spriteName = "blank";
			kittyFace.MakePixelPerfect();
			kittyFace.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			break;
	    }
	}
	
	/// <summary>
	/// Sprite names take the form Name_N, for example "Negative_2". Scale is set after
	/// MakePixelPerfect so the 0.8 shrink applies on top of the sprite's native size.
	/// </summary>
	private void SetFaceSprite(string name, int number)
	{
		kittyFace.spriteName = string.Format("{0}_{1}", name, number);
		kittyFace.MakePixelPerfect();
		kittyFace.transform.localScale = new Vector3(0.8f, 0.8f, 1);
	}
}
