/*
 * Runs the character-creation wizard as one integer state, screenNumber, which ScreenFlow maps to
 * a single visible sub screen, a Kitty hint and sometimes a sound. Populate starts an edit of the
 * saved character at the name screen, and PopulateFirstRun starts at -1 with a chain of clipboard
 * messages. NextScreen, NextScreenNoSFX, LastScreen and the Jump methods change the state and then
 * call ScreenFlow again. Some numbers only redirect to other steps, so stepping forward or back
 * across a section lands on a real screen. After every ScreenFlow the sub screens' values are
 * copied into the public data fields, and the quiz turns three answers per category into one trait
 * that the summary screen writes onto the character.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateCharacterFlow : MonoBehaviour
{
    public MainMenu1 mainMenu;
    public GameObject background;
    public AudioSource audioSource;
    public AudioClip[] selectionAudio;
    /// <summary>
    /// Flipped on each GenerateCharacterSFX call, so consecutive calls alternate between two clips.
    /// </summary>
    private bool generateAudioSFX = false;
    
    public UIButton nextButton;
    public UIButton backButton;
    public UIButton tapButton;
    
    // SUB SCREENS
    public CreateScreenName screenName;
    public CreateScreenGenderSex screenGenderSex;
    public CreateScreenStereotype screenStereotype;
    public CreateScreenPersonalityStart screenPersonalityStart;
    public CreateScreenPersonality createPersonality;
    public CreateScreenChoice screenChoice;
    public CreateScreenFace screenFace;
    public CreateScreenHair screenHair;
    public CreateScreenEyes screenEyes;
    public CreateScreenHeadDecor screenHeadDecor;
    public CreateScreenClothes screenClothes;
    public AppearanceProgressBar appearanceProgressBar;
    public CreateScreenAreYouSure screenAreYouSure;
    public CreateScreenIDCard createIDCard;
    public CreateScreenKittyPhone createKittyPhone;
    public CreateScreenOnline createOnline;
    
    /// <summary>
    /// Offsets 1 to 3 handed out by ChooseSFX; adding them to 6 gives selection sounds at clips 7
    /// to 9, and adding them to 10 gives quiz advance sounds at clips 11 to 13.
    /// </summary>
    private int[] selectionAudioSFX = new int[] { 1, 2, 3 };
    /// <summary>
    /// Position in selectionAudioSFX of the offset ChooseSFX returned last.
    /// </summary>
    private int selectionSFXPlayed;
    /// <summary>
    /// Current step read by ScreenFlow: -1 is the first-run intro, 0 to 3 the basics, 6 to 10
    /// appearance, 13 to 28 the quiz, 29 the summary and 30 to 36 the wrap-up; 4, 5, 11 and 12 only
    /// redirect.
    /// </summary>
    private int screenNumber = 1; 

    // DATA
    public string playerFirstName = string.Empty;
    public string playerSurname = string.Empty;
    /// <summary>
    /// These defaults of 1 are what FillPlayerDetailsFirstTime pushes into the sub screens when no
    /// character exists yet.
    /// </summary>
    public int playerBirthdayMonth = 1;
    public int playerBirthdayDay = 1;
    public int playerGender = 1;
    public int horoscopeNumber;
    public int playerSexuality;
    public int playerStereotype;
    public int playerLikesEyes = 1;
    public int playerLikesHair = 1;
    /// <summary>
    /// One trait per quiz category, in the order active, control, intro, old, rom; written by
    /// TestPersonalityAnswers or loaded from the saved character.
    /// </summary>
    public bool[] playerPersonality = new bool [5];
    
    public Character playerCharacter;
    
    /// <summary>
    /// Clip indices for ordinary continue sounds; NextScreen passes the array to
    /// ToolBox.ShuffleThisArray before playing entry 0, while the Jump methods play entry 0 as it
    /// stands.
    /// </summary>
    private int[] defaultContinueSFXArray = new int[]{ 2, 18, 19, 20};

    /// <summary>
    /// Indexed [category, slot], 5 by 3, each entry a row of that category's question table,
    /// rebuilt by MakePersonalityQuestions; pAnswers has the same shape and is read by
    /// TestPersonalityAnswers.
    /// </summary>
    public int[,] pQuestions;
    public bool[,] pAnswers;
    /// <summary>
    /// Shared top-centre HUD used by ShowKitty for messages that cannot be clicked, and by
    /// ShowKitty(int).
    /// </summary>
    private KittyMessageUI kittyMessageUI;
    
    /// <summary>
    /// Set on the face screen (6) and cleared on the choice screen (3); case 12 uses it to send
    /// Back from the quiz intro either to clothes or to the choice screen.
    /// </summary>
    private bool didEditCharacterDetails;

    /// <summary>
    /// Entry for editing: starts at the name screen, keeps one HUD across calls, rebuilds the quiz
    /// so earlier answers are dropped, and seeds the sub screens before ScreenFlow first reads them
    /// back.
    /// </summary>
    public void Populate()
    {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(appearanceProgressBar.gameObject, false);
        screenNumber = 0;
        
        if(kittyMessageUI == null)
        {
            kittyMessageUI = KittyMessageUI.MakeHUD();
            kittyMessageUI.position = KittyMessageScreenPosition.TopCenter;
        }

        MakePersonalityQuestions();
        FillPlayerDetailsFirstTime();
        ScreenFlow();
    }

    /// <summary>
    /// Entry for a new player: starts at -1, whose clipboard chain ends in OnMessageFinished moving
    /// to the name screen; the sub screens are not seeded here.
    /// </summary>
    public void PopulateFirstRun()
    {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(appearanceProgressBar.gameObject, false);
        screenNumber = -1;
        
        kittyMessageUI = KittyMessageUI.MakeHUD();
        kittyMessageUI.position = KittyMessageScreenPosition.TopCenter;
        
        MakePersonalityQuestions();
        ScreenFlow();
    }
    
    /// <summary>
    /// Hides every sub screen, then shows the one for screenNumber. Redirect cases call a Jump
    /// method, which sets a new number and reenters ScreenFlow, so the outer call's final
    /// FillPlayerDetails runs after the inner one.
    /// </summary>
    private void ScreenFlow()
    {
        TurnOffAllScreens();
        switch (screenNumber)
        {
        // FIRST RUN
        case -1:
            // Full-screen clipboard with no background or navigation buttons; OnMessageFinished
            // moves on once the chain runs out.
            NGUITools.SetActive(background, false);
            NGUITools.SetActive(backButton.gameObject, false);
            NGUITools.SetActive(nextButton.gameObject, false);
            ShowKittyClipboard("#kittyNewPlayer01");
            break;

        // CREATION BASE
        case 0: // NAME SCREEN
            screenName.Populate();
            NGUITools.SetActive(screenName.gameObject, true);
            ShowKitty ( "#kittyNewPlayer05", false );
            break;

        case 1: // GENDER SCREEN
            // Reads the name screen's values before the gender screen is built.
            FillPlayerDetails();
            screenGenderSex.Populate();
            NGUITools.SetActive(screenGenderSex.gameObject, true);
            ShowKitty("#kittyNewPlayer06", false);

            break;

        case 2: // STEREOTYPE
            screenStereotype.Populate();
            NGUITools.SetActive(screenStereotype.gameObject, true);
            ShowKitty("#kittyNewPlayer07", false);
            break;

        case 3: // CHOICE START
            // Arriving here refreshes the data and clears the edit flag, so a later Back from the
            // quiz intro returns to this screen.
            FillPlayerDetails();
            screenChoice.Populate();
            NGUITools.SetActive(screenChoice.gameObject, true);
            NGUITools.SetActive(appearanceProgressBar.gameObject, false);
            ShowKitty("#kittyNewPlayer14", false);
            didEditCharacterDetails = false;
            break;
            
        // APPEARANCE
        case 4:
            // Forward from the choice screen (3 to 4) skips appearance and goes straight to the
            // quiz intro; the appearance section starts at 6, set by JumpToEditCharacterScreen.
            JumpToPersonalityStart();
            break;
        case 5: // JUMP TO CHOICE SCREEN
            // Back from the face screen (6 to 5) lands on the choice screen.
            JumpToChoiceScreen();
            break;
        case 6:
            screenFace.Populate();
            Top.Kitty.ForceHide();
            NGUITools.SetActive(screenFace.gameObject, true);
            NGUITools.SetActive(appearanceProgressBar.gameObject, true);
            // Segments 0 to 4 follow face, hair, eyes, head decor and clothes.
            appearanceProgressBar.SetSegment(0);
            // Marks appearance as visited, which changes where case 12 sends Back.
            didEditCharacterDetails = true;
            break;
        case 7:
            screenHair.Populate();
            NGUITools.SetActive(screenHair.gameObject, true);
            appearanceProgressBar.SetSegment(1);
            break;
        case 8:
            screenEyes.Populate();
            NGUITools.SetActive(screenEyes.gameObject, true);
            appearanceProgressBar.SetSegment(2);
            break;
        case 9:
            screenHeadDecor.Populate();
            NGUITools.SetActive(screenHeadDecor.gameObject, true);
            appearanceProgressBar.SetSegment(3);
            break;
        case 10:
            screenClothes.Populate();
            Top.Kitty.ForceHide();
            NGUITools.SetActive(screenClothes.gameObject, true);
            // The bar is turned on again here because the quiz intro (13) hides it, and Back from
            // there can arrive through case 12.
            NGUITools.SetActive(appearanceProgressBar.gameObject, true);
            appearanceProgressBar.SetSegment(4);
            break;
    // PERSONALITIES
        case 11: // JUMP PERSONALITY START SCREEN
            // Forward from clothes (10 to 11) goes to the quiz intro.
            JumpToPersonalityStart();
            break;
        case 12: // JUMP TO CHOICE SCREEN
            // Back from the quiz intro (13 to 12) goes to clothes if appearance was visited since
            // the last choice screen, and to the choice screen otherwise.
            if (didEditCharacterDetails)
            {
              JumpToFinalEditCharacterScreen();
            }
            else
            {
                JumpToChoiceScreen();
            }
            break;
        case 13: // PERSONALITY INTRO
            screenPersonalityStart.Populate();
            NGUITools.SetActive(appearanceProgressBar.gameObject, false);
            NGUITools.SetActive(screenPersonalityStart.gameObject, true);
            ShowKitty("#kittyNewPlayer08", false);
            break;
            
        case 14: // PERSONALITY FIRST QUESTION
            Top.Kitty.ForceHide();
            // Only the first question resets the whole bar.
            createPersonality.personalityBar.ResetAll();
            // Arguments are the category, the question row drawn for that slot, and the slot
            // index.
            createPersonality.Populate(0, pQuestions[0, 0],0);
            NGUITools.SetActive(createPersonality.gameObject, true);
            break;
        
        case 15: // PERSONALITY SECOND QUESTION
            createPersonality.Populate(0, pQuestions[0, 1],1);
            createPersonality.personalityBar.FillLights(0, 2);
            NGUITools.SetActive(createPersonality.gameObject, true);
            break;
        
        case 16: // PERSONALITY THIRD QUESTION
            createPersonality.Populate(0, pQuestions[0, 2], 2);
            createPersonality.personalityBar.FillLights(0, 3);
            NGUITools.SetActive(createPersonality.gameObject, true);
            createPersonality.personalityBar.Reset(1);
            break;

        case 17:  // PERSONALITY SECOND CATEGORY
            createPersonality.Populate(1,pQuestions[1, 0], 0);
            // A category's trait is computed when the next category's first question opens, after
            // all three of its question screens have been passed; TestPersonalityAnswers also
            // stores it in playerPersonality.
            createPersonality.personalityBar.FillIcon(0,TestPersonalityAnswers(0));
            NGUITools.SetActive(createPersonality.gameObject, true);
            break;
        
        case 18:
            createPersonality.Populate(1,pQuestions[1, 1],1);
            createPersonality.personalityBar.FillLights(1, 2);
            NGUITools.SetActive(createPersonality.gameObject, true);
            break;
        
        case 19:
            createPersonality.Populate(1,pQuestions[1, 2],2);
            createPersonality.personalityBar.FillLights(1, 3);
            NGUITools.SetActive(createPersonality.gameObject, true);
            createPersonality.personalityBar.Reset(2);
            break;
        
        case 20: // PERSONALITY THIRD CATEGORY
            createPersonality.Populate (2, pQuestions[2, 0], 0);
            createPersonality.personalityBar.FillIcon(1,TestPersonalityAnswers(1));
            NGUITools.SetActive(createPersonality.gameObject, true);
            break;
            
        case 21:
            createPersonality.Populate (2, pQuestions[2, 1],1);
            createPersonality.personalityBar.FillLights(2, 2);
            NGUITools.SetActive(createPersonality.gameObject, true);
            break;
        
        case 22:
            createPersonality.Populate (2, pQuestions[2, 2],2);
            createPersonality.personalityBar.FillLights(2, 3);
            NGUITools.SetActive(createPersonality.gameObject, true);
            createPersonality.personalityBar.Reset(3);
            break;
        
        case 23: // PERSONALITY FOURTH CATEGORY
            createPersonality.Populate(3, pQuestions[3, 0],0);
            createPersonality.personalityBar.FillIcon(2,TestPersonalityAnswers(2));
            NGUITools.SetActive(createPersonality.gameObject, true);
            break;

        case 24:
            createPersonality.Populate(3, pQuestions[3, 1],1);
            createPersonality.personalityBar.FillLights(3, 2);
            NGUITools.SetActive(createPersonality.gameObject, true);
            break;
        
        case 25:
            createPersonality.Populate(3, pQuestions[3, 2],2);
            createPersonality.personalityBar.FillLights(3, 3);
            NGUITools.SetActive(createPersonality.gameObject, true);
            createPersonality.personalityBar.Reset(4);
            break;
        
        case 26: // PERSONALITY FIFTH CATEGORY
            createPersonality.Populate(4, pQuestions[4, 0], 0);
            createPersonality.personalityBar.FillIcon(3,TestPersonalityAnswers(3));
            NGUITools.SetActive(createPersonality.gameObject, true);            
            break;
            
        case 27:
            createPersonality.Populate(4, pQuestions[4, 1],1);
            createPersonality.personalityBar.FillLights(4, 2);
            NGUITools.SetActive(createPersonality.gameObject, true);
            break;
        
        case 28:
            createPersonality.Populate(4, pQuestions[4, 2],2);
            createPersonality.personalityBar.FillLights(4, 3);
            NGUITools.SetActive(createPersonality.gameObject, true);
            Top.Kitty.ForceHide();
            break;
            
        case 29:
            // Must run before screenAreYouSure.Populate, which copies playerPersonality onto the
            // character.
            createPersonality.personalityBar.FillIcon(4, TestPersonalityAnswers(4));

            screenAreYouSure.Populate();
            NGUITools.SetActive(screenAreYouSure.gameObject, true);
            // Set after Populate, which turns the back button on, so here it ends up hidden.
            NGUITools.SetActive(backButton.gameObject, false);
            ShowKitty("#kittyNewPlayer20", false);
            break;
        case 30:
            NGUITools.SetActive(backButton.gameObject, false);
            NGUITools.SetActive(createIDCard.gameObject, true);
            createIDCard.Populate();
            // Clip 17 starts 0.75 seconds after the ID card appears.
            audioSource.clip = selectionAudio[17];
            audioSource.PlayDelayed(0.75f);
            ShowKitty("#kittyNewPlayer21", false);
            break;
        case 31:
            // An edit of an existing character ends here; only a first creation goes on to the
            // phone, online and save steps.
            if (Player.createdCharacter)
            {
                BackToMainMenu();
            }
            else
            {
                createKittyPhone.Populate();
                NGUITools.SetActive(backButton.gameObject, false);
                NGUITools.SetActive(createKittyPhone.gameObject, true);
                ShowKitty("#kittyNewPlayer22", false);
            }
            break;
            
        case 32:
            createKittyPhone.PopulateCoins();
            NGUITools.SetActive(backButton.gameObject, false);
            NGUITools.SetActive(createKittyPhone.gameObject, true);
            ShowKitty("#kittyNewPlayer23", false);
            break;
            
        case 33:
            Top.Kitty.ForceHide();
            NGUITools.SetActive(background, false);
            NGUITools.SetActive(backButton.gameObject, false);
            NGUITools.SetActive(nextButton.gameObject, false);
            // This chain ends in the #kittyNewPlayer35 branch of OnMessageFinished, which hides
            // the clipboard and advances to 34.
            ShowKittyClipboard("#kittyNewPlayer35");
            break;
        case 34:
            createOnline.Populate();
            NGUITools.SetActive(background, true);
            break;
        case 35:
            NGUITools.SetActive(createOnline.gameObject, false);
            NGUITools.SetActive(background, false);
            NGUITools.SetActive(backButton.gameObject, false);
            NGUITools.SetActive(nextButton.gameObject, false);
            // This chain ends in the #kittyNewPlayer34 branch, which advances to 36 without hiding
            // the clipboard.
            ShowKittyClipboard("#kittyNewPlayer34");
            Top.Kitty.ForceHide();
            break;
            
        case 36:
            // Final step for a new character: marks it created, registers it online if the player
            // opted in, reports it and saves before leaving.
            Player.createdCharacter = true;
            if (Player.onlineOptIn)
            {
                OnlineCharacter onlineChar = Top.go.AddComponent<OnlineCharacter>();
                onlineChar.UpdateLocalPlayer();
            }
            Top.Stats.Analytics.AvatarCreated(Player.character);
            Player.SaveGame();
            BackToMainMenu();
            break;
            
        }
        
        // Runs at the end of every step, including redirects and exits, so the data fields match
        // the sub screens after each one.
        FillPlayerDetails();
    }
    
    public void ShowKitty(string hash, bool canClick)
    {
        KittyMessageUI ourMessageUI = kittyMessageUI;
        // With canClick false the shared top-centre HUD is used; true makes a fresh default HUD
        // for each message.
        if (canClick) ourMessageUI = KittyMessageUI.MakeDefault();
        Top.Kitty.ShowNewPlayer(hash, ourMessageUI);
    }
    
    public void ShowKitty(int lineNumber)
    {
        // Finds the kitty_new_player row by index: column 2 is the language extension passed to
        // ShowMessage, and column 0 is the text id looked up in gameText.
        string langExtension = ConversationData.kitty_new_player[lineNumber][2];
        string lookupID = ConversationData.kitty_new_player[lineNumber][0];
        string text = ConversationData.gameText[lookupID];
        Top.Kitty.ShowMessage( text, langExtension, kittyMessageUI );
    }
    
    /// <summary>
    /// Kitty Hash is for the clipboard messages where they have the SAME ID so cannot be accessed quickly
    /// </summary>
    /// <param name="hash">Kitty message hash.</param>
    public void ShowKittyClipboard(string hash)
    {
        string lookupID = ConversationData.GetRowFromID(hash, ConversationData.kitty_new_player)[0];
        // The text is taken from gameText by the hash itself; OnMessageFinished is the callback
        // that continues the chain.
        string text = ConversationData.gameText[hash];
        mainMenu.kittyScreen.ShowKittyClipboard(lookupID, text, OnMessageFinished);
    }
    
    // So the new way is to pass through new kitty ID such as "#kittyNewPlayer01a"
    private void OnMessageFinished(string hash)
    {
        // Incremeent Hash 
        // Get the index of final char to add by one
        char finalChar = hash[hash.Length - 1];
        // Might be a better way of doing this simple operation
        if (char.IsNumber(finalChar))  // Only do if a 2 digit Hash
        {
            // An id ending in a digit is the first of its chain, so the next one appends a letter:
            // #kittyNewPlayer01 becomes #kittyNewPlayer01a.
            finalChar = 'a';
        }
        else
        {
            // A letter suffix is advanced and swapped in: #kittyNewPlayer01a becomes
            // #kittyNewPlayer01b.
            finalChar ++;
            // Remove last char
            hash = hash.Remove(hash.Length-1);
        }
        // Add char back
        hash += finalChar;


        // A found row means the chain goes on with the next message and this same callback; no row
        // means the chain is over.
        string[] newRow = ConversationData.GetRowFromID(hash, ConversationData.kitty_new_player);
        if (newRow != null)
        {
            string textID = newRow[0];
            string text = ConversationData.gameText[textID];
            mainMenu.kittyScreen.ShowKittyClipboard(hash, text, OnMessageFinished);
        }
        else
        {
            // Hide clipboard
            // Was it the last one?
            if (hash.Contains("#kittyNewPlayer01"))
            {
                // End of the first-run chain: the clipboard closes and the wizard starts at the
                // name screen. Contains matches any suffixed id of the chain, such as
                // #kittyNewPlayer01c.
                mainMenu.kittyScreen.Hide();
                screenNumber = 0;
                ScreenFlow();
            }
            else if ( hash.Contains ("#kittyNewPlayer35") ){
                mainMenu.kittyScreen.Hide();
                // Moves from 33 to 34, the online screen.
                NextScreen();
            }
            // Or just the get out of jail final one for player connection
            else if (hash.Contains("#kittyNewPlayer34"))
            {
                // Moves from 35 to 36, the final save step; the clipboard is not hidden on this
                // branch.
                NextScreen();
            }
        }
    }
    
    private void FillPlayerDetails()
    {
        // While the wizard runs, the sub screens hold the live values and these fields only hold
        // copies of them.
        playerFirstName = screenName.firstName;
        playerSurname = screenName.lastName;
        playerBirthdayMonth = screenName.dateMonth;
        playerBirthdayDay = screenName.dateDay;
        horoscopeNumber = screenName.horoscopeNumber;
        playerGender = screenName.gender;
        playerSexuality = screenGenderSex.sexuality;
        playerStereotype = screenStereotype.stereotypeNumber;
        playerLikesEyes = screenGenderSex.likeEyeColour;
        playerLikesHair = screenGenderSex.likeHairColour;
    }
    
    // Don't check passed in values - should allow player to make adjustments
    private void FillPlayerDetailsFirstTime()
    {
        // Loads the saved character into the sub screens.
        if (Player.createdCharacter)
        {
            // Editing: the saved character fills the sub screens, and its five traits fill
            // playerPersonality, which JumpToAreYouSureScreen relies on to keep the fifth.
            screenName.firstName = Player.character.customFirstName;
            screenName.lastName = Player.character.customLastName;
            screenName.dateMonth = Player.character.birthdayMonth;
            screenName.dateDay = Player.character.birthdayDay;
            screenName.horoscopeNumber = Player.character.horoscopeNumber;
            screenName.gender = Player.character.genderNumber;
            screenGenderSex.sexuality = Player.character.sexualityNumber;
            screenStereotype.stereotypeNumber = Player.character.stereotypeNumber;
            playerPersonality[0] = Player.character.pActive;
            playerPersonality[1] = Player.character.pControl;
            playerPersonality[2] = Player.character.pIntro;
            playerPersonality[3] = Player.character.pOld;
            playerPersonality[4] = Player.character.pRom;
            screenGenderSex.likeEyeColour = Player.character.eyeColourPreference;
            screenGenderSex.likeHairColour = Player.character.hairColourPreference;
        }
        else
        {
            // No saved character yet: the sub screens get the values held here, either the
            // defaults or whatever a previous pass through the wizard left.
            screenName.firstName = playerFirstName;
            screenName.lastName = playerSurname;
            screenName.dateMonth = playerBirthdayMonth;
            screenName.dateDay = playerBirthdayDay;
            screenName.horoscopeNumber = horoscopeNumber;
            screenName.gender = playerGender;
            screenGenderSex.sexuality = playerSexuality;
            screenStereotype.stereotypeNumber = playerStereotype;
            screenGenderSex.likeEyeColour = playerLikesEyes;
            screenGenderSex.likeHairColour = playerLikesHair;
        }
        
        // Reading them straight back makes the fields and the screens agree before the first
        // ScreenFlow.
        FillPlayerDetails();
    }
    
    public void JumpToChoiceScreen()
    {
        screenNumber = 3;
        ScreenFlow();
    }
    
    public void JumpToEditCharacterScreen()
    {
        // Opens the appearance section at the face screen, which sets didEditCharacterDetails; the
        // clip is entry 0 of the default array, not reshuffled.
        screenNumber = 6;
        ScreenFlow();
        audioSource.PlayOneShot(selectionAudio[defaultContinueSFXArray[0]]);
    }
    
    public void JumpToFinalEditCharacterScreen ()
    {
        // Goes straight to clothes, the last appearance screen.
        screenNumber = 10;
        ScreenFlow();
    }

    public void JumpToAreYouSureScreen()
    {
        // The skipped quiz keeps the saved fifth trait: its three answers are set to it for case 29.
        pAnswers[4, 0] = pAnswers[4, 1] = pAnswers[4, 2] = playerPersonality[4];
        // For example, a saved false gives three false answers, so TestPersonalityAnswers(4)
        // returns false again.
        screenNumber = 29;
        ScreenFlow();
        audioSource.PlayOneShot(selectionAudio[defaultContinueSFXArray[0]]);
    }

    public void JumpToPersonalityStart()
    {
        screenNumber = 13;
        ScreenFlow();
    }
    
    public void JumpToAppearanceScreen(int screen)
    {
        // Takes a raw step number, so any step can be reached; 6 to 10 are the appearance screens.
        screenNumber = screen;
        ScreenFlow();
        audioSource.PlayOneShot(selectionAudio[defaultContinueSFXArray[0]]);
    }
    
    public void GenerateCharacterSFX()
    {
        // The first call plays clip 4, the next clip 5, and so on alternately.
        generateAudioSFX = !generateAudioSFX;
        if (generateAudioSFX)
        {
            audioSource.PlayOneShot(selectionAudio[4]);
        }
        else
        {
            audioSource.PlayOneShot(selectionAudio[5]);
        }
    }
    
    public void MakeSelectionSFX()
    {
        // Plays one of clips 7 to 9, never the same one twice in a row.
        audioSource.PlayOneShot(selectionAudio[6 + ChooseSFX()]);
    }

    private int ChooseSFX()
    {
        // Returns the next entry, not the current one: starting from {1,2,3} at index 0, pastSFX
        // is 1, the index becomes 1, and 2 is returned. After index 2 the array goes to
        // ToolBox.ShuffleThisArray and the index wraps to 0. If the new first entry equals the one
        // just played, the recursive call steps past it to index 1.
        int pastSFX = selectionAudioSFX [selectionSFXPlayed];
        selectionSFXPlayed ++;
        
        if (selectionSFXPlayed > selectionAudioSFX.Length -1)
        {
            ToolBox.ShuffleThisArray (ref selectionAudioSFX);
            selectionSFXPlayed = 0;
        }
        if (selectionAudioSFX [selectionSFXPlayed] == pastSFX)
        {
            // Check so don't repeat the same SFX twice
            return ChooseSFX ();
        }
        else
        {
            return selectionAudioSFX [selectionSFXPlayed];
        }
    }
    
    public void NextScreen()
    {
        // Quiz steps 13 to 28 use clips 11 to 13 through ChooseSFX, and the phone step 31 uses
        // clip 16; every other step plays entry 0 of defaultContinueSFXArray after
        // ToolBox.ShuffleThisArray.
        if (screenNumber > 12 && screenNumber < 29)
        {
            audioSource.PlayOneShot(selectionAudio[10 + ChooseSFX()]);
        }
        else if (screenNumber == 31)
        {            
            audioSource.PlayOneShot(selectionAudio[16]);
        }
        else
        {
            ToolBox.ShuffleThisArray(ref defaultContinueSFXArray);
            audioSource.PlayOneShot(selectionAudio[defaultContinueSFXArray[0]]);
        }
        
        screenNumber++;
        ScreenFlow();
    }
    
    public void NextScreenNoSFX()
    {  
        // The same step forward with no sound, for callers that play their own clip, as
        // CreateScreenAreYouSure.Continue does with clip 14.
        screenNumber++;
        ScreenFlow();
    }
    
    public void LastScreen()
    {
        // Steps back one number with clip 3; the redirect cases turn a step onto 12 or 5 into a
        // jump to the right screen.
        audioSource.PlayOneShot(selectionAudio[3]);
        screenNumber--;
        ScreenFlow();
    }
    
    private void BackToMainMenu()
    {
        // Hides the wizard and the Kitty before returning to the main menu screen.
        NGUITools.SetActive(gameObject, false);
        Top.Kitty.ForceHide();
        mainMenu.BackToMainScreen(true);
    }
    
    public void TurnOffAllScreens()
    {
        // Cases that need no background switch it off after this call. The next and back buttons
        // and the progress bar are left untouched, so each case sets them itself.
        NGUITools.SetActive(tapButton.gameObject, false);
        NGUITools.SetActive(background, true);
        NGUITools.SetActive(screenName.gameObject, false);
        NGUITools.SetActive(screenGenderSex.gameObject, false);
        NGUITools.SetActive(screenStereotype.gameObject, false);
        NGUITools.SetActive(screenChoice.gameObject, false);
        NGUITools.SetActive(screenFace.gameObject, false);
        NGUITools.SetActive(screenHair.gameObject, false);
        NGUITools.SetActive(screenEyes.gameObject, false);
        NGUITools.SetActive(screenHeadDecor.gameObject, false);
        NGUITools.SetActive(screenClothes.gameObject, false);
        NGUITools.SetActive(screenAreYouSure.gameObject, false);
        NGUITools.SetActive(screenPersonalityStart.gameObject, false);
        NGUITools.SetActive(createPersonality.gameObject, false);
        NGUITools.SetActive(createIDCard.gameObject, false);
        NGUITools.SetActive(createKittyPhone.gameObject, false);
        
        NGUITools.SetActive(createOnline.gameObject, false);
        
    }
    
    // PERSONALITY STUFF
    private void MakePersonalityQuestions()
    {
        // Considered using enums or other structures but want to be expandable and allow maybe changing order, inserting questions easily. Time is against this at the moment.
        pQuestions = new int[5, 3];
        // Both arrays are replaced on every Populate, so answers start false and slots start at 0
        // before each is drawn.
        pAnswers = new bool[5, 3];
        
        for ( int i = 0; i < 5; i++ )
        {
            for ( int j = 0; j < 3; j++ )
            {
                // The array being filled is passed in so each draw avoids rows already picked for
                // this category; unfilled slots are 0, which PersonalityQuestion never draws, so
                // they never block a row.
                pQuestions[ i,  j] = PersonalityQuestion ( i, pQuestions );
            }
        }
    }
    
    private bool TestPersonalityAnswers ( int category)
    {
        // Majority vote: true when at least two of the three answers are true. For example, true,
        // false, true gives true, and false, false, true gives false. The result is also stored in
        // playerPersonality[category].
        bool findFeeling = false;
        
        if (
            (pAnswers[category, 0] && pAnswers[category, 1] && pAnswers[category, 2])
             || (!pAnswers[category, 0] && pAnswers[category, 1] && pAnswers[category, 2])
            || (pAnswers[category, 0] && !pAnswers[category, 1] && pAnswers[category, 2])
            || (pAnswers[category, 0] && pAnswers[category, 1] && !pAnswers[category, 2])
            )
        {
            findFeeling = true;
        }
        else
        {
            findFeeling = false;
        }
        
        playerPersonality[category] = findFeeling;

        return findFeeling;
    }
    
    private int PersonalityQuestion(int personalityCategory, int[,] previousQuestions)
    {
        // Return a random personality question
        int randomQuestion = 0;
        bool repeat = false;
        
        switch (personalityCategory)
        {
        case 0:
            // Unity's integer Random.Range excludes the maximum, so rows 1 to Length-1 are drawn
            // and row 0 never is; a table of length 6 gives 1 to 5.
            randomQuestion = Random.Range(1, ConversationData.active_relaxed.Length);
            break;
        case 1:
            randomQuestion = Random.Range(1, ConversationData.controlled_carefree.Length);
            break;
        case 2:
            randomQuestion = Random.Range(1, ConversationData.introvert_extrovert.Length);
            break;
        case 3:
            randomQuestion = Random.Range(1, ConversationData.oldschool_newschool.Length);
            break;
        case 4:
            randomQuestion = Random.Range(1, ConversationData.romantic_spicy.Length);
            break;
        default:
            Debug.LogWarning("Error with Personality Category: " + personalityCategory);
            break;
        }
     
        // Check if previous question have been selected this pass
        for (int i = 0; i < 3; i ++)
        {
            // The slot being filled still holds 0 here, so comparing it does no harm.
            if (randomQuestion == previousQuestions[personalityCategory,i])
            {
                repeat = true;
            } 
        }
        // If has been repeated do again
        if (repeat == true)
        {
            // Each category needs three distinct rows, so the redraw ends only if the table has at
            // least three drawable rows, that is a Length of 4 or more.
            return PersonalityQuestion (personalityCategory, previousQuestions);
        }
        else
        {
            return randomQuestion;
        }   
    }
}
