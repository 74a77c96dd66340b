/*
 * Drives the player profile panel in the main menu. Populate copies the player's character into a
 * separate avatar and fills its labels, sprites and colours from the global Player state. It then
 * sets the level bar, the reputation text, colour, dial and face, and the online toggle. The
 * button handlers swap between the home, delete, edit and disable-online panels. The online
 * handlers record opt-in changes so that BackToMainMenu can create the online character when the
 * screen closes.
 */
using System;
using Prime31;
using UnityEngine;

public class PlayerProfileScreen : MonoBehaviour
{
	public MainMenu1 mainMenu;
	public SwapProfileScreen swapProfileScreen;
	
	public GameObject homeGUI;
	public GameObject deleteGUI;
	public GameObject editGUI;
	public GameObject disableOnlineGUI;

	public CharacterBody characterBody;

	public UISprite questionMark;
	/// <summary>
	/// Each of these arrays gets the same text in every slot, and Populate writes indices 0 to 2
	/// directly, so each needs at least three elements.
	/// </summary>
	public UILabel[] characterName;
	public UILabel[] birthday;
	public UILabel[] horoscopeLabel;

	// 0-player, 1 -player swap, 2 - something else
	public UISprite[] genderSprite;
	public UISprite sexualitySprite;
	public UISprite[] horoscopeSprite;
	
	/// <summary>
	/// Populate writes five slots in a fixed order: active/relaxed, control/free,
	/// introvert/extrovert, oldschool/experimental, romantic/spicy. Both arrays need at least five
	/// entries.
	/// </summary>
	public UISprite[] personality;
	public UILabel[] personalityLabels;

	public UISprite hairColourSprite;
	public UISprite eyeColourSprite;

	public UISlider levelSlider;
	/// <summary>
	/// arrowRotate and levelNumberText are indexed 0 and 1 only, so each needs at least two
	/// entries.
	/// </summary>
	public GameObject[] arrowRotate;
	public UILabel[] levelNumberText;
	public UILabel jobTitle;
	public UILabel reputationText;
	/// <summary>
	/// Indexed 0 to 4 by GetReputationColourFromLevel, so it needs at least five colours.
	/// </summary>
	public Color[] levelColour;
	public UIToggle onlineToggle;
	public UILabel onlineLabel;
	/// <summary>
	/// Set only when SetupOnlineStatus changes the toggle's value, so the change callback that
	/// follows is ignored once.
	/// </summary>
	private bool doingToggleSetup = false;
	/// <summary>
	/// Set when the player turns online on during this visit. BackToMainMenu then adds an
	/// OnlineCharacter; SetupOnlineStatus and ConfirmOnlineDisabled clear it.
	/// </summary>
	private bool createAvatarOnClose = false;

	public UILabel cloudSaveButtonLabel;
	
	public AudioSource audioSource;
    public AudioClip[] openAudio;
    public AudioClip editProfileAudio;
	public AudioClip kittyDisapproveAudio;

