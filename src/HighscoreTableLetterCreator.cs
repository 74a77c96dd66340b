/*
 * Builds the text of the weekly and daily leaderboard letters and appends each one as a
 * FacebookInformation to Top.lettersFacebook. Both entry points fetch the player's standing on the
 * two weekly tables through GetLeaderboardChangeInformation and decide which table is written
 * first. They then assemble a header, two rank paragraphs and a footer from keyed lines in
 * ConversationData. The paragraph writers store the table being written in currentRankInformation,
 * and the weekly one also sets coinBonus, before they call ProcessText, which reads both to fill
 * the leaderboard placeholders. The daily writer also counts changed and unchanged tables so that
 * it can pick a separate text block for the second table.
 */
#pragma warning disable 219
using System;
using System.Collections.Generic;
using UnityEngine;

public class HighscoreTableLetterCreator
{
    private const int colNumber = 0;

    /// <summary>
    /// Count the tables already written in the current daily letter whose rank moved or stayed the
    /// same. A value of 1 switches WriteDailyRankInformation to the text block for a second table.
    /// Both are reset at the start of each MakeDailyLetter.
    /// </summary>
    private int numberOfDailyRankChanges;
    private int numberOfDailySameRanks;

    private int coinBonus;
    /// <summary>
    /// Running total of both weekly paragraphs' bonuses, stored on the weekly letter.
    /// </summary>
    private int coinsForLetter;

    /// <summary>
    /// Table whose ranks, name and neighbours ProcessText substitutes; each paragraph writer sets
    /// it before its first ProcessText call.
    /// </summary>
    private HighscoreTableRankInformation currentRankInformation;

    private int dayOfWeeklyChallenge = 2;

    public HighscoreTableLetterCreator()
	{
	}

