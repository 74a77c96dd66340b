/*
 * Runs the client's scripted dialogue on the hot seat screen as a small state machine. There are
 * two entry points: EnterClient starts the introduction at step 0, and ClientReactionToLastDate
 * starts a one-line reaction at step 20. Each call to the public NextLine runs the current step,
 * which may update the bio panel and passes one line number from that step's array to
 * MiniConvTools. When a step's array is used up, SayLine calls NextSequence, which moves to the
 * next step and re-enters NextLine within the same call. Both paths finish in EndOfDialogue, which
 * restores the hot seat controls.
 */
using UnityEngine;
using System.Collections;
using System;

public class ClientIntro : MonoBehaviour
{
    #region class variables
    
    public HotSeatScreen hotSeatScreen;		// access hotseatscreen stuff
    public MiniConvTools miniConvTools;
    public AudioClip clientEnter;
    public UIButton skipButton;

    #endregion
    
    #region private variables

    /// <summary>
    /// Intro steps are 0 to 8 and after-date steps are 20 and 21; any other value falls to the
    /// default branch and only prints an error.
    /// </summary>
    int dialogueSequence;				// current step of the conversation, see NextLine()
    /// <summary>
    /// Index into the current step's array; it returns to 0 whenever the step changes.
    /// </summary>
    int lineNumber;						// line being talked in the entire dialogue
    /// <summary>
    /// Set back to true by Populate and cleared after the bio is first shown, so the bio appears
    /// once per conversation.
    /// </summary>
    bool animateBio = true;

    #endregion
    
    #region arrays for conversations

    /// <summary>
    /// Each array holds the line numbers that SayLine hands to MiniConvTools.NextLine for one step;
    /// a single entry means the step says one line.
    /// </summary>
    int[] clientLines1 = { 1 };
    int[] clientLines2 = { 2 };
    int[] clientLines3 = { 3 };
    int[] clientLines4 = { 4 };

    int[] clientLinesPersonality1 = { 5 };
    int[] clientLinesPersonality2 = { 6 };
    int[] clientLinesPersonality3 = { 7 };
    int[] clientLinesPersonality4 = { 8 };
    int[] clientLinesPersonality5 = { 9 };
    
    int[] clientLinesGP = { 10 };
    int[] clientLinesBH = { 11 };

    int[] clientLinesEnd = { 12 }; // finish chat

    /// <summary>
    /// Its only entry is overwritten by ClientReactionToLastDate before step 20 reads it.
    /// </summary>
    int[] betweenDateLine = { 7 };

    // client reactions
    int[] clientLikedCandidate =
    {
        2, 3, 4, 5, 6, 7, 8, 9, 10, 11
    };
    int[] clientDislikedCandidate =
    {       
        13, 14, 15, 16, 17, 18, 19, 20, 21, 22
    };    
    int[] clientDumpedCandidate =
    {        
        24, 25, 26, 27, 28, 29, 30, 31, 32, 33
    };
    int[] clientRejectedByCandidate =
    {
		35, 36, 37, 38, 39, 40, 41, 42, 43, 44
    };    
   /// <summary>
   /// Picked whenever the client has two or more strikes, whatever the last date type was.
   /// </summary>
   int[] clientOneBrokenHeartLeft =
	{
        46, 47, 48, 49, 50, 51, 52, 53, 54, 55
    }; 
    int[] clientGenericLines =
	{
        57, 58, 59, 60, 61, 62, 63, 64, 65, 66
    };

    int[] clientBackToHotseat =
    {        
        68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78
    };

    #endregion

    #region methods

    /// <summary>
    /// Points the static fields of MiniConvTools at this screen's objects; both entry points call
    /// it before NewConversation.
    /// </summary>
    void Populate()
    {
        NGUITools.SetActive(skipButton.gameObject, false);
        MiniConvTools.clientBody = hotSeatScreen.clientSprites;
        MiniConvTools.clientBubble = hotSeatScreen.clientBubble;
        MiniConvTools.vocalTools = hotSeatScreen.flowDatingAgency.vocalTools;
        MiniConvTools.nextButton = hotSeatScreen.nextButton;
        MiniConvTools.candidatePresent = false;
        animateBio = true;
    }

    public void EnterClient()
    {
        Populate();
        hotSeatScreen.clientBio.Hide();

        // hide kickButton and backButton
        NGUITools.SetActive(hotSeatScreen.kickButton.gameObject, false);
        NGUITools.SetActive(hotSeatScreen.backButton.gameObject, false);

        // Restart at the first intro step and its first line.
        dialogueSequence = 0;
        lineNumber = 0;

        NGUITools.SetActive(hotSeatScreen.pokeButton.gameObject, false);

        MiniConvTools.NewConversation(ref ConversationData.new_client_intro, gameObject);

        MiniConvTools.AnimClient("characterAnim_enter02");
        MiniConvTools.AnimClientQueued("characterAnim_idle02_player");

        // The entry sound starts 0.45 s after the enter animation begins.
        hotSeatScreen.audioSource.clip = clientEnter;
        hotSeatScreen.audioSource.PlayDelayed(.45f);

        MiniConvTools.HideNextButton();

        // The first line waits for the full length of the enter clip, so the client is already
        // standing when it is spoken.
        float waitTime = hotSeatScreen.clientSprites.charAnim.anim["characterAnim_enter02"].length;
        StartCoroutine(FirstLine(waitTime));
    }