	// Populate with all relevant information \ sprites
	public void Populate()
	{
		Debug.Log("Player Online ID = " + Player.onlineID);
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(homeGUI, true);
		NGUITools.SetActive(deleteGUI, false);
		NGUITools.SetActive(editGUI, false);
		NGUITools.SetActive(disableOnlineGUI, false);
		
		NGUITools.SetActive(swapProfileScreen.gameObject, false);

		// Mini character setup
		characterBody.character = ScriptableObject.CreateInstance<Character>();
		characterBody.character.CharacterImport(Player.character.CharacterExport());
		characterBody.GenerateCharacter();
		
		characterBody.charAnim.SnapPlayer();
		if (CharacterConversationState.instance.hasBeenPressedAlready)
		{
			characterBody.charAnim.ChangeExpression(Tags.expressionPlayerSurprised);
		}
		else
		{
			characterBody.charAnim.ChangeExpression(Tags.expressionPlayerDefault);
		}
		characterBody.charAnim.idleAnimate = false;
		characterBody.charAnim.DontBlink();
		NGUITools.SetActive(characterBody.gameObject, true);

		
		NGUITools.SetActive(questionMark.gameObject, false);
		
		characterName[0].text = characterBody.character.customFirstName + " " + characterBody.character.customLastName;
		characterName[1].text = characterBody.character.customFirstName + " " + characterBody.character.customLastName;
		characterName[2].text = characterBody.character.customFirstName + " " + characterBody.character.customLastName;
		
		// genderNumber 0 shows male and any other value shows female. For likesNumber, 0 is male,
		// 1 is female and anything else is both.
		if (characterBody.character.genderNumber == 0)
		{
			genderSprite[0].spriteName = "male";
			genderSprite[1].spriteName = "male";
			genderSprite[2].spriteName = "male";
		}
		else
		{
			genderSprite[0].spriteName = "female";
			genderSprite[1].spriteName = "female";
			genderSprite[2].spriteName = "female";
		}
		if (characterBody.character.likesNumber == 0)
		{
			sexualitySprite.spriteName = "male";
		}
		else if (characterBody.character.likesNumber == 1)
		{
			sexualitySprite.spriteName = "female";
		}
		else
		{
			sexualitySprite.spriteName = "both_gender";
		}
		
		// NGUI's MakePixelPerfect resizes each widget to its newly assigned sprite, so it must run
		// after the spriteName changes.
		genderSprite[0].MakePixelPerfect();
		sexualitySprite.MakePixelPerfect();
		genderSprite[1].MakePixelPerfect();
		genderSprite[2].MakePixelPerfect();
	
		// Eye and Hair
		#region HairEye
		string[] temp01 = CharacterData.colour_eyes[characterBody.character.eyeColourPreference][1].Split('/');
		float d0_eyeR = ToolBox.ParseFloat(temp01[0]) / 255f;
		float d0_eyeG = ToolBox.ParseFloat(temp01[1]) / 255f;
		float d0_eyeB = ToolBox.ParseFloat(temp01[2]) / 255f;
		
		eyeColourSprite.color = new Color(d0_eyeR, d0_eyeG, d0_eyeB);
		
		string[] temp02 = CharacterData.colour_hair_female[characterBody.character.hairColourPreference][1].Split('/');
		float d0_hairR = ToolBox.ParseFloat(temp02[0]) / 255f;
		float d0_hairG = ToolBox.ParseFloat(temp02[1]) / 255f;
		float d0_hairB = ToolBox.ParseFloat(temp02[2]) / 255f;
		
		hairColourSprite.color = new Color(d0_hairR, d0_hairG, d0_hairB);
		#endregion

  		#region HOROSCOPE
		FillHoroscope(characterBody.character.horoscopeNumber, horoscopeSprite[0]);
		FillHoroscope(characterBody.character.horoscopeNumber, horoscopeSprite[1]);
		FillHoroscope(characterBody.character.horoscopeNumber, horoscopeSprite[2]);
		#endregion

		// Birthdays and Horoscopes
		birthday[0].text = ConversationData.gameText["#months" + characterBody.character.birthdayMonth] + " " + characterBody.character.birthdayDay;
		birthday[1].text = ConversationData.gameText["#months" + characterBody.character.birthdayMonth] + " " + characterBody.character.birthdayDay;
		birthday[2].text = ConversationData.gameText["#months" + characterBody.character.birthdayMonth] + " " + characterBody.character.birthdayDay;

		horoscopeLabel[0].text = ConversationData.gameText["#horoscope" + characterBody.character.horoscopeNumber];
		horoscopeLabel[1].text = ConversationData.gameText["#horoscope" + characterBody.character.horoscopeNumber];
		horoscopeLabel[2].text = ConversationData.gameText["#horoscope" + characterBody.character.horoscopeNumber];
		
		#region PERSONALITY
		FillPersonality(characterBody.character);		
		#endregion

		// Column 2 of the current level's threshold row is the XP at which this level began. It
		// becomes the lower bound of the progress bar.
		int d0_oldThreshold = int.Parse(ConversationData.level_thresholds[Player.level][2]);

		levelNumberText[0].text = Player.level + string.Empty;
		levelNumberText[1].text = Player.level + string.Empty;
		// Column 13 is not shown text but a key into gameText for the job title.
		string bossTitleKey = ConversationData.level_thresholds[Player.level][13];
		string bossTitle = ConversationData.gameText[bossTitleKey];
		
		//ČeŠtině -added Female and Male Occupation translation
		if(ConversationData.currentTranslationLanguage == GameLanguage.Czech)
		{
			bossTitle = TranslationText.ReplaceCzechGenderOccupation(bossTitle,(Gender)Player.character.genderNumber);
		}

		// SPANISH Female and Male Occupation title support.
		if(ConversationData.currentTranslationLanguage == GameLanguage.Spanish)
		{
			bossTitle = TranslationText.ReplaceSpanishGenderText(bossTitle,(Gender)Player.character.genderNumber);
		}
	
		jobTitle.text = bossTitle;
		// The slider shows the fraction of this level's XP span already earned. With a start of
		// 100, nextLevelXP 300 and xpTotal 250, it shows 150 / 200 = 0.75.
		levelSlider.value = (float)(Player.xpTotal - d0_oldThreshold) / (float)(Player.nextLevelXP - d0_oldThreshold);
		
        UpdateReputationTextFromLevel(Player.reputationLevel);

		// The dial turns -1.8 degrees about z for each reputation point, so 50 points turns it -90
		// degrees and 100 turns it -180.
		arrowRotate[0].transform.localEulerAngles = new Vector3(0, 0, Player.reputationTotal * -1.8f);
		arrowRotate[1].transform.localEulerAngles = new Vector3(0, 0, Player.reputationTotal * -1.8f);

        // This replaces the expression chosen earlier in Populate with one based on reputation
        // level.
        CharacterExpressionFromLevel(Player.reputationLevel);

		cloudSaveButtonLabel.text = SocialStuff.iCloudButtonName;

		//Sets up the online toggle
		SetupOnlineStatus();

        // The int overload of Random.Range excludes its upper bound, so any clip can be picked. An
        // empty openAudio array would throw on the index.
        audioSource.PlayOneShot(openAudio[UnityEngine.Random.Range(0, openAudio.Length)]);
	}
	
