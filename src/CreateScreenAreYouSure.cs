/*
 * Builds the summary screen shown at step 29 of CreateCharacterFlow. It copies the quiz traits
 * onto the flow's Character, derives its preferences, renders the body, and fills labels and
 * sprites for name, gender, liked gender, stereotype, birthday, horoscope, personality and
 * preferred eye and hair colours. Continue stamps the creation time and advances the flow, and
 * Back returns to the choice screen, each with its own clip.
 */
using UnityEngine;

public class CreateScreenAreYouSure : MonoBehaviour
{
    
    /// <summary>
    /// The owning flow supplies the shared buttons, the Character being built, playerPersonality
    /// and the audio.
    /// </summary>
    public CreateCharacterFlow createFlow;
    
    // IMAGES
    public CharacterBody characterBody;
    
    // LABELS
    public UILabel characterName;
    public UILabel birthday;
    public UILabel horoscopeLabel;
    public UILabel stereoType;
    public UILabel[] personalityLabels;
    
    // SPRITES
    public UISprite genderSprite;
    public UISprite sexualitySprite;
    public UISprite horoscopeSprite;
    public UISprite eyeColourSprite;
    public UISprite hairColourSprite;
    /// <summary>
    /// Five icons, and five personalityLabels, indexed by category in the same order as
    /// playerPersonality.
    /// </summary>
    public UISprite[] personality;
    
    // FUNCTIONS
    public void Populate()
    {   
        // The flow's case 29 switches the back button off right after this returns, so that later
        // call wins.
        NGUITools.SetActive(createFlow.backButton.gameObject, true);
        NGUITools.SetActive(createFlow.nextButton.gameObject, false);
        
        // The traits must be on the character before MakePersonalityPreferences and
        // FillPersonality read them.
        createFlow.playerCharacter.pActive = createFlow.playerPersonality[0];
        createFlow.playerCharacter.pControl = createFlow.playerPersonality[1];
        createFlow.playerCharacter.pIntro = createFlow.playerPersonality[2];
        createFlow.playerCharacter.pOld = createFlow.playerPersonality[3];
        createFlow.playerCharacter.pRom = createFlow.playerPersonality[4];
        
        CharacterPersonality.MakePersonalityPreferences(createFlow.playerCharacter);
        
        // The body shares the flow's Character object, so everything below reads the same data
        // through characterBody.character.
        characterBody.character = createFlow.playerCharacter;
        characterBody.GenerateCharacter();
        characterBody.charAnim.SnapPlayer();
        characterBody.charAnim.ChangeExpression("default player");
        characterBody.charAnim.DontBlink();
        
        characterName.text = characterBody.character.customFirstName + " " + characterBody.character.customLastName;
        
        // Gender 0 shows the male icon, and any other value shows the female one.
        if (characterBody.character.genderNumber == 0)
        {
            genderSprite.spriteName = "male";
        }
        else
        {
            genderSprite.spriteName = "female";
        }
        
        
        // likesNumber 0 shows male, 1 shows female, and any other value shows both.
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
        
        // NGUI's MakePixelPerfect resizes each sprite to the native size of its new image.
        genderSprite.MakePixelPerfect();
        sexualitySprite.MakePixelPerfect();

        stereoType.text = characterBody.character.stereotypeText;
        FillHoroscope (characterBody.character.horoscopeNumber);
        // Keys are built by appending the number: month 3 gives #months3, and horoscope 0 gives
        // #horoscope0.
        birthday.text = ConversationData.gameText["#months" + characterBody.character.birthdayMonth] + " " + characterBody.character.birthdayDay;
        horoscopeLabel.text = ConversationData.gameText["#horoscope" + characterBody.character.horoscopeNumber];
        
        FillPersonality(characterBody.character);
        
        // Column 1 of the colour row holds "r/g/b" with values from 0 to 255, and "/"[0] is the
        // char '/'. Each part is divided by 255 to fit Unity's 0 to 1 Color, so 255/128/0 becomes
        // (1, about 0.5, 0).
        string[] eyeColour = (CharacterData.colour_eyes[characterBody.character.eyeColourPreference][1]).Split("/"[0]);
        float eyeR = ToolBox.ParseFloat(eyeColour[0]) / 255;
        float eyeG = ToolBox.ParseFloat(eyeColour[1]) / 255;
        float eyeB = ToolBox.ParseFloat(eyeColour[2]) / 255;
        
        eyeColourSprite.color = new Color(eyeR, eyeG, eyeB);
        
        
        // Hair colour is looked up in colour_hair_female by the preference index and decoded the
        // same way.
        string[] hairColour = (CharacterData.colour_hair_female[characterBody.character.hairColourPreference][1]).Split("/"[0]);
        float hairR = ToolBox.ParseFloat(hairColour[0]) / 255;
        float hairG = ToolBox.ParseFloat(hairColour[1]) / 255;
        float hairB = ToolBox.ParseFloat(hairColour[2]) / 255;
        
        hairColourSprite.color = new Color(hairR, hairG, hairB);
    }
    
