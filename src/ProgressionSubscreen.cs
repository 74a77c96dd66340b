/*
 * Runs the level-up progression screen for the player's current level. Populate reads column 4 of
 * that level's type_progression row. A "stereotype" type leads to the map, "personality conv"
 * opens the personality subscreen, and four fixed types set a progressionIndex before the kitty's
 * unlock message. On the map, up to three stereotypes not yet unlocked are made selectable. A
 * choice plays a bounce-out and then the unlock message, and ReturnToMainMenu reports
 * progressionIndex back to the main menu after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class ProgressionSubscreen : MonoBehaviour
{
    public MainMenu1 mainMenu;
    public GeneralUnlockProgressionSubscreen generalUnlockScreen;
    public PersonalityProgressionSubscreen personalityScreen;
    public MapSubscreen mapScreen;
    public GameObject buttonParent;

	/// <summary>
	/// Created on the first Populate and reused by ShowKitty afterwards.
	/// </summary>
	private KittyMessageUI kittyMessageUI;
    public UIButton confirmButton;
    public int progressionIndex = 0;

	List<StereotypeButton> stereotypeButtonList = new List<StereotypeButton>();

    public void Populate()
    {
        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(mapScreen.gameObject, false);
        NGUITools.SetActive(generalUnlockScreen.gameObject, false);
        NGUITools.SetActive(personalityScreen.gameObject, false);

        if (kittyMessageUI == null)
        {
			kittyMessageUI = KittyMessageUI.MakeHUD();
			kittyMessageUI.position = KittyMessageScreenPosition.TopCenter;
        }

        // A type that matches none of the branches leaves only this screen visible, with no
        // message or subscreen.
        string type = ConversationData.type_progression[Player.level][4];
		
        if (type == "stereotype")
        {
            ShowPreMapMessage();
        }
        else if (type == "personality conv")
        {
			personalityScreen.Populate();
		}
        else if (type == "kick clients")
        {
			// These fixed indices take the place of a stereotype index in progressionIndex. They
			// are what ShowProgressionMessage and ProgressionScreenFinished receive.
			progressionIndex = 17;
            ShowGeneralUnlockMessage();
        }
		else if (type == "radio")
		{
			progressionIndex = 18;
			ShowGeneralUnlockMessage();
		}
        else if (type == "bad habits conv")
        {
			progressionIndex = 16;
            ShowGeneralUnlockMessage();
        }
        else if (type == "guilty pleasures conv")
        {
			progressionIndex = 15;
            ShowGeneralUnlockMessage();
        }
    }
	
	public void StereotypeSelected(int stereotypeIndex)
	{
		// The chosen stereotype becomes the index that ReturnToMainMenu later reports.
		progressionIndex = stereotypeIndex;
		Top.Kitty.ForceHide(true);
		StartCoroutine(UnlockMapStereotypeCoroutine(progressionIndex));
	}
	
	public void ReturnToMainMenu()
	{
		if(mainMenu.kittyScreen.gameObject.activeSelf)
		{
			mainMenu.kittyScreen.Hide();
		}
		
		StartCoroutine(ReturnToMainMenuCoroutine());
	}
	
	/// <summary>
	/// Waits 0.3 seconds before hiding this screen and reporting progressionIndex to the main menu.
	/// </summary>
	private IEnumerator ReturnToMainMenuCoroutine()
	{
		yield return new WaitForSeconds(0.3f);
		NGUITools.SetActiveSelf( this.gameObject, false);
		mainMenu.ProgressionScreenFinished(progressionIndex);
	}
	
    public void ResetButtons()
    {
        for (int i = 0; i < stereotypeButtonList.Count; i++)
        {
            stereotypeButtonList[i].bgSprite.spriteName = "button_pink";
            NGUITools.SetActive(stereotypeButtonList[i].tick.gameObject, false);      
        }
    }

    private void SetupStereotypeUnlock()
    {
        mapScreen.Populate();
        // The map calls StereotypeSelected when a stereotype is picked.
        mapScreen.StereotypeSelected = StereotypeSelected;
        // So next stereotype is selectable. Call must be here cause must be done after Populate called.
        SetupSelectableStereotype();
    }

    // Find next available stereotype and make it selectable
    private void SetupSelectableStereotype()
    {
		List<int> availableStereotypeList =  GetAvailableStereotypeList();
		
		for(int i = 0; i < availableStereotypeList.Count; i++)
		{
			mapScreen.SetStereotypeSelectable(availableStereotypeList[i]);
		}
    }

   private List<int> GetAvailableStereotypeList()
    {
		// The scan covers levels 1 to 10 and stops once three not-yet-unlocked stereotypes are
		// found. If levels 1 and 2 are already unlocked, the list holds the stereotypes of levels
		// 3, 4 and 5.
		const int stereotypesUnlockedPerLevelCount = 3;
		
		List<int> unlockableStereotypeList = new List<int>();
        
        //§ Skip 1st level. Level 0 is not in ConversationData.type_progression readable list
        for (int i = 1; i < 11; i++)
        {
            string stereotypeString = ConversationData.type_progression[i][1];
            // Enum.Parse throws if column 1 does not name a StereoType member.
            int stereotypeIndex = (int) Enum.Parse(typeof(StereoType), stereotypeString);
            
            if (!Progression.stereotypesUnlocked.Contains(stereotypeIndex))
            {
				unlockableStereotypeList.Add(stereotypeIndex);

				if(unlockableStereotypeList.Count >= stereotypesUnlockedPerLevelCount)
				{
					break;
				}
            }
        }
        return unlockableStereotypeList;
    }
   
    public void ShowKitty(int lineNumber)
	{
        // Column 0 of the row is a gameText key and column 2 is the expression name.
        string expression = ConversationData.kitty_new_player[lineNumber][2];
        string textKey = ConversationData.kitty_new_player[lineNumber][0];
		string text = ConversationData.gameText[textKey];
        Top.Kitty.ShowMessage(text, expression, kittyMessageUI);
    }

    private void ShowPreMapMessage()
	{
		KittyMessageUI messageUI = KittyMessageUI.MakeDefault();
		messageUI.position = KittyMessageScreenPosition.MiddleCenter;

        // If player has no stereotypes unlock
        if (Progression.stereotypesUnlocked.Count == 0)
        {
            SetupStereotypeUnlock();
        }
        else
        {
            const int conversationKey = 6;
            // The text key adds a variation suffix to "#kitty_map", and the player's first name
            // replaces "@playerfirstname".
            string textKey = "#kitty_map" + TopKittyMessage.GetVariationKey(conversationKey);
            string text = ConversationData.gameText[textKey];
	        text = text.Replace("@playerfirstname", Player.character.customFirstName);
            mainMenu.kittyScreen.ShowKittyClipboard(textKey, text, PreMapMessageFinished);
        }
	}

    private void ShowStereotypeUnlockMessage(int stereotypeIndex)
	{
        mainMenu.kittyScreen.ShowProgressionMessage(stereotypeIndex, StereotypeMessageFinished);
    }

    public void ShowGeneralUnlockMessage()
	{
        mainMenu.kittyScreen.ShowProgressionMessage(progressionIndex, PreUnlockStoryMessageFinished);
    }

    public void ShowPersonalityUnlockMessage()
	{
        mainMenu.kittyScreen.ShowProgressionMessage(progressionIndex, PersonalityMessageFinished);
    }

    #region Events
	private void PreMapMessageFinished(string hash)
	{
		mainMenu.kittyScreen.Hide();
        SetupStereotypeUnlock();
	}
	
    private void StereotypeMessageFinished(string hash)
	{
        ReturnToMainMenu();
    }

    private void PreUnlockStoryMessageFinished(string hash)
	{
		mainMenu.kittyScreen.Hide(false);
        generalUnlockScreen.Populate(progressionIndex);
    }

    private void PersonalityMessageFinished(string hash)
	{
        ReturnToMainMenu();
    }
	
	
    #endregion

    #region Animations
    /// <summary>
    /// Waits 0.5 seconds after starting the bounce-out before the unlock message appears.
    /// </summary>
    private IEnumerator UnlockMapStereotypeCoroutine(int stereotypeIndex)
    {
        mapScreen.GetComponent<Animation>().Play("generalBounceOut");
        yield return new WaitForSeconds(0.5f);
        ShowStereotypeUnlockMessage(stereotypeIndex);
    }

    #endregion
}