	public void EditCharacter()
	{
		// This screen is deactivated before the character creator is populated, and the menu
		// animations are sent offscreen.
		NGUITools.SetActive(gameObject, false);
		mainMenu.createCharacter.Populate();
		mainMenu.menuAnimation.SetAllOffscreen();
        mainMenu.flowMainMenu.flowTop.sfxAudioSource.PlayOneShot(editProfileAudio);
	}
	
	public void SwitchProfile()
	{
		// This object stays active but homeGUI is hidden, because the swap panel shares this
		// screen.
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(homeGUI, false);
		swapProfileScreen.Populate();
	}

	public void BackToMainMenu()
	{
		// The online character is created only on leaving, and only if the toggle turned online on
		// during this visit.
		if(createAvatarOnClose == true)
		{
			OnlineCharacter newCharacter = Top.go.AddComponent<OnlineCharacter>();
			newCharacter.UpdateLocalPlayer();
		}

		mainMenu.audioSource.PlayOneShot(mainMenu.backAudio);
		mainMenu.BackToMainScreen(false);
	}
	
	#region Delete Player
	/// <summary>
	/// The delete panel and the edit panel each hide the other two panels, so only one of the three
	/// shows at a time.
	/// </summary>
	public void DeleteProfileGUI()
	{
		NGUITools.SetActive(homeGUI, false);
		NGUITools.SetActive(deleteGUI, true);
		NGUITools.SetActive(editGUI, false);
		characterBody.charAnim.ChangeExpression("distraught player");
		mainMenu.PlaySelectionSFX();
	}

	public void EditCharacterGUI()
	{
		NGUITools.SetActive(homeGUI, false);
		NGUITools.SetActive(deleteGUI, false);
		NGUITools.SetActive(editGUI, true);
		characterBody.charAnim.ChangeExpression("worried player");
		mainMenu.PlaySelectionSFX();
	}

	/// <summary>
	/// Removes the player's online character while it is still the player's, wipes save slot "GameA"
	/// and its rolling backups, removes the online scores, then returns to the title screen.
	/// </summary>
	public void NewGame ()
	{
		OnlineCharacter newCharacter = Top.go.AddComponent<OnlineCharacter>();
		newCharacter.DeleteCharacter(Player.character);

		SwapProfileScreen.DeletePlayer("GameA");
		
		SaveHelper.RemoveAllRollingBackups();
		
		OnlineHighScores.Instance.DeletePlayer();
		
		mainMenu.flowMainMenu.flowTop.BackToTitleScreen();
	}

	#endregion

	#region Reputation GUI
    /// <summary>
    /// The label text and its colour are derived from the same reputation level so that they stay
    /// in step.
    /// </summary>
    private void UpdateReputationTextFromLevel(int reputationLevel)
    {
        reputationText.text = GetReputationTextFromLevel(reputationLevel);
        reputationText.color = GetReputationColourFromLevel(reputationLevel);
    }
    
	/// <summary>
	/// Levels 0 and 1 and any out-of-range value all show "#title01". Level 3, for example, shows
	/// gameText["#title03"].
	/// </summary>
	public string GetReputationTextFromLevel(int reputationLevel)
    {
        switch (reputationLevel)
        {
            case 0:
                return ConversationData.gameText["#title01"];
            case 1:
                return ConversationData.gameText["#title01"];
            case 2:
               return ConversationData.gameText["#title02"];
            case 3:
               return ConversationData.gameText["#title03"];
            case 4:
                return ConversationData.gameText["#title04"];
            case 5:
                return ConversationData.gameText["#title05"];
            default:
                return ConversationData.gameText["#title01"];
        }  
    }

