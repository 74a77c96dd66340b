/*
 * Edits one test character through button handlers: each handler changes data on
 * characterTesting.bigCharacter.character, regenerates derived data through static generator
 * classes, then repopulates characterTesting.bio and calls one of characterTesting's TabOne to
 * TabFour methods. Populate must run first so every PersonalityButton holds a back-reference to
 * this component and the star label matches the initial setting. A job star setting, cycled
 * through five values, is kept here and only used when a random occupation is rolled. Feature
 * numbers 0 to 5 select occupation, three hobbies, guilty pleasure and bad habit in Up, Down and
 * RandomFeature.
 */
using UnityEngine;

public class CharacterTestingPersonality : MonoBehaviour
{

    public CharacterTesting characterTesting;
    public PersonalityButton[] personalityButtons;
    public UILabel starRating;

    /// <summary>
    /// Job star setting, cycled from 0 to 4 and starting at 4. Values 0 to 3 are passed to
    /// MakeOccupation as they are, while 4 is the Any state that makes RandomJobStarRating roll a
    /// value instead.
    /// </summary>
    int jobStars = 4;


    /// <summary>
    /// Sets this component as charTestPers on each button in personalityButtons, then writes the
    /// label for the current jobStars. An empty array just goes straight to the label.
    /// </summary>
    public void Populate()
    {
        foreach (PersonalityButton personalityButton in personalityButtons)
        {
            personalityButton.charTestPers = this;
        }
        FillStarRatingText();
    }

    /// <summary>
    /// Maps jobStars to the label text. StarRatingUp and StarRatingDown only reach 0 to 4. Any
    /// other value leaves the label unchanged and logs a warning.
    /// </summary>
    void FillStarRatingText()
    {
        switch (jobStars)
        {
            case 0:
                starRating.text = "0 stars";
                break;
            case 1:
                starRating.text = "0-1 star";
                break;
            case 2:
                starRating.text = "1-2 stars";
                break;
            case 3:
                starRating.text = "2-3 stars";
                break;
            case 4:
                starRating.text = "Any Star Rating";
                break;
            default:
                Debug.LogWarning("Error with star rating: " + jobStars);
                break;
        }
    }

    /// <summary>
    /// Steps the setting forward with wraparound: 3 goes to 4 (Any), and 4 goes back to 0.
    /// </summary>
    public void StarRatingUp()
    {
        jobStars++;
        if (jobStars > 4)
        {
            jobStars = 0;
        }

        FillStarRatingText();
    }

    /// <summary>
    /// Steps backward with wraparound: 0 goes to 4, the Any state.
    /// </summary>
    public void StarRatingDown()
    {
        jobStars--;
        if (jobStars < 0)
        {
            jobStars = 4;
        }

        FillStarRatingText();
    }

    /// <summary>
    /// Rolls a new occupation for the current character from the star setting, then rebuilds the
    /// bio and calls TabOne.
    /// </summary>
    public void RandomJobStarRating()
    {
        // UnityEngine.Random.Range with int arguments excludes the upper bound. So Any picks from
        // 0 to 3, the same values the other settings pass directly.
        if (jobStars == 4)
        {
            InterestOccupation.MakeOccupation(characterTesting.bigCharacter.character, UnityEngine.Random.Range(0, 4));
        }
        else
        {
            InterestOccupation.MakeOccupation(characterTesting.bigCharacter.character, jobStars);
        }
        
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
        characterTesting.TabOne();
    }

