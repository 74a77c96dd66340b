/*
 * Shows full-screen kitty messages for unlocks, level 20, the end of the game and a clipboard
 * welcome, then reports back through a callback. Each public Show method stores the callback in
 * MessageFinished and sets hashString. It then calls ShowMessage, which shows the line, plays
 * voice and light rays, and enables the advance button after 0.5 s. AdvanceColliderClicked either
 * steps through the three end-game lines or calls the callback with hashString. Only one callback
 * is kept, so a new message replaces the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KittySubscreen : MonoBehaviour {
    public delegate void MessageEventHandler(string hash);
	/// <summary>
	/// Holds the callback of the most recent Show call only; AdvanceColliderClicked invokes it.
	/// </summary>
	private MessageEventHandler MessageFinished;
	
	// Editor Variables
	//**********************************
	public UISprite kittySprite;
	public SpeechBubble speechBubble;
	public GameObject uiParentObject;
	public UIAtlas kittyUnlocksAtlas1;
	public UIAtlas kittyUnlocksAtlas2;
	public GameObject advanceButtonObject;
	public TweenScale lightRaysTweenScale;
	
	// Private Variables
	//**********************************
	private string currentImageName;
	/// <summary>
	/// Message id passed to MessageFinished and used to step through the end-game chain.
	/// </summary>
	private string hashString;
	
	/// <summary>
	/// True while the end-game lines are being shown, so clicks advance the chain instead of
	/// finishing.
	/// </summary>
	private bool showingGameCompleteMessage;
	
	// Public Functions
	//**********************************
    public void ShowProgressionMessage(int progressionIndex, MessageEventHandler finishedCallback)
    {
        MessageFinished = finishedCallback;

        UIAtlas targetAtlas = kittyUnlocksAtlas1;
        string spriteName = null;
        string localizationHash = null;

        // Steps 0 to 9 use the second atlas and all others the first one.
        if (progressionIndex < 10)
        {
            targetAtlas = kittyUnlocksAtlas2;
        }

        // A step outside 0 to 18 leaves the sprite name and key null.
        switch (progressionIndex)
        {
            case 0: // Edgy
                localizationHash = "#kittylevel20";
                spriteName = "unlock_edgy";
                break;
            case 1: // Vintage
                localizationHash = "#kittylevel21";
                spriteName = "unlock_vintage";
                break;
            case 2: // Hippy
                localizationHash = "#kittylevel22";
                spriteName = "unlock_hippy";
                break;
            case 3: // Chic
                localizationHash = "#kittylevel23";
                spriteName = "unlock_chic";
                break;
            case 4: // Arty
                localizationHash = "#kittylevel24";
                spriteName = "unlock_arty";
                break;
            case 5: // Practical
                localizationHash = "#kittylevel25";
                spriteName = "unlock_practical";
                break;
            case 6: // Sporty
                localizationHash = "#kittylevel26";
                spriteName = "unlock_sporty";
                break;
            case 7: // Glam
                localizationHash = "#kittylevel27";
                spriteName = "unlock_glam";
                break;
            case 8: // Geeky
                localizationHash = "#kittylevel28";
                spriteName = "unlock_geeky";
                break;
            case 9: // Hipster
                localizationHash = "#kittylevel29";
                spriteName = "unlock_hipster";
                break;
            case 10: // Activity
                localizationHash = "#kittylevel32";
                spriteName = "unlock_activity";
                break;
            case 11: // Organisation
                localizationHash = "#kittylevel34";
                spriteName = "unlock_organisation";
                break;
            case 12: // Social
                localizationHash = "#kittylevel33";
                spriteName = "unlock_social";
                break;
            case 13: // Tradition
                localizationHash = "#kittylevel36";
                spriteName = "unlock_tradition";
                break;
            case 14: // Spice
                localizationHash = "#kittylevel35";
                spriteName = "unlock_spice";
                break;
            case 15: // Guilty Pleasure
                localizationHash = "#kittylevel37";
                spriteName = "unlock_guiltypleasure";
                break;
            case 16: // Bad Habits
                localizationHash = "#kittylevel38";
                spriteName = "unlock_badhabbit";
                break;
            case 17: // Security
                localizationHash = "#kittylevel30";
                spriteName = "unlock_security";
                break;
            case 18: // Radio Shows
                localizationHash = "#kittylevel31";
                spriteName = "unlock_radio";
                break;
        }
		
		hashString = localizationHash;
        // The kitty_level_unlock row whose id matches supplies the text key in column 0.
        string lineHash = ConversationData.GetRowFromID(hashString, ConversationData.kitty_level_unlock)[0];

        string message = ConversationData.gameText[lineHash];
		
		ShowMessage(targetAtlas, spriteName, message, lineHash);
    }
	
	public void ShowKittyLevel20Message(MessageEventHandler finishedCallback)
	{
		MessageFinished = finishedCallback;
		
		hashString = "#kittylevel39";

        string lineHash = ConversationData.GetRowFromID(hashString, ConversationData.kitty_level_unlock)[0];

		string message = ConversationData.gameText[lineHash];
		
		ShowMessage(kittyUnlocksAtlas1, "level20", message, lineHash);
	}
	
	public void ShowGameCompleteMessage(MessageEventHandler finishedCallback)
	{
		MessageFinished = finishedCallback;
		
		ShowGameCompleteMessage(true);
		
		// The end-game chain starts before the achievement unlocks, and the achievement unlocks on
		// every call.
		Top.UnlockAchievement("#achievement27");
	}
	
	public void ShowKittyClipboard(string hash, string line, MessageEventHandler finishedCallback)
	{
		MessageFinished = finishedCallback;
		hashString = hash;
		ShowMessage(kittyUnlocksAtlas1, "welcome", line, hash);
	}
	
	public void Hide() 
	{ 
		Hide(true); 
	}
	
	public void Hide(bool animate) 
	{
		// Clearing it makes the next ShowMessage play the bounce-in again even for the same
		// sprite.
		currentImageName = null;
		
		if (animate)
		{
			uiParentObject.GetComponent<Animation>().Play("generalBounceOut");
			StartCoroutine(HideCoroutine());
		}
		else
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
	
	// Private Functions
	//**********************************
	private IEnumerator HideCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(gameObject, false);	
	}
	public void AdvanceColliderClicked()
	{
		// During the end-game chain each click shows the next line and skips the callback. The
		// callback runs only after the last line or for other messages.
		if(!ShowGameCompleteMessage(false) && MessageFinished != null)
		{
			MessageFinished(hashString);
		}

		// Hidden after the click; ShowMessage re-enables it after 0.5 s if a new line was shown.
		NGUITools.SetActive(advanceButtonObject, false);
	}
	
	private void ShowMessage(UIAtlas atlas, string spriteName, string line, string hash)
	{
		// Stops a pending HideCoroutine or EnableTap, so a hide in progress can't deactivate a new
		// message and taps aren't enabled early.
		StopAllCoroutines();
		
		if (!gameObject.activeSelf)
		{
			NGUITools.SetActive(gameObject, true);
		}
		
		// Every message gets the player's first name substituted for the "@playerfirstname"
		// marker.
		line = line.Replace("@playerfirstname", Player.character.customFirstName);
		speechBubble.NextLineSmall(line);
		
		lightRaysTweenScale.ResetToBeginning();
		lightRaysTweenScale.PlayForward();
		
		if (spriteName != currentImageName)
		{
			kittySprite.atlas = atlas;
			kittySprite.spriteName = spriteName;
			currentImageName = spriteName;
			uiParentObject.GetComponent<Animation>().Play("generalBounceIn");
		}

        Top.Instance.flowMainMenu.vocalTools.PlayKittyVO("superpositive", hash);
		
		NGUITools.SetActive(advanceButtonObject, false);
		StartCoroutine(EnableTap());
	}
	
	private bool ShowGameCompleteMessage(bool start)
	{
		// A plain click with no chain running returns false, so the caller invokes the callback.
		if (!start && !showingGameCompleteMessage)
		{
			return false;
		}
		
		showingGameCompleteMessage = true;
		
		// Chain: start shows 41, then clicks show 42 and 43, and the click after 43 clears the
		// flag and returns false, ending with hashString "#kittylevel43".
		if (start)
		{
			hashString = "#kittylevel41";
		}
		else if(hashString == "#kittylevel41")
		{
			hashString = "#kittylevel42";
		}
		else if(hashString == "#kittylevel42")
		{
			hashString = "#kittylevel43";
		}
		else if(hashString == "#kittylevel43")
		{
			showingGameCompleteMessage = false;
			return false;
		}

        string lineHash = ConversationData.GetRowFromID(hashString, ConversationData.kitty_level_unlock)[0];

        string message = ConversationData.gameText[lineHash];
		
		ShowMessage(kittyUnlocksAtlas1, "kittylove", message, lineHash);
		
		return true;
	}
	
	private IEnumerator EnableTap()
	{
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(advanceButtonObject, true);
	}
}