    /// <summary>
    /// The mapping lines up with GetReputationTextFromLevel: level 3 gives levelColour[2], and
    /// levels 0, 1 and unknown values give levelColour[0].
    /// </summary>
    public Color GetReputationColourFromLevel(int reputationLevel)
    {
        switch (reputationLevel)
        {
            case 0:
                return levelColour[0];
            case 1:
                return levelColour[0];
            case 2:
                return levelColour[1];
            case 3:
                return levelColour[2];
            case 4:
                return levelColour[3];
            case 5:
                return levelColour[4];
            default:
                return levelColour[0];
        }
    }

    /// <summary>
    /// Numbers 0 to 11 map to Aries through Pisces in the "Horoscope 1" sprite folder. Any other
    /// number logs a warning and leaves the sprite as it was.
    /// </summary>
    private void FillHoroscope(int horoscopeNumber, UISprite sprite)
    {
        switch (horoscopeNumber)
        {
            case 0:
                sprite.spriteName = "Horoscope 1/Aries";
                break;
            case 1:
                sprite.spriteName = "Horoscope 1/Taurus";
                break;
            case 2:
                sprite.spriteName = "Horoscope 1/Gemini";
                break;
            case 3:
                sprite.spriteName = "Horoscope 1/Cancer";
                break;
            case 4:
                sprite.spriteName = "Horoscope 1/Leo";
                break;
            case 5:
                sprite.spriteName = "Horoscope 1/Virgo";
                break;
            case 6:
                sprite.spriteName = "Horoscope 1/Libra";
                break;
            case 7:
                sprite.spriteName = "Horoscope 1/Scorpio";
                break;
            case 8:
                sprite.spriteName = "Horoscope 1/Sagittarius";
                break;
            case 9:
                sprite.spriteName = "Horoscope 1/Capricorn";
                break;
            case 10:
                sprite.spriteName = "Horoscope 1/Aquarius";
                break;
            case 11:
                sprite.spriteName = "Horoscope 1/Pisces";
                break;
            default:
                Debug.LogWarning("error with horoscope number");
                break;
        }
    }

    /// <summary>
    /// Trait slot k uses personality string 2k when the flag is true and 2k + 1 when false. For
    /// example, pRom false gives GetPersonalityString(9), worded for the character's gender.
    /// </summary>
    private void FillPersonality(Character character)
    {
        if (character.pActive)
        {
            personality[0].spriteName = "active";
            personalityLabels[0].text = TranslationText.GetPersonalityString(0, (Gender)character.genderNumber);
        }
        else
        {
            personality[0].spriteName = "relaxed";
            personalityLabels[0].text = TranslationText.GetPersonalityString(1, (Gender)character.genderNumber);
        }
        if (character.pControl)
        {
            personality[1].spriteName = "control";
            personalityLabels[1].text = TranslationText.GetPersonalityString(2, (Gender)character.genderNumber);
        }
        else
        {
            personality[1].spriteName = "free";
            personalityLabels[1].text = TranslationText.GetPersonalityString(3, (Gender)character.genderNumber);
        }
        if (character.pIntro)
        {
            personality[2].spriteName = "introvert";
            personalityLabels[2].text = TranslationText.GetPersonalityString(4, (Gender)character.genderNumber);
        }
        else
        {
            personality[2].spriteName = "extrovert";
            personalityLabels[2].text = TranslationText.GetPersonalityString(5, (Gender)character.genderNumber);
        }
        if (character.pOld)
        {
            personality[3].spriteName = "oldschool";
            personalityLabels[3].text = TranslationText.GetPersonalityString(6, (Gender)character.genderNumber);
        }
        else
        {
            personality[3].spriteName = "experimental";
            personalityLabels[3].text = TranslationText.GetPersonalityString(7, (Gender)character.genderNumber);
        }
        if (character.pRom)
        {
            personality[4].spriteName = "romantic";
            personalityLabels[4].text = TranslationText.GetPersonalityString(8, (Gender)character.genderNumber);
        }
        else
        {
            personality[4].spriteName = "spicy";
            personalityLabels[4].text = TranslationText.GetPersonalityString(9, (Gender)character.genderNumber);
        }
        
        personality[0].MakePixelPerfect();
        personality[1].MakePixelPerfect();
        personality[2].MakePixelPerfect();
        personality[3].MakePixelPerfect();
        personality[4].MakePixelPerfect();
    }