    /// <summary>
    /// Moves one feature to the next row of its table, wrapping from the last row back to row 1,
    /// then calls the Tab method for that feature. The bio is repopulated after the switch for
    /// every featureNumber, including unknown ones that only log a warning. The current value must
    /// be a key of the table's lookup dictionary, since its row index comes from there.
    /// </summary>
    public void Up(int featureNumber)
    {
        switch (featureNumber)
        {
            case 0:
                // Row index of the current occupation. Example with 5 rows: index 2 becomes 3, and
                // index 4, the last, wraps to 1. Row 0 is never chosen by cycling.
                int occupationIndex = (int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation];
                if (occupationIndex < CharacterData.occupations.Length - 1)
                {
                    occupationIndex++;
                }
                else
                {
                    occupationIndex = 1;
                }
                // Column 0 of a row is the name stored on the character.
                characterTesting.bigCharacter.character.occupation = CharacterData.occupations[occupationIndex][0];
                // The row is found again through the dictionary using the newly stored name.
                // Columns 1 and 2 are then parsed into successLevel and jobRarity, and int.Parse
                // throws if either cell is not an integer.
                characterTesting.bigCharacter.character.successLevel = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation]][1]);
                characterTesting.bigCharacter.character.jobRarity = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation]][2]);
                characterTesting.TabOne();
                break;
            case 1:
                // Hobby slots 1 to 3 cycle independently through the same interests table, so two
                // slots can land on the same interest.
                int hobby1Index = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby1];
                if (hobby1Index < CharacterData.interests.Length - 1)
                {
                    hobby1Index++;
                }
                else
                {
                    hobby1Index = 1;
                }
                characterTesting.bigCharacter.character.hobby1 = CharacterData.interests[hobby1Index][0];
                characterTesting.TabTwo();
                break;
            case 2:
                int hobby2Index = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby2];
                if (hobby2Index < CharacterData.interests.Length - 1)
                {
                    hobby2Index++;
                }
                else
                {
                    hobby2Index = 1;
                }
                characterTesting.bigCharacter.character.hobby2 = CharacterData.interests[hobby2Index][0];
                characterTesting.TabTwo();
                break;
            case 3:
                int hobby3Index = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby3];
                if (hobby3Index < CharacterData.interests.Length - 1)
                {
                    hobby3Index++;
                }
                else
                {
                    hobby3Index = 1;
                }
                characterTesting.bigCharacter.character.hobby3 = CharacterData.interests[hobby3Index][0];
                characterTesting.TabTwo();
                break;
            case 4:
                // The guilty pleasure also cycles through the interests table and its dictionary,
                // not a table of its own.
                int pleasureIndex = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.guiltyPleasure];
                if (pleasureIndex < CharacterData.interests.Length - 1)
                {
                    pleasureIndex++;
                }
                else
                {
                    pleasureIndex = 1;
                }
                characterTesting.bigCharacter.character.guiltyPleasure = CharacterData.interests[pleasureIndex][0];
                characterTesting.TabFour();
                break;
            case 5:
                // Bad habits use their own table and dictionary, with the same wrap rule.
                int badHabitIndex = (int)CharacterData.badHabitDictionary[characterTesting.bigCharacter.character.badHabit];
                if (badHabitIndex < CharacterData.bad_habits.Length - 1)
                {
                    badHabitIndex++;
                }
                else
                {
                    badHabitIndex = 1;
                }
                characterTesting.bigCharacter.character.badHabit = CharacterData.bad_habits[badHabitIndex][0];
                characterTesting.TabFour();
                break;
            default:
                Debug.LogWarning("Error with featureNumber: " + featureNumber);
                break;
        }
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
    }

    /// <summary>
    /// Mirror of Up: steps to the previous row, and from row 1 or below wraps to the last row, so
    /// row 0 is again skipped. Example with 5 rows: index 3 goes to 2, and index 1 goes to 4.
    /// </summary>
    public void Down(int featureNumber)
    {
        switch (featureNumber)
        {
            case 0:
                int occupationIndex = (int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation];
                if (occupationIndex > 1)
                {
                    occupationIndex--;
                }
                else
                {
                    occupationIndex = CharacterData.occupations.Length - 1;
                }
                characterTesting.bigCharacter.character.occupation = CharacterData.occupations[occupationIndex][0];
                // successLevel and jobRarity are re-read from columns 1 and 2 of the new row, as
                // in Up.
                characterTesting.bigCharacter.character.successLevel = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation]][1]);
                characterTesting.bigCharacter.character.jobRarity = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation]][2]);
                characterTesting.TabOne();
                break;
            case 1:
                int hobby1Index = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby1];
                if (hobby1Index > 1)
                {
                    hobby1Index--;
                }
                else
                {
                    hobby1Index = CharacterData.interests.Length - 1;
                }
                characterTesting.bigCharacter.character.hobby1 = CharacterData.interests[hobby1Index][0];
                characterTesting.TabTwo();
                break;
            case 2:
                int hobby2Index = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby2];
                if (hobby2Index > 1)
                {
                    hobby2Index--;
                }
                else
                {
                    hobby2Index = CharacterData.interests.Length - 1;
                }
                characterTesting.bigCharacter.character.hobby2 = CharacterData.interests[hobby2Index][0];
                characterTesting.TabTwo();
                break;
            case 3:
                int hobby3Index = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby3];
                if (hobby3Index > 1)
                {
                    hobby3Index--;
                }
                else
                {
                    hobby3Index = CharacterData.interests.Length - 1;
                }
                characterTesting.bigCharacter.character.hobby3 = CharacterData.interests[hobby3Index][0];
                characterTesting.TabTwo();
                break;
            case 4:
                int pleasureIndex = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.guiltyPleasure];
                if (pleasureIndex > 1)
                {
                    pleasureIndex--;
                }
                else
                {
                    pleasureIndex = CharacterData.interests.Length - 1;
                }
                characterTesting.bigCharacter.character.guiltyPleasure = CharacterData.interests[pleasureIndex][0];
                characterTesting.TabFour();
                break;
            case 5:
                int badHabitIndex = (int)CharacterData.badHabitDictionary[characterTesting.bigCharacter.character.badHabit];
                if (badHabitIndex > 1)
                {
                    badHabitIndex--;
                }
                else
                {
                    badHabitIndex = CharacterData.bad_habits.Length - 1;
                }
                characterTesting.bigCharacter.character.badHabit = CharacterData.bad_habits[badHabitIndex][0];
                characterTesting.TabFour();
                break;
            default:
                Debug.LogWarning("Error with featureNumber: " + featureNumber);
                break;
        }
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
    }

    /// <summary>
    /// Regenerates one feature through InterestOccupation instead of stepping it. Feature numbers
    /// 1, 2 and 3 share one branch, so each of them triggers the same MakeInterests call on the
    /// whole character.
    /// </summary>
    public void RandomFeature(int featureNumber)
    {
        switch (featureNumber)
        {
            case 0:
                // Unlike RandomJobStarRating, this ignores jobStars and always rolls a value from
                // 0 to 3.
                InterestOccupation.MakeOccupation(characterTesting.bigCharacter.character, UnityEngine.Random.Range(0, 4));
                characterTesting.TabOne();
                break;
            case 1:
            case 2:
            case 3:
                InterestOccupation.MakeInterests(characterTesting.bigCharacter.character);
                characterTesting.TabTwo();
                break;
            case 4:
                InterestOccupation.MakeGuiltyPleasure(characterTesting.bigCharacter.character);
                characterTesting.TabFour();
                break;
            case 5:
                InterestOccupation.MakeBadHabit(characterTesting.bigCharacter.character);
                characterTesting.TabFour();
                break;
            default:
                Debug.LogWarning("Error with featureNumber: " + featureNumber);
                break;
        }
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
    }

    /// <summary>
    /// Flips one personality flag, then rebuilds personality preferences before the bio is
    /// repopulated, so the bio is filled after the rebuild. The other four toggle handlers below
    /// follow the same order with their own flag.
    /// </summary>
    public void ActiveButton()
    {
        characterTesting.bigCharacter.character.pActive = !characterTesting.bigCharacter.character.pActive;
        
        CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
        characterTesting.TabThree();
    }

    public void ControlButton()
    {
        characterTesting.bigCharacter.character.pControl = !characterTesting.bigCharacter.character.pControl;
        
        CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
        characterTesting.TabThree();
    }

    public void IntroButton()
    {
        characterTesting.bigCharacter.character.pIntro = !characterTesting.bigCharacter.character.pIntro;
        
        CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
        characterTesting.TabThree();
    }

    public void OldButton()
    {
        characterTesting.bigCharacter.character.pOld = !characterTesting.bigCharacter.character.pOld;
        
        CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
        characterTesting.TabThree();
    }

    public void RomButton()
    {
        characterTesting.bigCharacter.character.pRom = !characterTesting.bigCharacter.character.pRom;
        
        CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
        characterTesting.TabThree();
    }

    /// <summary>
    /// Creates a fresh personality and only then rebuilds the preferences, keeping the same order
    /// the toggle handlers use before repopulating the bio.
    /// </summary>
    public void RandomPersonalityButton()
    {
        CharacterPersonality.CreatePersonality(characterTesting.bigCharacter.character);
        CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
        characterTesting.TabThree();
    }

    /// <summary>
    /// Rolls the birthday and horoscope, then runs FillDetails and ResetClientData before the bio
    /// is repopulated. SexualityButton uses the same sequence after its change.
    /// </summary>
    public void HoroscopeButton()
    {
        CharacterPersonality.MakeBirthdayHoroscope(characterTesting.bigCharacter.character);
        characterTesting.bigCharacter.character.FillDetails();
        characterTesting.bigCharacter.character.ResetClientData();
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
        characterTesting.TabOne();
    }

    /// <summary>
    /// Re-rolls the eye preference through LikesDislikes and calls TabTwo, as HairButton does for
    /// hair colour.
    /// </summary>
    public void EyesButton()
    {
        LikesDislikes.EyePreference(characterTesting.bigCharacter.character);
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
        characterTesting.TabTwo();
    }

    public void HairButton()
    {
        LikesDislikes.HairColourPreference(characterTesting.bigCharacter.character);
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
        characterTesting.TabTwo();
    }
    
    /// <summary>
    /// Cycles sexualityNumber through 0, 1, 2 and back to 0, then sets likesNumber from the pair
    /// genderNumber and sexualityNumber. Example: genderNumber 0 with sexualityNumber 2 wraps to 0,
    /// giving likesNumber 1. Any nonzero genderNumber with sexualityNumber 1 steps to 2, giving
    /// likesNumber 2. Unlike the other handlers, no Tab method is called.
    /// </summary>
    public void SexualityButton()
    {
        // Change character's sexuality dependant on their sexualityNumber value
        if (characterTesting.bigCharacter.character.sexualityNumber < 2)
        {
            characterTesting.bigCharacter.character.sexualityNumber++;
        }
        else
        {
            characterTesting.bigCharacter.character.sexualityNumber = 0;
        }

        // Change the character's likesNumber according to their gender and sexuality (otherwise their likes would not display correctly)
        if (characterTesting.bigCharacter.character.genderNumber == 0)
        {
            // For genderNumber 0, sexualities 0 and 1 map to likesNumber 1 and 0. The other branch
            // maps them to 0 and 1, so the two are swapped, while sexuality 2 gives 2 in both.
            if (characterTesting.bigCharacter.character.sexualityNumber == 0)
            {
                characterTesting.bigCharacter.character.likesNumber = 1;
            }
            else if (characterTesting.bigCharacter.character.sexualityNumber == 1)
            {
                characterTesting.bigCharacter.character.likesNumber = 0;
            }
            else
            {
                characterTesting.bigCharacter.character.likesNumber = 2;
            }
        }
        else // The genderNumber is female, so follow the female changes
        {
            if (characterTesting.bigCharacter.character.sexualityNumber == 0)
            {
                characterTesting.bigCharacter.character.likesNumber = 0;
            }
            else if (characterTesting.bigCharacter.character.sexualityNumber == 1)
            {
                characterTesting.bigCharacter.character.likesNumber = 1;
            }
            else
            {
                characterTesting.bigCharacter.character.likesNumber = 2;
            }
        }

        // To make the new sexuality and likes take effect, fill in the relevant details and reset the photo data (as this requires a regenerate)
        characterTesting.bigCharacter.character.FillDetails();
        characterTesting.bigCharacter.character.ResetClientData();
        
        characterTesting.bio.Populate(characterTesting.bigCharacter.character);
    }
}