    // ================= GLOBAL METHODS ================= //
    public void MakeWeeklyLetter()
    {
        // Both totals restart for each letter, and coinsForLetter then accumulates across the two
        // WriteWeeklyRankInformation calls.
        coinBonus = 0;
        coinsForLetter = 0;

        // With false, entries are ordered by last week's rank and previousRank is taken from the
        // entry's lastRank.
        HighscoreTableRankInformation couplesMadeChanges = GetLeaderboardChangeInformation("matches_made", "Couples Made", false);
        HighscoreTableRankInformation reputationChanges = GetLeaderboardChangeInformation("reputation", "Reputation", false);

        // The weekly letter reports only last week's final placing, so current and previous are
        // made equal. In ProcessText, @lbposition then matches @lblastposition and @lbplaces
        // becomes 0.
        couplesMadeChanges.currentRank = couplesMadeChanges.previousRank;
        reputationChanges.currentRank = reputationChanges.previousRank;

        HighscoreTableRankInformation[] tableData = new HighscoreTableRankInformation[2];
        // The better (numerically lower) placing is written first, and couples made leads on a
        // tie. Example: couples 4th and reputation 2nd puts reputation first.
        if (couplesMadeChanges.previousRank <= reputationChanges.previousRank)
        {
            tableData[0] = couplesMadeChanges;
            tableData[1] = reputationChanges;
        }
        else
        {
            tableData[0] = reputationChanges;
            tableData[1] = couplesMadeChanges;
        }

        // Text in Letter
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        // Weekly text keys: 1-2 are the header, 3-8 the first paragraph, 9-16 the second paragraph
        // and 17-20 the footer.
        sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[1][0]));
        sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[2][0]));
        sb.AppendLine();

        WriteWeeklyRankInformation(sb, tableData[0], false, false);
        sb.AppendLine();

        // Passes true only when the first, better-placed table was last. The second table's rank
        // is then at least as high a number, and WriteWeeklyRankInformation uses the flag only if
        // that table is also last.
        WriteWeeklyRankInformation(sb, tableData[1], true, (tableData[0].previousRank == tableData[0].tableLength));

        sb.AppendLine();
        sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[17][0]));
        sb.AppendLine();
        sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[18][0]));
        sb.AppendLine();
        sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[19][0]));
        sb.AppendLine();
        sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[20][0]));

        FacebookInformation letterInformation = ScriptableObject.CreateInstance<FacebookInformation>();
        letterInformation.letterSendDateTime = DateTime.UtcNow;
        // Sum of both paragraph bonuses, each worth 5 to 50 coins.
        letterInformation.bonusCoins = coinsForLetter;
        letterInformation.letterText = sb.ToString();

        Top.lettersFacebook.Add(letterInformation);
    }

    public void MakeDailyLetter()
    {
        // Each daily letter counts its own tables, so the first table written uses the first text
        // block.
        numberOfDailyRankChanges = 0;
        numberOfDailySameRanks = 0;

        // Stored for @day in the lines built below.
        dayOfWeeklyChallenge = DateHelper.DayOfWeekAsInt(DateTime.UtcNow);

        // With true, entries are ordered by current rank and previousRank is taken from the rank
        // saved in Player.highscoreSaveData.
        HighscoreTableRankInformation couplesMadeChanges = GetLeaderboardChangeInformation("matches_made", "Couples Made", true);
        HighscoreTableRankInformation reputationChanges = GetLeaderboardChangeInformation("reputation", "Reputation", true);

        // A positive value means the player climbed: previous 7 and current 4 gives 3.
        int couplesMadePlacesMoved = couplesMadeChanges.previousRank - couplesMadeChanges.currentRank;
        int reputationPlacesMoved = reputationChanges.previousRank - reputationChanges.currentRank;

        bool allTablesSameRank = ((couplesMadeChanges.currentRank == couplesMadeChanges.previousRank) &&
                                  (reputationChanges.currentRank == reputationChanges.previousRank));

        HighscoreTableRankInformation[] tableData = new HighscoreTableRankInformation[2];

        // Couples made goes first when the player leads it, when it climbed at least as far as
        // reputation while reputation is not led, or when nothing moved; otherwise reputation goes
        // first. Example: couples 5 to 3 (2 places) and reputation 8 to 4 (4 places) puts
        // reputation first. Reputation at 1 puts it first unless couples is also at 1.
        if (couplesMadeChanges.currentRank == 1 || (couplesMadePlacesMoved >= reputationPlacesMoved && reputationChanges.currentRank != 1)
            || allTablesSameRank)
        {
            tableData[0] = couplesMadeChanges;
            tableData[1] = reputationChanges;
        }
        else
        {
            tableData[0] = reputationChanges;
            tableData[1] = couplesMadeChanges;
        }

        // Text in Letter
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        // Header and footer come from the same set only when neither table moved; a single moved
        // table is enough to select the change set.
        if (allTablesSameRank)
        {
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[1][0]));
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[2][0]));
        }
        else
        {
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[1][0]));
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[2][0]));
        }
        sb.AppendLine();

        WriteDailyRankInformation(sb, tableData[0]);
        sb.AppendLine();

        WriteDailyRankInformation(sb, tableData[1]);
        sb.AppendLine();

        if (allTablesSameRank)
        {
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[15][0]));
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[16][0]));
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[17][0]));
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[18][0]));
        }
        else
        {
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[17][0]));
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[18][0]));
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[19][0]));
            sb.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[20][0]));
        }

        FacebookInformation letterInformation = ScriptableObject.CreateInstance<FacebookInformation>();
        letterInformation.letterSendDateTime = DateTime.UtcNow;
        // Daily letters carry no bonus coins.
        letterInformation.bonusCoins = 0;
        letterInformation.letterText = sb.ToString();

        Top.lettersFacebook.Add(letterInformation);
    }

    // ================= PRIVATE METHODS ================= //
    private void WriteDailyRankInformation(System.Text.StringBuilder sb, HighscoreTableRankInformation rankInformation)
    {
        // Must come before the ProcessText calls, which read this field.
        currentRankInformation = rankInformation;

        bool currentRankHasChanged = !(rankInformation.currentRank == rankInformation.previousRank);
        // Each table is written as two sentences, with a space after the first. A moved table
        // draws from the change set and an unmoved one from the same set, each with its own
        // counter, so when one table moved and the other did not, both use the first-table blocks.
        if (currentRankHasChanged)
        {
            // Change set, first sentence: keys 3-6 for the first moved table and 10-13 for a
            // second one.
            int rankInformationOffset = 3;
            if (numberOfDailyRankChanges == 1)
            {
                rankInformationOffset = 10;
            }

            // Rank 1 is tested before last place, so in a one-entry table the rank-1 line wins.
            // Within the block the offsets are +1 for top, +3 for last, +0 for climbed and +2 for
            // dropped.
            if (rankInformation.currentRank == 1)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_change[rankInformationOffset + 1][0]) + " ");
            }
            else if (rankInformation.currentRank == rankInformation.tableLength)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_change[rankInformationOffset + 3][0]) + " ");
            }
            else if (rankInformation.currentRank < rankInformation.previousRank)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_change[rankInformationOffset][0]) + " ");
            }
            else if (rankInformation.currentRank > rankInformation.previousRank)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_change[rankInformationOffset + 2][0]) + " ");
            }

            // Second sentence: keys 7-9 or 14-16, with +1 for top, +2 for last and +0 otherwise.
            rankInformationOffset = 7;
            if (numberOfDailyRankChanges == 1)
            {
                rankInformationOffset = 14;
            }

            if (rankInformation.currentRank == 1)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_change[rankInformationOffset + 1][0]));
            }
            else if (rankInformation.currentRank == rankInformation.tableLength)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_change[rankInformationOffset + 2][0]));
            }
            else
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_change[rankInformationOffset][0]));
            }

            numberOfDailyRankChanges++;
        }
        else
        {
            // Same set, first sentence: keys 3-5 for the first unmoved table and 9-11 for a second
            // one, with +1 for top, +2 for last and +0 otherwise.
            int rankInformationOffset = 3;
            if(numberOfDailySameRanks == 1)
            {
                rankInformationOffset = 9;
            }

            if (rankInformation.currentRank == 1)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_same[rankInformationOffset + 1][0]) + " ");
            }
            else if (rankInformation.currentRank == rankInformation.tableLength)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_same[rankInformationOffset + 2][0]) + " ");
            }
            else
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_same[rankInformationOffset][0]) + " ");
            }

            // Second sentence: keys 6-8 or 12-14, with the same +1/+2/+0 choice. In
            // MakeDailyLetter the same-set footer uses keys 15-18 and the change-set footer uses
            // 17-20.
            rankInformationOffset = 6;
            if (numberOfDailySameRanks == 1)
            {
                rankInformationOffset = 12;
            }

            if (rankInformation.currentRank == 1)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_same[rankInformationOffset + 1][0]));
            }
            else if (rankInformation.currentRank == rankInformation.tableLength)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_same[rankInformationOffset + 2][0]));
            }
            else
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_same[rankInformationOffset][0]));
            }

            numberOfDailySameRanks++;
        }
    }

    private void WriteWeeklyRankInformation(System.Text.StringBuilder sb, HighscoreTableRankInformation rankInformation, bool secondParagraph, bool bottomInBothTables)
    {
        currentRankInformation = rankInformation;

        // Set before any ProcessText call so that @coins in this paragraph shows this table's
        // bonus.
        coinBonus = GetBonusCoinsForRank(rankInformation);
        coinsForLetter += coinBonus;

        // First sentence: keys 3-5 for the first paragraph and 9-12 for the second. Offsets are +0
        // for top, +2 for last, +3 for last when bottom of both tables (second paragraph only) and
        // +1 otherwise.
        int kOffset = 3;
        if (secondParagraph)
        {
            kOffset = 9;
        }


        // Branches on previousRank, which MakeWeeklyLetter has also copied into currentRank.
        if (rankInformation.previousRank == 1)
        {
            sb.Append(ProcessText(ConversationData.letters_facebook_weekly[kOffset][0])  + " ");
        }
        else if (rankInformation.previousRank == rankInformation.tableLength)
        {

            if (secondParagraph && bottomInBothTables)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_weekly[kOffset + 3][0]) + " ");
            }
            else
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_weekly[kOffset + 2][0]) + " ");
            }
        }
        else
        {
            sb.Append(ProcessText(ConversationData.letters_facebook_weekly[kOffset+1][0]) + " ");
        }


        // Second sentence: keys 6-8 or 13-16, chosen with the same offsets.
        kOffset = 6;
        if (secondParagraph)
        {
            kOffset = 13;
        }

        if (rankInformation.previousRank == 1)
        {
            sb.Append(ProcessText(ConversationData.letters_facebook_weekly[kOffset][0]));
        }
        else if (rankInformation.previousRank == rankInformation.tableLength)
        {
            if (secondParagraph && bottomInBothTables)
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_weekly[kOffset + 3][0]));
            }
            else
            {
                sb.Append(ProcessText(ConversationData.letters_facebook_weekly[kOffset + 2][0]));
            }
        }
        else
        {
            sb.Append(ProcessText(ConversationData.letters_facebook_weekly[kOffset+1][0]));
        }
    }

    private HighscoreTableRankInformation GetLeaderboardChangeInformation(string onlineTableName,
        string displayTableName, bool dailyCheck)
    {

        // Both letters read the weekly table; dailyCheck changes only the sort key and the source
        // of previousRank.
        List<HighscoreEntryData> leaderBoard = OnlineHighScores.Instance.GetHighscoreTable(onlineTableName, HighscoreTimespan.Weekly);

        if (dailyCheck)
        {
            // Ties put the local player first, so equally ranked others count as below the player.
            leaderBoard.Sort(CompareRankDaily);
        }
        else
        {
            leaderBoard.Sort(CompareRankLastWeek);
        }

        HighscoreTableRankInformation changeInformation = new HighscoreTableRankInformation();

        HighscoreEntryData playerData = null;

        // Each entry passed before the player's overwrites playerAbove, leaving the one directly
        // above; the entry right after becomes playerBelow. If the player is first, playerAbove
        // stays unset, and if last, playerBelow does.
        for(int i = 0; i < leaderBoard.Count; i++)
        {
            if(leaderBoard[i].playerOnlineID == Player.onlineID)
            {
                playerData = leaderBoard[i];

                if (i + 1 < leaderBoard.Count)
                {
                    changeInformation.playerBelow = leaderBoard[i + 1];
                }

                break;
            }
            
            changeInformation.playerAbove = leaderBoard[i];
        }


        if (dailyCheck)
        {
            changeInformation.previousRank = Player.highscoreSaveData.GetWeeklyRank(onlineTableName);
        }
        else
        {
            changeInformation.previousRank = playerData.lastRank;
        }

        // int.MaxValue means no earlier rank is known, so the player is treated as last. Example:
        // with 12 entries previousRank becomes 12, so a player now 5th has climbed 7 places.
        if (changeInformation.previousRank == int.MaxValue)
        {
            changeInformation.previousRank = leaderBoard.Count;
        }

        // currentRank comes from the entry even in the weekly path, where MakeWeeklyLetter then
        // overwrites it.
        changeInformation.currentRank = playerData.currentRank;
        changeInformation.tableLength = leaderBoard.Count;
        changeInformation.tableName = displayTableName;

        return changeInformation;
    }

    private int GetBonusCoinsForRank(HighscoreTableRankInformation rankInformation)
    {
        // Works out to (tableLength - previousRank) * 10, clamped to 5..50. Example with 20
        // entries: 1st gives 190, capped at 50; 18th gives 20; 20th gives 0, raised to 5.
        int difference = (rankInformation.tableLength - 1) * 10;
        int rankAmount = difference - ((rankInformation.previousRank - 1) * 10);

        if (rankAmount < 5)
        {
            rankAmount = 5;
        }

        if (rankAmount > 50)
        {
            rankAmount = 50;
        }

        return rankAmount;
    }

    // Used when there is no place holding text
    private string ProcessTextSimple(string hash)
    {
        // Keys are looked up with all spaces removed.
        hash = hash.Replace(" ", string.Empty);
        string text = ConversationData.gameText[hash];
        text = text.Replace("@playerfirstname", Player.character.customFirstName);
        text = text.Replace("@day", dayOfWeeklyChallenge.ToString());

        // For Spanish, gendered wording follows the key's subject: the player's own gender when
        // the subject is the player and male for any other subject. Keys with no subject are left
        // as they are.
        if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish)
        {
            ConversationSubjectCharacter subjectCharacter = ConversationData.GetSubjectCharacterForKey(hash);

            if (subjectCharacter != ConversationSubjectCharacter.None)
            {
                Gender genderOfSubject = (subjectCharacter == ConversationSubjectCharacter.Player ? (Gender)Player.character.genderNumber : Gender.Male);
                text = TranslationText.ReplaceSpanishGenderText(text, genderOfSubject);
            }
        }

        return text;
    }
    
    private string ProcessText(string hash)
    {
        // Absolute, so @lbplaces is the same for climbing and dropping: 3rd to 7th gives 4.
        int difference = Mathf.Abs(currentRankInformation.previousRank - currentRankInformation.currentRank);
        hash = hash.Replace(" ", string.Empty);
        string text = ConversationData.gameText[hash];
        text = text.Replace("@coins", coinBonus.ToString());
        text = text.Replace("@lbname", currentRankInformation.tableName);
        text = text.Replace("@lbposition", ToolBox.GetNumberAsOrdinal(currentRankInformation.currentRank));
        text = text.Replace("@lblastposition", ToolBox.GetNumberAsOrdinal(currentRankInformation.previousRank));
        text = text.Replace("@lbplaces", difference.ToString());

        // A missing neighbour and a neighbour with an empty name both become Unknown Player.
        if (currentRankInformation.playerAbove != null)
        {
            if (!string.IsNullOrEmpty(currentRankInformation.playerAbove.playerName))
            {
                text = text.Replace("@lbplayerabove", currentRankInformation.playerAbove.playerName);
            }
            else
            {
                text = text.Replace("@lbplayerabove", "Unknown Player");
            }
        }
        else
        {
            text = text.Replace("@lbplayerabove", "Unknown Player");
        }

        if (currentRankInformation.playerBelow != null)
        {
            if (!string.IsNullOrEmpty(currentRankInformation.playerBelow.playerName))
            {
                text = text.Replace("@lbplayerbelow", currentRankInformation.playerBelow.playerName);
            }
            else
            {
                text = text.Replace("@lbplayerbelow", "Unknown Player");
            }
        }
        else
        {
            text = text.Replace("@lbplayerbelow", "Unknown Player");
        }

        return text;
    }

    /// <summary>
    /// Sorts ascending by last week's rank for the weekly letter. The local player wins a tie,
    /// other ties return 0, and List.Sort, being unstable, may order those either way.
    /// </summary>
    private int CompareRankLastWeek(HighscoreEntryData a, HighscoreEntryData b)
    {
        if (a.lastRank < b.lastRank)
        {
            return -1;
        }

        if (a.lastRank > b.lastRank)
        {
            return 1;
        }

        // Same position in highscore table
        // Put the current player first in the list
        if (a.playerOnlineID == Player.onlineID)
        {
            return -1;
        }

        if (b.playerOnlineID == Player.onlineID)
        {
            return 1;
        }
        
        return 0;
    }

    /// <summary>
    /// Same ordering on current rank, used for the daily letter.
    /// </summary>
    private int CompareRankDaily(HighscoreEntryData a, HighscoreEntryData b)
    {
        if (a.currentRank < b.currentRank)
        {
            return -1;
        }

        if (a.currentRank > b.currentRank)
        {
            return 1;
        }

        // Same position in highscore table
        // Put the current player first in the list
        if (a.playerOnlineID == Player.onlineID)
        {
            return -1;
        }

        if (b.playerOnlineID == Player.onlineID)
        {
            return 1;
        }

        return 0;
    }
}