    /// <summary>
    /// Levels 0, 1 and any unlisted value all show "sad". The expression is then snapped into place
    /// with blinking stopped.
    /// </summary>
    private void CharacterExpressionFromLevel(int reputationLevel)
    {
        switch (reputationLevel)
        {
            case 0:
            default:
                characterBody.charAnim.ChangeExpression("sad");
                break;
            case 1:
                characterBody.charAnim.ChangeExpression("sad");
                break;
            case 2:
                characterBody.charAnim.ChangeExpression("default");
                break;
            case 3:
				characterBody.charAnim.ChangeExpression("content");
                break;
            case 4:
                characterBody.charAnim.ChangeExpression("happy");
                break;
            case 5:
                characterBody.charAnim.ChangeExpression("ecstatic");
                break;
        }
        characterBody.charAnim.SnapPlayer();
        characterBody.charAnim.DontBlink();     
    }
    #endregion

    #region ONLINE
	//Sets the visual state of the toggle and label for online stuff setting
	private void SetupOnlineStatus()
	{
		// The flag is raised only when setting the toggle will change its value, so a toggle
		// already matching Player.onlineOptIn triggers nothing to skip.
		if(Player.onlineOptIn != onlineToggle.value)
		{
			doingToggleSetup = true;
		}
		
		if(Player.onlineOptIn) 
		{
			onlineLabel.text = ConversationData.gameText["#onlineStatus1"] + string.Empty;
			onlineToggle.value = true;
		}
		else
		{
			onlineLabel.text = ConversationData.gameText["#onlineStatus2"] + string.Empty;
			onlineToggle.value = false;
		}

		// Opening or resetting the screen cancels any avatar creation still pending.
		createAvatarOnClose = false;
	}
	
	//Called by the toggle when it's status has changed
	public void OnOnlineToggleChanged()
	{
		// When this call follows a programmatic change in SetupOnlineStatus, it does nothing. The
		// flag is cleared at the end of every call.
		if(!doingToggleSetup)
		{
			if(onlineToggle.value)
			{
				//turning online stuff back on
				onlineLabel.text = ConversationData.gameText["#onlineStatus1"] + string.Empty;
				
				// Turning the toggle on has an effect only if the player was opted out. That marks
				// the avatar to be created when leaving the screen.
				if(!Player.onlineOptIn)
				{
					Player.onlineOptIn = true;
					createAvatarOnClose = true;
					mainMenu.PlayContinueSFX();
				}
			}
			else
			{
				//turning off online stuff
				NGUITools.SetActive(disableOnlineGUI, true);
				NGUITools.SetActive(homeGUI, false);
				mainMenu.PlaySelectionSFX();
				characterBody.charAnim.ChangeExpression("sad player");
			}
		}
		doingToggleSetup = false;
	}
	
	public void ConfirmOnlineDisabled()
	{
		// Opting out deletes the stats record and the online character, then clears every online
		// and Facebook ID. Player.SaveGame stores the result.
		Player.onlineOptIn = false;
		PlayerStatsDB.Instance.DeletePlayer();
		
		OnlineCharacter onlineCharacter = Top.go.AddComponent<OnlineCharacter>();
		onlineCharacter.DeleteCharacter(Player.character);
		
		onlineLabel.text = ConversationData.gameText["#onlineStatus2"] + string.Empty;
		NGUITools.SetActive(disableOnlineGUI, false);
		NGUITools.SetActive(homeGUI, true);
		
		Player.onlineID = string.Empty;
		Player.facebookID = string.Empty;
		Player.facebookName = string.Empty;
		Player.SaveGame();
		
		createAvatarOnClose = false;

		audioSource.PlayOneShot(kittyDisapproveAudio);
	}
	
	public void CancelOnlineDisabled()
	{
		// The opt-in is restored before SetupOnlineStatus runs. The toggle, still off, then
		// mismatches, so its programmatic switch back to on is ignored instead of read as a new
		// opt-in.
		Player.onlineOptIn = true;
		SetupOnlineStatus();
		
		NGUITools.SetActive(disableOnlineGUI, false);
		NGUITools.SetActive(homeGUI, true);
		
		mainMenu.audioSource.PlayOneShot(mainMenu.backAudio);
		// The reputation expression replaces the "sad player" face set when the toggle was turned
		// off.
		CharacterExpressionFromLevel(Player.reputationLevel);
	}
	#endregion
	
	public void ShowAchievements()
	{
		mainMenu.ShowAchievementsScreen();
		mainMenu.PlaySelectionSFX();
	}
}
