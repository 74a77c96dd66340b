/*
 * Plays a timed gift-reveal sequence on a letter and lets the player close it only once the
 * sequence ends. Populate runs Reset, then starts DoAnimation, which shows the closed box and
 * header, opens the box and calls RevealGift. It then shows the gift name and finally sets
 * canClose. RevealGift reads the image, rotation and name from the gift_information row for the
 * gift. Close hands control back to letterSubscreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftLetterSubscreen : MonoBehaviour {
	
	// Editor Variables
	//**********************************
	public LetterSubscreen letterSubscreen;
	public GameObject closedBoxObject;
	public GameObject openBoxObject;
	public GameObject tapObject;
	public TweenAlpha backgroundGlowTweenAlpha;
	public TweenScale decorationTweenScale;
	public TweenPosition giftImageTweenPosition;
	public UIGiftImageController giftImageController;
	public UILabel giftHeaderLabel;
	public UILabel giftNameLabel;
	
	// Private Variables
	//**********************************
	private int giftID;
	/// <summary>
	/// False from Reset until the sequence ends; Close ignores taps while false.
	/// </summary>
	private bool canClose;

	// Public Functions
	//**********************************
	public void Populate(int giftNumber)
	{
		// Reset runs before activation, so a second gift starts from hidden objects and rewound
		// tweens.
		Reset();
		
		NGUITools.SetActive(gameObject, true);
		giftID = giftNumber;
		StartCoroutine(DoAnimation());
	}
	
	public void Close()
	{
		// Taps before the sequence ends, about 4.55 s after Populate (0.3 + 1.5 + 0.5 + 1.0 +
		// 1.25), do nothing.
		if (canClose)
		{
			NGUITools.SetActive(gameObject, false);
			letterSubscreen.ShowCloseButton();
		}
	}
	
	// Private Functions
	//**********************************
	private void RevealGift()
	{
		// Gift 0 reads row 1: column 4 holds the sprite name, column 5 the angle and column 0 the
		// name key.
		int thisDecorationIndex = giftID + 1;
		giftImageController.giftSprite.spriteName = ConversationData.gift_information[thisDecorationIndex][4];
		giftImageController.ForceUpdate();

        // Set the angle of the spite
        float angleFloat = 0.0f;
        // An angle that won't parse resets the rotation to zero, so no earlier gift's tilt is left
        // over.
        if (ToolBox.TryParseFloat(ConversationData.gift_information[thisDecorationIndex][5], out angleFloat))
        {
            giftImageController.transform.rotation = Quaternion.Euler(0f, 0f, angleFloat);
        }
        else
        {
            giftImageController.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
		
		string giftNameHash = ConversationData.gift_information[thisDecorationIndex][0];
		giftNameLabel.text = ConversationData.gameText[giftNameHash];
		
		NGUITools.SetActive(giftImageController.gameObject, true);
		giftImageTweenPosition.PlayForward();
	}

	private IEnumerator DoAnimation()
	{
		NGUITools.SetActive(closedBoxObject, true);
		closedBoxObject.GetComponent<Animation>().Play("generalBounceIn");
		NGUITools.SetActive(backgroundGlowTweenAlpha.gameObject, true);
		backgroundGlowTweenAlpha.PlayForward();

		// Clips are played by index 1, 0, 2 and 1, so giftAudioClip needs at least three entries.
		letterSubscreen.GetComponent<AudioSource>().PlayOneShot(letterSubscreen.giftAudioClip[1]);
		
		yield return new WaitForSeconds(0.3f);
		
		NGUITools.SetActive(giftHeaderLabel.gameObject, true);
		giftHeaderLabel.GetComponent<Animation>().Play("generalBounceIn");

		letterSubscreen.GetComponent<AudioSource>().PlayOneShot(letterSubscreen.giftAudioClip[0]);
		
		yield return new WaitForSeconds(1.5f);
		
		NGUITools.SetActive(closedBoxObject, false);
		NGUITools.SetActive(openBoxObject, true);
		NGUITools.SetActive(decorationTweenScale.gameObject, true);
		decorationTweenScale.PlayForward();
		
		yield return new WaitForSeconds(0.5f);
		
		RevealGift();

        letterSubscreen.GetComponent<AudioSource>().PlayOneShot(letterSubscreen.giftAudioClip[2]);
		
		yield return new WaitForSeconds(1.0f);
		
		NGUITools.SetActive(giftNameLabel.gameObject, true);
		giftNameLabel.GetComponent<Animation>().Play("generalBounceIn");

		letterSubscreen.GetComponent<AudioSource>().PlayOneShot(letterSubscreen.giftAudioClip[1]);
		
		yield return new WaitForSeconds(1.25f);
		
		EnableClose();
	}
	
	private void EnableClose()
	{
		NGUITools.SetActive(tapObject, true);
		canClose = true; 
	}
	
	private void Reset()
	{
		NGUITools.SetActive(closedBoxObject, false);
		NGUITools.SetActive(openBoxObject, false);
		NGUITools.SetActive(decorationTweenScale.gameObject, false);
		NGUITools.SetActive(giftImageController.gameObject, false);
		NGUITools.SetActive(giftHeaderLabel.gameObject, false);
		NGUITools.SetActive(giftNameLabel.gameObject, false);
		NGUITools.SetActive(backgroundGlowTweenAlpha.gameObject, false);
		NGUITools.SetActive(tapObject, false);
		
		backgroundGlowTweenAlpha.ResetToBeginning();
		decorationTweenScale.ResetToBeginning();
		// Rewinding the tweens lets PlayForward replay them from the start on the next gift.
		giftImageTweenPosition.ResetToBeginning();
		
		canClose = false;
	}
}
