/*
 * Drives the hot-seat screen, where the current client (Top.client) is shown beside one candidate
 * taken from the database list. Populate is the entry point: it hides the candidate UI, rebuilds
 * the database, fills the client, then takes one of three paths: the client intro for a new
 * character, a reaction to the last date, or the candidate list. Browsing with the up and down
 * buttons moves candidateSortNumber, sets Top.candidate from Top.databaseList and calls
 * FillCandidate, which redraws the bio comparisons, hearts, buttons and stereotype UI. Date, the
 * kick flow and the stereotype reveal change shared Top and Player state, and cancelling a kick
 * re-runs Populate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HotSeatScreen : MonoBehaviour
{
    public FlowDatingAgency flowDatingAgency;
    public ClientIntro clientIntro;

    public GameObject candidateBackground;
    public GameObject candidateForeground;
    public GameObject clientForeground;

    public GameObject kickClientGUI;

    public GameObject unsuitableStamp;

    public AudioSource audioSource;

    public UISprite background;
    public UISprite salonDoor;

    public CandidateDatabase database;

    public CharacterBody clientSprites;
    public CharacterBody candidateSprites;

    public SpeechBubble clientBubble;

    public Bio clientBio;
    public Bio candidateBio;

    public HotSeatHearts candidateHearts;
    public HotSeatHearts clientBrokenHearts;

    public UITexture clientBioFBTexture;
    public UITexture candidateBioFBTexture;

    public UISprite candidateCross;
    
    public UIButton upListButton;
    public UIButton downListButton;
    public UILabel listNumberLabel;
    public UILabel listTotalLabel;

    /// <summary>
    /// Index into Top.databaseList of the candidate on show. Populate resets it to 0, the list
    /// buttons move it, and FillCandidate shows it one-based, so 0 reads "1/".
    /// </summary>
    public int candidateSortNumber;

    public UISprite clientStereotypeSprite;
    public UISprite candidateStereotypeSprite;
    public UILabel clientStereotypeLabel;
    public UILabel candidateStereotypeLabel;
    public UILabel candidateStereotypeRevealCostLabel;
    public UIButton candidateStereotypeRevealButton;

    public Animation candidateStereotypeUIAnimation;

    /// <summary>
    /// Price read in Populate; StereotypeRevealButton checks and charges it.
    /// </summary>
    private uint revealStereotypeCost;

    /// <summary>
    /// Set in Populate only when more than one stereotype is unlocked. FillCandidate then shows
    /// either the reveal button or the candidate's stereotype; otherwise both stay hidden. Nothing
    /// in this class sets it back to false.
    /// </summary>
    private bool showCandidateStereotype = false;

    public UIButton backButton;
    public UIButton kickButton;
    
    public UIButton dateButton;
    public UIButton pokeButton;
    public UIButton nextButton;

    /// <summary>
    /// The starting value is replaced in Populate by the looked-up price, so the label and the
    /// charge in KickClient both use that price.
    /// </summary>
    private uint kickClientCost = 50;
    public UILabel kickCostLabel;

    public AudioClip kickAudio;
    public AudioClip[] pokeSFX;
    public AudioClip[] tabAudio;
    public AudioClip[] browseAudio;
    public AudioClip[] attrubuteAudio;
    public AudioClip[] genderAudio;
    public AudioClip backAudio;
    public AudioClip databaseEnter;
    public AudioClip bioAppearAudio;

    /// <summary>
    /// Order in which ChooseSFX walks the indices; it is reshuffled in place each time the walk
    /// passes the end.
    /// </summary>
    private int[] selectionAudioSFX = { 0, 1, 2 };
    private int selectionSFXPlayed;

    /// <summary>
    /// Flipped on each ChooseSFX2 call so that tab sounds alternate.
    /// </summary>
    private bool selectSFX;

    /// <summary>
    /// Set by Date and read by the next Populate, so coming back from a date shows the client's
    /// reaction even when Top.clientChosen is false. It is cleared on that path, and also when the
    /// first-date check blocks the date.
    /// </summary>
    private bool pressedDateButton;

    /// <summary>
    /// Resets the screen and decides what the client does next. Top.client must be set, because
    /// FillClient and the stereotype setup both read it.
    /// </summary>
    public void Populate()
    {
        NGUITools.SetActive(clientBio.stereoType.gameObject, false);
        NGUITools.SetActive(candidateBio.stereoType.gameObject, false);

        if (Progression.salonUnlocked)
        {
            NGUITools.SetActive(salonDoor.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(salonDoor.gameObject, false);
        }

        // Action buttons and the candidate view start hidden; KickAndBackButton and FillCandidate
        // turn the right ones back on later.
        NGUITools.SetActive(nextButton.gameObject, false);
        NGUITools.SetActive(kickButton.gameObject, false);
        NGUITools.SetActive(backButton.gameObject, false);
        NGUITools.SetActive(clientIntro.skipButton.gameObject, false);
        NGUITools.SetActive(clientStereotypeSprite.transform.parent.gameObject, false);
        NGUITools.SetActive(candidateBackground.gameObject, false);
        NGUITools.SetActive(candidateSprites.transform.parent.gameObject, false);
        NGUITools.SetActive(candidateForeground.gameObject, false);
        NGUITools.SetActive(kickClientGUI.gameObject, false);
        
        clientBubble.Hide();
        
        // The database is rebuilt before any of the branches below hides or shows it.
        database.Populate();

        FillClient();

        // The flag is cleared at once, so the intro plays only on the first visit of this client.
        if (Top.client.newCharacter)
        {
            Top.client.newCharacter = false;

            // The voice re-roll runs once per client, guarded by usedInGame. It calls
            // SpeechType.CreateSpeechType until the voice no longer equals
            // Top.lastClientSpeechType, which FillClient has just set.
            if (!Top.client.usedInGame)
            {
                while (Top.client.speechVoice == Top.lastClientSpeechType)
                {
                    SpeechType.CreateSpeechType(Top.client);
                }

                Top.client.usedInGame = true;
            }

            database.Hide();
            clientIntro.EnterClient();
            NGUITools.SetActive(clientStereotypeSprite.transform.parent.gameObject, false);

            Debug.Log("first time");
        }
        else if (Top.clientChosen || this.pressedDateButton)
        {
            // Consumes the flag, so the next Populate shows the list unless Top.clientChosen is
            // still set.
            this.pressedDateButton = false;
            database.Hide();
            clientIntro.ClientReactionToLastDate();

            Debug.Log("chosen");
        }
        else
        {
            // No client chosen yet: open the first bio tab on both bios and show the candidate
            // list.
            BioTabOne();
            ShowDatabase();

            Debug.Log("not chosen");
        }

        // The reset comes after the branches, so ShowDatabase above still passed the previous
        // index to GoToTab.
        candidateSortNumber = 0;

        kickClientCost = PriceHelper.GetPriceFromHash("#price_kick_client");
        kickCostLabel.text = kickClientCost.ToString();
        
        // The client's own stereotype always ends up revealed; only candidates go through the paid
        // reveal.
        if(!Top.client.stereotypeRevealed)
        {
            Top.client.stereotypeRevealed = true;
        }

        this.SetupStereotypeUI(Top.client.stereotypeNumber, clientStereotypeSprite, clientStereotypeLabel);
        this.revealStereotypeCost = PriceHelper.GetPriceFromHash("#price_reveal_stereotype_candidate");
        this.candidateStereotypeRevealCostLabel.text = this.revealStereotypeCost.ToString();
        // With more than one unlocked stereotype the candidate stereotype UI turns on; with one or
        // none the field keeps its current value.
        if(Progression.stereotypesUnlocked.Count > 1)
        {
            this.showCandidateStereotype = true;
        }
    }

    /// <summary>
    /// Syncs the kick button, the back button and the client stereotype badge with shared state. It
    /// is called at the end of FillCandidate, ShowDatabase and KickClient.
    /// </summary>
    public void KickAndBackButton()
    {
        // Kitty-powers clients can't be kicked; other clients can be kicked only once
        // Progression.canKickClients is set.
        if (!Top.client.IsKittyPowers())
        {
            NGUITools.SetActive(kickButton.gameObject, Progression.canKickClients);
        }
        else
        {
            NGUITools.SetActive(kickButton.gameObject, false);
        }

        // While a client is chosen the back button stays hidden.
        if (Top.clientChosen)
        {
            NGUITools.SetActive(backButton.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(backButton.gameObject, true);
        }
        
        // Stereotype
        if(Top.queueList.Contains(Top.client))
        {
            // The client's stereotype badge shows only while the client is still in Top.queueList.
            // After KickClient removes the client, this hides the badge.
            NGUITools.SetActive(clientStereotypeSprite.transform.parent.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(clientStereotypeSprite.transform.parent.gameObject, false);
        }
    }
    
    /// <summary>
    /// Draws the client's character, bio, online picture and strikes from Top.client. It also
    /// records the client's voice in Top.lastClientSpeechType, which Populate compares against
    /// straight after.
    /// </summary>
    public void FillClient()
    {
        NGUITools.SetActive(clientForeground.gameObject, true);
        
        clientSprites.character = Top.client;
        clientSprites.GenerateCharacter();
        clientSprites.charAnim.ChangeExpression("happy player");
        clientSprites.charAnim.SnapPlayer();
        clientSprites.charAnim.playerIdles = true;

        clientBio.Populate(Top.client);
        // The client bio starts without a comparison; FillCandidate calls Compare once a candidate
        // is shown.
        clientBio.EmptyCompare();

        // The picture frame shows only for a friend character whose picture lookup returns a
        // texture. A null result hides the frame instead of leaving the previous texture on show.
        if (Top.client.facebookFriend)
        {
            Texture2D clientImage = OnlineHighScores.Instance.GetPictureForOnlineID(Top.client.onlineID);
            if (clientImage != null)
            {
                clientBioFBTexture.mainTexture = clientImage;
                NGUITools.SetActive(clientBioFBTexture.transform.parent.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(clientBioFBTexture.transform.parent.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(clientBioFBTexture.transform.parent.gameObject, false);
        }

        Top.lastClientSpeechType = Top.client.speechVoice;
        
        // The broken-hearts row shows the strike count; with zero strikes the row is hidden.
        if (Top.client.clientStrikes > 0)
        {
            clientBrokenHearts.noOfHearts = Top.client.clientStrikes;
            clientBrokenHearts.FillBrokenHearts();
            NGUITools.SetActive(clientBrokenHearts.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(clientBrokenHearts.gameObject, false);
        }
        
        NGUITools.SetActive(clientSprites.gameObject, true);
    }

    public void PokeClient()
    {
        // Stopping first makes the poke animation restart even if one is already playing.
        clientSprites.charAnim.anim.Stop();
        clientSprites.charAnim.anim.Play("characterAnim_poked01");
        flowDatingAgency.vocalTools.PlayClient("characterAnim_poked_");

        // A 50/50 choice between the first two poke sounds.
        if (ToolBox.RandomBool())
        {
            audioSource.PlayOneShot(pokeSFX[0]);
        }
        else
        {
            audioSource.PlayOneShot(pokeSFX[1]);
        }

        Top.Stats.UpdateStat("Characters Poked");

        // Checked after the increment, so the 1000th poke unlocks the achievement; every later
        // poke calls UnlockAchievement again.
        if (Top.Stats.GetStatValue("Characters Poked") >= 1000)
        {
            Top.UnlockAchievement("#achievement25");
        }
    }

    /// <summary>
    /// Redraws the candidate half of the screen from Top.candidate and Top.client. Callers set
    /// Top.candidate first; the list buttons do so from Top.databaseList.
    /// </summary>
    public void FillCandidate()
    {
        Top.ShowTutorialMessage("#tutorial15");
        // The stereotype tutorial is offered only when the candidate stereotype UI is on and no
        // kitty message is already open.
        if (showCandidateStereotype && !Top.IsKittyMessageOpen())
        {
            Top.ShowTutorialMessage("#tutorial68");
        }

        candidateSprites.character = Top.candidate;
        candidateSprites.GenerateCharacter();
        candidateSprites.charAnim.DontBlink();
        candidateSprites.charAnim.idleAnimate = false;

        // lastCandidateName takes the custom first name for friend characters and the plain first
        // name for everyone else.
        if (Top.candidate.facebookFriend)
        {
            MiniConvTools.lastCandidateName = Top.candidate.customFirstName;

            Texture2D candidateImage = OnlineHighScores.Instance.GetPictureForOnlineID(Top.candidate.onlineID);
            if (candidateImage != null)
            {
                candidateBioFBTexture.mainTexture = candidateImage;
                NGUITools.SetActive(candidateBioFBTexture.transform.parent.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(candidateBioFBTexture.transform.parent.gameObject, false);
            }
        }
        else
        {
            MiniConvTools.lastCandidateName = Top.candidate.firstName;
            NGUITools.SetActive(candidateBioFBTexture.transform.parent.gameObject, false);
        }

        candidateBio.Populate(Top.candidate);
        
        // Each bio compares its own character against the other one, so both sides show the
        // comparison.
        clientBio.Compare(Top.client, Top.candidate);
        candidateBio.Compare(Top.candidate, Top.client);
        
        // A bad-date candidate gets the ThreeStrikes display whatever candidateHearts says. The
        // cross is hidden in both branches.
        if (Top.candidate.candidateBadDate)
        {
            NGUITools.SetActive(candidateCross.gameObject, false);
            NGUITools.SetActive(candidateHearts.gameObject, true);
            candidateHearts.ThreeStrikes();
        }
        else
        {
            NGUITools.SetActive(candidateCross.gameObject, false);
            if (Top.candidate.candidateHearts > 0)
            {
                candidateHearts.noOfHearts = Top.candidate.candidateHearts;
                candidateHearts.Fill();
                NGUITools.SetActive(candidateHearts.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(candidateHearts.gameObject, false);
            }
        }

        // Dating is allowed only for a suitable match that isn't a bad date. Anything else shows
        // the unsuitable stamp, hides the date button and drops the client's happy face.
        if (Top.candidate.candidateSuitableMatch && !Top.candidate.candidateBadDate)
        {
            NGUITools.SetActive(unsuitableStamp.gameObject, false);
            NGUITools.SetActive(dateButton.gameObject, true);
            clientSprites.charAnim.ChangeExpression("happy player");
        }
        else
        {
            NGUITools.SetActive(unsuitableStamp.gameObject, true);
            NGUITools.SetActive(dateButton.gameObject, false);
            clientSprites.charAnim.ChangeExpression("default player");
        }

        candidateSprites.charAnim.SnapPlayer();
        candidateSprites.charAnim.ChangeExpression("default player");
        candidateSprites.charAnim.DontBlink();

        // Shown one-based: candidateSortNumber 4 with a database size of 10 reads "5/" and "10".
        listNumberLabel.text = (candidateSortNumber + 1) + "/";
        listTotalLabel.text = Progression.databaseSize.ToString();

        // Up is hidden at index 0 and down at index databaseSize - 1, so the on-screen buttons
        // can't step off either end.
        if (candidateSortNumber <= 0)
        {
            NGUITools.SetActive(upListButton.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(upListButton.gameObject, true);
        }

        if (candidateSortNumber >= (Progression.databaseSize - 1))
        {
            NGUITools.SetActive(downListButton.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(downListButton.gameObject, true);
        }

        // The candidate list is hidden while a single candidate is on show.
        NGUITools.SetActive(database.gameObject, false);

        NGUITools.SetActive(candidateBackground, true);
        NGUITools.SetActive(candidateSprites.transform.parent.gameObject, true);
        NGUITools.SetActive(candidateForeground, true);

        KickAndBackButton();

        this.SetupStereotypeUI(Top.candidate.stereotypeNumber, candidateStereotypeSprite, candidateStereotypeLabel);

        // With the stereotype UI on, an unrevealed candidate gets the reveal button and a revealed
        // candidate plays the badge animation.
        if(this.showCandidateStereotype)
        {
            if(!Top.candidate.stereotypeRevealed)
            {
                // Show reveal button
                NGUITools.SetActive(candidateStereotypeUIAnimation.gameObject, false);
                NGUITools.SetActive(candidateStereotypeRevealButton.gameObject, true);
            }
            else
            {
                // Show Stereotype
                NGUITools.SetActive(candidateStereotypeUIAnimation.gameObject, true);
                NGUITools.SetActive(candidateStereotypeRevealButton.gameObject, false);
                this.candidateStereotypeUIAnimation.Play();
            }
        }
        else
        {
            NGUITools.SetActive(candidateStereotypeUIAnimation.gameObject, false);
            NGUITools.SetActive(candidateStereotypeRevealButton.gameObject, false);
        }
    }

    public void UpListButton()
    {
        // Moves up one entry, clamped at 0, then loads that candidate and plays the up browse
        // sound.
        candidateSortNumber--;
        if (candidateSortNumber <= 0)
        {
            candidateSortNumber = 0;
        }

        Top.candidate = Top.databaseList[candidateSortNumber];
        FillCandidate();
        audioSource.PlayOneShot(browseAudio[1]);
    }

    public void DownListButton()
    {
        // Moves down one entry, then loads that candidate. In practice the step is limited by
        // FillCandidate hiding the down button at the last index.
        candidateSortNumber++;
        if (candidateSortNumber >= Progression.databaseSize)
        {
            candidateSortNumber = Progression.databaseSize;
        }

        Top.candidate = Top.databaseList[candidateSortNumber];
        FillCandidate();
        audioSource.PlayOneShot(browseAudio[0]);
    }

    /// <summary>
    /// Returns from the single-candidate view to the list. It opens the tab for
    /// candidateSortNumber, clears the client comparison and resets the client to the default face.
    /// </summary>
    public void ShowDatabase()
    {
        clientSprites.charAnim.ChangeExpression("default player");
        database.databaseTabs.GoToTab(candidateSortNumber);
        clientBio.EmptyCompare();
        
        NGUITools.SetActive(candidateBackground.gameObject, false);
        NGUITools.SetActive(candidateSprites.transform.parent.gameObject, false);
        NGUITools.SetActive(candidateForeground.gameObject, false);
        database.Show();

        KickAndBackButton();
    }

    public void BackToDatabaseAudio()
    {
        flowDatingAgency.flowTop.sfxAudioSource.PlayOneShot(backAudio);
    }

    public void Date()
    {
        // Set first, so the Populate after the date shows the client's reaction.
        this.pressedDateButton = true;
        var isFreebieDate = false;
        // Before any date has been completed, the first date is free but must be with the client's
        // matching character. The candidate's name is built as "first last" for the comparison
        // with clientDatabaseMatchingCharacter.
        if (Player.DatesCompleted() == 0)
        {
            isFreebieDate = true;
        }
        
        var candidateName = string.Format("{0} {1}",Top.candidate.firstName, Top.candidate.lastName);

        if (isFreebieDate)
        {
            if (candidateName != Top.client.clientDatabaseMatchingCharacter)
            {
                // Wrong pick: a kitty message with the matching name put in place of
                // @CharacterName, then the flag is cleared and the screen does not advance.
                var textData = KittyMessageUI.MakeDefault();
                textData.position = KittyMessageScreenPosition.MiddleCenter;

                var commentID = "#kittyhotseat01";
                var comment = ConversationData.gameText[commentID];
                comment = comment.Replace("@CharacterName", Top.client.clientDatabaseMatchingCharacter);

                var face = Top.Kitty.GetHUDExpression(commentID);
                Top.Kitty.ShowMessage(comment, face, textData);

                this.pressedDateButton = false;
                return;
            }
        }

        Top.lastDateType = DateType.ReturnFromAreYouSure;
        flowDatingAgency.NextScreen();
        flowDatingAgency.DateSelectAudio();
    }

    public void BackToLobby()
    {
        flowDatingAgency.BackToLobby();
        BackToDatabaseAudio();
    }

    /// <summary>
    /// Strips the screen down to the client with a worried face and shows the kick confirmation
    /// panel. HideKickGui undoes this by re-running Populate.
    /// </summary>
    public void ShowKickGUI()
    {
        clientBio.Hide();        

        NGUITools.SetActive(candidateBackground.gameObject, false);
        NGUITools.SetActive(candidateSprites.transform.parent.gameObject, false);
        NGUITools.SetActive(candidateForeground.gameObject, false);
        database.Hide();
        
        clientSprites.charAnim.ChangeExpression("worried player");
        
        NGUITools.SetActive(kickButton.gameObject, false);
        NGUITools.SetActive(backButton.gameObject, false);

        NGUITools.SetActive(kickClientGUI.gameObject, true);
        flowDatingAgency.audioSource.PlayOneShot(kickAudio);

        NGUITools.SetActive(clientStereotypeSprite.transform.parent.gameObject, false);
    }

    public void HideKickGui()
    {
        clientBio.Show();
        audioSource.PlayOneShot(bioAppearAudio);
        // Populate rebuilds everything, including the kick and back buttons and the client branch.
        Populate();
    }

    /// <summary>
    /// Charges kickClientCost and takes the client out of the queue. Without enough coins only a
    /// kitty comment shows and no state changes.
    /// </summary>
    public void KickClient()
    {
        if (Player.HasEnoughCoins((int)kickClientCost))
        {
            // Only when the queue size is exactly 3 before the kick is the last-client-created
            // time reset to now.
            if(Top.queueSize == 3)
            {
                Player.lastClientCreatedDateTime = DateTime.UtcNow;
            }

            // This decrement never takes queueSize below 1.
            if (Top.queueSize > 1)
            {
                Top.queueSize--;
            }
            // Tells the lobby to refill instead of being skipped, and marks the client as no
            // longer chosen.
            Top.skipLobby = false;
            Top.refillLobby = true;
            Top.clientChosen = false;
            Top.RemoveCoinsFromPlayer(kickClientCost);
            Top.queueList.Remove(Top.client);

            // Saved after the coins and the queue change, before the UI is torn down.
            Player.SaveGame();

            database.Hide();

            NGUITools.SetActive(clientSprites.gameObject, false);
            NGUITools.SetActive(pokeButton.gameObject, false);
            // Runs after the client has left queueList and clientChosen was cleared, so it hides
            // the badge and shows back. The kick button is then hidden explicitly, because
            // KickAndBackButton may have just shown it.
            KickAndBackButton();
            NGUITools.SetActive(kickButton.gameObject, false);
            NGUITools.SetActive(kickClientGUI.gameObject, false);
            NGUITools.SetActive(clientBrokenHearts.gameObject, false);
            Top.lastDateType = DateType.GenericLines;

            flowDatingAgency.audioSource.PlayOneShot(flowDatingAgency.moneyAudio);
        }
        else
        {
            KittyMessageUI textData = KittyMessageUI.MakeDefault();
            textData.position = KittyMessageScreenPosition.MiddleCenter;

            Top.Kitty.ShowComment("#kitty_not_enough_coins", textData);
            return;
        }
    }

    public void ResetDatabaseForNewClient()
    {
        database.ResetForNewClient();
    }

    /// <summary>
    /// Each tab method switches both bios to the same tab so they stay aligned, and plays tab
    /// sounds 0 and 1 alternately through ChooseSFX2.
    /// </summary>
    public void BioTabOne()
    {
        clientBio.bioTabs.TabOne();
        candidateBio.bioTabs.TabOne();
        audioSource.PlayOneShot(tabAudio[ChooseSFX2()]);
    }

    public void BioTabTwo()
    {
        clientBio.bioTabs.TabTwo();
        candidateBio.bioTabs.TabTwo();
        audioSource.PlayOneShot(tabAudio[ChooseSFX2()]);
    }

    public void BioTabThree()
    {
        clientBio.bioTabs.TabThree();
        candidateBio.bioTabs.TabThree();
        audioSource.PlayOneShot(tabAudio[ChooseSFX2()]);
    }

    public void BioTabFour()
    {
        clientBio.bioTabs.TabFour();
        candidateBio.bioTabs.TabFour();
        audioSource.PlayOneShot(tabAudio[ChooseSFX2()]);
    }

    /// <summary>
    /// Paid reveal: it marks Top.candidate as revealed, so later FillCandidate calls show that
    /// candidate's badge without the button. Without enough coins only a kitty comment shows.
    /// </summary>
    public void StereotypeRevealButton()
    {
        if(Player.HasEnoughCoins(((int)revealStereotypeCost)))
        {
            NGUITools.SetActive(candidateStereotypeUIAnimation.gameObject, true);
            NGUITools.SetActive(candidateStereotypeRevealButton.gameObject, false);
            this.candidateStereotypeUIAnimation.Play();
            Top.candidate.stereotypeRevealed = true;
            Top.RemoveCoinsFromPlayer(this.revealStereotypeCost);
            flowDatingAgency.audioSource.PlayOneShot(flowDatingAgency.moneyAudio);
        }
        else
        {
            KittyMessageUI textData = KittyMessageUI.MakeDefault();
            textData.position = KittyMessageScreenPosition.MiddleCenter;

            Top.Kitty.ShowComment("#kitty_not_enough_coins", textData);
            return;
        }        
    }

    /// <summary>
    /// Advances through selectionAudioSFX, reshuffling when the cursor passes the end, and returns
    /// the entry after the current one. It recurses while that entry equals the current one.
    /// Example: order {0,1,2} with the cursor at 2 picks 2, wraps and shuffles to {2,0,1}; entry 0
    /// equals 2, so it recurses, reads 2 at cursor 0, moves on and returns 0.
    /// </summary>
    public int ChooseSFX()
    {
        int audioChoice = selectionAudioSFX[selectionSFXPlayed];

        selectionSFXPlayed++;
        if (selectionSFXPlayed > selectionAudioSFX.Length - 1)
        {
            ToolBox.ShuffleThisArray(ref selectionAudioSFX);
            selectionSFXPlayed = 0;
        }

        if (selectionAudioSFX[selectionSFXPlayed] == audioChoice)
        {
            return ChooseSFX();
        }

        return selectionAudioSFX[selectionSFXPlayed];
    }

    /// <summary>
    /// Starts from false, so the calls return 0, 1, 0, 1 and so on.
    /// </summary>
    public int ChooseSFX2()
    {
        selectSFX = !selectSFX;
        if (selectSFX)
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Sets the icon sprite and a per-icon offset for stereotype numbers 0 to 9. Any other number
    /// leaves the sprite and its position as they were, but still looks up a label.
    /// </summary>
    private void SetupStereotypeUI(int stereotypeNumber, UISprite iconSprite, UILabel stereotypeLabel)
    {
        switch (stereotypeNumber)
        {
            case 0: // edgy
                iconSprite.spriteName = "shop_edgy";
                iconSprite.transform.localPosition = new Vector3(0, -6, 0);
            break;

            case 1:
                iconSprite.spriteName = "shop_vintage";
                iconSprite.transform.localPosition = new Vector3(0, 4, 0);
            break;

            case 2:
                iconSprite.spriteName = "shop_hippy";
			    iconSprite.transform.localPosition = new Vector3(0, 0, 0);
            break;

            case 3: // chic
                iconSprite.spriteName = "shop_chic";
                iconSprite.transform.localPosition = new Vector3(-1, -2, 0);
            break;

            case 4: // arty
                iconSprite.spriteName = "shop_arty";
                iconSprite.transform.localPosition = new Vector3(-1, 0, 0);
            break;

            case 5: // practical
                iconSprite.spriteName = "shop_practical";
                iconSprite.transform.localPosition = new Vector3(0, 3, 0);
            break;

            case 6: // sporty
                iconSprite.spriteName = "shop_sporty";
                iconSprite.transform.localPosition = new Vector3(-1, 2, 0);
            break;

            case 7: // glam
                iconSprite.spriteName = "shop_glam";
                iconSprite.transform.localPosition = new Vector3(0, 1, 0);
            break;

            case 8: // geeky
                iconSprite.spriteName = "shop_geeky";
                iconSprite.transform.localPosition = new Vector3(-2, 0, 0);
            break;


            case 9: // hipster
                iconSprite.spriteName = "shop_hipster";
                iconSprite.transform.localPosition = new Vector3(0, 0, 0);
            break;
        }

        // Set the label
        var stringID = string.Format("#stereo0{0}", stereotypeNumber);
        stereotypeLabel.text = ConversationData.gameText[stringID];
    }
}
