/*
 * Stages a power cut during the date. The candidate leaves, the scene darkens and the music stops,
 * the player picks the candidate from a line-up, then the lights and music return and the result
 * lines play. NextLine is a state machine keyed by dialogueSequence, and its timed stages are
 * advanced by coroutines rather than by the Next button. The sprites cached in StartDialogue and
 * the music volume saved in sequence 2 are restored in sequence 6, so those stages rely on earlier
 * ones in the same run. spottedSuccessfully chooses between the correct path (20 to 21) and the
 * wrong path (30 to 33).
 */
using UnityEngine;
using System.Collections;

public class FindInTheDark : MonoBehaviour
{
    public RestaurantFlow restaurantFlow;
    public FindInDarkLineUp lineUp;
    /// <summary>
    /// Filled by StartDialogue from the restaurant's panels, then iterated as UISprite when
    /// darkening and restoring.
    /// </summary>
    private Component[] backgroundSprites;
    private Component[] chairSprites;
    private Component[] foregroundSprites;
    
    public AudioClip exEnterAudio;
    public AudioClip recordScratch;
    public AudioClip crowdGasp;

    private int lineNumber;
    private int dialogueSequence;
    
    /// <summary>
    /// Assigned to Top.candidate at the end of the wrong path.
    /// </summary>
    public Character storedCandidate;
    /// <summary>
    /// The music volume saved before the blackout, so that sequence 6 can restore it.
    /// </summary>
    private float storedMusicVolume;
    
    
    
    public bool spottedSuccessfully;
    
    private int[] start = { 1,2 };
    private int[] goneForLong = { 3 };
    private int[] powerDown = { 4,5,6,7 };
    private int[] powerBack = { 8 };
    private int[] correct = { 9,10 };
    private int[] wrong1 = { 11,12 };
    private int[] wrong2 = { 13,14,15,16 };
    
    public void StartDialogue()
    {
        dialogueSequence = 0;
        lineNumber = 0;
        spottedSuccessfully = false;
        
        ConversationTools.NewConversation(ref ConversationData.find_in_the_dark, gameObject);
        
        // Cached before any stage runs, so that sequences 2 and 6 work on the same sprite sets.
        backgroundSprites = restaurantFlow.backgroundPanel.GetComponentsInChildren<UISprite>();
        chairSprites = restaurantFlow.chairPanel.GetComponentsInChildren<UISprite>();
        foregroundSprites = restaurantFlow.foregroundPanel.GetComponentsInChildren<UISprite>();
        
        NextLine();
    }

    void SayLine(int[] arrayUsed)
    {
        if (lineNumber < arrayUsed.Length)
        {
            ConversationTools.NextLine(arrayUsed[lineNumber]);
            lineNumber++;
        }
        else
        {
            NextSequence();
        }
    }

    public void NextSequence()
    {
        dialogueSequence++;
        lineNumber = 0;
        NextLine();
    }
    
    public void JumpToSequence(int sequenceNumber)
    {
        dialogueSequence = sequenceNumber;
        lineNumber = 0;
        NextLine();
    }