    public void Continue()
    {
        // Stamped in UTC before the flow moves on to the ID card step (30); NextScreenNoSFX leaves
        // clip 14 as the only sound.
        createFlow.playerCharacter.created = System.DateTime.UtcNow;
        createFlow.NextScreenNoSFX();
        createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[14]);
    }
    
    public void Back()
    {
        // Goes to the choice screen (3), which also clears didEditCharacterDetails.
        createFlow.JumpToChoiceScreen();
        createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[15]);
    }
    
    private void FillHoroscope(int horoscopeNumber)
    {
        // Numbers 0 to 11 pick a zodiac sprite starting at Aries; any other value logs a warning
        // and leaves the previous sprite.
        switch (horoscopeNumber)
        {
        case 0:
            horoscopeSprite.spriteName = "Horoscope 1/Aries";
            break;
        case 1:
            horoscopeSprite.spriteName = "Horoscope 1/Taurus";
            break;
        case 2:
            horoscopeSprite.spriteName = "Horoscope 1/Gemini";
            break;
        case 3:
            horoscopeSprite.spriteName = "Horoscope 1/Cancer";
            break;
        case 4:
            horoscopeSprite.spriteName = "Horoscope 1/Leo";
            break;
        case 5:
            horoscopeSprite.spriteName = "Horoscope 1/Virgo";
            break;
        case 6:
            horoscopeSprite.spriteName = "Horoscope 1/Libra";
            break;
        case 7:
            horoscopeSprite.spriteName = "Horoscope 1/Scorpio";
            break;
        case 8:
            horoscopeSprite.spriteName = "Horoscope 1/Sagittarius";
            break;
        case 9:
            horoscopeSprite.spriteName = "Horoscope 1/Capricorn";
            break;
        case 10:
            horoscopeSprite.spriteName = "Horoscope 1/Aquarius";
            break;
        case 11:
            horoscopeSprite.spriteName = "Horoscope 1/Pisces";
            break;
        default:
            Debug.LogWarning("error with horoscope number");
            break;
        }
    }
    
    private void FillPersonality(Character character)
    {
        // For category k, each trait picks one of two sprites and string index 2k when true or
        // 2k+1 when false: pIntro true gives 4, false gives 5. The gender number is cast to Gender
        // to choose the wording.
        if(character.pActive)
        {
            personality[0].spriteName = "active";
            personalityLabels[0].text = TranslationText.GetPersonalityString(0, (Gender)character.genderNumber);
        }
        else
        {
            personality[0].spriteName = "relaxed";
            personalityLabels[0].text = TranslationText.GetPersonalityString(1, (Gender)character.genderNumber);
        }
        if(character.pControl)
        {
            personality[1].spriteName = "control";
            personalityLabels[1].text = TranslationText.GetPersonalityString(2, (Gender)character.genderNumber);
        }
        else
        {
            personality[1].spriteName = "free";
            personalityLabels[1].text = TranslationText.GetPersonalityString(3, (Gender)character.genderNumber);
        }
        if(character.pIntro)
        {
            personality[2].spriteName = "introvert";
            personalityLabels[2].text = TranslationText.GetPersonalityString(4, (Gender)character.genderNumber);
        }
        else
        {
            personality[2].spriteName = "extrovert";
            personalityLabels[2].text = TranslationText.GetPersonalityString(5, (Gender)character.genderNumber);
        }
        if(character.pOld)
        {
            personality[3].spriteName = "oldschool";            
            personalityLabels[3].text = TranslationText.GetPersonalityString(6, (Gender)character.genderNumber);
        }
        else
        {
            personality[3].spriteName = "experimental";
            personalityLabels[3].text = TranslationText.GetPersonalityString(7, (Gender)character.genderNumber);
        }
        if(character.pRom)
        {
            personality[4].spriteName = "romantic";
            personalityLabels[4].text = TranslationText.GetPersonalityString(8, (Gender)character.genderNumber);
        }
        else
        {
            personality[4].spriteName = "spicy";
            personalityLabels[4].text = TranslationText.GetPersonalityString(9, (Gender)character.genderNumber);
        }
        
        // Sizes are refreshed only after all five names are set.
        personality[0].MakePixelPerfect();
        personality[1].MakePixelPerfect();
        personality[2].MakePixelPerfect();
        personality[3].MakePixelPerfect();
        personality[4].MakePixelPerfect();
    }
}