    IEnumerator FirstLine(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Kitty powers, so skip to end of chat.
        if (Top.client.IsKittyPowers())
        {
            // With kitty powers every intro step is skipped; the bio is shown directly and the
            // dialogue ends at once.
            hotSeatScreen.clientBio.Show();
            EndOfDialogue();
        }
        else
        {
            NextLine();
        }
    }

    public void ClientReactionToLastDate()
    {
        Populate();

        // Generic lines are the fallback for any date type not matched below.
        int[] reactionArray = clientGenericLines;

        // Two or more strikes take priority over the date type.
        if (Top.client.clientStrikes >= 2)
        {
            reactionArray = clientOneBrokenHeartLeft;
        }
        else
        {
            switch (Top.lastDateType)
            {
                case DateType.LikedCandidate:
                    reactionArray = clientLikedCandidate;
                    break;
                case DateType.DislikedCandidate:
                    reactionArray = clientDislikedCandidate;
                    break;
                case DateType.Failed:
                    reactionArray = clientRejectedByCandidate;
                    break;
                case DateType.Rejected:
                    reactionArray =  clientDumpedCandidate;
                    break;
                // kitty messes everything up and makes you go back, so client gets mad
                case DateType.ReturnFromAreYouSure:
                    reactionArray = clientBackToHotseat;
                    break;
                default:
                    reactionArray = clientGenericLines;
                    break;
            }
        }

        // Shuffling and then taking element 0 picks one random line; for example, if the shuffle
        // gives {5, 2, …}, then 5 becomes the line.
        ToolBox.ShuffleThisArray(ref reactionArray);

        betweenDateLine[0] = reactionArray[0];

        // Jumps to the after-date steps, so the intro cases 0 to 8 are never run on this path.
        dialogueSequence = 20;
        lineNumber = 0;

        NGUITools.SetActive(hotSeatScreen.pokeButton.gameObject, false);
     
        MiniConvTools.NewConversation(ref ConversationData.between_dates, gameObject);

        NextLine();
    }



    /// <summary>
    /// Says one line per call until the array is used up. For a one-entry array, the first call
    /// says entry 0 and sets lineNumber to 1; the next call finds 1 is not below the length and
    /// moves to the next step.
    /// </summary>
    void SayLine(int[] arrayUsed)
    {
        if (lineNumber < arrayUsed.Length)			// used for multiple iteration arrays
        {
            MiniConvTools.NextLine(arrayUsed[lineNumber]);
            lineNumber++;
        }
        else
            NextSequence();
    }

    /// <summary>
    /// Recurses into NextLine, so a single call can pass through any step whose unlock check fails
    /// until it reaches a step that says a line.
    /// </summary>
    void NextSequence()
    {
        dialogueSequence++;
        lineNumber = 0;

        NextLine();
    }

