/*
 * Records how a matched client and candidate got on and turns that record into a graded letter,
 * rewards and a save entry. PopulateFromMatcher needs client and candidate already assigned: it
 * copies both total match scores and names each side's best and worst liked interest.
 * UpdateRelationshipStatus then maps each score to a level from -5 to 5 through the
 * letter_thresholds_scoring table and derives the couple's status and number of children. The
 * grade, XP, reputation, gift chance and letter text all read that level and status. SaveImpl and
 * LoadImpl round-trip every stored field through a string-keyed dictionary and rebuild both
 * characters on load.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class MatchedCoupleInformation : LetterInformationBase {
    /// <summary>
    /// Taken from the matcher's Character1; UpdateRelationshipStatus turns it into
    /// clientRelationshipLevel, as candidateMatchScore becomes candidateRelationshipLevel.
    /// </summary>
    public int clientMatchScore;
    public int candidateMatchScore;


    //for saving purposes
	public Character client;
	public Character candidate;
	public int clientRelationshipLevel;
    public int candidateRelationshipLevel;
    public string clientBestFeature = string.Empty; //what the client liked in the kitty
    public string clientWorstFeature = string.Empty; //what the client didn't like in the kitty
    public string candidateBestFeature = string.Empty; //what the candidate liked in the client
    public string candidateWorstFeature = string.Empty; //what the caniddate didn't like in the client
    /// <summary>
    /// Set by UpdateRelationshipStatus; it chooses the letter table and how the two levels are
    /// combined into one couple level.
    /// </summary>
    public CoupleRelationshipStatus relationshipStatus;
    public DateTime coupleStartDateTime;
    public int liesTold;
    public int numberOfKids;
    public bool random1;
    public bool random2;
    public bool random3;
    public bool random4;
    /// <summary>
    /// Between 1 and 4, drawn in PopulateFromMatcher.
    /// </summary>
    public int photoBackground;

    public CharacterMatcher debugCharacterMatcher;

    private static readonly int saveVersionNumber = 1;

	public MatchedCoupleInformation() {

	}

    //FINAL LETTER STUFF ---------------------------------
    public void PopulateFromMatcher(CharacterMatcher matcher) {
        // Call this only after client and candidate are assigned, because the feature names are
        // read from those characters. Character1 is treated as the client side and Character2 as
        // the candidate side.
        clientMatchScore = matcher.Character1.TotalMatchScore;
        candidateMatchScore = matcher.Character2.TotalMatchScore;

        typeOfLetter = TypeOfLetter.CoupleLetter;

        //find the best and worst features for the client
        int clientBestFeatureID = 0;
        int clientWorstFeatureID = 0;
        // These IDs index the candidate's interests, because Character1's per-interest scores rate
        // what the candidate brought; an ID of 2 here becomes candidate.hobby3 below.
        BestWorstInterestsForCharacter(matcher.Character1, ref clientBestFeatureID, ref clientWorstFeatureID);
        clientBestFeature = GetInterestNameFromID(candidate, clientBestFeatureID); //uses candidate on this line because the feature namer helper function has to be passed the client
        clientWorstFeature = GetInterestNameFromID(candidate, clientWorstFeatureID);

        //find the best and worst features for the candidate
        int candidateBestFeatureID = 0;
        int candidateWorstFeatureID = 0;
        // The same in reverse: Character2's scores rate the client's interests, so these names
        // come from the client.
        BestWorstInterestsForCharacter(matcher.Character2, ref candidateBestFeatureID, ref candidateWorstFeatureID);
        candidateBestFeature = GetInterestNameFromID(client, candidateBestFeatureID); //uses client on this line because the feature namer helper function has to be passed the candidate
        candidateWorstFeature = GetInterestNameFromID(client, candidateWorstFeatureID);

        //randomize the background for the letter photos
        random1 = ToolBox.RandomBool();
        random2 = ToolBox.RandomBool();
        random3 = ToolBox.RandomBool();
        random4 = ToolBox.RandomBool();
        // Integer Random.Range excludes the maximum, giving a background of 1, 2, 3 or 4.
        photoBackground = UnityEngine.Random.Range(1,5);    
    }

    /// <summary>
    /// Picks the highest-scored and lowest-scored of the five interests, using the IDs 0 to 4 that
    /// GetInterestNameFromID understands. The MinValue and MaxValue seeds make the first comparison
    /// in each pass succeed, so both IDs are always overwritten. Ties break in opposite directions:
    /// the best pass runs from Hobby1 to BadHabit with a strict &gt;, keeping the earliest, and the
    /// worst pass runs backwards with a strict &lt;, keeping the latest. With all five scores at 3,
    /// best is 0 (Hobby1) and worst is 4 (BadHabit).
    /// </summary>
    private void BestWorstInterestsForCharacter(CharacterMatcherCharInformation characterInfo, ref int bestID, ref int worstID) {
        int bestInterest = int.MinValue;
        int worstInterest = int.MaxValue;

        if (characterInfo.Hobby1 > bestInterest) { bestID = 0; bestInterest = characterInfo.Hobby1; }
        if (characterInfo.Hobby2 > bestInterest) { bestID = 1; bestInterest = characterInfo.Hobby2; }
        if (characterInfo.Hobby3 > bestInterest) { bestID = 2; bestInterest = characterInfo.Hobby3; }
        if (characterInfo.GuiltyPleasure > bestInterest) { bestID = 3; bestInterest = characterInfo.GuiltyPleasure; }
        if (characterInfo.BadHabit > bestInterest) { bestID = 4; bestInterest = characterInfo.BadHabit; }

        if (characterInfo.BadHabit < worstInterest) { worstID = 4; worstInterest = characterInfo.BadHabit; }
        if (characterInfo.GuiltyPleasure < worstInterest) { worstID = 3; worstInterest = characterInfo.GuiltyPleasure; }
        if (characterInfo.Hobby3 < worstInterest) { worstID = 2; worstInterest = characterInfo.Hobby3; }
        if (characterInfo.Hobby2 < worstInterest) { worstID = 1; worstInterest = characterInfo.Hobby2; }
        if (characterInfo.Hobby1 < worstInterest) { worstID = 0; worstInterest = characterInfo.Hobby1; }
    }

    /// <summary>
    /// Any ID outside 0 to 4 falls back to hobby1.
    /// </summary>
    private string GetInterestNameFromID(Character character, int interestID) {
        switch (interestID) {
            case 0:
                return character.hobby1;
            case 1:
                return character.hobby2;
            case 2:
                return character.hobby3;
            case 3:
                return character.guiltyPleasure;
            case 4:
                return character.badHabit;
            default:
                return character.hobby1;
        }
    }

    /// <summary>
    /// Needs both match scores and both characters in place. GetRelationshipLevelFromMatchScore
    /// never returns 0, so each level is either positive or negative. The branches below therefore
    /// cover every pair, and the final else is the case where both are negative.
    /// </summary>
    public void UpdateRelationshipStatus() {
        clientRelationshipLevel = GetRelationshipLevelFromMatchScore(clientMatchScore, client.successLevel);
        candidateRelationshipLevel = GetRelationshipLevelFromMatchScore(candidateMatchScore, candidate.successLevel);

        //now i gotta assign the status based on the relationship or whatever
        if (clientRelationshipLevel > 0 && candidateRelationshipLevel > 0) {
            relationshipStatus = CoupleRelationshipStatus.Positive;
        } else if (clientRelationshipLevel > 0 && candidateRelationshipLevel < 0) {
            relationshipStatus = CoupleRelationshipStatus.CandidateNegative;
        } else if (clientRelationshipLevel < 0 && candidateRelationshipLevel > 0) {
            relationshipStatus = CoupleRelationshipStatus.ClientNegative;
        } else {
            relationshipStatus = CoupleRelationshipStatus.BothNegative;
        }

        //figure out the number of kids
        if (GetRelationshipLevelForCouple() >= 5) { // i guess only do this in the case the couple becomes a 5 or above
            int maxKids = 2;
            // Scans the rows from the last one upward and takes the first row whose threshold in
            // column 0 either score reaches. On each row the client is tested before the
            // candidate, and the matching side's successLevel picks the column that holds the
            // maximum. If no row matches, maxKids stays 2.
            for (int i = ConversationData.number_of_kids.Length - 1; i >= 1; i--) { //stop at 1 because the first value in the array is the headers
                int successLeveForNumKids = int.Parse(ConversationData.number_of_kids[i][0]);
                if (clientMatchScore >= successLeveForNumKids) {
                    maxKids = int.Parse(ConversationData.number_of_kids[i][client.successLevel]);
                    break;
                } else if (candidateMatchScore >= successLeveForNumKids) {
                    maxKids = int.Parse(ConversationData.number_of_kids[i][candidate.successLevel]);
                    break;
                }
            }

            // Range excludes its upper bound, hence the +1: a maximum of 4 gives 2, 3 or 4
            // children, while a maximum of 2 or less is used as it is.
            if (maxKids > 2) {
                numberOfKids = UnityEngine.Random.Range(2, maxKids + 1);
            } else {
                numberOfKids = maxKids;
            }
        }
    }

    /// <summary>
    /// Only Positive couples get a chance; every other status gets 0. Column 5 of rows 6 to 10
    /// holds the chance for client levels 1 to 5, so a client level of 3 reads row 8.
    /// </summary>
    public int GetGiftProbabilityFromClient() {
        int probabilityColumn = 5; //based on gift_letter_probability
        int relationshipProbabilityRow = 6 + (this.clientRelationshipLevel - 1); //6 is the first row (where a negative 5 would be) // relationship level stored 1 to 5 and skip 0
        if (this.relationshipStatus == CoupleRelationshipStatus.Positive) {
            return int.Parse(ConversationData.letter_thresholds_scoring[relationshipProbabilityRow][probabilityColumn]);
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Returns -1 when no gift tier is unlocked, or when a couple below level 3 draws a type 2 gift
    /// while cheap gifts are locked. The level here is the higher of the two successLevels. Below
    /// 3, only type 1 gifts are accepted. At 3 or more, type 2 is accepted when expensive gifts are
    /// unlocked, and type 1 only when they are not. Other draws, including any other gift type, are
    /// redrawn, so the loop ends only once a drawn gift qualifies.
    /// </summary>
    public int GetGiftFromCouple() {
        //if the player doesn't have the salon open, then don't give them a gift. doesn't matter what the letter sent!
        if (!Progression.salonCheapGiftsUnlocked && !Progression.salonExpensiveGiftsUnlocked) {
            return -1;
        }

        while (true) {
            int randomGiftID = UnityEngine.Random.Range(0, Progression.giftsOwned.Length);

            // gift_information is read one row below the gift index, with the gift type in column
            // 6.
            int giftType = int.Parse(ConversationData.gift_information[randomGiftID + 1][6]);
            int avgSuccessLevel = Mathf.Max(client.successLevel, candidate.successLevel);

            if (avgSuccessLevel < 3 && giftType == 2) {
                if (Progression.salonCheapGiftsUnlocked) {
                    continue;
                } else {
                    return -1;
                }
            } else if (avgSuccessLevel >= 3 && giftType == 1 && Progression.salonExpensiveGiftsUnlocked) {
                continue;
            }

            if (giftType == 1 && Progression.salonCheapGiftsUnlocked || giftType == 2 && Progression.salonExpensiveGiftsUnlocked) {
                return randomGiftID;
            }
        }
    }

    /// <summary>
    /// successOffset reduces to successLevel itself, so the threshold column is the success level.
    /// Rows 10 down to 1 are tested from the top, and the first threshold the score meets sets the
    /// level; level 0 is never produced. For example, success level 2 and a score that reaches the
    /// row 8 value but not row 9 returns 3.
    /// </summary>
    private int GetRelationshipLevelFromMatchScore(int matchScore, int successLevel) {
        int successOffset = 1 + (successLevel - 1); //this is because the threasholds are in sets of three for the three success levels
        if (matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[10][successOffset])) { return 5; }//A+
        if (matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[9][successOffset])) { return 4; }//A
        if (matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[8][successOffset])) { return 3; }//B+
        if (matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[7][successOffset])) { return 2; }//B
        if (matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[6][successOffset])) { return 1; }//C
        if (matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[5][successOffset])) { return -1; }//D
        if (matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[4][successOffset])) { return -2; }//D-
        if (matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[3][successOffset])) { return -3; }//E
        if (matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[2][successOffset])) { return -4; }//E-
        if (matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[1][successOffset])) { return -5; }//F
        // A score below every threshold lands on -5 as well, the same as one that reaches only row
        // 1.
        return -5;
    }

    /// <summary>
    /// Column 6 of the same rows that set the levels: levels -5 to -1 read rows 1 to 5, and levels
    /// 1 to 5 read rows 6 to 10. Any other couple level gives 0.
    /// </summary>
    public int GetXPFromRelationshipLevel() {
        switch (GetRelationshipLevelForCouple()) {
            case -5:
                return int.Parse(ConversationData.letter_thresholds_scoring[1][6]);
            case -4:
                return int.Parse(ConversationData.letter_thresholds_scoring[2][6]);
            case -3:
                return int.Parse(ConversationData.letter_thresholds_scoring[3][6]);
            case -2:
                return int.Parse(ConversationData.letter_thresholds_scoring[4][6]);
            case -1:
                return int.Parse(ConversationData.letter_thresholds_scoring[5][6]);
            case 1:
                return int.Parse(ConversationData.letter_thresholds_scoring[6][6]);
            case 2:
                return int.Parse(ConversationData.letter_thresholds_scoring[7][6]);
            case 3:
                return int.Parse(ConversationData.letter_thresholds_scoring[8][6]);
            case 4:
                return int.Parse(ConversationData.letter_thresholds_scoring[9][6]);
            case 5:
                return int.Parse(ConversationData.letter_thresholds_scoring[10][6]);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Same row mapping as the XP lookup, but reading column 7.
    /// </summary>
    public int GetReputationFromRelationshipLevel() {
        switch (GetRelationshipLevelForCouple()) {
            case -5:
                return int.Parse(ConversationData.letter_thresholds_scoring[1][7]);
            case -4:
                return int.Parse(ConversationData.letter_thresholds_scoring[2][7]);
            case -3:
                return int.Parse(ConversationData.letter_thresholds_scoring[3][7]);
            case -2:
                return int.Parse(ConversationData.letter_thresholds_scoring[4][7]);
            case -1:
                return int.Parse(ConversationData.letter_thresholds_scoring[5][7]);
            case 1:
                return int.Parse(ConversationData.letter_thresholds_scoring[6][7]);
            case 2:
                return int.Parse(ConversationData.letter_thresholds_scoring[7][7]);
            case 3:
                return int.Parse(ConversationData.letter_thresholds_scoring[8][7]);
            case 4:
                return int.Parse(ConversationData.letter_thresholds_scoring[9][7]);
            case 5:
                return int.Parse(ConversationData.letter_thresholds_scoring[10][7]);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Positive and BothNegative couples average the two levels with Mathf.RoundToInt, which rounds
    /// halves to even. Levels of 3 and 4 give 3.5 and round to 4, while -4 and -5 give -4.5 and
    /// round to -4. A couple with one negative side takes that side's negative level unchanged.
    /// </summary>
    public int GetRelationshipLevelForCouple() {
        if (relationshipStatus == CoupleRelationshipStatus.Positive) {
            return Mathf.RoundToInt(((float)clientRelationshipLevel + (float)candidateRelationshipLevel) / 2);
        } else if (relationshipStatus == CoupleRelationshipStatus.BothNegative) {
            return Mathf.RoundToInt(((float)clientRelationshipLevel + (float)candidateRelationshipLevel) / 2);
        } else if (relationshipStatus == CoupleRelationshipStatus.ClientNegative) {
            return clientRelationshipLevel;
        } else {
            return candidateRelationshipLevel;
        }
    }

    //END LETTER STUFF -------------------------------------

    protected override Dictionary<string, object> SaveImpl() {
        // Needs client and candidate set. The start time is written both as text and as the long
        // from ToBinary, and LoadImpl passes both keys to SaveHelper.LoadDateTimeFromJSON. Each
        // character's facebookFriend flag is stored beside that character's own save data.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("version_number", saveVersionNumber);

        dict.Add("client", client.SaveOnline());
        dict.Add("candidate", candidate.SaveOnline());
        dict.Add("clientFacebookFriend", client.facebookFriend);
        dict.Add("candidateFacebookFriend", candidate.facebookFriend);
        dict.Add("clientBestFeature", clientBestFeature);
        dict.Add("clientWorstFeature", clientWorstFeature);
        dict.Add("clientMatchScore", clientMatchScore);
        dict.Add("clientRelationshipLevel", clientRelationshipLevel);
        dict.Add("candidateBestFeature", candidateBestFeature);
        dict.Add("candidateWorstFeature", candidateWorstFeature);
        dict.Add("candidateMatchScore", candidateMatchScore);
        dict.Add("candidateRelationshipLevel", candidateRelationshipLevel);
        dict.Add("relationshipStatus", (int)relationshipStatus);
        dict.Add("coupleStartDateTime", coupleStartDateTime.ToString());
        dict.Add("coupleStartDateTime_ts", coupleStartDateTime.ToBinary());
        dict.Add("liesTold", liesTold);
        dict.Add("numberOfKids", numberOfKids);
        dict.Add("random1", random1);
        dict.Add("random2", random2);
        dict.Add("random3", random3);
        dict.Add("random4", random4);
        dict.Add("photoBackground", photoBackground);
        
        return dict;
    }

    /// <summary>
    /// Builds two fresh Character instances and fills them from their nested dictionaries. The two
    /// facebookFriend keys are optional, and when one is present its value sets both facebookFriend
    /// and realAvatar. The remaining keys are read with the dictionary indexer, so a missing one
    /// throws. Convert.ToInt32 accepts whichever numeric type the JSON parse produced.
    /// </summary>
    protected override void LoadImpl(Dictionary<string, object> loadDict) {
        int versionNumber = Convert.ToInt32(loadDict["version_number"]);

        client = ScriptableObject.CreateInstance<Character>();
        client.LoadOnline(loadDict["client"] as Dictionary<string, object>);
        candidate = ScriptableObject.CreateInstance<Character>();
        candidate.LoadOnline(loadDict["candidate"] as Dictionary<string, object>);

        //this has to go second, otherwise it will screw things up
        if (loadDict.ContainsKey("clientFacebookFriend")) {
            client.facebookFriend = (bool)loadDict["clientFacebookFriend"];
            client.realAvatar = (bool)loadDict["clientFacebookFriend"];
        }
        if (loadDict.ContainsKey("candidateFacebookFriend")) {
            candidate.facebookFriend = (bool)loadDict["candidateFacebookFriend"];
            candidate.realAvatar = (bool)loadDict["candidateFacebookFriend"];
        }
		
        clientBestFeature = (string)loadDict["clientBestFeature"];
        clientWorstFeature = (string)loadDict["clientWorstFeature"];
        clientMatchScore = Convert.ToInt32(loadDict["clientMatchScore"]);
        clientRelationshipLevel = Convert.ToInt32(loadDict["clientRelationshipLevel"]);
        candidateBestFeature = (string)loadDict["candidateBestFeature"];
        candidateWorstFeature = (string)loadDict["candidateWorstFeature"];
        candidateMatchScore = Convert.ToInt32(loadDict["candidateMatchScore"]);
        candidateRelationshipLevel = Convert.ToInt32(loadDict["candidateRelationshipLevel"]);
        relationshipStatus = (CoupleRelationshipStatus)Convert.ToInt32(loadDict["relationshipStatus"]);
        coupleStartDateTime = SaveHelper.LoadDateTimeFromJSON(loadDict, "coupleStartDateTime", "coupleStartDateTime_ts");
        liesTold = Convert.ToInt32(loadDict["liesTold"]);
        numberOfKids = Convert.ToInt32(loadDict["numberOfKids"]);
        random1 = (bool)loadDict["random1"];
        random2 = (bool)loadDict["random2"];
        random3 = (bool)loadDict["random3"];
        random4 = (bool)loadDict["random4"];
        photoBackground = Convert.ToInt32(loadDict["photoBackground"]);
    }

    //LETTER STRING STUFF BELOW ---------------------------------
    public string GetGradeFromRelationshipLevel() {
        // Levels outside -5 to 5 give U, and a level of 0 shares C with 1.
        switch (GetRelationshipLevelForCouple()) {
            case 5:
                return "A+";
            case 4:
                return "A";
            case 3:
                return "B+";
            case 2:
                return "B";
            case 0:
            case 1:
                return "C";
            case -1:
                return "D";
            case -2:
                return "D-";
            case -3:
                return "E";
            case -4:
                return "E-";
            case -5:
                return "F";
            default:
                return "U";
        }
    }

    /// <summary>
    /// Builds the letter from one of four per-status tables, each row holding a text key in column
    /// 0 that ProcessText resolves. The client's speechVoice of 0 to 4 picks a suffix letter that
    /// is appended to every key; any other value leaves the suffix empty.
    /// </summary>
    public string BuildLetterString() {
        //VOICE --------------------------------------
        string voice = string.Empty;
        if (client.speechVoice == 0) {
            voice = "a";
        } else if (client.speechVoice == 1) {
            voice = "b";
        } else if (client.speechVoice == 2) {
            voice = "c";
        } else if (client.speechVoice == 3) {
            voice = "d";
        } else if (client.speechVoice == 4) {
            voice = "e";
        }

        //TEXT ARRAY STUFF -------------------------
        //these are the offsets to the lines arays
        int languageOffset = 0;
        int dearClientName = 1;
        int Success1 = 2;
        int metClient = 7;
        int proudCandidate = 8;
        int NoChange = 9;
        int giftFromCouple1 = 12;
        int signOffLine = 17;
        int signOffLine2 = 17;
        int signOffLine3 = 18;

        //setup stuff!
        string[][] selectedLetterSubject = null;
        int relationshipLevel = GetRelationshipLevelForCouple();

        int relationshipRowOffset = 0;

        if (relationshipStatus == CoupleRelationshipStatus.Positive) {
            selectedLetterSubject = ConversationData.letters_positive;
            signOffLine2 = 18;
            signOffLine3 = 19;
            // The success and gift lines are blocks of five rows chosen by level: a Positive level
            // of 4 gives offset 3, so rows 5 and 15.
            relationshipRowOffset = relationshipLevel - 1;
        } else if (relationshipStatus == CoupleRelationshipStatus.ClientNegative) {
            selectedLetterSubject = ConversationData.letters_client_negative;
            // Negative statuses use the level's magnitude, so -3 gives offset 2 and reads rows 4
            // and 14.
            relationshipRowOffset = Mathf.Abs(relationshipLevel) - 1;
        } else if (relationshipStatus == CoupleRelationshipStatus.CandidateNegative) {
            selectedLetterSubject = ConversationData.letters_candidate_negative;
            relationshipRowOffset = Mathf.Abs(relationshipLevel) - 1;
        } else if (relationshipStatus == CoupleRelationshipStatus.BothNegative) {
            selectedLetterSubject = ConversationData.letters_both_negative;
            relationshipRowOffset = Mathf.Abs(relationshipLevel) - 1;
        }

        // The no-change line moves down one row for one or two lies and two rows for three or
        // more, so it is always row 9, 10 or 11.
        if (liesTold >= 3) {
            NoChange += 2;
        } else if (liesTold > 0) {
            NoChange += 1;
        }

        //TEXT BUILDER ----------------------------------
        System.Text.StringBuilder finalLetter = new System.Text.StringBuilder();
        finalLetter.AppendLine(ProcessText(selectedLetterSubject[dearClientName][languageOffset], voice) + " ");
        finalLetter.AppendLine();
        finalLetter.Append(ProcessText(selectedLetterSubject[Success1 + relationshipRowOffset][languageOffset], voice) + " ");

        string tempString = ProcessText(selectedLetterSubject[metClient][languageOffset], voice);
        finalLetter.Append(tempString);
        // This line may already end in a space, so a space is added only when one is missing; the
        // other sentences always get one.
        if (!tempString.EndsWith(" ")) {
            finalLetter.Append(' ');
        }

        finalLetter.Append(ProcessText(selectedLetterSubject[proudCandidate][languageOffset], voice) + " ");
        
        finalLetter.Append(ProcessText(selectedLetterSubject[NoChange][languageOffset], voice) + " ");

        finalLetter.Append(ProcessText(selectedLetterSubject[giftFromCouple1 + relationshipRowOffset][languageOffset], voice) + " ");

        // A letterGiftID of 0 or above adds the gift sign-off line. The space appended to its key
        // is removed again by ProcessText before the lookup.
        if (letterGiftID > -1) {
            finalLetter.Append(ProcessText(selectedLetterSubject[signOffLine][languageOffset] + " ", voice));
        }

        finalLetter.AppendLine(); finalLetter.AppendLine();
        finalLetter.AppendLine(ProcessText(selectedLetterSubject[signOffLine2][languageOffset], voice));
        finalLetter.Append(ProcessText(selectedLetterSubject[signOffLine3][languageOffset], voice));

        return finalLetter.ToString();
    }

    /// <summary>
    /// Turns a table cell into final text. All spaces are removed from the cell, the voice letter
    /// is appended, and the result is looked up in gameText, so a cell "#key 1" with voice "b" is
    /// looked up as "#key1b". Placeholders are then filled in; pronoun handling runs only for
    /// English and gender forms only for Spanish.
    /// </summary>
    private string ProcessText(string hash, string voiceHash) {
        hash = hash.Replace(" ", string.Empty);
        hash += voiceHash;
        string text = ConversationData.gameText[hash];

        if (ConversationData.currentTranslationLanguage == GameLanguage.English) {
            string voiceFix = null;

            // @memy becomes "my" for voice 1 and "me" for voice 2. Other voices take the pronoun
            // tied to the feature placeholder that follows it, or nothing.
            int voiceFixPos = text.IndexOf("@memy");
            if (voiceFixPos > -1) {
                if (client.speechVoice == 1) {
                    voiceFix = "my";
                } else if (client.speechVoice == 2) {
                    voiceFix = "me";
                } else {
                    int varPos = voiceFixPos + "@memy".Length;
                    if (!IsCharacterFeaturePronoun(text, ref voiceFix, varPos)) {
                        voiceFix = string.Empty;
                    }
                }

                // When the pronoun is empty, the character just before @memy, normally a space, is
                // removed as well so that no double space remains. This needs @memy not to start
                // the text.
                if (voiceFix == string.Empty) {
                    text = text.Remove(voiceFixPos - 1, 1);
                }
                text = text.Replace("@memy", voiceFix);
            }

            if (text.Contains("@hisher")) {
                // These gendered words follow the candidate: a genderNumber of 1 gives the female
                // form and any other value gives the male one.
                if (this.candidate.genderNumber == 1) { text = text.Replace("@hisher", "her"); } else { text = text.Replace("@hisher", "his"); }
            }
            if (text.Contains("@himher")) {
                if (this.candidate.genderNumber == 1) { text = text.Replace("@himher", "her"); } else { text = text.Replace("@himher", "him"); }
            }
            if (text.Contains("@'is'er")) {
                if (this.candidate.genderNumber == 1) { text = text.Replace("@'is'er", "'er"); } else { text = text.Replace("@'is'er", "'is"); }
            }
            if (text.Contains("@'im'er")) {
                if (this.candidate.genderNumber == 1) { text = text.Replace("@'im'er", "'er"); } else { text = text.Replace("@'im'er", "'im"); }
            }
            if (text.Contains("@heshe")) {
                if (this.candidate.genderNumber == 1) { text = text.Replace("@heshe", "she"); } else { text = text.Replace("@heshe", "he"); }
            }
        }

        text = text.Replace("@playerfirstname", Player.character.customFirstName);

        //only show the candidate's first name if the person/avatar IS on facebook
        if (candidate.realAvatar && candidate.facebookFriend) {
            text = text.Replace("@candidateName", candidate.customFirstName);
        } else {
            text = text.Replace("@candidateName", candidate.firstName);
        }

        //only show the client's first name if the catfish IS on facebook
        if (client.realAvatar && client.facebookFriend) {
            text = text.Replace("@clientName", client.customFirstName);
        } else {
            text = text.Replace("@clientName", client.firstName);
        }

        // The feature fields cross over: candidateBestFeature names the client's interest that the
        // candidate liked most, so it fills @clientBestFeature and is phrased with the client's
        // gender. The candidate placeholders mirror this.
        text = text.Replace("@clientBestFeature", ReturnInterestBadHabitText(candidateBestFeature, (Gender)client.genderNumber));
        text = text.Replace("@clientWorstFeature", ReturnInterestBadHabitText(candidateWorstFeature, (Gender)client.genderNumber));
        text = text.Replace("@candidateBestFeature", ReturnInterestBadHabitText(clientBestFeature, (Gender)candidate.genderNumber));
        text = text.Replace("@candidateWorstFeature", ReturnInterestBadHabitText(clientWorstFeature, (Gender)candidate.genderNumber));
        text = text.Replace("@numberOfKids", numberOfKids.ToString());

        if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish) {
            // The key's subject character picks the grammatical gender, and the two expert
            // subjects skip this pass.
            ConversationSubjectCharacter gramaticalGenderCharacter = ConversationData.GetSubjectCharacterForKey(hash);
            if (gramaticalGenderCharacter != ConversationSubjectCharacter.MaleExpert &&
                    gramaticalGenderCharacter != ConversationSubjectCharacter.FemaleExpert) {
                Gender gramaticalGender = GetConversationSubjectCharacterGender(gramaticalGenderCharacter);
                text = TranslationText.ReplaceSpanishGenderText(text, gramaticalGender);
            }
        }

        return text;
    }

    /// <summary>
    /// Names found in badHabitDictionary get bad-habit phrasing; everything else, including unknown
    /// names, is treated as an interest.
    /// </summary>
    private string ReturnInterestBadHabitText(string interestName, Gender subjectGender) {
        if (CharacterData.badHabitDictionary.Contains(interestName)) {
            return InterestOccupation.GetBadHabitString(interestName, subjectGender);
        } else {
            return InterestOccupation.GetInterestString(interestName, subjectGender);
        }
    }

    private bool IsCharacterFeaturePronoun(string text, ref string pronoun, int textSearchIndex) {
        int startPos = textSearchIndex + 1;
        if (startPos < text.Length) {
            char[] pronounTerminatorChars = { ' ', '.', ',', '!', '?' };
            int endPos = text.IndexOfAny(pronounTerminatorChars, startPos);
            if (endPos < 0) {
                endPos = text.Length;
            }

            string varName = text.Substring(startPos, endPos - startPos);

            string featureName = null;
            if (varName == "@clientBestFeature") {
                featureName = candidateBestFeature;
            } else if (varName == "@clientWorstFeature") {
                featureName = candidateWorstFeature;
            } else if (varName == "@candidateBestFeature") {
                featureName = clientBestFeature;
            } else if (varName == "@candidateWorstFeature") {
                featureName = clientWorstFeature;
            } else {
                return false;
            }

            if (CharacterData.interestsDictionary.ContainsKey(featureName)) {
                int characterInterestIndex = (int)CharacterData.interestsDictionary[featureName];

                if (characterInterestIndex >= 0 && characterInterestIndex < CharacterData.interests.Length) {
                    if (CharacterData.interests[characterInterestIndex].Length > 14) {
                        pronoun = CharacterData.interests[characterInterestIndex][14];
                        return true;
                    }
                    else {
                        pronoun = string.Empty;
                        return true;
                    }
                }
            }
            else if (CharacterData.badHabitDictionary.ContainsKey(featureName)) {
                pronoun = "my";
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Player, Client and Candidate use that character's genderNumber. Customers are female only
    /// when the client and the candidate are both female. Any other subject leaves no character and
    /// comes back as Male.
    /// </summary>
    private Gender GetConversationSubjectCharacterGender(ConversationSubjectCharacter subject) {
        Character subjectCharacter = null;
        switch (subject) {
            case ConversationSubjectCharacter.Player:
                subjectCharacter = Player.character;
                break;
            case ConversationSubjectCharacter.Client:
                subjectCharacter = client;
                break;
            case ConversationSubjectCharacter.Candidate:
                subjectCharacter = candidate;
                break;
            case ConversationSubjectCharacter.Customers:
                //Kitty uses the plural forms for both male and female, which only goes for male in terms of gender
                //except for when both customers are female, in which the plural grammatical gender is female
                if (client.genderNumber == (int)Gender.Female && candidate.genderNumber == (int)Gender.Female) {
                    return Gender.Female;
                } else {
                    return Gender.Male;
                }
        }

        if (subjectCharacter == null) {
            // assume it's a male expert
            return Gender.Male;
        } else {
            return (Gender)subjectCharacter.genderNumber;
        }
    }
}
