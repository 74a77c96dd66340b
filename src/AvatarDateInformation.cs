/*
 * Builds, stores and persists the text of a letter that describes one recorded date held in an
 * AvatarDateEntry. MakeNewAvatarLetter picks random values that are kept for the life of the
 * letter, assembles the text from localised keys through MakeLetterString, and registers the
 * letter in Top.lettersAvatar. CheckAndUpdateLetter rebuilds the text once the other player's
 * online name becomes known. MakeLetterString appends paragraphs for the intro, venue, gift, dish,
 * mini-games, lies and outcome, and then ReplaceSymbols fills the @-placeholders. The other
 * character is decoded lazily from the date entry and cached, so dateEntry must be set before any
 * text is built.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AvatarDateInformation : LetterInformationBase
{
    private static readonly int saveVersionNumber = 1;

    private AvatarDateEntry dateEntry;
    private string otherPlayerName;
    /// <summary>
    /// Created by GetOtherCharacter. ReplaceSymbols and ReplacePronouns read this field directly,
    /// so they rely on GetOtherCharacter having run first.
    /// </summary>
    private Character otherCharacter;
    /// <summary>
    /// Holds a text key such as #letterFriendDateAdj07, not the displayed word. ReplaceSymbols
    /// resolves it through ConversationData.gameText, so it must be set before the letter is built.
    /// </summary>
    private string friendAdjective = string.Empty;
    /// <summary>
    /// These flags and photoBackground are chosen once in MakeNewAvatarLetter and saved, so a
    /// loaded letter keeps the same values.
    /// </summary>
    public bool random1;
    public bool random2;
    public bool random3;
    public bool random4;
    public int photoBackground;
    /// <summary>
    /// True once the letter text has been built with a non-empty other-player name.
    /// CheckAndUpdateLetter uses it so that it rebuilds the text only once.
    /// </summary>
    public bool isSetupWithOtherOnlineName;

    /// <summary>
    /// The constructor is private, so instances come from ScriptableObject.CreateInstance. The text
    /// stays empty until MakeNewAvatarLetter builds it.
    /// </summary>
    private AvatarDateInformation()
    {
        typeOfLetter = TypeOfLetter.AvatarLetter;
        letterSendDateTime = System.DateTime.UtcNow;
        letterText = string.Empty;
        letterRead = false;
    }


    public AvatarDateEntry DateEntry
    {
        get
        {
            return dateEntry;
        }
    }


    /// <summary>
    /// The entry is stored before MakeLetterString runs because building the text decodes the other
    /// character from it. The instance registers itself in Top.lettersAvatar as the last step.
    /// </summary>
    public void MakeNewAvatarLetter(AvatarDateEntry dateEntry, string otherPlayerName)
    {
        this.dateEntry = dateEntry;
        this.otherPlayerName = otherPlayerName;
        this.isSetupWithOtherOnlineName = !string.IsNullOrEmpty(otherPlayerName);

        random1 = ToolBox.RandomBool();
        random2 = ToolBox.RandomBool();
        random3 = ToolBox.RandomBool();
        random4 = ToolBox.RandomBool();
        // Integer Random.Range excludes its maximum, so this yields 1 to 4.
        photoBackground = UnityEngine.Random.Range(1, 5);

        // Yields 1 to 10. The 00 format pads the number, so 7 becomes the key
        // #letterFriendDateAdj07.
        int randomAdj = UnityEngine.Random.Range(1, 11);
        friendAdjective = string.Format("#letterFriendDateAdj{0:00}", randomAdj);

        letterText = MakeLetterString();

        Top.lettersAvatar.Add(this);
    }


    /// <summary>
    /// Always stores the latest name. It rebuilds the text and returns true only when a non-empty
    /// name arrives for a letter first built without one; after that every call returns false, even
    /// if the name changes. A rebuild re-rolls the venue line and the sign-off, because both are
    /// chosen while the text is built.
    /// </summary>
    public bool CheckAndUpdateLetter(string otherPlayerName)
    {
        this.otherPlayerName = otherPlayerName;
        bool isSetupWithOnlineName = !string.IsNullOrEmpty(otherPlayerName);
        if (isSetupWithOnlineName && !this.isSetupWithOtherOnlineName)
        {
            this.isSetupWithOtherOnlineName = isSetupWithOnlineName;
            letterText = MakeLetterString();
            return true;
        }
        return false;
    }


    /// <summary>
    /// Decodes the other character from dateEntry.otherCharacterDataStr on the first call and
    /// caches it, so later calls and direct reads of otherCharacter see the same object.
    /// </summary>
    public Character GetOtherCharacter()
    {
        if (otherCharacter == null)
        {
            otherCharacter = ScriptableObject.CreateInstance<Character>();
            otherCharacter.OnlineImport(dateEntry.otherCharacterDataStr);
        }
        return otherCharacter;
    }


    /// <summary>
    /// Appends one paragraph per part of the date in a fixed order, each preceded by a blank line.
    /// Placeholders are replaced across the whole buffer at the end, so tokens in any paragraph get
    /// filled. Mini-game and gift numbers of -1 mean that part did not happen.
    /// </summary>
    private string MakeLetterString()
    {
        bool hasMiddleMiniGame = dateEntry.middleMiniGameNumber > -1;
        bool hasEndMiniGame = dateEntry.endMiniGameNumber > -1;
        bool hasGift = dateEntry.giftNumber > -1;
        // A venue line appears unless the gift and both mini-games all happened. For example, gift
        // 2 with middle -1 and end 10 still gets a venue line.
        bool hasVenue = !hasGift || !hasMiddleMiniGame || !hasEndMiniGame;
        // Lies apply only when wasClient is set. With dish key "x" and liesTold 3, lies is true
        // and hasDish is false, so the lie paragraph replaces the dish paragraph.
        bool lies = dateEntry.wasClient && (string.IsNullOrEmpty(dateEntry.dishKeyStr) || dateEntry.liesTold >= 3);
        bool hasDish = !lies && !string.IsNullOrEmpty(dateEntry.dishKeyStr);
        
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sb.AppendLine(ProcessText("#letterFriendDate01"));

        // This call also sets otherCharacter, which ReplaceSymbols and ReplacePronouns read
        // directly later.
        OnlinePlayer dateOnlinePlayer = OnlineHighScores.Instance.GetOnlinePlayerForOnlineID(GetOtherCharacter().onlineID);

        sb.AppendLine();
        // A known online player takes precedence over the name and the date number. Date numbers
        // other than 1 to 3 add only the blank line.
        if (dateOnlinePlayer != null)
        {
            sb.AppendLine(ProcessText("#letterFriendDateIntro05"));
        }
        else if (string.IsNullOrEmpty(otherPlayerName))
        {
            sb.AppendLine(ProcessText("#letterFriendDateIntro04"));
        }
        else if (dateEntry.dateNumber == 1)
        {
            sb.AppendLine(ProcessText("#letterFriendDateIntro01"));
        }
        else if (dateEntry.dateNumber == 2)
        {
            sb.AppendLine(ProcessText("#letterFriendDateIntro02"));
        }
        else if (dateEntry.dateNumber == 3)
        {
            sb.AppendLine(ProcessText("#letterFriendDateIntro03"));
        }
        
        if (hasVenue)
        {
            sb.AppendLine();
            // Range(0, 4) yields 0 to 3, so one of the four cases always matches.
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    sb.AppendLine(ProcessText("#letterFriendDateVenue01"));
                    break;

                case 1:
                    sb.AppendLine(ProcessText("#letterFriendDateVenue02"));
                    break;

                case 2:
                    sb.AppendLine(ProcessText("#letterFriendDateVenue03"));
                    break;

                case 3:
                    sb.AppendLine(ProcessText("#letterFriendDateVenue04"));
                    break;
            }
        }

        if (hasGift)
        {
            sb.AppendLine();

            // ScoreGift returns -2 when the player's gender column holds 0; otherwise it returns
            // the stereotype score, which is 0 when that score is missing. Any score of 0 or more
            // counts as a good gift.
            bool isGiftGood = ScoreGift(Player.character) >= 0;

            if (dateEntry.wasClient)
            {
                if (isGiftGood)
                {
                    sb.AppendLine(ProcessText("#letterFriendDateGift04"));
                }
                else
                {
                    sb.AppendLine(ProcessText("#letterFriendDateGift03"));
                }
            }
            else
            {
                if (isGiftGood)
                {
                    sb.AppendLine(ProcessText("#letterFriendDateGift02"));
                }
                else
                {
                    sb.AppendLine(ProcessText("#letterFriendDateGift01"));
                }
            }
        }

        if (hasDish)
        {
            sb.AppendLine();

            if (dateEntry.wasClient)
            {
                if (dateEntry.likedDish)
                {
                    sb.AppendLine(ProcessText("#letterFriendDateMenu04"));
                }
                else
                {
                    sb.AppendLine(ProcessText("#letterFriendDateMenu03"));
                }
            }
            else
            {
                if (dateEntry.likedDish)
                {
                    sb.AppendLine(ProcessText("#letterFriendDateMenu02"));
                }
                else
                {
                    sb.AppendLine(ProcessText("#letterFriendDateMenu01"));
                }
            }
        }

        if (hasMiddleMiniGame)
        {
            MakeMiddleMiniGameString(sb);
        }

        if (hasEndMiniGame)
        {
            MakeEndMiniGameString(sb);
        }

        if (lies)
        {
            sb.AppendLine();

            // Lie01 is reached only when liesTold is 0, which means lies came from a missing dish
            // key.
            if (dateEntry.liesTold >= 3)
            {
                sb.AppendLine(ProcessText("#letterFriendDateLie03"));
            }
            else if (dateEntry.liesTold > 0)
            {
                sb.AppendLine(ProcessText("#letterFriendDateLie02"));
            }
            else
            {
                sb.AppendLine(ProcessText("#letterFriendDateLie01"));
            }
        }

        // A walkout replaces the result and compatibility paragraphs entirely.
        if (dateEntry.walkout)
        {
            sb.AppendLine();

            if (dateEntry.wasClient)
            {
                sb.AppendLine(ProcessText("#letterFriendDateWalkout02"));
            }
            else
            {
                sb.AppendLine(ProcessText("#letterFriendDateWalkout01"));
            }
        }
        else
        {
            sb.AppendLine();
            switch (dateEntry.dateResult)
            {
                case DateType.PairedOff:
                    if (dateEntry.wasClient)
                    {
                        sb.AppendLine(ProcessText("#letterFriendDate96"));
                    }
                    else
                    {
                        sb.AppendLine(ProcessText("#letterFriendDate97"));
                    }
                    break;

                case DateType.Rejected:
                    if (dateEntry.wasClient)
                    {
                        sb.AppendLine(ProcessText("#letterFriendDateDump02"));
                    }
                    else
                    {
                        sb.AppendLine(ProcessText("#letterFriendDateDump04"));
                    }
                    break;

                case DateType.Failed:
                    if (dateEntry.wasClient)
                    {
                        sb.AppendLine(ProcessText("#letterFriendDateDump01"));
                    }
                    else
                    {
                        sb.AppendLine(ProcessText("#letterFriendDateDump03"));
                    }
                    break;
            }

            if (dateEntry.dateResult == DateType.PairedOff)
            {
                if (dateEntry.showFinalCompatibility)
                {
                    sb.AppendLine();

                    // When both values are known, their average is truncated: client 3 and
                    // candidate 4 give 3.5, cast to 3, which selects Date103, and averages above 5
                    // add no line. When either value is negative, the larger side picks Date100 or
                    // Date99, and a tie goes to Date100.
                    if (dateEntry.clientCompatibility >= 0 && dateEntry.candidateCompatibility >= 0)
                    {
                        int finalCompat = (int)((dateEntry.clientCompatibility + dateEntry.candidateCompatibility) / 2f);
                        if (finalCompat >= 0)
                        {
                            switch (finalCompat)
                            {
                                case 5:
                                    sb.AppendLine(ProcessText("#letterFriendDate105"));
                                    break;
                                case 4:
                                    sb.AppendLine(ProcessText("#letterFriendDate104"));
                                    break;
                                case 3:
                                    sb.AppendLine(ProcessText("#letterFriendDate103"));
                                    break;
                                case 2:
                                    sb.AppendLine(ProcessText("#letterFriendDate102"));
                                    break;
                                case 1:
                                case 0:
                                    sb.AppendLine(ProcessText("#letterFriendDate101"));
                                    break;
                            }
                        }
                    }
                    else if (dateEntry.clientCompatibility >= dateEntry.candidateCompatibility)
                    {
                        sb.AppendLine(ProcessText("#letterFriendDate100"));
                    }
                    else
                    {
                        sb.AppendLine(ProcessText("#letterFriendDate99"));
                    }
                }
            }
            else if (dateEntry.dateResult == DateType.Rejected)
            {
                sb.AppendLine();
                sb.AppendLine(ProcessText("#letterFriendDate98"));
            }
        }

        sb.AppendLine();

        // The sign-off picks one of two closing lines at random and then always appends Date109.
        if (ToolBox.RandomBool())
        {
            sb.AppendLine(ProcessText("#letterFriendDate107"));
        }
        else
        {
            sb.AppendLine(ProcessText("#letterFriendDate108"));
        }

        sb.AppendLine(ProcessText("#letterFriendDate109"));

        // Must run last so that placeholders in every appended line are replaced.
        ReplaceSymbols(sb, dateOnlinePlayer);

        return sb.ToString();
    }

    /// <summary>
    /// Maps the middle mini-game number to the first of four consecutive text keys for that game.
    /// Numbers without a case keep the fallback of 1.
    /// </summary>
    private void MakeMiddleMiniGameString(System.Text.StringBuilder sb)
    {
        if (dateEntry.middleMiniGameNumber > -1)
        {
            sb.AppendLine();
            int startingSring = 1;
            switch (dateEntry.middleMiniGameNumber)
            {
                case 0:
                    startingSring = 9;
                    break;

                case 1:
                    startingSring = 5;
                    break;

                case 2:
                    startingSring = 13;
                    break;

                case 3:
                    startingSring = 1;
                    break;

                case 4:
                    startingSring = 21;
                    break;

                case 5:
                    startingSring = 17;
                    break;


                case 6:
                    startingSring = 29;
                    break;

                case 7:
                    startingSring = 49;
                    break;

                case 8:
                    startingSring = 41;
                    break;

                case 15:
                    startingSring = 45;
                    break;

                case 17:
                    startingSring = 37;
                    break;
            }

            // For game 0 with the client succeeding, 9 plus 3 gives the key
            // #letterFriendDateGame12.
            MakeMiniGameString(sb, startingSring, dateEntry.middleMiniGameSuccess);
        }
    }


    /// <summary>
    /// Uses the same scheme as the middle mini-game, for the end-of-date game numbers. Numbers
    /// without a case also fall back to 1.
    /// </summary>
    private void MakeEndMiniGameString(System.Text.StringBuilder sb)
    {
        if (dateEntry.endMiniGameNumber > -1)
        {
            sb.AppendLine();
            int startingSring = 1;
            switch (dateEntry.endMiniGameNumber)
            {
                case 9:
                    startingSring = 53;
                    break;

                case 10:
                    startingSring = 69;
                    break;

                case 11:
                    startingSring = 65;
                    break;

                case 12:
                    startingSring = 57;
                    break;

                case 13:
                    startingSring = 25;
                    break;

                case 14:
                    startingSring = 33;
                    break;

                case 16:
                    startingSring = 61;
                    break;
            }

            MakeMiniGameString(sb, startingSring, dateEntry.endMiniGameSuccess);
        }
    }


    /// <summary>
    /// Each game owns four keys counted from its start number: candidate failure +0, candidate
    /// success +1, client failure +2, client success +3. The 00 format pads single digits, so 5
    /// becomes #letterFriendDateGame05. This text is read from gameText directly rather than
    /// through ProcessText, so no Spanish gender handling applies.
    /// </summary>
    private void MakeMiniGameString(System.Text.StringBuilder sb, int startingKeyNumber, bool success)
    {
        int trueKeyNumber = startingKeyNumber;

        if (dateEntry.wasClient)
        {
            if (success)
            {
                trueKeyNumber += 3;
            }
            else
            {
                trueKeyNumber += 2;
            }
        }
        else if (success)
        {
            trueKeyNumber++;
        }

        sb.AppendLine(ConversationData.gameText[string.Format("#letterFriendDateGame{0:00}", trueKeyNumber)]);
    }


    /// <summary>
    /// Looks up the text for a key and, only in Spanish, resolves gendered forms. Keys about the
    /// player use the player's gender, any other subject uses male, and None leaves the text
    /// unchanged.
    /// </summary>
    private string ProcessText(string hash)
    {
        string textToProcess = ConversationData.gameText[hash];

        if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish)
        {
            // we should process the text for gender switches
            ConversationSubjectCharacter subjectCharacter = ConversationData.GetSubjectCharacterForKey(hash);
            if (subjectCharacter != ConversationSubjectCharacter.None)
            {
                Gender genderForSpacenish = Gender.Male;
                if (subjectCharacter == ConversationSubjectCharacter.Player)
                {
                    genderForSpacenish = (Gender)Player.character.genderNumber;
                }

                textToProcess = TranslationText.ReplaceSpanishGenderText(textToProcess, genderForSpacenish);
            }
        }

        return textToProcess;
    }


    /// <summary>
    /// Calls GetOtherCharacter first so that otherCharacter is set before it is read below and in
    /// ReplacePronouns.
    /// </summary>
    private void ReplaceSymbols(System.Text.StringBuilder sb, OnlinePlayer dateOnlinePlayer)
    {
        Character other = GetOtherCharacter();
        sb.Replace("@playerFirstName", Player.character.customFirstName);
        sb.Replace("@facebookFriendName", otherPlayerName);

        sb.Replace("@randomAdjective", ConversationData.gameText[friendAdjective]);

        // For a known online player, both the full-name and first-name tokens become the online
        // name.
        if (dateOnlinePlayer != null)
        {
            sb.Replace("@dateName", dateOnlinePlayer.onlineName);
            sb.Replace("@dateFirstName", dateOnlinePlayer.onlineName);
        }
        else
        {
            sb.Replace("@dateName", otherCharacter.firstName + " " + otherCharacter.lastName);
            sb.Replace("@dateFirstName", otherCharacter.firstName);
        }

        sb.Replace("@restaurant", GetRestaurantName());
        sb.Replace("@gift", GetGiftName());
        sb.Replace("@dish", GetDishName());

        ReplacePronouns(sb);
    }

    /// <summary>
    /// Gender number 1 selects the feminine forms; every other value uses the masculine ones.
    /// </summary>
    private void ReplacePronouns(System.Text.StringBuilder sb)
    {
        if (otherCharacter.genderNumber == 1)
        {
            sb.Replace("@hisher", "her");
        }
        else
        {
            sb.Replace("@hisher", "his");
        }

        if (otherCharacter.genderNumber == 1)
        {
            sb.Replace("@himher", "her");
        }
        else
        {
            sb.Replace("@himher", "him");
        }

        if (otherCharacter.genderNumber == 1)
        {
            sb.Replace("@heshe", "she");
        }
        else
        {
            sb.Replace("@heshe", "he");
        }
    }


    /// <summary>
    /// Reads the keys written by SaveImpl. The bool casts unbox and throw if a stored value is not
    /// a boolean, while Convert.ToInt32 accepts any boxed numeric type the deserialiser returns.
    /// </summary>
    protected override void LoadImpl(Dictionary<string, object> loadDict)
    {
        Dictionary<string, object> dateData = loadDict["data"] as Dictionary<string, object>;
        dateEntry = new AvatarDateEntry();
        dateEntry.Deserialise(dateData);
        random1 = (bool)loadDict["random1"];
        random2 = (bool)loadDict["random2"];
        random3 = (bool)loadDict["random3"];
        random4 = (bool)loadDict["random4"];
        photoBackground = Convert.ToInt32(loadDict["photoBackground"]);
        friendAdjective = (string)loadDict["adjective"];
        isSetupWithOtherOnlineName = (bool)loadDict["setupWithName"];
    }


    /// <summary>
    /// These keys must match the ones read in LoadImpl. The date entry is nested under "data" using
    /// its own Serialise.
    /// </summary>
    protected override Dictionary<string, object> SaveImpl()
    {
        Dictionary<string, object> saveDict = new Dictionary<string, object>();
		saveDict.Add("version_number", saveVersionNumber);
        saveDict.Add("data", dateEntry.Serialise());
        saveDict.Add("random1", random1);
        saveDict.Add("random2", random2);
        saveDict.Add("random3", random3);
        saveDict.Add("random4", random4);
        saveDict.Add("photoBackground", photoBackground);
        saveDict.Add("adjective", friendAdjective);
        saveDict.Add("setupWithName", isSetupWithOtherOnlineName);

        return saveDict;
    }


    /// <summary>
    /// A restaurantNumber of -1 means there is no restaurant and yields an empty string; otherwise
    /// column 1 of that row is returned.
    /// </summary>
    private string GetRestaurantName()
    {
        if (dateEntry.restaurantNumber > -1)
        {
            return ConversationData.restaurant_names[dateEntry.restaurantNumber][1];
        }

        return string.Empty;
    }


    /// <summary>
    /// Gift rows sit one after giftNumber, so gift 0 reads row 1, and ScoreGift uses the same
    /// offset. Column 0 holds a text key that is resolved through gameText.
    /// </summary>
    private string GetGiftName()
    {
        if (dateEntry.giftNumber > -1)
        {
            int giftIndex = dateEntry.giftNumber + 1;
            string giftNameKey = ConversationData.gift_information[giftIndex][0];
            return ConversationData.gameText[giftNameKey];
        }

        return string.Empty;
    }


    /// <summary>
    /// Picks the cuisine table from restaurant numbers 1 to 15 and returns column 0 of the row
    /// whose column 11 matches dishKeyStr ordinally. An empty key, an unknown restaurant (which
    /// logs a warning) or no matching row all give an empty string.
    /// </summary>
    private string GetDishName()
    {
        if (string.IsNullOrEmpty(dateEntry.dishKeyStr))
        {
            return string.Empty;
        }

        string[][] array = null;

        switch (dateEntry.restaurantNumber)
        {
            case 1:
                array = ConversationData.british;
                break;
            case 2:
                array = ConversationData.french;
                break;
            case 3:
                array = ConversationData.american;
                break;
            case 4:
                array = ConversationData.italian;
                break;
            case 5:
                array = ConversationData.chinese;
                break;
            case 6:
                array = ConversationData.caribbean;
                break;

            case 7:
                array = ConversationData.spanish;
                break;

            case 8:
                array = ConversationData.indian;
                break;

            case 9:
                array = ConversationData.german;
                break;

            case 10:
                array = ConversationData.japanese;
                break;

            case 11:
                array = ConversationData.greek;
                break;

            case 12:
                array = ConversationData.swedish;
                break;

            case 13:
                array = ConversationData.australian;
                break;

            case 14:
                array = ConversationData.southAfrican;
                break;

            case 15:
                array = ConversationData.thai;
                break;

            default:
                Debug.LogWarning("Wrong Venue Number");
                break;
        }

        if (array != null)
        {
            for (int i = 0; i < array.Length; i++)
            {
                string itemKeyStr = array[i][11];
                if (string.Compare(itemKeyStr, dateEntry.dishKeyStr, StringComparison.Ordinal) == 0)
                {
                    // this is it
                    return array[i][0];
                }
            }
        }

        return string.Empty;
    }


    /// <summary>
    /// Returns -2 when the judge's gender column holds 0. Otherwise it returns the number in column
    /// 10 plus the stereotype number, or 0 if that column is past the end of the row or does not
    /// parse.
    /// </summary>
    private int ScoreGift(Character judging)
    {
        int giftIndex = dateEntry.giftNumber + 1;
        // Gender 0 reads column 9; any other gender reads column 8.
        int genderIndex = judging.genderNumber == 0 ? 9 : 8;
        int favouriteStat = int.Parse(ConversationData.gift_information[giftIndex][genderIndex]);
        
        if (favouriteStat == 0)
        {
            return -2;
        }
        
        // For stereotype 2 this reads column 12.
        int stereotypeScoreIndex = 10 + judging.stereotypeNumber;
        int checkStereotypeScore = 0;

        if (stereotypeScoreIndex < ConversationData.gift_information[giftIndex].Length)
        {
            int.TryParse(ConversationData.gift_information[giftIndex][stereotypeScoreIndex], out checkStereotypeScore);
        }

        return checkStereotypeScore;
    }
}