    public void NextLine()
    {
        switch (dialogueSequence)
        {
            case 0:
                SayLine(start);
                break;
            case 1:
                // A timed stage: Next stays hidden, and DelayedNextSequence advances after three
                // seconds while the exit animation and sound play.
                ConversationTools.HideNextButton();
                restaurantFlow.candidateBody.charAnim.idleAnimate = false;
                restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_exit_happy");
                restaurantFlow.PlaySoundEffect(restaurantFlow.spotTheDifference.spotTheDifferenceGame.candidateLeaveAudio);
                StartCoroutine(DelayedNextSequence(3));
                break;
            case 2:
                // make stuff dark
                foreach(UISprite sprite in backgroundSprites)
                {
                    // The background is dimmed to a dark blue-grey rather than black, while the
                    // chairs and foreground go fully black.
                    sprite.color = new Color(0.15f, 0.15f, 0.2f);
                }
                foreach(UISprite sprite in chairSprites)
                {
                    sprite.color = new Color(0.0f, 0.0f, 0.0f);
                }
                foreach(UISprite sprite in foregroundSprites)
                {
                    sprite.color = new Color(0.0f, 0.0f, 0.0f);
                }
                
                // Venue 3 has its own background animation, which is stopped here and restarted in
                // sequence 6.
                if(Top.dateVenue == 3)
                {
                    AmericanBackgroundAnimation.instance.StopAnimations();
                }
                lineUp.DarkenCharacter(restaurantFlow.clientBody);
                lineUp.DarkenCharacter(restaurantFlow.candidateBody);
                restaurantFlow.earpiece.DarkenEarpiece();
                restaurantFlow.candidateBubble.HideTail();
                
                // The configured volume is saved before the audio source is muted, so it can be
                // brought back later.
                storedMusicVolume = Top.volumeMusic;
                Top.musicAudiosource.volume = 0f;
                Top.musicAudiosource.Pause();
                restaurantFlow.PlaySoundEffect(recordScratch);
                // The gasp plays 0.8 s after the scratch; the candidate is then hidden, and the
                // next stage starts after one second.
                StartCoroutine(PlayGaspDelayed(0.8f));
                
                
                NGUITools.SetActive(restaurantFlow.candidateBody.gameObject, false);

                StartCoroutine(DelayedNextSequence(1));
                break;
            case 3:
                
                SayLine(powerDown);
                break;
            case 4:
                // This stage has no timer; HideLineUp is the coroutine that moves on from it.
                lineUp.Populate();
                break;
            case 5:
                // The candidate comes back before the lights return, and the scene brightens 2.5 s
                // later.
                NGUITools.SetActive(restaurantFlow.candidateBody.gameObject, true);
                restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_enter02");
                restaurantFlow.PlaySoundEffect(restaurantFlow.spotTheDifference.spotTheDifferenceGame.candidateReturnAudio);
                restaurantFlow.candidateBody.charAnim.idleAnimate = true;
                StartCoroutine(DelayedNextSequence(2.5f));
                break;

            case 6:
                foreach(UISprite sprite in backgroundSprites)
                {
                    // Every cached sprite is set back to plain white.
                    sprite.color = new Color(1, 1, 1);
                }
                foreach(UISprite sprite in chairSprites)
                {
                    sprite.color = new Color(1, 1, 1);
                }
                foreach(UISprite sprite in foregroundSprites)
                {
                    sprite.color = new Color(1, 1, 1);
                }
                if(Top.dateVenue == 3)
                {
                    AmericanBackgroundAnimation.instance.StartAnimations();
                }
                lineUp.BrightenCharacter(restaurantFlow.clientBody);
                lineUp.BrightenCharacter(restaurantFlow.candidateBody);
                restaurantFlow.earpiece.BrightenEarpiece();
                restaurantFlow.candidateBubble.UnHideTail();
                
                // Restores both Top.volumeMusic and the source from the value saved in sequence 2.
                // If that stage had not run, the saved value would still be zero.
                Top.volumeMusic = storedMusicVolume;
                Top.musicAudiosource.volume = Top.volumeMusic;
                Top.musicAudiosource.Play();
                
                StartCoroutine(DelayedNextSequence(0.8f));
                break;
            case 7:
                SayLine(powerBack);
                break;
            case 8:
                if(spottedSuccessfully)
                {
                    // JumpToSequence speaks the first line of the chosen branch in this same call.
                    JumpToSequence(20);
                }
                else
                {
                    JumpToSequence(30);
                }
                break;
            case 20:
                SayLine(correct);
                break;
            case 21:
                EndOfDialogue();
                break;
            case 30:
                SayLine(wrong1);
                break;
            case 31:
                // The ex enters, and ExEnterSequence advances to 32 after two seconds and then
                // shows Next.
                NGUITools.SetActive(restaurantFlow.exBody.gameObject, true);
                restaurantFlow.exBody.charAnim.idleAnimate = true;
                ConversationTools.AnimExPartner("characterAnim_enter_ex");
                ConversationTools.HideNextButton();
                restaurantFlow.PlaySoundEffect(exEnterAudio);
                StartCoroutine( ExEnterSequence() );
                break;
            case 32:
                SayLine(wrong2);
                break;
            case 33:
                // The wrong path ends by swapping Top.candidate for storedCandidate and flagging
                // in ConversationTools that the ex is the candidate.
                Top.candidate = storedCandidate;
                ConversationTools.exIsCandidate = true;
                
                EndOfDialogue();
                break;
            default:
                print ("error in conversation sequence: " + dialogueSequence);
                break ;
        }
    }
    
    IEnumerator PlayGaspDelayed(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        restaurantFlow.PlaySoundEffect(crowdGasp);
    }
    
    IEnumerator ExEnterSequence()
    {
        yield return new WaitForSeconds(2);
        dialogueSequence ++ ;
        NextLine();
        NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
    }
    
    public void EndOfDialogue()
    {
        restaurantFlow.avatarDateMiddleMiniGameSuccess = spottedSuccessfully;
        // The candidate body is shown again on every ending.
        NGUITools.SetActive(restaurantFlow.candidateBody.gameObject, true);
        
        Top.Stats.Analytics.MiniGamePlayed("Find in the Dark", spottedSuccessfully);
        
        restaurantFlow.MoveFlowOn();
    }
	
	System.Collections.IEnumerator DelayedNextSequence( float waitTime )
	{
		yield return new WaitForSeconds( waitTime );
		NextSequence();
	}
    
    /// <summary>
    /// Puts the client back, hides the line-up and Next, then advances from sequence 4 to 5, where
    /// the candidate returns.
    /// </summary>
    public IEnumerator HideLineUp(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        NGUITools.SetActive(restaurantFlow.clientBody.gameObject, true);
        NGUITools.SetActive(lineUp.gameObject, false);
        NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
        
        NextSequence();
    }
}