    public void NextLine()
    {
        switch (dialogueSequence)
        {
            case 0:             // works with the flash, show through client animations
                // The skip button is visible only from step 0 until step 7 hides it again.
                NGUITools.SetActive(skipButton.gameObject, true);
                SayLine(clientLines1);

                if (animateBio)
                {
                    hotSeatScreen.clientBio.Show();
                    hotSeatScreen.audioSource.PlayOneShot(hotSeatScreen.bioAppearAudio);
                    animateBio = false;
                }

                break;

            case 1:
                // Step 1 opens the first bio tab; steps 2 and 3 move to tab two and flash backings
                // 1 and 2 in turn.
                hotSeatScreen.clientBio.ScaleJobSexuality();
                hotSeatScreen.BioTabOne();
                SayLine(clientLines2);
                break;

            case 2:
                hotSeatScreen.BioTabTwo();
                hotSeatScreen.clientBio.FlashBackings(1);
                SayLine(clientLines3);
                break;

            case 3:
                hotSeatScreen.BioTabTwo();
                hotSeatScreen.clientBio.FlashBackings(2);
                SayLine(clientLines4);
                break;

            case 4: // first personality disorders insight

                if (Progression.personalityConversationsUnlocked)
                {
                    hotSeatScreen.clientBio.FlashBackings(3);

                    hotSeatScreen.BioTabThree();

                    // Counts how many of conversations 8 to 12 are unlocked and picks the matching
                    // personality array; for example, if only 8 and 10 are unlocked, the count is
                    // 2 and clientLinesPersonality2 is said.
                    int numberOfPersonalityConversationsUnlocked = 0;
                    if (Progression.conversationsUnlocked.Contains(8))
                    {
                        numberOfPersonalityConversationsUnlocked++;
                    }
                    if (Progression.conversationsUnlocked.Contains(9))
                    {
                        numberOfPersonalityConversationsUnlocked++;
                    }
                    if (Progression.conversationsUnlocked.Contains(10))
                    {
                        numberOfPersonalityConversationsUnlocked++;
                    }
                    if (Progression.conversationsUnlocked.Contains(11))
                    {
                        numberOfPersonalityConversationsUnlocked++;
                    }
                    if (Progression.conversationsUnlocked.Contains(12))
                    {
                        numberOfPersonalityConversationsUnlocked++;
                    }

                    switch (numberOfPersonalityConversationsUnlocked)
                    {
                        case 1:
                            SayLine(clientLinesPersonality1);
                            break;
                        case 2:
                            SayLine(clientLinesPersonality2);
                            break;
                        case 3:
                            SayLine(clientLinesPersonality3);
                            break;
                        case 4:
                            SayLine(clientLinesPersonality4);
                            break;
                        case 5:
                            SayLine(clientLinesPersonality5);
                            break;
                    }
                }
                else
                {
                    NextSequence();
                }

                break;

            case 5:
                // Steps 5 and 6 run only when their feature is unlocked; otherwise NextSequence
                // skips them within the same call.
                if (Progression.badHabitsUnlocked)
                {
                    hotSeatScreen.clientBio.FlashBackings(4);

                    hotSeatScreen.BioTabFour();



                    SayLine(clientLinesBH);
                }
                else
                    NextSequence();
                break;

            case 6:
                if (Progression.guiltyPleasuresUnlocked)
                {
                    hotSeatScreen.clientBio.FlashBackings(5);
                    hotSeatScreen.BioTabFour();
                    SayLine(clientLinesGP);
                }
                else
                    NextSequence();
                break;

            case 7:    // finish chat

                	// Step 7 is also where SkipToEnd lands, so it resets the bio flashing and tab
                	// before the closing line.
                	hotSeatScreen.clientBio.StopFlashing();
                    
					hotSeatScreen.BioTabOne();
                	NGUITools.SetActive(skipButton.gameObject, false);
                	SayLine(clientLinesEnd);

                break;

            case 8:
                EndOfDialogue();
                break;

            // After a date, step 20 says the single randomly chosen reaction; its next call moves
            // to step 21, which ends the dialogue.
            case 20:		// for after date chat

                SayLine(betweenDateLine);

                if (animateBio)
                {
                    hotSeatScreen.clientBio.Show();
                }

                animateBio = false;

                break;

            case 21:		// stop after date chat
                EndOfDialogue();
                break;

            default:
                MonoBehaviour.print("error in conversation sequence");
                break;
        }
    }

    /// <summary>
    /// Starting at step 7 runs the closing line; the following NextLine reaches step 8 and ends the
    /// dialogue.
    /// </summary>
    public void SkipToEnd()
    {
        dialogueSequence = 7;
        lineNumber = 0;

        NextLine();
    }

    public void EndOfDialogue()
    {
        // Tutorial 12 is requested first, so the check for tutorial 48 below can already see it as
        // seen.
        Top.ShowTutorialMessage("#tutorial12");

        // Tutorial 48 is shown only once tutorial 12 has been seen and at least one match has been
        // made.
        if (!Player.tutorial.HasSeenMessage("#tutorial48")
            && Player.tutorial.HasSeenMessage("#tutorial12") && Top.Stats.GetStatValue("Matches Made") > 0)
        {
            Top.ShowTutorialMessage("#tutorial48");
        }

        // Tutorial 63 needs a combined level above 1 and a real avatar on the client or on any
        // database entry; the loop stops at the first one it finds.
        if (!Player.tutorial.HasSeenMessage("#tutorial63") && Player.CombinedLevel() > 1)
        {
            bool databaseHasRealAvatar = false;
            for (int i = 0; i < Top.databaseList.Count; i++)
            {
                if (Top.databaseList[i].realAvatar)
                {
                    databaseHasRealAvatar = true;
                    break;
                }
            }

            if (Top.client.realAvatar || databaseHasRealAvatar)
            {
                Top.ShowTutorialMessage("#tutorial63");
            }
        }

        // Hands control back to the hot seat: the database is shown and the kick, back and poke
        // buttons return.
        MiniConvTools.HideNextButton();
        hotSeatScreen.BioTabOne();
        hotSeatScreen.database.Show();
        hotSeatScreen.KickAndBackButton();

        NGUITools.SetActive(hotSeatScreen.pokeButton.gameObject, true);
    }

    #endregion
}
