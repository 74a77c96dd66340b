/*
 * Builds and maintains the character pools held in static fields on Top: the client and candidate
 * pair, the database list of candidates, and the lobby queue of clients. MakeDatabase tops the
 * database up to Progression.databaseSize, and each new entry's stereotype, gender/sexuality code
 * and star rating come from weighted or balanced random picks that look at what the database
 * already holds. MakeLobby then fills the queue up to Top.queueSize with clients derived from
 * chosen database entries, so it builds the database first when it is missing or short.
 * RemoveDatabaseCharacters prunes the oldest entry per gender/sexuality pair, keeping the current
 * candidate, entries a lobby client points at, and, unless forced, entries that suit the current
 * client.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreateCharacters : MonoBehaviour
{
	/// <summary>
	/// Percentage threshold for GetDatabaseSexuality's roll of 0–99: rolls 0–39 take the
	/// sexuality-1 branch, 40–99 the sexuality-0 branch, once the database is past its balancing
	/// phase.
	/// </summary>
	private static readonly int gayPercentage = 40;

    /// <summary>
    /// Replaces both Top.client and Top.candidate with new random Character assets, each reset with
    /// its own role's data, so any earlier client or candidate reference is dropped here.
    /// </summary>
    public static void MakeClientAndCandidate()
	{
		Top.client = ScriptableObject.CreateInstance<Character>();
		Top.client.NewRandomCharacter();
		Top.client.ResetClientData();
		Top.candidate = ScriptableObject.CreateInstance<Character>();
		Top.candidate.NewRandomCharacter();
		Top.candidate.ResetCandidateData();
	}

	/// <summary>
	/// Creates the list on first use, refreshes Progression.maxJobStarRating from the player's
	/// combined level, appends new entries until Count reaches databaseSize, and optionally resets
	/// candidate data on generated entries.
	/// </summary>
	public static void MakeDatabase(bool resetData)
	{
        if (Top.databaseList == null)
        {
            Top.databaseList = new List<Character>();
        }

        // Something's gone very wrong - let's make sure we're ready to generate jobs
        if (Player.CombinedLevel() >=
            int.Parse(ConversationData.star_rating_appearance_scoring[2][6]))
        {
            // The three thresholds are checked in rising order, so a later passing check
            // overwrites an earlier one; a level that clears rows 2 and 3 but not 4 ends at 2.
            // When no threshold passes, the existing value is left as it is.
            Progression.maxJobStarRating = 1;
        }

        if (Player.CombinedLevel() >=
            int.Parse(ConversationData.star_rating_appearance_scoring[3][6]))
        {
            Progression.maxJobStarRating = 2;
        }

        if (Player.CombinedLevel() >=
            int.Parse(ConversationData.star_rating_appearance_scoring[4][6]))
        {
            Progression.maxJobStarRating = 3;
        }

        // Zero or negative when the list is already full, so the loop does nothing and existing
        // entries are never trimmed here.
        int diff	= Progression.databaseSize - Top.databaseList.Count;
		for (int i=0; i<diff; i++) {
            // Entries are created and added one at a time because CreateDatabaseCharacter reads
            // Top.databaseList to balance stereotypes and gender/sexuality, so each addition
            // shifts the next pick.
            Character databaseCharacter = CreateDatabaseCharacter();
            // Only entries added by this top-up get newCharacter set; existing entries keep their
            // flag.
            databaseCharacter.newCharacter = true;
            Top.databaseList.Add(databaseCharacter);
		}

        if (resetData)
        {
            // Indexes 0 to databaseSize-1, which the top-up above guarantees exist; only generated
            // entries are reset, and any entries past databaseSize are left alone.
            for (int i = 0; i < Progression.databaseSize; i++)
            {
                if (Top.databaseList[i].isGenerated)
                {
                    Top.databaseList[i].ResetCandidateData();
                }
            }
        }
	}

    /// <summary>
    /// Picks the least-used unlocked stereotype, a gender/sexuality code from GetDatabaseSexuality
    /// and a star rating, then fills a new Character locally or through OnlineCharacter and stamps
    /// its times.
    /// </summary>
    private static Character CreateDatabaseCharacter()
    {
        Character databaseCharacter = ScriptableObject.CreateInstance<Character>();

        List<IntPair> stereotypePairs = new List<IntPair>();
        // Each pair's score counts how many database entries already have that unlocked
        // stereotype; with stereotypes {0, 3} unlocked and entries 0, 0, 0, 3, the scores are 3
        // and 1.
        for (int i = 0; i < Progression.stereotypesUnlocked.Count; i++)
        {
            IntPair stereotypePair = new IntPair();
            stereotypePair.value = Progression.stereotypesUnlocked[i];
            for (int j = 0; j < Top.databaseList.Count; j++)
            {
                if (Top.databaseList[j].stereotypeNumber == stereotypePair.value)
                {
                    stereotypePair.score++;
                }
            }
            stereotypePairs.Add(stereotypePair);
        }
        // Ascending sort by score puts the least-represented stereotype at index 0, which is the
        // one used below; this needs at least one unlocked stereotype, or stereotypePairs[0]
        // throws.
        stereotypePairs.Sort(CompareIntPair);

        int databaseSexuality   = GetDatabaseSexuality();
        int databaseGender      = 0;
        int databaseSexualityOrBi = 0;

        // Decodes the 0–3 code: 0 and 1 give gender 0, 2 and 3 give gender 1; even codes pass base
        // sexuality 0 and odd codes 1, each with a 1-in-15 chance of becoming 2. Code 3, for
        // example, yields gender 1 with sexuality 1 or 2.
        switch (databaseSexuality)
        {
            case 0:
                databaseGender = 0;
                databaseSexualityOrBi = GetSexualityOrBi(0);
                break;
            case 1:
                databaseGender = 0;
                databaseSexualityOrBi = GetSexualityOrBi(1);
                break;
            case 2:
                databaseGender = 1;
                databaseSexualityOrBi = GetSexualityOrBi(0);
                break;
            case 3:
                databaseGender = 1;
                databaseSexualityOrBi = GetSexualityOrBi(1);
                break;
        }

        int starRating = GetStarRating();

		// At player level 1 the character is built locally; otherwise an OnlineCharacter component
		// is added to Top.go to fill it. The lobby path makes the same call with true as the first
		// flag.
		if (Player.level == 1) {
            databaseCharacter.NewSpecificCharacter(databaseGender, stereotypePairs[0].value, databaseSexualityOrBi, starRating);
        } else {
            OnlineCharacter character = Top.go.AddComponent(typeof(OnlineCharacter)) as OnlineCharacter;
            character.GetDatabaseCharacter(databaseCharacter,
                databaseGender,
                stereotypePairs[0].value,
                databaseSexualityOrBi,
                starRating,
                false,
                true);
        }

        // characterEnterDateTime set here is what FindOldDatabaseCharacter compares when choosing
        // the oldest entry to remove.
        SetCharacterTimes(databaseCharacter);
        return databaseCharacter;
    }

    /// <summary>
    /// One removal attempt per gender/sexuality pair, so each call removes at most four entries;
    /// passing true skips the client-suitability check.
    /// </summary>
    public static void RemoveDatabaseCharacters(bool removeClientPreference)
    {
        RemoveDatabaseCharacterType(0, 0, removeClientPreference);
        RemoveDatabaseCharacterType(0, 1, removeClientPreference);
        RemoveDatabaseCharacterType(1, 0, removeClientPreference);
        RemoveDatabaseCharacterType(1, 1, removeClientPreference);
    }

    /// <summary>
    /// Removes the oldest eligible entry of this pair. An entry with usedInGame set is uploaded
    /// through a fresh OnlineCharacter component, and a realAvatar entry also gets its used-avatar
    /// record stamped.
    /// </summary>
    private static void RemoveDatabaseCharacterType(int genderNumber, int sexualityNumber, bool removeClientPreference)
    {
        Character databaseCharacter = FindOldDatabaseCharacter(genderNumber, sexualityNumber);
        if (databaseCharacter != null)
        { 
            // We still need to check the candidate isn't somebody clients like, note that if there a lot of the kitty (type)
            // this function will not trigger until the kittydate is over
            if (CheckDBCharacterCanBeRemoved(databaseCharacter) || removeClientPreference)
            {
                Debug.Log("Removed character " + databaseCharacter.name + " of gender " + genderNumber + " of sexuality " + sexualityNumber);
                // List.Remove matches by reference, so only this instance leaves the database.
                Top.databaseList.Remove(databaseCharacter);

                if (databaseCharacter.usedInGame)
                {
                    OnlineCharacter oc = Top.go.AddComponent(typeof(OnlineCharacter)) as OnlineCharacter;
                    oc.UploadDatabaseCharacter(databaseCharacter);

                    if (databaseCharacter.realAvatar)
                    {
                        UsedAvatarInformationEntry uaie = Progression.usedAvatarInfo.GetEntry(databaseCharacter.onlineID);
                        if (uaie != null)
                        {
                            // Stored in UTC, matching the other timestamps this class writes.
                            uaie.lastUsedDateTime = DateTime.UtcNow;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear scan for the entry with the earliest characterEnterDateTime among the matches;
    /// returns null when none qualify. Sexuality-2 entries match either requested sexuality, so
    /// they can be picked by both calls for their gender.
    /// </summary>
    private static Character FindOldDatabaseCharacter(int genderNumber, int sexuality)
    {
        Character character = null;

        // Starting at MaxValue lets the first qualifying entry always become the current oldest;
        // with the strict < below, ties keep the earlier-listed entry.
        DateTime oldest = DateTime.MaxValue;
        for (int i = 0; i < Top.databaseList.Count; i++)
        {
            if (Top.databaseList[i] != Top.candidate)
            {
                if (Top.databaseList[i].genderNumber == genderNumber)
                {
                    if (Top.databaseList[i].sexualityNumber == sexuality || Top.databaseList[i].sexualityNumber == 2)
                    {
                        if (!Top.databaseList[i].UnremovableCandidate())
                        {
                            if (Top.databaseList[i].characterEnterDateTime < oldest)
                            {
                                bool clientMatches = false;

                                // We shouldn't remove DB entries that are also in the current lobby
                                for (int n = 0; n < Top.queueList.Count; n++)
                                {
                                    // Built as "first last", the same form CreateLobbyCharacter
                                    // stores in clientDatabaseMatchingCharacter, so the string
                                    // comparison lines up.
                                    string entryName = Top.databaseList[i].firstName + " " + Top.databaseList[i].lastName;
                                    if (Top.queueList[n].clientDatabaseMatchingCharacter == entryName)
                                    {
                                        clientMatches = true;
                                        break;
                                    }
                                }

                                // An older entry that a lobby client points at does not lower
                                // oldest, so a newer unreferenced entry can still be chosen after
                                // it.
                                if (!clientMatches)
                                {
                                    oldest = Top.databaseList[i].characterEnterDateTime;
                                    character = Top.databaseList[i];
                                }
                            }
                        }
                    }
                }
            }
        }

        return character;
    }

    /// <summary>
    /// Returns false only when the pair suit each other both ways: the client likes 2 or the
    /// character's gender, and the character likes 2 or the client's gender. A gender-0 client
    /// liking 1 and a gender-1 character liking 0 gives false; any one-way mismatch gives true.
    /// </summary>
    private static bool CheckDBCharacterCanBeRemoved(Character character)
    {
        if (Top.client.likesNumber == 2 || Top.client.likesNumber == character.genderNumber)
        {
            if (character.likesNumber == 2 || character.likesNumber == Top.client.genderNumber)
            {
                return false;
            }
        }

        return true;
    }

    public static void KittyDateCheck()
    {
        // Stays false only when every entry has candidateBadDate set.
        bool yesDate = false;
        for (int i = 0; i < Top.databaseList.Count; i++)
        {
            if (!Top.databaseList[i].candidateBadDate)
            {
                yesDate = true;
                break;
            }
        }

        if (!yesDate)
        {
            // Six random removals; each draw uses the current Count, so an index can repeat but
            // refers to a different entry after the previous removal shifts the list.
            for (int i = 0; i < 6; i++)
            {
                int removeNumber = UnityEngine.Random.Range(0, Top.databaseList.Count);
                Top.databaseList.RemoveAt(removeNumber);
            }
        }
    }

    /// <summary>
    /// Ensures the database and queue exist, fills the queue to queueSize, then refreshes generated
    /// clients' data on every call.
    /// </summary>
    public static void MakeLobby()
	{
        if (Top.databaseList == null || Top.databaseList.Count < Progression.databaseSize)
        {
            MakeDatabase(true);
        }

        if (Top.queueList == null)
        {
            Top.queueList = new List<Character>();
        }

        bool makePerfectMatch = false;
        // The perfect-match client is made only while no matches have been made and the queue is
        // empty.
        if (Top.Stats.GetStatValue("Matches Made") == 0 && Top.queueList.Count == 0)
        {
            makePerfectMatch = true;
        }

        int diff    = Top.queueSize - Top.queueList.Count;
		for (int i=0; i<diff; i++)
		{
            Character databaseCharacter = CreateLobbyCharacter(makePerfectMatch);
			Top.queueList.Add(databaseCharacter);
            // Cleared after the first client so at most one perfect match is made per call.
            makePerfectMatch = false;
		}

        // Call refresh always- this allows us to easily refresh portraits, etc. after player change
        for (int i = 0; i < Top.queueSize; i++)
        {
            // Relies on the fill loop having left at least queueSize entries; entries past
            // queueSize are not refreshed.
            if (Top.queueList[i].isGenerated)
            {
                Top.queueList[i].ResetClientData();
            }
        }
	}
    
    /// <summary>
    /// Picks a database entry by rejection sampling, favouring stereotypes overrepresented in the
    /// database relative to the lobby and keeping lobby balance, then builds a client that likes
    /// that entry and records the entry's name on it.
    /// </summary>
    private static Character CreateLobbyCharacter(bool makePerfect)
    {
        Character databaseCharacter = ScriptableObject.CreateInstance<Character>();

        Character character = null;
        string chosenName = null;

        // Sized for stereotype numbers 0–9; each stereotypeNumber indexes into this array.
        int[] stereotypeCounts = new int[10];
        for (int i = 0; i < Top.databaseList.Count; i++)
        {
            stereotypeCounts[Top.databaseList[i].stereotypeNumber]++;
        }
        // Subtracting queue counts means stereotypes already in the lobby are favoured less;
        // database counts 4 for stereotype 2 and 3 for stereotype 5, with one queued client of 2,
        // leave both at 3.
        for (int i = 0; i < Top.queueList.Count; i++)
        {
            // we will always take the last database entry so we shouldn't offset by this amount
            stereotypeCounts[Top.queueList[i].stereotypeNumber]--;
        }
        // Starts at 0, so when every count is zero or negative, the stereotypes at exactly zero
        // become the preferred set.
        int maxStereotype = 0;
        for (int i = 0; i < stereotypeCounts.Length; i++)
        {
            maxStereotype = Mathf.Max(maxStereotype, stereotypeCounts[i]);
        }
        // Every stereotype tied at the maximum count is preferred, not just one.
        List<int> preferredStereotypes = new List<int>();
        for (int i = 0; i < stereotypeCounts.Length; i++)
        {
            if (stereotypeCounts[i] == maxStereotype)
            {
                preferredStereotypes.Add(i);
            }
        }

        if (Progression.stereotypesUnlocked.Count > 3)
        {
            // For some reason some stereotypes are silently repeating all the time - this is a bug we haven't been able to track down
            // (its non trivial) - OR there is some question probabilities being overweighted silently which is doing it .. in any case..

            // Each adds 1 score and once we have unlocked all 10 someone will silently get repeated - this is known
            // so we provide this workaround whereby we check the gap is large enough after unlocking 3 stereotypes before we the player will see a stereotype repeated
            // we use 15 since its large enough we're at the point where you really need to play a lot to see even a gap that small :)

            // this is not great - but it will work until we find the root cause and its "good enough" since it should not be visible to the player and hopefully
            // not have a negative effect on gameplay
            for (int i = 0; i < stereotypeCounts.Length; i++)
            {
                if (preferredStereotypes.Contains(i) == false && Progression.stereotypesUnlocked.Contains(i) &&
                    Progression.clientsSinceStereotypeInLobby[i] >= 15)
                {
                    // Adds unlocked stereotypes whose lobby-absence counter has reached 15, so
                    // they get picked even without the highest count.
                    preferredStereotypes.Add(i);
                }
            }
        }

        List<Character> preferredDatabaseList = new List<Character>();
        for (int i = 0; i < Top.databaseList.Count; i++)
        {
            if (preferredStereotypes.Contains(Top.databaseList[i].stereotypeNumber))
            {
                preferredDatabaseList.Add(Top.databaseList[i]);
            }
        }

        int finished    = 0;
        // Twice the preferred pool's size; with 5 preferred entries the 10th attempt widens the
        // pool to the whole database, and it stays widened for all later attempts.
        int timeToFinish= preferredDatabaseList.Count * 2;
        while (true)
        {
            finished++;
            if (finished == timeToFinish)
            {
                // Can't get a character with no-repeat names (which rarely happens).
                // use whole database to be safe
                preferredDatabaseList = Top.databaseList;
                Debug.Log("Making new client : Using whole database");
            }

            int chosenNumber = UnityEngine.Random.Range(0, preferredDatabaseList.Count);
            character        = preferredDatabaseList[chosenNumber];
            chosenName = character.firstName + " " + character.lastName;

            // Computed up front but only acted on at the end, so the balance checks below can also
            // force a retry.
            bool alreadyPresent = false;
            for (int i = 0; i < Top.queueList.Count; i++)
            {
                Character currentChar = Top.queueList[i];
                if (currentChar != null && currentChar.clientDatabaseMatchingCharacter == chosenName)
                {
                    alreadyPresent = true;
                    break;
                }
            }

            if (makePerfect && character.sexualityNumber != 0)
            {
                // Perfect clients are only derived from sexuality-0 entries.
                continue;	// Rechoose character - we want this one to find a mate no matter what.
            }

            if (Top.queueList.Count == 1 && character.sexualityNumber != 0)
            {
                // We skew this up a bit if there is a bi, only take straights sometimes
                int skew = UnityEngine.Random.Range(0, 100);
                // With one client queued, a non-0 entry is kept only on rolls 0–30, 31 of 100, and
                // otherwise retried.
                if (skew > 30)
                {
                    continue;
                }
            }

            if (Top.queueList.Count == 1)
            {
                // With one client queued, a non-0 entry is rejected when the queued client is also
                // non-0 and of the same gender.
                if (character.sexualityNumber != 0)
                {
                    if (Top.queueList[0].sexualityNumber != 0)
                    {
                        // This is a straight, the other person is gay, both are same gender - reject
                        if (character.genderNumber == Top.queueList[0].genderNumber)
                        {
                            continue;
                        }
                    }
                }
            }
            else if (Top.queueList.Count == 2)
            {
                // Same rejection as with one queued client, applied against each of the two queued
                // clients.
                if (character.sexualityNumber != 0)
                {
                    if (Top.queueList[0].sexualityNumber != 0)
                    {
                        if (character.genderNumber == Top.queueList[0].genderNumber)
                        {
                            continue;
                        }
                    }
                    if (Top.queueList[1].sexualityNumber != 0)
                    {
                        if (character.genderNumber == Top.queueList[1].genderNumber)
                        {
                            continue;
                        }
                    }
                }

                // Let's relax the balancing a bit
                int relaxed     = UnityEngine.Random.Range(0, 100);
                // On rolls 0–14 only one rule applies: retry when both queued clients are non-0;
                // the stricter rules below are skipped.
                if (relaxed < 15)
                {
                    Debug.Log("Making new client : Relaxed balancing");
                    if (Top.queueList[0].sexualityNumber != 0 && Top.queueList[1].sexualityNumber != 0)
                    {
                        continue;
                    }
                }
                else
                {
                    // if there are two people of the same gender prevent bisexuals of a likey number being picked
                    // (unless they're a bi kitty already in the lobby)
                    if (Top.queueList[0].genderNumber == Top.queueList[1].genderNumber)
                    {
                        // With two same-gender clients queued, entries whose likesNumber is that
                        // gender or 2 are rejected.
                        if (character.likesNumber == Top.queueList[0].genderNumber ||
                            character.likesNumber == 2)
                        {
                            continue;
                        }
                    }

                    // if there are two of the same non bi sexuality prevent bisexuals from being picked
                    if (Top.queueList[0].sexualityNumber == Top.queueList[1].sexualityNumber)
                    {
                        // With two same-sexuality clients queued, entries with that sexuality or
                        // with 2 are rejected.
                        if (character.sexualityNumber == Top.queueList[0].sexualityNumber ||
                            character.sexualityNumber == 2)
                        {
                            continue;
                        }
                    }
                }
            }

            // Only an entry that no queued client already points at ends the loop; otherwise it
            // repeats.
            if (!alreadyPresent)
            {
                break;
            }
        }

        // This name link is what FindOldDatabaseCharacter checks to keep the entry in the database
        // while the client is queued.
        databaseCharacter.clientDatabaseMatchingCharacter	= chosenName;

        int gender		    = 0;
        int sexuality	    = 0;

        // A likesNumber of 0 or 1 gives the client that gender and copies the entry's sexuality.
        // For any other value a coin flip picks the gender, and sexuality is 1 when it equals the
        // entry's gender, otherwise 0; a gender-1 entry whose flip is 0 gives a gender-0,
        // sexuality-0 client.
        switch (character.likesNumber)
        {
            case 0:
            case 1:
                {
                    gender    = character.likesNumber;
                    sexuality = character.sexualityNumber;
                    break;
                }
            default:
                {
                    // Integer Random.Range excludes the upper bound, so this is 0 or 1.
                    int someway	= UnityEngine.Random.Range(0, 2);
                    switch (someway)
                    {
                        case 0:
                            gender	    = 0;
                            if (character.genderNumber == 0)
		                    { sexuality	= 1; }
		                    else
		                    { sexuality	= 0; }
                            break;
                        default:
                            gender		= 1;
                            if (character.genderNumber == 0)
                            { sexuality	= 0; }
                            else
                            { sexuality	= 1; }
                            break;
                    }
                    break;
                }
        }

        int starRating = GetStarRating();
        // Perfect clients are built locally and paired through MakePerfectMatch with the chosen
        // entry; other clients go through OnlineCharacter, where sexuality gets GetSexualityOrBi's
        // 1-in-15 chance of becoming 2.
        if (makePerfect)
        {
            // Don't upload perfect clients or they accumulate too fast
            databaseCharacter.NewSpecificCharacter(gender, character.stereotypeNumber, sexuality, starRating);
            MakePerfectMatch.MakeMatch(databaseCharacter, character);
            SetCharacterTimes(databaseCharacter);
        }
        else
        {
            OnlineCharacter oc = Top.go.AddComponent(typeof(OnlineCharacter)) as OnlineCharacter;
            oc.GetDatabaseCharacter(databaseCharacter,
                gender,
                character.stereotypeNumber,
                GetSexualityOrBi(sexuality),
                starRating,
                true,
                true);
        }

        // update the clients since stereotype in lobby
        for (int i = 0; i < Progression.clientsSinceStereotypeInLobby.Length; i++)
        {
            // Every unlocked stereotype's counter rises by one, then the chosen stereotype's
            // counter is reset; this order leaves the chosen one at 0.
            if (Progression.stereotypesUnlocked.Contains(i))
            {
                Progression.clientsSinceStereotypeInLobby[i]++;
            }
        }
        Progression.clientsSinceStereotypeInLobby[character.stereotypeNumber] = 0;

        return databaseCharacter;
    }

    public static void ClearLobby()
    {
        // Requires the queue to have been created, as MakeLobby does.
        Top.queueList.Clear();
    }

    public static void MakeLobbyKitty()
    {
        KittyGenerator kittyGenerator = new KittyGenerator();
        Character kittyClient = kittyGenerator.GenerateKittyCharacter();
        // Appended without checking queueSize, so the queue can exceed it; MakeLobby's fill loop
        // then adds nothing because its count difference is negative.
        Top.queueList.Add(kittyClient);
    }

    public static void SetCharacterTimes(Character character)
    {
	    // successLevel 1 to 4 maps to 4, 3, 2 and 1 hours; any other value keeps this 4-hour
	    // default.
	    TimeSpan clientStayTime = TimeSpan.FromHours (4d);
	    switch (character.successLevel) {
		case 1:
		clientStayTime = TimeSpan.FromHours (4d);
		break;
		case 2:
		clientStayTime = TimeSpan.FromHours (3d);
		break;
		case 3:
		clientStayTime = TimeSpan.FromHours (2d);
		break;
		case 4:
		clientStayTime = TimeSpan.FromHours (1d);
		break;
		}
		character.characterEnterDateTime = DateTime.UtcNow;
        // Walkout time is entry time plus stay; successLevel 3 entering at 10:00 UTC walks out at
        // 12:00. The two UtcNow reads are separate, so they can differ by a moment.
        character.clientWalkoutDateTime = DateTime.UtcNow + clientStayTime;
	}
	
    // Account for bi multiplier
    private static int GetDatabaseSexuality()
    {
        // Each pair's value is a code: gender 0 with sexuality 0 is 0, gender 0 with sexuality 1
        // is 1, gender 1 with sexuality 0 is 2, gender 1 with sexuality 1 is 3; these are the
        // codes CreateDatabaseCharacter decodes.
        List<IntPair> pairs = new List<IntPair>();
        IntPair pair1 = new IntPair(0);
        IntPair pair2 = new IntPair(1);
        IntPair pair3 = new IntPair(2);
        IntPair pair4 = new IntPair(3);
        pairs.Add(pair1);
        pairs.Add(pair2);
        pairs.Add(pair3);
        pairs.Add(pair4);

        for (int i = 0; i < Top.databaseList.Count; i++)
        {
            Character character = Top.databaseList[i];
            if (character.genderNumber == 0)
            {
                if (character.sexualityNumber == 0)
                {
                    pair1.score++;
                }
                else if (character.sexualityNumber == 1)
                {
                    pair2.score++;
                }
                else if (character.sexualityNumber == 2)
                {
                    // Sexuality 2 counts toward both codes of its gender.
                    pair1.score++;
                    pair2.score++;
                }
            }
            else if (character.genderNumber == 1)
            {
                if (character.sexualityNumber == 0)
                {
                    pair3.score++;
                }
                else if (character.sexualityNumber == 1)
                {
                    pair4.score++;
                }
                else if (character.sexualityNumber == 2)
                {
                    pair3.score++;
                    pair4.score++;
                }
            }
        }

        // We don't want to see overpresnt of genders until we have 3 per stereotype in the database
        bool leaveBalanced = false;
        // If any code has fewer than 3 entries, the ascending sort returns the lowest-scoring
        // code; scores 5, 2, 4, 6 return code 1.
        for (int i = 0; i < 4; i++)
        {
            if (pairs[i].score < 3)
            {
                leaveBalanced = true;
                break;
            }
        }

        if (leaveBalanced)
        {
            pairs.Sort(CompareIntPair);
            return pairs[0].value;
        }

        // Integer division already floors, so a databaseSize of 30 gives a tolerance of 5.
        int balanceNumber = (int)Mathf.Floor(Progression.databaseSize / 6);

        bool straight = true;
        int gayNumber = UnityEngine.Random.Range(0, 100);

        if (gayNumber < gayPercentage)
        {
            straight = false;
        }

        // Coin flip between the two genders, used only when the counts are within tolerance.
        int binaryChoice = UnityEngine.Random.Range(0, 2);

        if (straight)
        {
            // Compares the sexuality-0 counts of the two genders; with code 0 at 12, code 2 at 5
            // and tolerance 5, the gap of 7 returns 2, the smaller side.
            if (Mathf.Abs(pair3.score - pair1.score) > balanceNumber)
            {
                MonoBehaviour.print("Too many straights, balancing");
                if (pair1.score > pair3.score)
                {
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
            if (binaryChoice == 0)
            {
                return 0;
            }
            else
            {
                return 2;
            }
        }
        else
        {
            // Same balancing for sexuality 1: when the gap exceeds the tolerance, the code of the
            // smaller side, 1 or 3, is returned.
            if (Mathf.Abs(pair4.score - pair2.score) > balanceNumber)
            {
                MonoBehaviour.print("Too many gays, balancing");
                if (pair2.score > pair4.score)
                {
                    return 3;
                }
                else
                {
                    return 1;
                }
            }
            if (binaryChoice == 0)
            {
                return 1;
            }
            else
            {
                return 3;
            }
        }
    }

	/// <summary>
	/// Reads four percentages for ratings 0–3 from rows 1–4 of the scoring table, using reputation
	/// levels 1–5 as the column and 0 for anything else. It then folds capped ratings downward and
	/// rolls 0–99 against the running sums.
	/// </summary>
	private static int GetStarRating()
	{
        int[] possibilities = new int[4];
        int moneyLevel = 0;
        switch (Player.reputationLevel)
        {
            case 1:
                moneyLevel = 1;
                break;
            case 2:
                moneyLevel = 2;
                break;
            case 3:
                moneyLevel = 3;
                break;
            case 4:
                moneyLevel = 4;
                break;
            case 5:
                moneyLevel = 5;
                break;
        }

        for (int i = 0; i < 4; i++)
        {
            possibilities[i] = int.Parse(ConversationData.star_rating_appearance_scoring[1 + i][moneyLevel]);
        }

        // This limits jobs to 2* and 3* semi randomly - to prevent masses of 4* jobs at the start of the game
        // and 2* jobs after you've reached 1* 
		if (Progression.maxJobStarRating < 3)
        {
            possibilities[2] += possibilities[3];
            possibilities[3] = 0;
        }
        if (Progression.maxJobStarRating < 2)
        {
            possibilities[1] += possibilities[2];
            possibilities[2] = 0;
        }
        if (Progression.maxJobStarRating < 1)
        {
            possibilities[0] += possibilities[1];
            possibilities[1] = 0;
        }

        // Select rating based on above probabilities;
        int number = UnityEngine.Random.Range(0, 100);
        if (number < possibilities[0])
        {
            return 0;
        }
        else if (number < possibilities[0] + possibilities[1])
        {
            return 1;
        }
        else if (number < possibilities[0] + possibilities[1] + possibilities[2])
        {
            return 2;
        }
        else 
        {
            // Any roll at or past the sum of the first three shares returns 3.
            return 3;
        }
	}

	private static int GetSexualityOrBi(int sexuality)
	{
	    // Integer range 0–14, so 2 is returned one time in fifteen and the given sexuality
	    // otherwise.
	    int bisexualChance = UnityEngine.Random.Range(0, 15);
		if (bisexualChance==0) { return 2; }
        return sexuality;
	}

	/// <summary>
	/// A value with a counting score, sorted by CompareIntPair to find the least-represented
	/// stereotype or code.
	/// </summary>
	public class IntPair
	{
		public int value;
		public int score;

        public IntPair()
        {}

		public IntPair(int value)
		{
			this.value = value;
		}
	}
	
	/// <summary>
	/// Orders by score ascending and ignores value, so equal scores compare as equal and List.Sort
	/// may leave them in any order.
	/// </summary>
	private static int CompareIntPair(IntPair pair1, IntPair pair2)
	{
		if (pair1.score > pair2.score)
		{ return 1; }
		else if (pair1.score < pair2.score)
		{ return -1; }
		return 0;
	}
}
