/*
 * Runs the post-date results screen and applies the date's outcome to the game state. Populate
 * resets the totals for this date and builds both characters and their badges. It then calls
 * ScoreAnalysis, which uses howDateWent and rows of ConversationData.proposal_outcomes_scoring to
 * work out tips, fee, reputation, XP and coins, pick comment lines and expressions, and update Top
 * and Player. After scoring, Populate records avatar dates, prunes the lobby or database, updates
 * stats and saves, in that order, and only then starts the animation. The animation calls
 * ShowNextButton and consumes CoinAnimationStack. NextButton skips the animation until the final
 * ShowNextButton sets canAdvance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Analysis : MonoBehaviour
{
    //Preset Values
    public FlowDate flowDate;
    /// <summary>
    /// Played once at the very end of Populate, after every label and total has been filled,
    /// alongside the coroutine started on analysisAnim.
    /// </summary>
    public Animation anim;

    //Basic Screen Appearance
    public UISprite background;
    public UIButton nextButton;

    //Base Character Information
    public CharacterBody clientBody;
    public CharacterBody candidateBody;
    /// <summary>
    /// For Failed and Rejected outcomes it shows the client's strike count in broken-heart mode;
    /// for Sucessful and PairedOff it shows the candidate's heart count.
    /// </summary>
    public Hearts hearts;
    public NameBadge nameBadge;
    public UILabel clientName;
    public UILabel candidateName;

    //Outcome Information
    public UILabel screenTitle;
    public UILabel screenSummary;
    public UILabel clientComment;
    public UILabel candidateComment;
    public UILabel xpLabel;
    public UILabel reputationLabel;
    public UILabel clientTipLabel;
    public UILabel candidateTipLabel;
    public UILabel totalTipsLabel;
    public UILabel feeLabel;
    public UILabel reputationFeeLabel;
    public UILabel totalCoinsLabel;
    public UILabel dateBonusCoinsLabel;
    public UILabel avatarCoinsLabel;
    public UILabel dateBonusTitleLabel;
    public UIPanel characterUIPanel;
    /// <summary>
    /// Each star array is indexed 0 to 2 by FillDateSuccessStars, so it needs at least three
    /// sprites.
    /// </summary>
    public UISprite[] clientStars;
    public UISprite[] candidateStars;
    /// <summary>
    /// Shown only when the matching character's successLevel is 4; hidden for levels 1 to 3.
    /// </summary>
    public UILabel clientVIP;
    public UILabel candidateVIP;
    public UISprite realPlayerClient;
    public UISprite realPlayerCandidate;
    /// <summary>
    /// The parent object of each picture texture is what gets switched on or off, so the frame
    /// hides together with the picture when no texture is available.
    /// </summary>
    public UITexture clientFBTexture;
    public UITexture candidateFBTexture;

    //Generic Animation
    public TweenAlpha xpTweenAlpha;
    public TweenAlpha reputationTweenAlpha;
    public FadeOutWidget idCardInfoWidget;

    //Generic Variables
    public DateType howDateWent;
    /// <summary>
    /// Set by the ScoreAnalysis branch: red for Failed and Rejected, yellow for Sucessful, green
    /// for PairedOff. It is applied to the title label.
    /// </summary>
    private Color textColour;

    //Calculated Variables
    private MatchedCoupleInformation coupleInfo;
    /// <summary>
    /// Started as a coroutine at the end of Populate; NextButton asks it to skip while canAdvance
    /// is still false.
    /// </summary>
    public AnalysisAnimation analysisAnim;

    /// <summary>
    /// xp and reputation are recalculated by each ScoreAnalysis call and then read by
    /// UpdatePlayerStatsAndAchievements, so they must not be reset between those two calls.
    /// </summary>
    public int xp = 0;
    public int reputation = 0;
    /// <summary>
    /// Coin totals for this date only; Populate zeroes them before ScoreAnalysis adds them to the
    /// player.
    /// </summary>
    private int feeCharged = 0;
    private int clientTip = 0;
    private int candidateTip = 0;
    private int totalCoins = 0;
    public GameObject coinsParentObject;
    public GameObject xpRepParentObject;

    public GameObject candidateTipObject;
    public GameObject clientTipObject;

    public Animation clientAnimation;

    /// <summary>
    /// Entries are pushed in the order avatar, date_bonus, fee, tip. Because a Stack is last-in
    /// first-out, a consumer popping them gets tip first and avatar last. Only parts with a
    /// positive amount are pushed.
    /// </summary>
    private Stack coinAnimationStack = new Stack();
    public Stack CoinAnimationStack
    {
        get { return coinAnimationStack; }
    }

    /// <summary>
    /// Stays false until ShowNextButton is called with isFinalNextButton true. Until then, a press
    /// of the next button skips the animation instead of leaving the screen.
    /// </summary>
    private bool canAdvance = false;

    /// <summary>
    /// Captured in ScoreAnalysis just before this date's reputation is added. ShowNextButton
    /// compares the stored level with the new one to choose a tutorial message.
    /// </summary>
    private int previousReputationTotal = 0;
    public int PreviousReputationTotal
    {
        get { return previousReputationTotal; }
    }
    private int previousReputationLevel = 0;
    public int PreviousReputationLevel
    {
        get { return previousReputationLevel; }
    }

    /// <summary>
    /// Entry point for the screen, called once per finished date. Its order matters: ScoreAnalysis
    /// increments candidateNoOfDates and computes xp and reputation, which UpdateAvatarDates and
    /// UpdatePlayerStatsAndAchievements read later. Player.SaveGame runs after every state change
    /// so the save includes them.
    /// </summary>
    public void Populate()
    {
        //Stop all sound.  This is necessary as we can pass through several screens with
        //active sound and that overlaps badly.
        flowDate.vocalTools.StopAll();

        //Hide the next button for now.
        NGUITools.SetActive(nextButton.gameObject, false);

        //Variable setup
        xp = 0;
        reputation = 0;
        feeCharged = 0;
        clientTip = 0;
        candidateTip = 0;
        totalCoins = 0;

        //Name badge setup
        nameBadge.Populate();

        //Character names, spawning and clothing setup
        clientBody.character = Top.client;
        candidateBody.character = Top.candidate;
        // character is assigned before GenerateCharacter so each body is built from the current
        // Top client and candidate.
        clientBody.GenerateCharacter();
        candidateBody.GenerateCharacter();

        //Start the players' idling routine
        clientBody.charAnim.playerIdles = true;
        candidateBody.charAnim.playerIdles = true;

        //Update the name labels
        if (Top.client.facebookFriend == true)
        {
            // Facebook-friend characters show customFirstName; all others show firstName.
            clientName.text = Top.client.customFirstName;
        }
        else
        {
            clientName.text = Top.client.firstName;
        }

        if (Top.candidate.facebookFriend == true)
        {
            candidateName.text = Top.candidate.customFirstName;
        }
        else
        {
            candidateName.text = Top.candidate.firstName;
        }

        // Requested before GetPictureForOnlineID is called below. If a picture has not arrived
        // yet, that lookup returns null and the picture frame is hidden.
        OnlineHighScores.Instance.LoadFacebookPictures();

        // Badge logic for a real avatar: friends get the "facebook" sprite at 0.6 scale plus their
        // picture if loaded; other real avatars get the "online" sprite with no picture; non-real
        // characters hide both badge and picture.
        if (Top.client.realAvatar == true)
        {
            if (Top.client.facebookFriend == true)
            {
                realPlayerClient.spriteName = "facebook";
                realPlayerClient.MakePixelPerfect();
                // Applied after MakePixelPerfect, which resizes the sprite, so the 0.6 scale is
                // not overwritten.
                realPlayerClient.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);

                Texture2D texture = OnlineHighScores.Instance.GetPictureForOnlineID(Top.client.onlineID);
                // A missing picture hides only the picture frame; the facebook badge stays
                // visible.
                if (texture != null)
                {
                    clientFBTexture.mainTexture = texture;
                    NGUITools.SetActive(clientFBTexture.transform.parent.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(clientFBTexture.transform.parent.gameObject, false);
                }
            }
            else
            {
                realPlayerClient.spriteName = "online";
                realPlayerClient.MakePixelPerfect();
                NGUITools.SetActive(clientFBTexture.transform.parent.gameObject, false);
            }

            NGUITools.SetActive(realPlayerClient.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(clientFBTexture.transform.parent.gameObject, false);
            NGUITools.SetActive(realPlayerClient.gameObject, false);
        }

        // Mirrors the client badge logic above for the candidate, using the candidate's own flags
        // and onlineID.
        if (Top.candidate.realAvatar == true)
        {
            if (Top.candidate.facebookFriend == true)
            {
                realPlayerCandidate.spriteName = "facebook";
                realPlayerCandidate.MakePixelPerfect();
                realPlayerCandidate.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);

                Texture2D texture = OnlineHighScores.Instance.GetPictureForOnlineID(Top.candidate.onlineID);
                if (texture != null)
                {
                    candidateFBTexture.mainTexture = texture;
                    NGUITools.SetActive(candidateFBTexture.transform.parent.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(candidateFBTexture.transform.parent.gameObject, false);
                }
            }
            else
            {
                realPlayerCandidate.spriteName = "online";
                realPlayerCandidate.MakePixelPerfect();
                NGUITools.SetActive(candidateFBTexture.transform.parent.gameObject, false);
            }

            NGUITools.SetActive(realPlayerCandidate.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(candidateFBTexture.transform.parent.gameObject, false);
            NGUITools.SetActive(realPlayerCandidate.gameObject, false);
        }

        //Set up labels
        totalCoinsLabel.text = "0";

        //Pass both characters through the scoring code
        ScoreAnalysis();

        // Runs after ScoreAnalysis so the entry's dateNumber already counts this date.
        UpdateAvatarDates();

        // A client with IsKittyPowers takes the KittyDateCheck path. All other clients call
        // RemoveDatabaseCharacters, passing true only for a PairedOff outcome.
        if (Top.client.IsKittyPowers())
        {
            CreateCharacters.KittyDateCheck();
        }
        else
        {
            CreateCharacters.RemoveDatabaseCharacters(howDateWent == DateType.PairedOff);
        }

        // Reads the xp, reputation and candidateNoOfDates values set by ScoreAnalysis, so it has
        // to follow it.
        UpdatePlayerStatsAndAchievements();
        // Counts one more completed date toward the rate-game popup each time the screen is
        // populated.
        Top.datesSinceRateGamePopup++;
        Player.SaveGame();

        anim.Play();
        // The 1.35f value is passed straight to the animation; the boolean is true only for
        // PairedOff and Sucessful outcomes.
        StartCoroutine(analysisAnim.StartAnimation(1.35f, (howDateWent == DateType.PairedOff || howDateWent == DateType.Sucessful)));
    }

    /// <summary>
    /// Scores the analysis.  This method decides what happens after a date happens, based
    /// on internal variables and decisions made during the date.
    /// </summary>
    private void ScoreAnalysis()
    {
        // Incremented first, so every later check sees this date included: a first date reads 1, a
        // second date reads 2.
        Top.candidate.candidateNoOfDates++;

        // Scores are rounded to whole numbers, then matched against each character's successLevel
        // column of post_date_comments to pick the default comment row. Some outcome branches
        // below override that row.
        int clientCommentSpreadsheetLine = GetCommentSpreadsheetLine(Mathf.RoundToInt(flowDate.restaurantFlow.dateScoring.clientScore), Top.client.successLevel);
        int candidateCommentSpreadsheetLine = GetCommentSpreadsheetLine(Mathf.RoundToInt(flowDate.restaurantFlow.dateScoring.candidateScore), Top.candidate.successLevel);
        int clientExpression = 0;
        int candidateExpression = 0;
        string titleString = string.Empty;
        string summaryString = string.Empty;

        // Venue difficulty 1 reads fee row 6 and difficulty 3 reads row 8. Each character's fee is
        // taken from the column for its own successLevel.
        int venueDifficultyCheck = Top.dateVenueDifficulty - 1;
        // These fees are not charged on their own. They are added into the tips below: always in
        // Sucessful and PairedOff, and in Failed and Rejected only when the base tip is positive.
        int clientFeesChargedToCurrency = int.Parse(ConversationData.proposal_outcomes_scoring[6 + venueDifficultyCheck][Top.client.successLevel]); //atr_yardstick_client_1_1_fail_fine (fee)
        int candidateFees_ChargedToCurrency = int.Parse(ConversationData.proposal_outcomes_scoring[6 + venueDifficultyCheck][Top.candidate.successLevel]); //atr_yardstick_candidate_1_1_fail (fee)

        int dateBonusCoins = 0;
        int dateReputationCoins = 0;
        // Repeat-date bonus applies only from the second date on. Date 2 uses rows 30 and 21 with
        // the "#2datebonus" title; date 3 or later uses rows 31 and 22 with "#3datebonus".
        if(Top.candidate.candidateNoOfDates >1)
        {
            int dateNumber = 0;
            if(Top.candidate.candidateNoOfDates >=3)
            {
                dateNumber = 1;
                dateBonusTitleLabel.text = ConversationData.gameText["#3datebonus"];
            }
            else
            {
                dateBonusTitleLabel.text = ConversationData.gameText["#2datebonus"];
            }

            // Client and candidate bonuses are read by their own successLevel and summed into
            // dateBonusCoins. Each branch later adds dateBonusCoins to xp, and only when xp is
            // positive.
            int dateBonusClientCurrencyBonus = int.Parse(ConversationData.proposal_outcomes_scoring[30 + dateNumber][Top.client.successLevel]); //atr_repeat_client_2nd_1_or_2_bonus
            int dateBonusCandidateCurrencyBonus = int.Parse(ConversationData.proposal_outcomes_scoring[30 + dateNumber][Top.candidate.successLevel]); //atr_repeat_candidate_2nd_1_or_2_bonus

            dateBonusCoins = dateBonusClientCurrencyBonus + dateBonusCandidateCurrencyBonus;
            // Coins for a repeat date come from Player.reputationLevel, not from either character.
            // This is the value shown in dateBonusCoinsLabel and counted in totalCoins.
            dateReputationCoins = int.Parse(ConversationData.proposal_outcomes_scoring[21 + dateNumber][Player.reputationLevel]);
        }

        // Each real-avatar character adds one row-34 amount for the player's reputation level, so
        // two real avatars give twice that amount.
        int avatarCoins = 0;
        if (Top.client.realAvatar == true)
        {
            avatarCoins += int.Parse(ConversationData.proposal_outcomes_scoring[34][Player.reputationLevel]);
        }

        if (Top.candidate.realAvatar == true)
        {
            avatarCoins += int.Parse(ConversationData.proposal_outcomes_scoring[34][Player.reputationLevel]);
        }

        // Each branch sets Top.lastDateType, the hearts display, the title and summary text, the
        // expressions, the tips, the fee, reputation and xp. Rows 1 to 5 hold tips, 11 to 15
        // reputation, 25 to 29 XP, and row 18 the fee for each outcome.
        switch (howDateWent)
        {
            case DateType.Failed:
                {
                    // A failed date wipes the candidate's hearts and marks a bad date for the
                    // tutorial.
                    Top.lastDateType = DateType.Failed;
                    Top.candidate.candidateBadDate = true;//For Tutorial
                    Top.candidate.candidateHearts = 0;
                    // A client with IsKittyPowers has its strikes reset to 0 instead of gaining
                    // one, so the three-strike removal below never triggers for it here.
                    if (Top.client.IsKittyPowers())
                        Top.client.clientStrikes = 0;
                    else
                        Top.client.clientStrikes = Top.client.clientStrikes + 1;
                    hearts.noOfHearts = Top.client.clientStrikes;
                    hearts.InBrokenHeartMode = true;

                    titleString = ConversationData.gameText["#analysisScreenText7"];
                    summaryString = ConversationData.gameText["#analysisScreenText8"];
                    textColour = Color.red;

                    // Below three strikes the client stays; an extremely late date forces comment
                    // row 22 with a neutral face. On the third strike the comment is forced to row
                    // 21 and the client leaves the lobby.
                    if (Top.client.clientStrikes < 3)
                    {
                        if (flowDate.restaurantFlow.dateScoring.extremelyLate)
                        {
                            clientCommentSpreadsheetLine = 22;//Extremely Late
                            clientExpression = 6;//Neutral
                        }
                        else
                        {
                            clientExpression = 12;//Sad
                        }
                    }
                    else
                    {
                        clientCommentSpreadsheetLine = 21;//Neutral
                        clientExpression = 6;//Neutral  
                        RemoveClientFromLobby();
                    }


                    if (flowDate.restaurantFlow.dateScoring.extremelyLate)
                    {
                        candidateCommentSpreadsheetLine = 22;//Extremely Late
                        candidateExpression = 12;//Sad
                    }
                    else
                    {
                        candidateExpression = 18;//Mortified
                    }

                    // Failed tips come from row 2; the venue fee is added only to a positive tip,
                    // so a zero or negative tip is kept as read.
                    clientTip = int.Parse(ConversationData.proposal_outcomes_scoring[2][Top.client.successLevel]);
                    candidateTip = int.Parse(ConversationData.proposal_outcomes_scoring[2][Top.candidate.successLevel]);

                    if (clientTip > 0)
                    {
                        clientTip += clientFeesChargedToCurrency;
                    }
                    if (candidateTip > 0)
                    {
                        candidateTip += candidateFees_ChargedToCurrency;
                    }


                    // Failed reputation comes from row 12 per success level and is drawn in red,
                    // unlike every other outcome.
                    int clientRepGained = int.Parse(ConversationData.proposal_outcomes_scoring[12][Top.client.successLevel]);
                    int candidateRepGained = int.Parse(ConversationData.proposal_outcomes_scoring[12][Top.candidate.successLevel]);
                    reputationLabel.color = Color.red;
                    
                    int clientXpGained = int.Parse(ConversationData.proposal_outcomes_scoring[26][Top.client.successLevel]);
                    int candidateXpGained = int.Parse(ConversationData.proposal_outcomes_scoring[26][Top.candidate.successLevel]);
                    // The base fee depends only on Player.reputationLevel and is read the same way
                    // in all four outcomes.
                    feeCharged = int.Parse(ConversationData.proposal_outcomes_scoring[18][Player.reputationLevel]);
                    reputation = clientRepGained + candidateRepGained;
                    xp = clientXpGained + candidateXpGained;
                    // At player level 20 no XP is awarded, and because xp is then 0 the
                    // repeat-date bonus is not added either.
                    if (Player.level == 20)
                    {
                        xp = 0;
                    }


                    if (xp > 0)
                    {
                        xp += dateBonusCoins;
                    }
                }
                break;
            // A successful but undecided date. Top.lastDateType is refined from the client's
            // comment row: 11 or below becomes LikedCandidate, 14 or above DislikedCandidate, and
            // 12 or 13 stays Sucessful.
            case DateType.Sucessful:
                {
                    //Special Case for ambiguous dates
                    if (clientCommentSpreadsheetLine <= 11)
                    {
                        Top.lastDateType = DateType.LikedCandidate;
                    }
                    else if (clientCommentSpreadsheetLine >= 14)
                    {
                        Top.lastDateType = DateType.DislikedCandidate;
                    }
                    else
                    {
                        Top.lastDateType = DateType.Sucessful;
                    }
                    // The client stays in the lobby queue for another date with this candidate, so
                    // the lobby is skipped.
                    Top.skipLobby = true;
                    // Each successful date adds one heart to the candidate's running count.
                    Top.candidate.candidateHearts = Top.candidate.candidateHearts + 1;
                    hearts.noOfHearts = Top.candidate.candidateHearts;
                    

                    titleString = ConversationData.gameText["#analysisScreenText5"];
                    summaryString = ConversationData.gameText["#analysisScreenText6"];
                    textColour = Color.yellow;
                    clientExpression = 6;//Neutral
                    candidateExpression = 6;//Neutral

                    int clientRepGained = int.Parse(ConversationData.proposal_outcomes_scoring[13][Top.client.successLevel]);
                    int candidateRepGained = int.Parse(ConversationData.proposal_outcomes_scoring[13][Top.candidate.successLevel]);
                    
                    int clientXpGained = int.Parse(ConversationData.proposal_outcomes_scoring[27][Top.client.successLevel]);
                    int candidateXpGained = int.Parse(ConversationData.proposal_outcomes_scoring[27][Top.candidate.successLevel]);
                    // Sucessful tips always include the venue fee on top of the row-3 tip,
                    // whatever the sign of that tip.
                    clientTip = clientFeesChargedToCurrency + int.Parse(ConversationData.proposal_outcomes_scoring[3][Top.client.successLevel]);
                    candidateTip = candidateFees_ChargedToCurrency + int.Parse(ConversationData.proposal_outcomes_scoring[3][Top.candidate.successLevel]); //atr_yardstick_candidate_1_1_good_fine_maybe
                    reputationLabel.color = Color.green;
                    feeCharged = int.Parse(ConversationData.proposal_outcomes_scoring[18][Player.reputationLevel]);
                    reputation = clientRepGained + candidateRepGained;
                    xp = clientXpGained + candidateXpGained;
                    if (Player.level == 20)
                    {
                        xp = 0;
                    }


                    if (xp > 0)
                    {
                        xp += dateBonusCoins;
                    }
                }
                break;
            // Paired-off dates fill all three hearts and then remove both characters from
            // circulation.
            case DateType.PairedOff:
                {
                    Top.lastDateType = DateType.PairedOff;
                    Top.candidate.candidateHearts = 3;
                    hearts.noOfHearts = Top.candidate.candidateHearts;

                    titleString = ConversationData.gameText["#analysisScreenText3"];
                    summaryString = ConversationData.gameText["#analysisScreenText4"];
                    textColour = Color.green;
                    clientExpression = 6;//Neutral
                    candidateExpression = 6;//Neutral
                    // A really good date shifts every row read in this branch down by one:
                    // reputation 14 to 15, XP 28 to 29, tip 4 to 5.
                    int goodOrGreatDate = 0;

                    if (Top.candidate.candidateReallyGoodDate)
                    {
                        goodOrGreatDate = 1;
                    }

                    int clientRepGained = int.Parse(ConversationData.proposal_outcomes_scoring[14 + goodOrGreatDate][Top.client.successLevel]);
                    int candidateRepGained = int.Parse(ConversationData.proposal_outcomes_scoring[14 + goodOrGreatDate][Top.candidate.successLevel]);
                    
                    int clientXpGained = int.Parse(ConversationData.proposal_outcomes_scoring[28 + goodOrGreatDate][Top.client.successLevel]);
                    int candidateXpGained = int.Parse(ConversationData.proposal_outcomes_scoring[28 + goodOrGreatDate][Top.candidate.successLevel]);


                    clientTip = clientFeesChargedToCurrency + int.Parse(ConversationData.proposal_outcomes_scoring[4 + goodOrGreatDate][Top.client.successLevel]); //atr_yardstick_client_1_1_good_fine_paired_off or atr_yardstick_client_1_1_great_fine_paired_off
                    candidateTip = candidateFees_ChargedToCurrency + int.Parse(ConversationData.proposal_outcomes_scoring[4 + goodOrGreatDate][Top.candidate.successLevel]);
                    reputationLabel.color = Color.green;
                    feeCharged = int.Parse(ConversationData.proposal_outcomes_scoring[18][Player.reputationLevel]);

                    reputation = clientRepGained + candidateRepGained;
                    xp = clientXpGained + candidateXpGained;
                    if (Player.level == 20)
                    {
                        xp = 0;
                    }


                    if (xp > 0)
                    {
                        xp += dateBonusCoins;
                    }

                    // The letter is built while Top.client and Top.candidate still point at the
                    // pair. After that the candidate is removed from the database and the client
                    // from the lobby queue.
                    CreateMatchedCoupleLetter();
                    RemoveCandidateFromDatabase();
                    RemoveClientFromLobby();
                }
                break;
            // Rejected mirrors Failed for hearts and strikes, with rows 1, 11 and 25 and a green
            // reputation label.
            case DateType.Rejected:
                {
                    Top.lastDateType = DateType.Rejected;
                    Top.candidate.candidateHearts = 0;
                    Top.candidate.candidateBadDate = true;//For Tutorial
                    if (Top.client.IsKittyPowers())
                        Top.client.clientStrikes = 0;
                    else
                        Top.client.clientStrikes = Top.client.clientStrikes + 1;
                    hearts.noOfHearts = Top.client.clientStrikes;
                    hearts.InBrokenHeartMode = true;

                    titleString = ConversationData.gameText["#analysisScreenText1"];
                    summaryString = ConversationData.gameText["#analysisScreenText2"];
                    textColour = Color.red;

                    // Below three strikes the client is shown ashamed and kept for another date by
                    // skipping the lobby. On the third strike the comment row becomes 21 and the
                    // client is removed from the lobby.
                    if (Top.client.clientStrikes < 3)
                    {
                        clientExpression = 18;//Shame
                        Top.skipLobby = true;
                    }
                    else
                    {
                        clientCommentSpreadsheetLine = 21;//Neutral
                        clientExpression = 6;//Neutral    
                        RemoveClientFromLobby();
                    }

                    candidateExpression = 12;//Sad

                    // As in Failed, the venue fee is added only when the row-1 tip is positive.
                    clientTip = int.Parse(ConversationData.proposal_outcomes_scoring[1][Top.client.successLevel]);
                    candidateTip = int.Parse(ConversationData.proposal_outcomes_scoring[1][Top.candidate.successLevel]);

                    if (clientTip > 0)
                    {
                        clientTip += clientFeesChargedToCurrency;
                    }
                    if (candidateTip > 0)
                    {
                        candidateTip += candidateFees_ChargedToCurrency;
                    }


                    int clientRepGained = int.Parse(ConversationData.proposal_outcomes_scoring[11][Top.client.successLevel]);
                    int candidateRepGained = int.Parse(ConversationData.proposal_outcomes_scoring[11][Top.candidate.successLevel]);
                    
                    int clientXpGained = int.Parse(ConversationData.proposal_outcomes_scoring[25][Top.client.successLevel]);
                    int candidateXpGained = int.Parse(ConversationData.proposal_outcomes_scoring[25][Top.candidate.successLevel]);
                    reputationLabel.color = Color.green;
                    feeCharged = int.Parse(ConversationData.proposal_outcomes_scoring[18][Player.reputationLevel]);

                    reputation = clientRepGained + candidateRepGained;
                    xp = clientXpGained + candidateXpGained;
                    if (Player.level == 20)
                    {
                        xp = 0;
                    }


                    if (xp > 0)
                    {
                        xp += dateBonusCoins;
                    }

                }
                break;
        }

        // Voices index the dialogue letter used in dialogueHash.
        int clientVoice = Top.client.speechVoice;
        int candidateVoice = Top.candidate.speechVoice;

        if (howDateWent == DateType.Sucessful || howDateWent == DateType.PairedOff)
        {
            // On good outcomes, if both speakers share a voice and a comment row they would say
            // the same line. The client is switched to voice 1, or to voice 0 when it already used
            // 1. For example, two voice-3 speakers on row 9 become client 0 and candidate 3.
            if (clientVoice == candidateVoice && clientCommentSpreadsheetLine == candidateCommentSpreadsheetLine)
            {
                if (clientVoice == 0)
                {
                    clientVoice = 1;
                }
                else
                {
                    clientVoice = 0;
                }
            }
        }

        // The gameText key is the row's base key in column 0 followed by the voice letter and
        // expression suffix. Voice 2 with expression 12 appends "c_bad_dumped".
        string clientFullLabel = ConversationData.post_date_comments[clientCommentSpreadsheetLine][0] + dialogueHash(clientVoice, clientExpression);
        string candidateFullLabel = ConversationData.post_date_comments[candidateCommentSpreadsheetLine][0] + dialogueHash(candidateVoice, candidateExpression);

        clientComment.text = ProcessText(clientFullLabel, Top.client);
        candidateComment.text = ProcessText(candidateFullLabel, Top.candidate);

        // Expression codes 6, 12 and 18 are one-based column numbers, so they read columns 5, 11
        // and 17 of the chosen comment row for the face to show.
        clientBody.charAnim.ChangeExpression(ConversationData.post_date_comments[clientCommentSpreadsheetLine][clientExpression - 1]);
        candidateBody.charAnim.ChangeExpression(ConversationData.post_date_comments[candidateCommentSpreadsheetLine][candidateExpression - 1]);

        screenTitle.text = titleString;
        screenTitle.color = textColour;
        screenSummary.text = summaryString;
        xpLabel.text = "" + xp;

        // Positive reputation gets an explicit plus sign; zero and negative values show as the
        // number alone, with a minus sign for negatives.
        if (reputation > 0)
        {
            reputationLabel.text = "+" + reputation;
        }
        else
        {
            reputationLabel.text = "" + reputation;
        }

        feeLabel.text = feeCharged.ToString();
        clientTipLabel.text = clientTip.ToString();
        candidateTipLabel.text = candidateTip.ToString();
        totalTipsLabel.text = (clientTip + candidateTip).ToString();
        reputationFeeLabel.text = nameBadge.GetReputationTextFromLevel(Player.reputationLevel);
        reputationFeeLabel.color = nameBadge.GetReputationColourFromLevel(Player.reputationLevel);
        dateBonusCoinsLabel.text = dateReputationCoins.ToString();
        avatarCoinsLabel.text = avatarCoins.ToString();

        // The total paid to the player combines the fee, both tips, the repeat-date coins and the
        // avatar coins. The repeat-date bonus in dateBonusCoins is not part of it, because it went
        // into xp.
        totalCoins = feeCharged + clientTip + candidateTip + dateReputationCoins + avatarCoins;

        // Snapshots taken before the totals change, so a level-up and a reputation move can be
        // detected afterwards.
        int originalLevel = Player.level;
        previousReputationTotal = Player.reputationTotal;
        previousReputationLevel = Player.reputationLevel;

        // xp and totalCoins are cast to uint before being added.
        Player.xpTotal += (uint)xp;
        Top.AddCoinsToPlayer((uint)totalCoins, false);
        Player.reputationTotal += reputation;

        // Recomputes level and reputation level from the new totals; a higher level than before
        // sets Top.levelUp.
        Player.UpdateLevelAndReputation();
        if(Player.level > originalLevel)
        {
            Top.levelUp = true;
        }

        // Called after the totals are applied; it reads only each character's successLevel.
        FillDateSuccessStars(Top.client, clientStars, clientVIP);
        FillDateSuccessStars(Top.candidate, candidateStars, candidateVIP);

        //QueueAnimation Data
        if (avatarCoins > 0)
        {
            // Each push is skipped for a zero or negative amount, so the animation receives no
            // entry for a part that added nothing.
            coinAnimationStack.Push(new CoinAnimationDataHelper("avatar", avatarCoins));
        }
        if (dateReputationCoins > 0)
        {
            coinAnimationStack.Push(new CoinAnimationDataHelper("date_bonus", dateReputationCoins));
        }
        if (feeCharged > 0)
        {
            coinAnimationStack.Push(new CoinAnimationDataHelper("fee", feeCharged));
        }
        if (clientTip + candidateTip > 0)
        {
            coinAnimationStack.Push(new CoinAnimationDataHelper("tip", clientTip + candidateTip));
        }

    }

    /// <summary>
    /// Maps voice 0 to 4 onto the letters "a" to "e", and expression 6, 12 or 18 onto "_good",
    /// "_bad_dumped" or "_bad_dumping". Any other value contributes an empty string.
    /// </summary>
    private string dialogueHash(int speechType, int dialogueColumn)
    {
        string speechString = string.Empty;
        if (speechType == 0)
        {
            speechString = "a";
        }
        else if (speechType == 1)
        {
            speechString = "b";
        }
        else if (speechType == 2)
        {
            speechString = "c";
        }
        else if (speechType == 3)
        {
            speechString = "d";
        }
        else if (speechType == 4)
        {
            speechString = "e";
        }

        string expressionString = string.Empty;
        if (dialogueColumn == 6)
        {
            expressionString = "_good";
        }
        else if (dialogueColumn == 12)
        {
            expressionString = "_bad_dumped";
        }
        else if (dialogueColumn == 18)
        {
            expressionString = "_bad_dumping";
        }

        // For example, voice 0 with expression 6 returns "a_good", which ScoreAnalysis appends to
        // the comment row's base key.
        string analysisDialogueKey = speechString + expressionString;

        return analysisDialogueKey;
    }

    /// <summary>
    /// Looks up the text for hash; the lookup throws if the key is missing. Only for Spanish does
    /// it replace gendered wording, according to which character the line is about.
    /// </summary>
    private string ProcessText(string hash, Character speakingCharacter)
    {
        string text = ConversationData.gameText[hash];

        if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish)
        {
            ConversationSubjectCharacter subjectCharacter = ConversationData.GetSubjectCharacterForKey(hash);

            if (subjectCharacter != ConversationSubjectCharacter.NoTranslation)
            {
                Character genderCharacter = null;
                switch (subjectCharacter)
                {
                    case ConversationSubjectCharacter.Custom:
                        // For Custom lines the gender comes from the other person on the date: the
                        // client speaking uses the candidate's gender, and the reverse.
                        if (speakingCharacter == Top.client)
                        {
                            genderCharacter = Top.candidate;
                        }
                        else
                        {
                            genderCharacter = Top.client;
                        }
                        break;

                    case ConversationSubjectCharacter.LastSpeaker:
                        genderCharacter = speakingCharacter;
                        break;
                }

                // Subject kinds other than Custom and LastSpeaker leave genderCharacter null, so
                // the text is returned untranslated for gender.
                if (genderCharacter != null)
                {
                    text = TranslationText.ReplaceSpanishGenderText(text, (Gender)genderCharacter.genderNumber);
                }
            }
        }

        return text;
    }

    //Code to Iterate the first half of the screen
    public void NextButton()
    {
        //Process the next button as normal
        if (canAdvance == true)
        {
            // Once advancing is allowed, every outcome leads back to the title screen through
            // flowTop; the strike count changes nothing here.
            switch (howDateWent)
            {
                case DateType.Failed://BAD
                case DateType.Rejected://BAD
                    {
                        //Client runs out of lives
                        if (Top.client.clientStrikes > 2)
                        {
                            flowDate.flowTop.BackToTitleScreen();
                        }
                        else//You did something wrong
                        {
                            flowDate.flowTop.BackToTitleScreen();
                        }
                    }
                    break;
                case DateType.Sucessful://SUCCESS
                    {
                        flowDate.flowTop.BackToTitleScreen();
                    }
                    break;
                case DateType.PairedOff://PAIRED OFF v SUCCESS  - has more strength with characters.
                    {
                        flowDate.flowTop.BackToTitleScreen();
                    }
                    break;
            }
        }
        else//Skip the analysis animation
        {
            // A press before the final button skips the animation and hides the button until the
            // animation shows it again.
            analysisAnim.SkipAnimation();
            HideNextButton();
        }
    }

    /// <summary>
    /// Gets row.
    /// </summary>
    /// <returns>The row.</returns>
    /// <param name="score">Score.</param>
    /// <param name="successLevel">Success level.</param>
    private int GetCommentSpreadsheetLine(int score, int successLevel)
    {
        // Picks the comment row for a score: the column equals successLevel, so level 2 reads
        // column 2. Rows are scanned from 1 and the first row whose threshold is at most the score
        // is returned.
        int scoreColumn = 1 + (successLevel - 1);
        // Row 0 is skipped in the scan.
        for (int i = 1; i < ConversationData.post_date_comments.Length; i++)
        {
            int val;
            // Cells that do not parse as integers are skipped rather than matched.
            bool success = Int32.TryParse(ConversationData.post_date_comments[i][scoreColumn], out val);
            if (success == true)
            {
                // With thresholds 80, 60, 40 in rows 1 to 3, a score of 55 skips 80 and 60 and
                // returns row 3.
                if (score >= val)
                {
                    return i;
                }
            }
        }

        print("error with score: " + score);
        // When no row matches, the score is printed and the search is retried with the score
        // raised by 10.
        return GetCommentSpreadsheetLine(score + 10, successLevel);
    }

    /// <summary>
    /// Fills the date success stars.
    /// </summary>
    /// <param name="character">Character.</param>
    /// <param name="starSpriteArray">Star sprite array.</param>
    private void FillDateSuccessStars(Character character, UISprite[] starSpriteArray, UILabel vipLabel)
    {
        // Levels 1 to 3 fill that many stars and hide the VIP label. Level 4 fills all three and
        // shows VIP.
        switch (character.successLevel)
        {
            case 1:
                NGUITools.SetActive(vipLabel.gameObject, false);
                starSpriteArray[0].spriteName = "star";
                starSpriteArray[1].spriteName = "star_empty";
                starSpriteArray[2].spriteName = "star_empty";
                break;
            case 2:
                NGUITools.SetActive(vipLabel.gameObject, false);
                starSpriteArray[0].spriteName = "star";
                starSpriteArray[1].spriteName = "star";
                starSpriteArray[2].spriteName = "star_empty";
                break;
            case 3:
                NGUITools.SetActive(vipLabel.gameObject, false);
                starSpriteArray[0].spriteName = "star";
                starSpriteArray[1].spriteName = "star";
                starSpriteArray[2].spriteName = "star";
                break;
            case 4:
                NGUITools.SetActive(vipLabel.gameObject, true);
                starSpriteArray[0].spriteName = "star";
                starSpriteArray[1].spriteName = "star";
                starSpriteArray[2].spriteName = "star";
                break;
            // Any other level only logs a warning, so the sprites and the VIP label keep their
            // previous state.
            default:
                Debug.LogWarning("error with success level");
                break;
        }

        // Run after any sprite change, so each star is resized to its new sprite.
        starSpriteArray[0].MakePixelPerfect();
        starSpriteArray[1].MakePixelPerfect();
        starSpriteArray[2].MakePixelPerfect();
    }

    /// <summary>
    /// Only a candidate still in Top.databaseList is removed. It is then uploaded, and if it is a
    /// real avatar, its used-avatar entry is stamped with the current UTC time.
    /// </summary>
    private void RemoveCandidateFromDatabase()
    {
        if (Top.databaseList.Contains(Top.candidate) == true)
        {
            Top.databaseList.Remove(Top.candidate);

            // A new OnlineCharacter component is added to Top.go for each upload.
            OnlineCharacter scriptComponent = Top.go.AddComponent<OnlineCharacter>();
            scriptComponent.UploadDatabaseCharacter(Top.candidate);

            if (Top.candidate.realAvatar == true)
            {
                // GetEntry can return null for an avatar with no entry, in which case no time is
                // stamped.
                UsedAvatarInformationEntry entry = Progression.usedAvatarInfo.GetEntry(Top.candidate.onlineID);
                if (entry != null)
                {
                    entry.lastUsedDateTime = DateTime.UtcNow;
                }
            }
        }
    }

    /// <summary>
    /// Acts only if the client is still in Top.queueList, so a second call for the same client does
    /// nothing.
    /// </summary>
    private void RemoveClientFromLobby()
    {
        if (Top.queueList.Contains(Top.client) == true)
        {
            Top.queueList.Remove(Top.client);

            OnlineCharacter scriptComponent = Top.go.AddComponent<OnlineCharacter>();
            scriptComponent.UploadDatabaseCharacter(Top.client);

            if (Top.client.realAvatar == true)
            {
                UsedAvatarInformationEntry entry = Progression.usedAvatarInfo.GetEntry(Top.client.onlineID);
                if (entry != null)
                {
                    entry.lastUsedDateTime = DateTime.UtcNow;
                }
            }

            // The queue size shrinks by one but never below 1.
            if (Top.queueSize > 1)
            {
                Top.queueSize--;
            }
            // These flags make the flow go back through the lobby, refill it, and ask for a new
            // client to be chosen.
            Top.skipLobby = false;
            Top.refillLobby = true;
            Top.clientChosen = false;

            // Removing a client with IsKittyPowers marks it as defeated.
            if (Top.client.IsKittyPowers())
            {
                Top.defeatedKitty = true;
            }
        }
    }

    /// <summary>
    /// Builds the couple record for a paired-off date. It is dated now, with its letter due one
    /// hour later, and scored by CharacterMatcher for relationship status and gifts.
    /// </summary>
    private void CreateMatchedCoupleLetter()
    {
        //Create initial data
        coupleInfo = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
        coupleInfo.client = Top.client;
        coupleInfo.candidate = Top.candidate;
        coupleInfo.coupleStartDateTime = DateTime.UtcNow;
        // The letter is scheduled one hour after the pairing; the loop below may bring it forward.
        coupleInfo.letterSendDateTime = DateTime.UtcNow + TimeSpan.FromHours(1.0f);

        CharacterMatcher matcher = new CharacterMatcher();
        matcher.MatchCharacters(Top.client, Top.candidate);
        coupleInfo.PopulateFromMatcher(matcher);
        coupleInfo.UpdateRelationshipStatus();
        // Stores the candidate's lie count on the couple record.
        coupleInfo.liesTold = Top.candidate.candidateLiesNumber;

        //Debugging
        coupleInfo.debugCharacterMatcher = matcher;


        //Top Tier
        if (coupleInfo.relationshipStatus == CoupleRelationshipStatus.Positive)
        {
            // The gift is rolled only for Positive couples, with giftChange as a percentage:
            // Range(0, 100) < 30 succeeds 30 times in 100.
            int giftChange = coupleInfo.GetGiftProbabilityFromClient();
            if (UnityEngine.Random.Range(0, 100) < giftChange)
            {
                coupleInfo.letterGiftID = coupleInfo.GetGiftFromCouple();
            }
        }

        // Couples whose client has IsKittyPowers are not stored, but the send-time loop below
        // still runs over the stored letters.
        if (Top.client.IsKittyPowers() == false)
        {
            Top.lettersPastCouples.Insert(0, coupleInfo);
        }
        


        //Update debugging UI
        DebugLetterScoring debugScript = (DebugLetterScoring) FindObjectOfType(typeof(DebugLetterScoring));
        // FindObjectOfType returns null when no DebugLetterScoring exists in the scene, so the
        // debug update is skipped.
        if (debugScript != null)
        {
            debugScript.UpdateUI(matcher, coupleInfo);
        }

        //Limit the cool off timers for instant messages to 3 from letters
        int coupleIndex = 0;
        // Walks the list from the newest entry, which is index 0, and counts letters still
        // waiting. It stops at the first letter already due.
        for (int i = 0; i < Top.lettersPastCouples.Count; i++)
        {
            if (Top.lettersPastCouples[i].letterSendDateTime < DateTime.UtcNow)
            {
                break;
            }
            else
            {
                coupleIndex++;
            }

            // From the third pending letter on, the send time is set to now. With four pending
            // letters, entries 2 and 3 become due and entries 0 and 1 keep their times.
            if (coupleIndex >= 3)
            {
                Top.lettersPastCouples[i].letterSendDateTime = DateTime.UtcNow;
            }
        }

        // Counted once per couple created, including couples with an IsKittyPowers client that
        // were not stored.
        Top.Stats.UpdateStat("Matches Made");
    }

    /// <summary>
    /// Shows the next button.  There are three of them
    /// but each do the same thing.
    /// </summary>
    public void ShowNextButton()
    {
        // The overload without a flag counts as the final button and enables advancing.
        ShowNextButton(true);
    }

    /// <summary>
    /// A non-final call only makes the button visible; presses still skip the animation because
    /// canAdvance stays false.
    /// </summary>
    public void ShowNextButton(bool isFinalNextButton)
    {
        NGUITools.SetActive(nextButton.gameObject, true);
        if (isFinalNextButton)
        {
            //Tutorial
            if (previousReputationLevel < Player.reputationLevel)
            {
                // A higher reputation level shows "#tutorial31", a lower one "#tutorial32"; an
                // unchanged level shows neither.
                Top.ShowTutorialMessage("#tutorial31");
            }
            else if (previousReputationLevel > Player.reputationLevel)
            {
                Top.ShowTutorialMessage("#tutorial32");
            }

            //Allow the next button to take effect.
            canAdvance = true;
        }
    }

    /// <summary>
    /// Hides the button without touching canAdvance.
    /// </summary>
    public void HideNextButton()
    {
        NGUITools.SetActive(nextButton.gameObject, false);
    }

    /// <summary>
    /// Records avatar dates only when the player has an online ID and the outcome is PairedOff,
    /// Rejected or Failed; a Sucessful date writes nothing.
    /// </summary>
    private void UpdateAvatarDates()
    {
        if (string.IsNullOrEmpty(Player.onlineID) == false)
        {
            // Make sure we've got something to upload
            if ((howDateWent == DateType.PairedOff) || (howDateWent == DateType.Rejected) || (howDateWent == DateType.Failed))
            {
                // The client is written as the client and the candidate as the candidate, each
                // from its own side.
                UpdateAvatarDatesForCharacter(Top.client, true);
                UpdateAvatarDatesForCharacter(Top.candidate, false);
            }
        }
    }

    /// <summary>
    /// Only for Facebook-friend characters, it builds a single AvatarDateEntry describing the date
    /// from this character's side. The entry is stored as a string on the character, and uploaded
    /// unless the pair were paired off.
    /// </summary>
    private void UpdateAvatarDatesForCharacter(Character character, bool isClient)
    {
        // Only update detailed avatar dates on friend characters
        if (character.facebookFriend == true)
        {
            AvatarDateEntry entry = new AvatarDateEntry();

            entry.playerID = Player.onlineID;

            // The other character is whichever of client and candidate this one is not; the client
            // and candidate roles are then restored for matching.
            Character otherCharacter = (isClient) ? Top.candidate : Top.client;

            // Depending on which character this is being written for
            // write the details of the date in reverse
            Character clientCharacter = (isClient) ? character : otherCharacter;
            Character candidateCharacter = (isClient) ? otherCharacter : character;


            // The other character's exported data is embedded so the date can be shown without a
            // separate lookup.
            entry.otherCharacterDataStr = otherCharacter.OnlineExport();
            entry.wasClient = isClient;
            // candidateNoOfDates has already been incremented for this date.
            entry.dateNumber = Top.candidate.candidateNoOfDates;
            entry.liesTold = flowDate.restaurantFlow.dateScoring.lies;
            entry.giftNumber = Top.dateGiftNumber;
            entry.restaurantNumber = Top.dateVenue;

            // A zero likeFood value records no dish. A nonzero value stores the dish key, and
            // likedDish is true when the value is positive.
            int liked = flowDate.restaurantFlow.menuGame.likeFood;
            if (liked != 0)
            {
                entry.dishKeyStr = flowDate.restaurantFlow.menuGame.chosenFoodKey;
                entry.likedDish = (liked >= 0);
            }

            entry.middleMiniGameNumber = flowDate.restaurantFlow.avatarDateMiddleMiniGame;
            entry.endMiniGameNumber = flowDate.restaurantFlow.avatarDateEndMiniGame;
            entry.middleMiniGameSuccess = flowDate.restaurantFlow.avatarDateMiddleMiniGameSuccess;
            entry.endMiniGameSuccess = flowDate.restaurantFlow.avatarDateEndMiniGameSuccess;

            // Counts as a walkout when the candidate reached three or more strikes.
            entry.walkout = (flowDate.restaurantFlow.dateScoring.candidateStrikes >= 3);
            entry.dateResult = howDateWent;

            // Paired-off entries store compatibility from a fresh matcher and couple record, which
            // is used only for these two values and never queued as a letter.
            if (howDateWent == DateType.PairedOff)
            {
                // Get the compatability because if this is a paired off
                // we need to remember this for future matching
                CharacterMatcher matcher = new CharacterMatcher();
                matcher.MatchCharacters(clientCharacter, candidateCharacter);

                MatchedCoupleInformation coupleInfo = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
                coupleInfo.client = clientCharacter;
                coupleInfo.candidate = candidateCharacter;
                coupleInfo.PopulateFromMatcher(matcher);
                coupleInfo.UpdateRelationshipStatus();

                entry.clientCompatibility = coupleInfo.clientRelationshipLevel;
                entry.candidateCompatibility = coupleInfo.candidateRelationshipLevel;
            }
            else
            {
                // We could include these results, but for now we don't want to give a client
                // a final compatibility result unless the date was with them. This is because
                // it would show online Characters as paired off and so no longer available.
                // We might want to show a partial result again in the future but keep
                // this full result hidden for now.
                entry.showFinalCompatibility = false;
            }

            // character.avatarDates is replaced by a string holding only this one entry.
            AvatarDates dates = new AvatarDates();
            dates.dateEntries.Add(entry);

            character.avatarDates = dates.WriteDatesToString();

            // If the player has paired this character off then we don't
            // want to update the character's dates in online because that
            // then makes the character appears as available in Facebook
            if (howDateWent != DateType.PairedOff)
            {
                // Upload the date scores to online immediately, this
                // is because this character might not be chosen for another date
                // for a long time and we want this date to be recorded.
                OnlineCharacter scriptComponent = Top.go.AddComponent<OnlineCharacter>();
                // Uploaded immediately for non-paired outcomes so the date is stored online even
                // if the character is not picked again soon.
                scriptComponent.UploadDatabaseCharacter(character);
            }
        }
    }

    /// <summary>
    /// Updates lifetime stats and achievements from the values ScoreAnalysis produced, then pushes
    /// them online when the player has an online ID.
    /// </summary>
    private void UpdatePlayerStatsAndAchievements()
    {
        Top.Stats.UpdateStat("Dates Completed");
        //Achievement Logic
        if (Player.DatesCompleted() >= 100)
        {
            // Checked after "Dates Completed" is updated, so the hundredth date itself unlocks it.
            Top.UnlockAchievement("#achievement28");
        }

        // The amount passed is this date's xp, which is 0 at player level 20.
        Top.Stats.UpdateStat("Promotion Points Earned", xp);
        if (reputation < 0)
        {
            Top.Stats.UpdateStat("Reputation Down", Mathf.Abs(reputation));
        }
        else if (reputation > 0)
        {
            Top.Stats.UpdateStat("Reputation Up", reputation);
        }
        // The signed value is passed here, so a loss is sent as a negative amount.
        Top.Stats.UpdateStat("Reputation", reputation);

        // A bad date counts as an abandonment and takes precedence, so it is never also counted
        // under the Failed or PairedOff branches below. Ten abandonments unlock "#achievement13".
        if (flowDate.restaurantFlow.dateScoring.badDate)
        {
            Top.Stats.UpdateStat("Abandonments");

            if (Top.Stats.GetStatValue("Abandonments") >= 10)
            {
                Top.UnlockAchievement("#achievement13");
            }
        }
        else if (howDateWent == DateType.Failed)
        {
            // The "Rejections" stat is counted when howDateWent is Failed.
            Top.Stats.UpdateStat("Rejections");
        }
        else if (howDateWent == DateType.PairedOff)
        {
            // Pairings are counted by date number only for the first three dates; later pairings
            // add to none of these.
            if (Top.candidate.candidateNoOfDates == 1)
            {
                Top.Stats.UpdateStat("First Date Pairings");
            }
            else if (Top.candidate.candidateNoOfDates == 2)
            {
                Top.Stats.UpdateStat("Second Date Pairings");
            }
            else if (Top.candidate.candidateNoOfDates == 3)
            {
                Top.Stats.UpdateStat("Third Date Pairings");
            }

            if (Top.candidate.candidateReallyGoodDate)
            {
                Top.Stats.UpdateStat("Great Matches");
            }
            else
            {
                Top.Stats.UpdateStat("Good Matches");
            }

            if (Top.client.genderNumber == Top.candidate.genderNumber)
            {
                Top.Stats.UpdateStat("Same Sex Couples");
                if (Top.Stats.GetStatValue("Same Sex Couples") >= 50)
                {
                    Top.UnlockAchievement("#achievement23");
                }
            }

            // One or both Facebook friends in the couple add to the friends-matched stat. It is
            // checked against 3 after every pairing.
            int facebookFriendCount = 0;
            if (Top.client.facebookFriend == true)
            {
                ++facebookFriendCount;
            }
            if (Top.candidate.facebookFriend == true)
            {
                ++facebookFriendCount;
            }
            if (facebookFriendCount > 0)
            {
                Top.Stats.UpdateStat("Facebook Friends Matched", facebookFriendCount);
            }

            if (Top.Stats.GetStatValue("Facebook Friends Matched") >= 3)
            {
                Top.UnlockAchievement("#achievement14");
            }

            // Lies told during this date alone, counted from startingLies, unlock "#achievement30"
            // at four or more.
            if (flowDate.restaurantFlow.dateScoring.lies - flowDate.restaurantFlow.dateScoring.startingLies >= 4)
            {
                Top.UnlockAchievement("#achievement30");
            }

            CheckAndUpdateTypeAchievements();
        }

        // A good outcome with no coins spent on the date unlocks "#achievement24", but not when
        // this is the player's first completed date.
        if (howDateWent == DateType.PairedOff ||
            howDateWent == DateType.Sucessful)
        {
            if (flowDate.coinsSpentOnDate == 0 && Player.DatesCompleted() > 1)
            {
                Top.UnlockAchievement("#achievement24");
            }
        }

        // Repeat-date stats are counted for the second and third dates whatever the outcome.
        if (Top.candidate.candidateNoOfDates == 2)
        {
            Top.Stats.UpdateStat("Second Dates");
        }
        else if (Top.candidate.candidateNoOfDates == 3)
        {
            Top.Stats.UpdateStat("Third Dates");
        }

        // Upload changes to the database
        if (string.IsNullOrEmpty(Player.onlineID) == false)
        {
            // Skipped when the player has no online ID.
            PlayerStatsDB.Instance.UpdatePlayer(false, false);
        }
    }

    /// <summary>
    /// Each achievement needs a specific pair of stereotype numbers in either order. The pairs
    /// share no numbers, so at most one achievement unlocks per pairing.
    /// </summary>
    private void CheckAndUpdateTypeAchievements()
    {
        if ((Top.client.stereotypeNumber == 0 && Top.candidate.stereotypeNumber == 1) ||
           (Top.client.stereotypeNumber == 1 && Top.candidate.stereotypeNumber == 0))
        {
            Top.UnlockAchievement("#achievement18");
        }
        else if ((Top.client.stereotypeNumber == 9 && Top.candidate.stereotypeNumber == 6) ||
                 (Top.client.stereotypeNumber == 6 && Top.candidate.stereotypeNumber == 9))
        {
            Top.UnlockAchievement("#achievement19");
        }
        else if ((Top.client.stereotypeNumber == 5 && Top.candidate.stereotypeNumber == 4) ||
                 (Top.client.stereotypeNumber == 4 && Top.candidate.stereotypeNumber == 5))
        {
            Top.UnlockAchievement("#achievement20");
        }
        else if ((Top.client.stereotypeNumber == 3 && Top.candidate.stereotypeNumber == 2) ||
                 (Top.client.stereotypeNumber == 2 && Top.candidate.stereotypeNumber == 3))
        {
            Top.UnlockAchievement("#achievement21");
        }
        else if ((Top.client.stereotypeNumber == 7 && Top.candidate.stereotypeNumber == 8) ||
                 (Top.client.stereotypeNumber == 8 && Top.candidate.stereotypeNumber == 7))
        {
            Top.UnlockAchievement("#achievement22");
        }
    }

    //Working Enum
    public enum CharacterType
    {
        Client,
        Candidate
    }

}
