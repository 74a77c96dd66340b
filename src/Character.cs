/*
 * Holds one dating character: identity, appearance indices, preferences, per-game client and
 * candidate progress, and the rules for building, resetting and storing it. NewSpecificCharacter
 * generates a character from four choices, and the three New*Character methods feed it chosen or
 * random values. It names the character, lets helper classes write birthday, assets, occupation,
 * interests, preferences, personality and speech straight into this object, then ends with
 * FillDetails, which allocates the tracking arrays and resets candidate state. Save/Load handle a
 * flat dictionary of every stored field, SaveOnline/LoadOnline a smaller one, and the
 * Export/Import methods turn these into MiniJSON text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A ScriptableObject, so instances are made with ScriptableObject.CreateInstance rather than new.
/// All state lives in public fields that the generation helpers and the save code read and write
/// directly.
/// </summary>
public class Character : ScriptableObject
{
    /// <summary>
    /// Set by MakeName during generation. Together with lastName it is one of the six fields
    /// Compare uses to match characters.
    /// </summary>
    public string firstName;
    public string lastName;
    /// <summary>
    /// Cast to Gender in FillDetails and used as a column index into the first-name tables in
    /// GetFirstName. The random entry points only produce 0 or 1.
    /// </summary>
    public int genderNumber;
    public string genderText;
    /// <summary>
    /// 0, 1 or 2 from NewRandomCharacter, but only 0 or 1 from the other two entry points.
    /// FillDetails combines it with genderNumber to derive likesNumber.
    /// </summary>
    public int sexualityNumber;
    public string sexualityText;
    /// <summary>
    /// Derived in FillDetails, never chosen: 0, 1 or 2, paired with likesText "Men", "Women" or
    /// "Both".
    /// </summary>
    public int likesNumber;
    public string likesText;
    /// <summary>
    /// Appended to "#stereo0" to form the gameText key in FillDetails. For example, stereotype 7
    /// looks up "#stereo07". The random entry points pick 0 to 9.
    /// </summary>
    public int stereotypeNumber;
    public string stereotypeText;
    public int speechVoice;
    public float speechPitch;
    public int birthdayDay;
    public int birthdayMonth;
    /// <summary>
    /// Appended to "#horoscope" to form the gameText key that fills horoscopeText in FillDetails.
    /// </summary>
    public int horoscopeNumber;
    /// <summary>
    /// Private, yet still written and read by both save formats under "horoscopeText".
    /// </summary>
    string horoscopeText;
    /// <summary>
    /// occupation, successLevel, jobRarity, the hobbies, guiltyPleasure and badHabit are stored by
    /// the full Save only, not by SaveOnline.
    /// </summary>
    public string occupation;
    public int successLevel;
    public int jobRarity;
    public string hobby1;
    public string hobby2;
    public string hobby3;
    public string guiltyPleasure;
    public string badHabit;

    //animation constants
    public bool pActive;
    public bool pControl;
    public bool pIntro;
    public bool pOld;
    public bool pRom;

    //appearance properties
    public int colour_skin;
    public int colour_hair;
    public int colour_eyes;
    public int eyes;
    public int face;
    public int body;
    public int nose;
    public int mouth;
    public int hairstyle;
    public int eyebrows;
    public int facial_hair;
    public int make_up;
    public int clothing_inner;
    public int clothing_outer;
    public int accessories_body;
    public int glasses;
    public int accessories_hair;
    public int earring;
    public int colour_clothes_inner;
    public int colour_clothes_outer;
    public int colour_clothes_accessory;
    public int colour_hair_accessory;
    public int colour_glasses;
    public int colour_earring;

    //preferences
    public bool fussyEater;
    public bool vegetarian;
    public bool horoscopeBelief;
    public bool impressedByMoney;
    public bool likesSameOutfit;
    public int hairColourPreference;
    public int eyeColourPreference;

    //other
    public bool isUsedInBody;
    /// <summary>
    /// Set true after generation or a successful import. CharacterImport sets it false on failure,
    /// while OnlineImport leaves it unchanged on failure.
    /// </summary>
    public bool isGenerated;
    /// <summary>
    /// Cleared on generation. It is read by UnremovableCandidate together with facebookFriend, and
    /// by IsKittyPowers.
    /// </summary>
    public bool realAvatar;
    public bool facebookFriend;
    /// <summary>
    /// Starts empty. It is written and read by the full format only.
    /// </summary>
    public string databasePortraitName = string.Empty;
    public int timesUsed;
    /// <summary>
    /// Set to DateTime.UtcNow on generation. The save formats store it both as the DateTime and as
    /// its ToBinary long.
    /// </summary>
    public DateTime created;
    public DateTime lastAccessed;
    /// <summary>
    /// Set true on generation but not written by either save format, so a loaded character keeps
    /// whatever value the instance already had.
    /// </summary>
    public bool newCharacter = true;    //no longer used, but flag must be kept as older club characters for 'used' dictionary checking

    //game related
    public bool usedInGame;
    /// <summary>
    /// Optional on Load: when the key is absent, the field keeps its previous value. When true, it
    /// makes the candidate unremovable.
    /// </summary>
    public bool stereotypeRevealed;
    /// <summary>
    /// clientDateScoreTotal and clientStrikes are zeroed by ResetClientData. The client fields
    /// below are stored by the full Save only.
    /// </summary>
    public int clientDateScoreTotal;
    public int clientStrikes;
    public int clientMinutesLate;
    public bool clientUsedSalon;
    public bool isClient;
    public string clientDatabaseMatchingCharacter = string.Empty;
    public DateTime clientWalkoutDateTime;
    public bool clientSeenInLobby;
    public string customFirstName = string.Empty;
    public string customLastName = string.Empty;
    public DateTime characterEnterDateTime;
    /// <summary>
    /// The candidate counters and flags from here down are zeroed or cleared by ResetCandidateData.
    /// </summary>
    public int candidateListOrder;
    public int candidateListScore;
    public int candidateHearts;
    public int candidateNoOfDates;
    public int candidateLiesNumber;
    public int candidateDateScoreTotal;
    public bool candidateBadDate;
    public bool candidateReallyGoodDate;
    public bool candidateSuitableMatch;
    /// <summary>
    /// Needs three entries. ResetCandidateData writes -1 into each existing entry, so the array
    /// must be allocated first; FillDetails, Load and LoadOnline allocate it. Save reads indexes 0
    /// to 2 directly.
    /// </summary>
    public int[] candidateVisitedRestaurants;
    /// <summary>
    /// Needs twenty entries, because Save and Load address indexes 0 to 19 one by one under keys
    /// such as "hadConversation[7]".
    /// </summary>
    public bool[] hadConversation; //0 intro, 1, 3, 5, 8, 10, 12, 15, 18, 4, 6, 7, 9, 11, 13, 14, 16, 17, 2, 19
    /// <summary>
    /// Replaced with a fresh all-false array by ResetCandidateData. Save reads all three entries,
    /// so it must be allocated before saving.
    /// </summary>
    public bool[] interestConversation; //0 - occupation, 1 - hobbies, 2 - nights out
    /// <summary>
    /// ResetClientData and ResetOnlineCandidateData write indexes 0 to 4 directly, and Save reads
    /// them, so the array must hold at least five entries.
    /// </summary>
    public bool[] personalityRevealed; //0 - active, 1 - control, 2 - intro, 3 - old, 4 - rom
    /// <summary>
    /// revealGP and revealBH are set true by ResetClientData and false by ResetOnlineCandidateData
    /// and FillDetails. Either one makes UnremovableCandidate return true.
    /// </summary>
    public bool revealGP;
    public bool revealBH;
    public bool isLiar;

    // Online functionality
    public string onlineID = string.Empty;
    public string facebookID = string.Empty;
    public string _rev = string.Empty; // Used by couchdb
    /// <summary>
    /// Cleared on generation. Both loaders treat the key as optional and keep the current value
    /// when it is missing.
    /// </summary>
    public string avatarDates = string.Empty;
    
    /// <summary>
    /// Load accepts any stored version up to this value, so older records at version 1 still load.
    /// A higher number logs a warning and throws NotSupportedException.
    /// </summary>
    const int saveVersionNumber = 2;
    /// <summary>
    /// Same rule for LoadOnline, checked against the "online_version_number" key.
    /// </summary>
    const int onlineVersionNumber = 2; 

    /// <summary>
    /// Turns the character into a client with everything shown: it sets isClient, zeroes the score
    /// and strikes, and reveals all five traits and both reveal flags. personalityRevealed must
    /// already be allocated with five entries. Candidate counters, clientMinutesLate and
    /// clientUsedSalon are left as they are.
    /// </summary>
    public void ResetClientData()
    {
        isClient = true;
        clientDateScoreTotal = 0;
        clientStrikes = 0;
        personalityRevealed[0] = true;
        personalityRevealed[1] = true;
        personalityRevealed[2] = true;
        personalityRevealed[3] = true;
        personalityRevealed[4] = true;
        revealGP = true;
        revealBH = true;
    }

    /// <summary>
    /// Clears per-candidate progress and sets isClient false. hadConversation and
    /// interestConversation get new default arrays, but candidateVisitedRestaurants is reused and
    /// filled with -1, so it must already exist with three entries. FillDetails allocates it just
    /// before calling this. personalityRevealed and the reveal flags are not touched here.
    /// </summary>
    public void ResetCandidateData()
    {
        candidateHearts = 0;
        candidateNoOfDates = 0;
        candidateLiesNumber = 0;
        candidateDateScoreTotal = 0;
        candidateListOrder = 0;
        candidateListScore = 0;
        candidateBadDate = false;
        isClient = false;
        candidateSuitableMatch = false;
        candidateReallyGoodDate = false;
        // New arrays, so every conversation flag reads false. The earlier array objects are
        // dropped, not cleared in place.
        hadConversation = new bool[20];
        interestConversation = new bool[3];
        candidateVisitedRestaurants[0] = -1;
        candidateVisitedRestaurants[1] = -1;
        candidateVisitedRestaurants[2] = -1;
    }

    /// <summary>
    /// Hides all five traits and both reveal flags, the reverse of the reveal step in
    /// ResetClientData. Counters and conversation history stay as they are.
    /// </summary>
    public void ResetOnlineCandidateData()
    {
        personalityRevealed[0] = false;
        personalityRevealed[1] = false;
        personalityRevealed[2] = false;
        personalityRevealed[3] = false;
        personalityRevealed[4] = false;
        revealGP = false;
        revealBH = false;
    }

    /// <summary>
    /// Returns true as soon as one condition holds, checked in this order: any trait revealed,
    /// guilty pleasure or bad habit revealed, friend with a real avatar, stereotype revealed. It
    /// returns false only when none holds, which includes an empty personalityRevealed array.
    /// </summary>
    public bool UnremovableCandidate()
    {
        for (int i = 0 ; i < personalityRevealed.Length ; i++) //if revealed trait
        {
            if (personalityRevealed[i])
            {
                return true;
            }
        }

        if (revealBH || revealGP) //if revealed guilty pleasure or bad habit
        {
            return true;
        }

        // Both flags are required: facebookFriend without realAvatar does not protect the
        // candidate.
        if (facebookFriend && realAvatar)
        {
            return true; //don't delete Facebook Friends
        }

        if (stereotypeRevealed) //if revealed a stereotype additional to a trait
        {
            return true;
        }

        return false;
    }

    //Candidate Generation

    public void NewRandomCharacter()
    {
        // Random.Range with int arguments excludes the upper bound, so gender is 0 or 1 and
        // stereotype is 0 to 9.
        int newGender = UnityEngine.Random.Range(0, 2);
        int newStereotype = UnityEngine.Random.Range(0, 10);
        int newSexuality = 0;
        // Weighted roll over 0 to 9. Values 0 to 6 give sexuality 0 (seven in ten), 7 and 8 give 1
        // (two in ten), and 9 gives 2 (one in ten).
        int rand = UnityEngine.Random.Range(0, 10);
        
        if (rand <= 6)
        {
            newSexuality = 0;
        }
        else if (rand <= 8)
        {
            newSexuality = 1;
        }
        else
        {
            newSexuality = 2;
        }

        // A value from 0 to 3, passed on as maxStarRating and handed to
        // InterestOccupation.MakeOccupation.
        int newMaxRating = UnityEngine.Random.Range(0, 4);
        NewSpecificCharacter(newGender, newStereotype, newSexuality, newMaxRating);
    }

    /// <summary>
    /// Keeps the given stereotype and randomises the rest. Sexuality here is an even 0 or 1, so
    /// value 2 never comes from this path.
    /// </summary>
    public void NewStereotypeCharacter(int stereotypeNumber)
    {
        int newGender = UnityEngine.Random.Range(0, 2);
        int newStereotype = stereotypeNumber;
        int newSexuality = UnityEngine.Random.Range(0,2);
        int newMaxRating = UnityEngine.Random.Range(0, 4);
        NewSpecificCharacter(newGender, newStereotype, newSexuality, newMaxRating);
    }

    /// <summary>
    /// Forces the gender from the Gender enum's underlying int; stereotype, sexuality and rating
    /// are rolled as in NewStereotypeCharacter.
    /// </summary>
    public void NewGenderCharacter(Gender gender)
    {
        int newGender = (int)gender;
        int newStereotype = UnityEngine.Random.Range(0,10);
        int newSexuality = UnityEngine.Random.Range(0,2);
        int newMaxRating = UnityEngine.Random.Range(0, 4);
        NewSpecificCharacter(newGender, newStereotype, newSexuality, newMaxRating);
    }

    /// <summary>
    /// Builds a complete character in place. The order matters. genderNumber must be set before
    /// MakeName, because GetFirstName picks its name column by gender. FillDetails runs after the
    /// helpers, because it reads horoscopeNumber and stereotypeNumber for text lookups and then
    /// replaces the tracking arrays and resets candidate data. The online and avatar identity is
    /// cleared last, so a reused instance drops any link to a stored record.
    /// </summary>
    public void NewSpecificCharacter(int requiredGender, int requiredStereotype, int requiredSexuality, int maxStarRating)
    {
        created = DateTime.UtcNow;
        lastAccessed = DateTime.UtcNow;

        customFirstName = string.Empty;
        customLastName = string.Empty;
        avatarDates = string.Empty;
        newCharacter = true;
        isUsedInBody = false;

        genderNumber = requiredGender;
        stereotypeNumber = requiredStereotype;
        sexualityNumber = requiredSexuality;

        // Needs genderNumber, set just above, to choose the first-name column.
        MakeName();
        CharacterPersonality.MakeBirthdayHoroscope(this);

        // Twenty-four asset slots, each randomised by the asset helper writing into this object.
        for (int i = 0 ; i < 24 ; i++)
        {
            CharacterAssets.RandomiseCharacterAssets(i, this);
        }
        // The helpers below take this instance and set its fields directly. Later steps such as
        // personality preferences can read what earlier steps wrote.
        InterestOccupation.MakeOccupation(this,maxStarRating);
        InterestOccupation.MakeInterests(this);

        LikesDislikes.CreatePreferences(this);
        CharacterPersonality.CreatePersonality(this);
        CharacterPersonality.MakePersonalityPreferences(this);

        InterestOccupation.MakeGuiltyPleasure(this);
        InterestOccupation.MakeBadHabit(this);
        SpeechType.CreateSpeechType(this);
        // Must come after the helpers: it turns their numbers into text, then allocates the arrays
        // and resets candidate data.
        FillDetails();
        isGenerated = true;
        realAvatar = false;
        facebookFriend = false;
        facebookID = string.Empty;
        onlineID = string.Empty;
    }

    /// <summary>
    /// Overwrites both name fields. Custom names are separate and cleared by NewSpecificCharacter.
    /// </summary>
    public void MakeName()
    {
        firstName = GetFirstName();
        lastName = GetLastName();
    }

    /// <summary>
    /// Picks a row from 1 to Length-1 of first_names, so row 0 is never chosen. In English it reads
    /// column genderNumber. Otherwise it reads column genderNumber+2 of translated_first_names,
    /// using the same row index. For example, genderNumber 1 reads column 3. The translated table
    /// therefore needs at least as many rows as first_names.
    /// </summary>
    public string GetFirstName()
    {
        int num = UnityEngine.Random.Range(1, CharacterData.first_names.Length);

       if (ConversationData.currentTranslationLanguage != GameLanguage.English)
        {
            return ConversationData.translated_first_names[num][genderNumber + 2];
        }
        else
        {
            return CharacterData.first_names[num][genderNumber];
        }
       
    }

    /// <summary>
    /// Builds a surname from two random rows, skipping row 0: the first half comes from one row and
    /// the second half from another. English uses columns 0 and 1 of surnames; other languages use
    /// columns 2 and 3 of translated_last_names.
    /// </summary>
    public string GetLastName()
    {
        string[][] nameArray = CharacterData.surnames;
        int num = 0;

        if (ConversationData.currentTranslationLanguage != GameLanguage.English)
        {
            num += 2;
            nameArray = ConversationData.translated_last_names;
        }

        int firstPartNumber = UnityEngine.Random.Range(1, nameArray.Length);
        int secondPartNumber = UnityEngine.Random.Range(1, nameArray.Length);

        string firstPart = nameArray[firstPartNumber][num];
        string secondPart = nameArray[secondPartNumber][num + 1];

        // Both parts must be non-empty. When the joining letters match, each part must also have
        // at least two characters, because index Length-2 and index 1 are read.
        char lastCharFirstName = firstPart[firstPart.Length - 1];
        char firstCharLastName = secondPart[0];

        // Removes a doubled letter at the join. For example, "Bell" + "llow" trims to "Bel" +
        // "low" and gives "Bellow". A single matching letter on each side, as in "Ann" + "na",
        // stays as it is because neither side has a double.
        if (lastCharFirstName == firstCharLastName)
        {
            if (firstPart[firstPart.Length - 2] == lastCharFirstName)
            {
                firstPart = firstPart.Remove(firstPart.Length - 1);
            }

            if (secondPart[1] == firstCharLastName)
            {
                secondPart = secondPart.Remove(0, 1);
            }
        }
        return firstPart + secondPart;
    }

    /// <summary>
    /// Derives the display text from the numeric fields, then resets per-game state. It allocates
    /// personalityRevealed, hadConversation and candidateVisitedRestaurants and clears the reveal
    /// flags before calling ResetCandidateData, which relies on candidateVisitedRestaurants
    /// existing.
    /// </summary>
    public void FillDetails()
    {
        // The "F" format gives the enum member's name. An undefined number is formatted as digits.
        genderText = ((Gender)genderNumber).ToString("F");
        sexualityText = ((Sexuality)sexualityNumber).ToString("F");

        // Maps gender and sexuality to likesNumber. With genderNumber 0, sexuality 0 gives 1 and
        // sexuality 1 gives 0. With any other genderNumber, sexuality 0 gives 0 and sexuality 1
        // gives 1. Any other sexuality gives 2 for every gender.
        if (genderNumber == 0)
        {
            if (sexualityNumber == 0) { likesNumber = 1; }
            else if (sexualityNumber == 1) { likesNumber = 0; }
            else { likesNumber = 2; }
        }
        else
        {
            if (sexualityNumber == 0) { likesNumber = 0; }
            else if (sexualityNumber == 1) { likesNumber = 1; }
            else { likesNumber = 2; }
        }

        if (likesNumber == 0) { likesText = "Men"; }
        else if (likesNumber == 1) { likesText = "Women"; }
        else { likesText = "Both"; }

        // Keys are built by string concatenation. For example, horoscopeNumber 4 reads
        // "#horoscope4" and stereotypeNumber 2 reads "#stereo02".
        horoscopeText = ConversationData.gameText["#horoscope" + horoscopeNumber].ToString();
        stereotypeText = ConversationData.gameText["#stereo0" + stereotypeNumber].ToString();

        personalityRevealed = new bool[5];
        hadConversation = new bool[20];
        candidateVisitedRestaurants = new int[3];
        revealGP = false;
        revealBH = false;
        ResetCandidateData();
    }

    /// <summary>
    /// True only for that one fixed first and last name pair, and only when realAvatar is false. A
    /// real avatar with the same name does not match.
    /// </summary>
    public bool IsKittyPowers()
    {
        if (firstName == "Kitty" && lastName == "Powers" && !realAvatar)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same scan as the first check in UnremovableCandidate. An empty array returns false.
    /// </summary>
    public bool AnyPersonalityTraitsRevealed()
    {
        for (int num = 0; num < personalityRevealed.Length; num++)
        {
            if (personalityRevealed[num])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Treats two characters as the same when first name, last name, stereotype, eyes, birthday day
    /// and month all match. Custom names, other appearance and game state are ignored. The argument
    /// must not be null.
    /// </summary>
    public bool Compare(Character character)
    {
        if (character.firstName == this.firstName
        && character.lastName == this.lastName
        && character.stereotypeNumber == this.stereotypeNumber
        && character.eyes == this.eyes
        && character.birthdayDay == this.birthdayDay
        && character.birthdayMonth == this.birthdayMonth)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Writes every stored field into one flat dictionary tagged with saveVersionNumber, with one
    /// key per field and one per array element. The keys must match what Load reads. Dictionary.Add
    /// throws on a repeated key, so each key may appear once. The four arrays must be allocated
    /// with at least 3, 20, 5 and 3 entries.
    /// </summary>
    public Dictionary<string, object> Save()
    {
        // 96 is only the starting capacity; the dictionary grows past it if needed.
        var data = new Dictionary<string, object>(96);

        data.Add("version_number", saveVersionNumber);
        data.Add("firstName", firstName);
        data.Add("lastName", lastName);
        data.Add("genderNumber", genderNumber);
        data.Add("genderText", genderText);
        data.Add("sexualityNumber", sexualityNumber);
        data.Add("sexualityText", sexualityText);
        data.Add("likesNumber", likesNumber);
        data.Add("likesText", likesText);
        data.Add("stereotypeNumber", stereotypeNumber);
        data.Add("stereotypeText", stereotypeText);
        data.Add("speechVoice", speechVoice);
        data.Add("speechPitch", speechPitch);
        data.Add("birthdayDay", birthdayDay);
        data.Add("birthdayMonth", birthdayMonth);
        data.Add("horoscopeNumber", horoscopeNumber);
        data.Add("horoscopeText", horoscopeText);
        data.Add("occupation", occupation);
        data.Add("successLevel", successLevel);
        data.Add("jobRarity", jobRarity);
        data.Add("hobby1", hobby1);
        data.Add("hobby2", hobby2);
        data.Add("hobby3", hobby3);
        data.Add("guiltyPleasure", guiltyPleasure);
        data.Add("badHabit", badHabit);
        data.Add("pActive", pActive);
        data.Add("pControl", pControl);
        data.Add("pIntro", pIntro);
        data.Add("pOld", pOld);
        data.Add("pRom", pRom);
        data.Add("colour_skin", colour_skin);
        data.Add("colour_hair", colour_hair);
        data.Add("colour_eyes", colour_eyes);
        data.Add("eyes", eyes);
        data.Add("face", face);
        data.Add("body", body);
        data.Add("nose", nose);
        data.Add("mouth", mouth);
        data.Add("hairstyle", hairstyle);
        data.Add("eyebrows", eyebrows);
        data.Add("facial_hair", facial_hair);
        data.Add("make_up", make_up);
        data.Add("clothing_inner", clothing_inner);
        data.Add("clothing_outer", clothing_outer);
        data.Add("accessories_body", accessories_body);
        data.Add("glasses", glasses);
        data.Add("accessories_hair", accessories_hair);
        data.Add("earring", earring);
        data.Add("colour_clothes_inner", colour_clothes_inner);
        data.Add("colour_clothes_outer", colour_clothes_outer);
        data.Add("colour_clothes_accessory", colour_clothes_accessory);
        data.Add("colour_hair_accessory", colour_hair_accessory);
        data.Add("colour_glasses", colour_glasses);
        data.Add("colour_earring", colour_earring);
        data.Add("fussyEater", fussyEater);
        data.Add("vegetarian", vegetarian);
        data.Add("horoscopeBelief", horoscopeBelief);
        data.Add("databasePortraitName", databasePortraitName);
        data.Add("impressedByMoney", impressedByMoney);
        data.Add("likesSameOutfit", likesSameOutfit);
        data.Add("hairColourPreference", hairColourPreference);
        data.Add("eyeColourPreference", eyeColourPreference);
        data.Add("realAvatar", realAvatar);
        data.Add("facebookFriend", facebookFriend);
        data.Add("onlineID", onlineID);
        data.Add("facebookID", facebookID);
        data.Add("_rev", _rev);
        data.Add("timesUsed", timesUsed);
        data.Add("avatarDates", avatarDates);
        data.Add("avatarStats", string.Empty);

        // Each DateTime is stored twice, as the value and as its ToBinary long, which keeps
        // DateTimeKind. Load passes both key names to SaveHelper.LoadDateTimeFromJSON.
        data.Add("created", created);
        data.Add("created_ts", created.ToBinary());

        data.Add("lastAccessed", lastAccessed);
        data.Add("lastAccessed_ts", lastAccessed.ToBinary());

        data.Add("usedInGame", usedInGame);
        data.Add("stereotypeRevealed", stereotypeRevealed);
        data.Add("clientDateScoreTotal", clientDateScoreTotal);
        data.Add("clientStrikes", clientStrikes);
        data.Add("clientMinutesLate", clientMinutesLate);
        data.Add("clientUsedSalon", clientUsedSalon);
        data.Add("isClient", isClient);
        data.Add("clientDatabaseMatchingCharacter", clientDatabaseMatchingCharacter);

        data.Add("clientWalkoutDateTime", clientWalkoutDateTime);
        data.Add("clientWalkoutDateTime_ts", clientWalkoutDateTime.ToBinary());

        data.Add("clientSeenInLobby", clientSeenInLobby);
        data.Add("customFirstName", customFirstName);
        data.Add("customLastName", customLastName);

        data.Add("characterEnterDateTime", characterEnterDateTime);
        data.Add("characterEnterDateTime_ts", characterEnterDateTime.ToBinary());

        data.Add("candidateListOrder", candidateListOrder);
        data.Add("candidateListScore", candidateListScore);
        data.Add("candidateHearts", candidateHearts);
        data.Add("candidateNoOfDates", candidateNoOfDates);
        data.Add("candidateLiesNumber", candidateLiesNumber);
        data.Add("candidateDateScoreTotal", candidateDateScoreTotal);
        data.Add("candidateBadDate", candidateBadDate);
        data.Add("candidateReallyGoodDate", candidateReallyGoodDate);
        data.Add("candidateSuitableMatch", candidateSuitableMatch);

        // Array elements are flattened into literal keys with the index inside brackets. Load
        // reads exactly these strings.
        data.Add("candidateVisitedRestaurants[0]", candidateVisitedRestaurants[0]);
        data.Add("candidateVisitedRestaurants[1]", candidateVisitedRestaurants[1]);
        data.Add("candidateVisitedRestaurants[2]", candidateVisitedRestaurants[2]);

        data.Add("hadConversation[0]", hadConversation[0]);
        data.Add("hadConversation[1]", hadConversation[1]);
        data.Add("hadConversation[2]", hadConversation[2]);
        data.Add("hadConversation[3]", hadConversation[3]);
        data.Add("hadConversation[4]", hadConversation[4]);
        data.Add("hadConversation[5]", hadConversation[5]);
        data.Add("hadConversation[6]", hadConversation[6]);
        data.Add("hadConversation[7]", hadConversation[7]);
        data.Add("hadConversation[8]", hadConversation[8]);
        data.Add("hadConversation[9]", hadConversation[9]);
        data.Add("hadConversation[10]", hadConversation[10]);
        data.Add("hadConversation[11]", hadConversation[11]);
        data.Add("hadConversation[12]", hadConversation[12]);
        data.Add("hadConversation[13]", hadConversation[13]);
        data.Add("hadConversation[14]", hadConversation[14]);
        data.Add("hadConversation[15]", hadConversation[15]);
        data.Add("hadConversation[16]", hadConversation[16]);
        data.Add("hadConversation[17]", hadConversation[17]);
        data.Add("hadConversation[18]", hadConversation[18]);
        data.Add("hadConversation[19]", hadConversation[19]);

        data.Add("personalityRevealed[0]", personalityRevealed[0]);
        data.Add("personalityRevealed[1]", personalityRevealed[1]);
        data.Add("personalityRevealed[2]", personalityRevealed[2]);
        data.Add("personalityRevealed[3]", personalityRevealed[3]);
        data.Add("personalityRevealed[4]", personalityRevealed[4]);

        data.Add("revealGP", revealGP);
        data.Add("revealBH", revealBH);

        data.Add("interestConversation[0]", interestConversation[0]);
        data.Add("interestConversation[1]", interestConversation[1]);
        data.Add("interestConversation[2]", interestConversation[2]);

        return data;
    }

    /// <summary>
    /// Restores from a dictionary shaped like Save's output. Only avatarDates and
    /// stereotypeRevealed are optional; every other key is read with the indexer and must be
    /// present. Numbers go through Convert, so any numeric type the JSON parser produced is
    /// accepted, while bools are unboxed with a direct cast and must really be bools. Fields are
    /// assigned one by one, so a failure partway leaves the earlier ones already overwritten.
    /// </summary>
    public void Load(Dictionary<string, object> characterDictionary)
    {
        int version_number = Convert.ToInt32(characterDictionary["version_number"]);
        // A less-or-equal test, so any version from 1 to saveVersionNumber takes this path.
        if (version_number <= saveVersionNumber)
        {
            firstName = (string)characterDictionary["firstName"];
            lastName = (string)characterDictionary["lastName"];
            genderNumber = Convert.ToInt32(characterDictionary["genderNumber"]);
            genderText = (string)characterDictionary["genderText"];
            sexualityNumber = Convert.ToInt32(characterDictionary["sexualityNumber"]);
            sexualityText = (string)characterDictionary["sexualityText"];
            likesNumber = Convert.ToInt32(characterDictionary["likesNumber"]);
            likesText = (string)characterDictionary["likesText"];
            stereotypeNumber = Convert.ToInt32(characterDictionary["stereotypeNumber"]);
            stereotypeText = (string)characterDictionary["stereotypeText"];
            speechVoice = Convert.ToInt32(characterDictionary["speechVoice"]);
            // Convert.ToSingle narrows whatever numeric type was stored, such as a double from
            // JSON text, to float.
            speechPitch = Convert.ToSingle(characterDictionary["speechPitch"]);
            birthdayDay = Convert.ToInt32(characterDictionary["birthdayDay"]);
            birthdayMonth = Convert.ToInt32(characterDictionary["birthdayMonth"]);
            horoscopeNumber = Convert.ToInt32(characterDictionary["horoscopeNumber"]);
            horoscopeText = (string)characterDictionary["horoscopeText"];
            occupation = (string)characterDictionary["occupation"];
            successLevel = Convert.ToInt32(characterDictionary["successLevel"]);
            jobRarity = Convert.ToInt32(characterDictionary["jobRarity"]);
            hobby1 = (string)characterDictionary["hobby1"];
            hobby2 = (string)characterDictionary["hobby2"];
            hobby3 = (string)characterDictionary["hobby3"];
            guiltyPleasure = (string)characterDictionary["guiltyPleasure"];
            badHabit = (string)characterDictionary["badHabit"];
            pActive = (bool)characterDictionary["pActive"];
            pControl = (bool)characterDictionary["pControl"];
            pIntro = (bool)characterDictionary["pIntro"];
            pOld = (bool)characterDictionary["pOld"];
            pRom = (bool)characterDictionary["pRom"];
            colour_skin = Convert.ToInt32(characterDictionary["colour_skin"]);
            colour_hair = Convert.ToInt32(characterDictionary["colour_hair"]);
            colour_eyes = Convert.ToInt32(characterDictionary["colour_eyes"]);
            eyes = Convert.ToInt32(characterDictionary["eyes"]);
            face = Convert.ToInt32(characterDictionary["face"]);
            body = Convert.ToInt32(characterDictionary["body"]);
            nose = Convert.ToInt32(characterDictionary["nose"]);
            mouth = Convert.ToInt32(characterDictionary["mouth"]);
            hairstyle = Convert.ToInt32(characterDictionary["hairstyle"]);
            eyebrows = Convert.ToInt32(characterDictionary["eyebrows"]);
            facial_hair = Convert.ToInt32(characterDictionary["facial_hair"]);
            make_up = Convert.ToInt32(characterDictionary["make_up"]);
            clothing_inner = Convert.ToInt32(characterDictionary["clothing_inner"]);
            clothing_outer = Convert.ToInt32(characterDictionary["clothing_outer"]);
            accessories_body = Convert.ToInt32(characterDictionary["accessories_body"]);
            glasses = Convert.ToInt32(characterDictionary["glasses"]);
            accessories_hair = Convert.ToInt32(characterDictionary["accessories_hair"]);
            earring = Convert.ToInt32(characterDictionary["earring"]);
            colour_clothes_inner = Convert.ToInt32(characterDictionary["colour_clothes_inner"]);
            colour_clothes_outer = Convert.ToInt32(characterDictionary["colour_clothes_outer"]);
            colour_clothes_accessory = Convert.ToInt32(characterDictionary["colour_clothes_accessory"]);
            colour_hair_accessory = Convert.ToInt32(characterDictionary["colour_hair_accessory"]);
            colour_glasses = Convert.ToInt32(characterDictionary["colour_glasses"]);
            colour_earring = Convert.ToInt32(characterDictionary["colour_earring"]);
            fussyEater = (bool)characterDictionary["fussyEater"];
            vegetarian = (bool)characterDictionary["vegetarian"];
            horoscopeBelief = (bool)characterDictionary["horoscopeBelief"];
            databasePortraitName = (string)characterDictionary["databasePortraitName"];
            impressedByMoney = (bool)characterDictionary["impressedByMoney"];
            likesSameOutfit = (bool)characterDictionary["likesSameOutfit"];
            hairColourPreference = Convert.ToInt32(characterDictionary["hairColourPreference"]);
            eyeColourPreference = Convert.ToInt32(characterDictionary["eyeColourPreference"]);
            realAvatar = (bool)characterDictionary["realAvatar"];
            facebookFriend = (bool)characterDictionary["facebookFriend"];
            onlineID = (string)characterDictionary["onlineID"];
            facebookID = (string)characterDictionary["facebookID"];
            _rev = (string)characterDictionary["_rev"];
            timesUsed = Convert.ToInt32(characterDictionary["timesUsed"]);

            if (characterDictionary.ContainsKey("avatarDates"))
            {
                avatarDates = (string)characterDictionary["avatarDates"];
            }

            // A missing or unreadable creation date falls back to DateTime.MinValue. The other
            // dates use the helper's own default.
            created = SaveHelper.LoadDateTimeFromJSON(characterDictionary, "created", "created_ts", DateTime.MinValue);
            lastAccessed = SaveHelper.LoadDateTimeFromJSON(characterDictionary, "lastAccessed", "lastAccessed_ts");

            usedInGame = (bool)characterDictionary["usedInGame"];

            if (characterDictionary.ContainsKey("stereotypeRevealed"))
            {
                stereotypeRevealed = (bool)characterDictionary["stereotypeRevealed"];
            }

            clientDateScoreTotal = Convert.ToInt32(characterDictionary["clientDateScoreTotal"]);
            clientStrikes = Convert.ToInt32(characterDictionary["clientStrikes"]);
            clientMinutesLate = Convert.ToInt32(characterDictionary["clientMinutesLate"]);
            clientUsedSalon = (bool)characterDictionary["clientUsedSalon"];
            isClient = (bool)characterDictionary["isClient"];
            clientDatabaseMatchingCharacter = (string)characterDictionary["clientDatabaseMatchingCharacter"];
            clientWalkoutDateTime = SaveHelper.LoadDateTimeFromJSON(characterDictionary, "clientWalkoutDateTime", "clientWalkoutDateTime_ts");
            clientSeenInLobby = (bool)characterDictionary["clientSeenInLobby"];
            customFirstName = (string)characterDictionary["customFirstName"];
            customLastName = (string)characterDictionary["customLastName"];
            characterEnterDateTime = SaveHelper.LoadDateTimeFromJSON(characterDictionary, "characterEnterDateTime", "characterEnterDateTime_ts");
            candidateListOrder = Convert.ToInt32(characterDictionary["candidateListOrder"]);
            candidateListScore = Convert.ToInt32(characterDictionary["candidateListScore"]);
            candidateHearts = Convert.ToInt32(characterDictionary["candidateHearts"]);
            candidateNoOfDates = Convert.ToInt32(characterDictionary["candidateNoOfDates"]);
            candidateLiesNumber = Convert.ToInt32(characterDictionary["candidateLiesNumber"]);
            candidateDateScoreTotal = Convert.ToInt32(characterDictionary["candidateDateScoreTotal"]);
            candidateBadDate = (bool)characterDictionary["candidateBadDate"];
            candidateReallyGoodDate = (bool)characterDictionary["candidateReallyGoodDate"];
            candidateSuitableMatch = (bool)characterDictionary["candidateSuitableMatch"];

            // New arrays are made here rather than filled in place, so Load works on a freshly
            // created instance whose arrays were never allocated.
            candidateVisitedRestaurants = new int[3];
            candidateVisitedRestaurants[0] = Convert.ToInt32(characterDictionary["candidateVisitedRestaurants[0]"]);
            candidateVisitedRestaurants[1] = Convert.ToInt32(characterDictionary["candidateVisitedRestaurants[1]"]);
            candidateVisitedRestaurants[2] = Convert.ToInt32(characterDictionary["candidateVisitedRestaurants[2]"]);

            hadConversation = new bool[20];
            hadConversation[0] = (bool)characterDictionary["hadConversation[0]"];
            hadConversation[1] = (bool)characterDictionary["hadConversation[1]"];
            hadConversation[2] = (bool)characterDictionary["hadConversation[2]"];
            hadConversation[3] = (bool)characterDictionary["hadConversation[3]"];
            hadConversation[4] = (bool)characterDictionary["hadConversation[4]"];
            hadConversation[5] = (bool)characterDictionary["hadConversation[5]"];
            hadConversation[6] = (bool)characterDictionary["hadConversation[6]"];
            hadConversation[7] = (bool)characterDictionary["hadConversation[7]"];
            hadConversation[8] = (bool)characterDictionary["hadConversation[8]"];
            hadConversation[9] = (bool)characterDictionary["hadConversation[9]"];
            hadConversation[10] = (bool)characterDictionary["hadConversation[10]"];
            hadConversation[11] = (bool)characterDictionary["hadConversation[11]"];
            hadConversation[12] = (bool)characterDictionary["hadConversation[12]"];
            hadConversation[13] = (bool)characterDictionary["hadConversation[13]"];
            hadConversation[14] = (bool)characterDictionary["hadConversation[14]"];
            hadConversation[15] = (bool)characterDictionary["hadConversation[15]"];
            hadConversation[16] = (bool)characterDictionary["hadConversation[16]"];
            hadConversation[17] = (bool)characterDictionary["hadConversation[17]"];
            hadConversation[18] = (bool)characterDictionary["hadConversation[18]"];
            hadConversation[19] = (bool)characterDictionary["hadConversation[19]"];

            personalityRevealed = new bool[5];
            personalityRevealed[0] = (bool)characterDictionary["personalityRevealed[0]"];
            personalityRevealed[1] = (bool)characterDictionary["personalityRevealed[1]"];
            personalityRevealed[2] = (bool)characterDictionary["personalityRevealed[2]"];
            personalityRevealed[3] = (bool)characterDictionary["personalityRevealed[3]"];
            personalityRevealed[4] = (bool)characterDictionary["personalityRevealed[4]"];

            revealGP = (bool)characterDictionary["revealGP"];
            revealBH = (bool)characterDictionary["revealBH"];

            interestConversation = new bool[3];
            interestConversation[0] = (bool)characterDictionary["interestConversation[0]"];
            interestConversation[1] = (bool)characterDictionary["interestConversation[1]"];
            interestConversation[2] = (bool)characterDictionary["interestConversation[2]"];

            // Rewrites the lower-case spelling "daytime tv" to "daytime TV" in the three hobbies
            // and the guilty pleasure after they are read.
            if (hobby1 == "daytime tv") { hobby1 = "daytime TV"; }
            if (hobby2 == "daytime tv") { hobby2 = "daytime TV"; }
            if (hobby3 == "daytime tv") { hobby3 = "daytime TV"; }
            if (guiltyPleasure == "daytime tv") { guiltyPleasure = "daytime TV"; }
        }
        else
        {
            // Logs first, then throws, so callers such as CharacterImport see the exception.
            Debug.LogWarning("Wrong Version Number: " + version_number);
            throw new System.NotSupportedException("Wrong Version Number: " + version_number);
        }
    }

    /// <summary>
    /// Same preconditions as Save. The result is the full record as JSON text.
    /// </summary>
    public string CharacterExport()
    {
        var exportDict = Save();

        var jsonString = MiniJSON.Json.Serialize(exportDict);

        return jsonString;
    }

    public void CharacterImport(string characterData)
    {
        //while characters allow older formats to be imported, club characters should not be imported
        //as the old format does not allow hearts and fake outs to work, at all
        try
        {
            // If the text does not parse into a dictionary, the as cast yields null and Load
            // throws. That, a missing key, a wrongly typed value or a too-new version all land in
            // the catch below.
            var importDict = MiniJSON.Json.Deserialize(characterData) as Dictionary<string, object>;
            Load(importDict);
        }
        catch
        {
           // Marks the import as failed. Fields that Load had already assigned before the
           // exception keep their new values.
           isGenerated = false;
           return;
        }
        isGenerated = true;
    }

    /// <summary>
    /// Builds the smaller online record: identity, personality flags, appearance, colour
    /// preferences, custom names, usage count, dates and online ids. It leaves out occupation,
    /// hobbies, guilty pleasure, bad habit, food preferences, facebookID and all game progress. Its
    /// version key differs from Save's, so LoadOnline given a Save record fails on the missing
    /// "online_version_number".
    /// </summary>
    public Dictionary<string, object> SaveOnline()
    {
        var data = new Dictionary<string, object>(64);
        data.Add("online_version_number", onlineVersionNumber);
        data.Add("firstName", firstName);
        data.Add("lastName", lastName);
        data.Add("genderNumber", genderNumber);
        data.Add("genderText", genderText);
        data.Add("sexualityNumber", sexualityNumber);
        data.Add("sexualityText", sexualityText);
        data.Add("likesNumber", likesNumber);
        data.Add("likesText", likesText);
        data.Add("stereotypeNumber", stereotypeNumber);
        data.Add("stereotypeText", stereotypeText);
        data.Add("speechVoice", speechVoice);
        data.Add("speechPitch", speechPitch);
        data.Add("birthdayDay", birthdayDay);
        data.Add("birthdayMonth", birthdayMonth);
        data.Add("horoscopeNumber", horoscopeNumber);
        data.Add("horoscopeText", horoscopeText);
        data.Add("pActive", pActive);
        data.Add("pControl", pControl);
        data.Add("pIntro", pIntro);
        data.Add("pOld", pOld);
        data.Add("pRom", pRom);
        data.Add("colour_skin", colour_skin);
        data.Add("colour_hair", colour_hair);
        data.Add("colour_eyes", colour_eyes);
        data.Add("eyes", eyes);
        data.Add("face", face);
        data.Add("body", body);
        data.Add("nose", nose);
        data.Add("mouth", mouth);
        data.Add("hairstyle", hairstyle);
        data.Add("eyebrows", eyebrows);
        data.Add("facial_hair", facial_hair);
        data.Add("make_up", make_up);
        data.Add("clothing_inner", clothing_inner);
        data.Add("clothing_outer", clothing_outer);
        data.Add("accessories_body", accessories_body);
        data.Add("glasses", glasses);
        data.Add("accessories_hair", accessories_hair);
        data.Add("earring", earring);
        data.Add("colour_clothes_inner", colour_clothes_inner);
        data.Add("colour_clothes_outer", colour_clothes_outer);
        data.Add("colour_clothes_accessory", colour_clothes_accessory);
        data.Add("colour_hair_accessory", colour_hair_accessory);
        data.Add("colour_glasses", colour_glasses);
        data.Add("colour_earring", colour_earring);
        data.Add("hairColourPreference", hairColourPreference);
        data.Add("eyeColourPreference", eyeColourPreference);
        data.Add("customFirstName", customFirstName);
        data.Add("customLastName", customLastName);
        data.Add("timesUsed", timesUsed);
        data.Add("avatarDates", avatarDates);
        data.Add("_rev", _rev);
        data.Add("onlineID", onlineID);       

        // Dates use the same value-plus-ToBinary pair as the full Save, so the same helper can
        // read them back.
        data.Add("created", created);
        data.Add("created_ts", created.ToBinary());

        data.Add("lastAccessed", lastAccessed);
        data.Add("lastAccessed_ts", lastAccessed.ToBinary());

        return data;
    }

    /// <summary>
    /// Reads the SaveOnline key set. avatarDates, created, lastAccessed, _rev and onlineID are
    /// optional; all other keys must be present. Fields outside the online record keep their
    /// current values.
    /// </summary>
    public void LoadOnline(Dictionary<string, object> characterDictionary)
    {
        var online_version_number = Convert.ToInt32(characterDictionary["online_version_number"]);
        if (online_version_number <= onlineVersionNumber)
        {
            firstName = (string)characterDictionary["firstName"];
            lastName = (string)characterDictionary["lastName"];
            genderNumber = Convert.ToInt32(characterDictionary["genderNumber"]);
            genderText = (string)characterDictionary["genderText"];
            sexualityNumber = Convert.ToInt32(characterDictionary["sexualityNumber"]);
            sexualityText = (string)characterDictionary["sexualityText"];
            likesNumber = Convert.ToInt32(characterDictionary["likesNumber"]);
            likesText = (string)characterDictionary["likesText"];
            stereotypeNumber = Convert.ToInt32(characterDictionary["stereotypeNumber"]);
            stereotypeText = (string)characterDictionary["stereotypeText"];
            speechVoice = Convert.ToInt32(characterDictionary["speechVoice"]);
            speechPitch = Convert.ToSingle(characterDictionary["speechPitch"]);
            birthdayDay = Convert.ToInt32(characterDictionary["birthdayDay"]);
            birthdayMonth = Convert.ToInt32(characterDictionary["birthdayMonth"]);
            horoscopeNumber = Convert.ToInt32(characterDictionary["horoscopeNumber"]);
            horoscopeText = (string)characterDictionary["horoscopeText"];
            pActive = (bool)characterDictionary["pActive"];
            pControl = (bool)characterDictionary["pControl"];
            pIntro = (bool)characterDictionary["pIntro"];
            pOld = (bool)characterDictionary["pOld"];
            pRom = (bool)characterDictionary["pRom"];
            colour_skin = Convert.ToInt32(characterDictionary["colour_skin"]);
            colour_hair = Convert.ToInt32(characterDictionary["colour_hair"]);
            colour_eyes = Convert.ToInt32(characterDictionary["colour_eyes"]);
            eyes = Convert.ToInt32(characterDictionary["eyes"]);
            face = Convert.ToInt32(characterDictionary["face"]);
            body = Convert.ToInt32(characterDictionary["body"]);
            nose = Convert.ToInt32(characterDictionary["nose"]);
            mouth = Convert.ToInt32(characterDictionary["mouth"]);
            hairstyle = Convert.ToInt32(characterDictionary["hairstyle"]);
            eyebrows = Convert.ToInt32(characterDictionary["eyebrows"]);
            facial_hair = Convert.ToInt32(characterDictionary["facial_hair"]);
            make_up = Convert.ToInt32(characterDictionary["make_up"]);
            clothing_inner = Convert.ToInt32(characterDictionary["clothing_inner"]);
            clothing_outer = Convert.ToInt32(characterDictionary["clothing_outer"]);
            accessories_body = Convert.ToInt32(characterDictionary["accessories_body"]);
            glasses = Convert.ToInt32(characterDictionary["glasses"]);
            accessories_hair = Convert.ToInt32(characterDictionary["accessories_hair"]);
            earring = Convert.ToInt32(characterDictionary["earring"]);
            colour_clothes_inner = Convert.ToInt32(characterDictionary["colour_clothes_inner"]);
            colour_clothes_outer = Convert.ToInt32(characterDictionary["colour_clothes_outer"]);
            colour_clothes_accessory = Convert.ToInt32(characterDictionary["colour_clothes_accessory"]);
            colour_hair_accessory = Convert.ToInt32(characterDictionary["colour_hair_accessory"]);
            colour_glasses = Convert.ToInt32(characterDictionary["colour_glasses"]);
            colour_earring = Convert.ToInt32(characterDictionary["colour_earring"]);
            hairColourPreference = Convert.ToInt32(characterDictionary["hairColourPreference"]);
            eyeColourPreference = Convert.ToInt32(characterDictionary["eyeColourPreference"]);
            customFirstName = (string)characterDictionary["customFirstName"];
            customLastName = (string)characterDictionary["customLastName"];
            timesUsed = Convert.ToInt32(characterDictionary["timesUsed"]);

            if (characterDictionary.ContainsKey("avatarDates"))
            {
                avatarDates = (string)characterDictionary["avatarDates"];
            }

            // Only the presence of the "created" key is checked before calling the helper, which
            // is also given "created_ts".
            if (characterDictionary.ContainsKey("created"))
            {
                created = SaveHelper.LoadDateTimeFromJSON(characterDictionary, "created", "created_ts", DateTime.MinValue);
            }

            if (characterDictionary.ContainsKey("lastAccessed"))
            {
                lastAccessed = SaveHelper.LoadDateTimeFromJSON(characterDictionary, "lastAccessed", "lastAccessed_ts");
            }

            if (characterDictionary.ContainsKey("_rev"))
            {
                _rev = (string)characterDictionary["_rev"];
            }

            if (characterDictionary.ContainsKey("onlineID"))
            {
                onlineID = (string)characterDictionary["onlineID"];
            }

            // New default arrays, all zeros and false, so Save and the reset methods can later
            // index them.
            candidateVisitedRestaurants = new int[3];
            hadConversation = new bool[20];
            personalityRevealed = new bool[5];
            interestConversation = new bool[3];

            // Remaps hairstyle index 227 to 222 only when genderNumber is 1; other values and
            // genders pass through unchanged.
            if (genderNumber == 1 && hairstyle == 227) { hairstyle = 222; }
            if (hobby1 == "daytime tv") { hobby1 = "daytime TV"; }
            if (hobby2 == "daytime tv") { hobby2 = "daytime TV"; }
            if (hobby3 == "daytime tv") { hobby3 = "daytime TV"; }
            if (guiltyPleasure == "daytime tv") { guiltyPleasure = "daytime TV"; }
        }
        else
        {
            // Logs first, then throws; OnlineImport catches this and returns false.
            Debug.LogWarning("Wrong Online Version Number: " + online_version_number);
            throw new System.NotSupportedException("Wrong Online Version Number: " + online_version_number);
        }
    }

    /// <summary>
    /// Same as CharacterExport but serialises the smaller SaveOnline record.
    /// </summary>
    public string OnlineExport()
    {
        var exportDict = SaveOnline();

        var jsonString = MiniJSON.Json.Serialize(exportDict);

        return jsonString;
    }

    /// <summary>
    /// Returns false on any parse, key, cast or version failure, leaving isGenerated unchanged.
    /// Fields assigned before the failure keep their new values, as in CharacterImport. On success
    /// it sets isGenerated and returns true.
    /// </summary>
    public bool OnlineImport(string characterData)
    {
        try
        {
            var importDict = MiniJSON.Json.Deserialize(characterData) as Dictionary<string, object>;
            LoadOnline(importDict);
        }
        catch
        {
            return false;
        }

        isGenerated = true;
        return true;
    }
}
