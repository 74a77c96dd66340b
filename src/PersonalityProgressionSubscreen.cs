/*
 * Shows five personality buttons, turns off the ones whose conversation is already unlocked, and
 * lets the player pick one of the rest. Continue plays the bounce-out, then passes a progression
 * index to the parent ProgressionSubscreen to show the unlock message. Until the tutorial message
 * has been seen, the title stays hidden until that message's callback.
 */
using UnityEngine;
using System;
using System.Collections;

public class PersonalityProgressionSubscreen : MonoBehaviour 
{
	public ProgressionSubscreen	progressionSubscreen;
	public UIButton 			activityButton;
	public UIButton 			organisationButton;
	public UIButton 			socialButton;
	public UIButton				traditionButton;
	public UIButton 			spicinessButton;
	public GameObject 			continueButton;
	public GameObject 			titleObject;

	/// <summary>
	/// Order 0 to 4 matches the button numbers in ButtonSelected and the switch in
	/// ShowMessageCoroutine.
	/// </summary>
	UIButton[]					buttonArray			= new UIButton[5];
	/// <summary>
	/// -1 means nothing is picked yet; Populate resets it.
	/// </summary>
	int 						selectedButtonNumber= -1;


	public void Populate()
	{
		NGUITools.SetActive(gameObject, true);

		buttonArray[0]							= activityButton;
		buttonArray[1]							= organisationButton;
		buttonArray[2]							= socialButton;
		buttonArray[3]							= traditionButton;
		buttonArray[4]							= spicinessButton;

		SetupButtons();

		NGUITools.SetActive(continueButton, false);

		selectedButtonNumber					= -1;

		if(Player.tutorial.HasSeenMessage("#tutorial61"))
		{
			NGUITools.SetActive(titleObject, true);
		}
		else
		{
			Top.ShowTutorialMessage("#tutorial61");
			Top.SetTutorialCallback(OnTutorialMessageFinished);
			NGUITools.SetActive(titleObject, false);
		}
	}

	void SetupButtons()
	{
		// Buttons 0 to 4 are checked against conversations 08 to 12 in order; an unlocked one gets
		// turned off.
		if(Progression.conversationsUnlocked.Contains(08))
		{
			TurnOffButton(activityButton);
		}
		if(Progression.conversationsUnlocked.Contains(09))
		{
			TurnOffButton(organisationButton);
		}
		if(Progression.conversationsUnlocked.Contains(10))
		{
			TurnOffButton(socialButton);
		}
		if(Progression.conversationsUnlocked.Contains(11))
		{
			TurnOffButton(traditionButton);
		}
		if(Progression.conversationsUnlocked.Contains(12))
		{
			TurnOffButton(spicinessButton);
		}
	}

	public void ContinuePressed()
	{
		GetComponent<Animation>().Play("generalBounceOut");
		StartCoroutine(ShowMessageCoroutine());
		progressionSubscreen.mainMenu.PlayContinueSFX();
	}

	IEnumerator ShowMessageCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
	
		int progressionIndex = 0;
		
		// Buttons 0 to 4 map to indices 10 to 14; if nothing was picked (-1), the index stays 0.
		switch(selectedButtonNumber)
		{
		case 0:
			progressionIndex = 10;
			break;
		case 1:
			progressionIndex = 11;
			break;
		case 2:
			progressionIndex = 12;
			break;
		case 3:
			progressionIndex = 13;
			break;
		case 4:
			progressionIndex = 14;
			break;
		}
		
		progressionSubscreen.progressionIndex 		= progressionIndex;
		progressionSubscreen.ShowPersonalityUnlockMessage();
	}

	public void ButtonSelected(int buttonNumber)
	{
		// The continue button only appears, with its bounce-in, on the first pick.
		if(selectedButtonNumber == -1)
		{
			NGUITools.SetActive(continueButton, true);
			continueButton.GetComponent<Animation>().Play("generalBounceIn");
		}
		selectedButtonNumber 			= buttonNumber;

		// Every button is reset to pink, then the chosen one turns green.
		for(int i = 0; i < 5; ++i)
		{
			SetButtonSelection(buttonArray[i], false);
		}

		SetButtonSelection(buttonArray[buttonNumber], true);
		progressionSubscreen.mainMenu.PlaySelectionSFX();
	}

	void SetButtonSelection(UIButton button, bool selected)
	{
		UISprite buttonSprite					= button.GetComponent<UISprite>();

		if(selected)
		{
			buttonSprite.spriteName				= "button_green";
		}
		else
		{
			buttonSprite.spriteName				= "button_pink";
		}
	}

	void TurnOffButton(UIButton button)
	{
		// Both the button and its sprite are disabled, and the tick object is shown instead.
		button.enabled							= false;

		UISprite buttonSprite					= button.GetComponent<UISprite>();
		buttonSprite.enabled					= false;

		ProgressionPersonalityButton ppButton	= button.GetComponent<ProgressionPersonalityButton>();
		NGUITools.SetActive(ppButton.tickObject, true);
	}

	void OnTutorialMessageFinished(string hash)
	{
		// The callback is cleared before the title appears.
		Top.SetTutorialCallback(null);
		NGUITools.SetActive(titleObject, true);
	}
}
