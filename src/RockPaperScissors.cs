/*
 * Runs a rock-paper-scissors minigame. The client's move cycles through rock, paper and scissors
 * on a timer until the player presses the button, and a random candidate move is then scored
 * against it. Populate resets the state and starts the first round, and NextTurn restarts the
 * cycle that Update drives. ChooseClientMove freezes the choice and starts the ShowResult and
 * Result coroutines, which add -1, 0 or +1 to gameResult. The paid cheat ShowCandidateMove rolls
 * and reveals the candidate move early, and FinishedGame hands the total to flirtingGame.
 */
using UnityEngine;
using System.Collections;

public class RockPaperScissors : MonoBehaviour
{
    public FlirtingGame flirtingGame;
    private KittyMessageUI kittyMessageNormalUI;
    public UISprite clientRPSIcon;
    public UISprite candidateRPSIcon;
    public UIButton rpsButton;
    public UILabel rpsButtonLabel;
    public UISprite rpsButtonSprite;
    public UIButton cheatButton;
    public UILabel cheatCostLabel;
    /// <summary>
    /// The default of 10 is overwritten in Populate by the price table lookup.
    /// </summary>
    private int cheatCost = 10;

    public GameObject scoreBoard;
    public UILabel scoreTextLabel;
    public UISprite[] scoreSprite;

    /// <summary>
    /// Seconds between client-move changes per difficulty, indexed by difficultyLevel - 1: level 1
    /// switches every 0.4 s and level 3 every 0.2 s, so higher levels give a shorter window to
    /// press on the wanted move.
    /// </summary>
    public float[] cycleDifficulty = new float[]{0.4f, 0.3f, 0.2f};
    public AudioClip[] tickerAudio;
    public AudioClip flutterAudio;
    public AudioClip kissAudio;
    public AudioClip winkAudio;
    public AudioClip somethingInEyeAudio;

    /// <summary>
    /// Running sum of round scores added in Result: +1 per win, 0 per tie and -1 per loss, so win,
    /// loss, loss gives -1.
    /// </summary>
    public int gameResult;
    /// <summary>
    /// A 1-based count of rounds started, incremented in NextTurn; Result uses roundNumber - 1 to
    /// pick the score sprite for the current round.
    /// </summary>
    public int roundNumber;

    /// <summary>
    /// True while Update is advancing the client move. NextTurn sets it and ChooseClientMove clears
    /// it, so the move on the button at the press is the one scored.
    /// </summary>
    private bool cycleClientMoves;
    private float cycleTime = 0.4f;
    private float timer;
    /// <summary>
    /// Index of the move currently on the button, from 0 to 2, in RPS enum order.
    /// </summary>
    private int clientMove;

    /// <summary>
    /// Set when the cheat rolled the candidate move early, so ShowResult does not roll it again.
    /// </summary>
    private bool candidateMoveShown;
    /// <summary>
    /// The order Rock, Paper, Scissors matches rpsAnimation, rpsSpriteNames and the 0 to 2 range of
    /// clientMove, so casts between int and RPS index those arrays directly.
    /// </summary>
    private enum RPS{Rock, Paper, Scissors}

    private RPS clientChoice;
    private RPS candidateChoice;

    private string[] rpsAnimation = new string[]{ 
		"characterAnim_RPS_rock",
		"characterAnim_RPS_paper",
		"characterAnim_RPS_scissors"};
    
	private string[] rpsSpriteNames = new string[]{"rock", "paper", "scissors"};
    
    public void Populate()
    {
        kittyMessageNormalUI = KittyMessageUI.MakeDefault();
        kittyMessageNormalUI = KittyMessageUI.MakeHUD();
        kittyMessageNormalUI.position = KittyMessageScreenPosition.TopCenter;
        
        cycleClientMoves = false;
        timer = 0.0f;
        
        gameResult = 0;
        roundNumber = 0;
        clientMove = 0;
        
        // difficultyLevel is 1-based, so level 2 reads cycleDifficulty[1], which is 0.3 s.
        cycleTime = cycleDifficulty[flirtingGame.difficultyLevel - 1];
        
        cheatCost = (int)PriceHelper.GetPriceFromHash("#price_flirting_see_candidate_move");
        cheatCostLabel.text = cheatCost.ToString();
        
        NGUITools.SetActive(gameObject, true);

        // All three score sprites start hidden, and Result reveals one per round.
        NGUITools.SetActive(scoreSprite[0].gameObject,false);
        NGUITools.SetActive(scoreSprite[1].gameObject,false);
        NGUITools.SetActive(scoreSprite[2].gameObject,false);
        // NextTurn takes roundNumber from 0 to 1 and starts cycling; ChangeButton(0) then shows
        // rock as the first move.
        NextTurn();
        ChangeButton(clientMove);

        // On the first visit the tutorial message is shown, and OnTutorialComplete puts the kitty
        // prompt back once it is dismissed.
        if (!Player.tutorial.HasSeenMessage("#tutorial53")) {
            Top.ShowTutorialMessage("#tutorial53");
            Top.SetTutorialCallback(new TopKittyMessage.MessageEventHandler(OnTutorialComplete));
        }
    }
    
    private void Update()
    {
        // Each frame adds the elapsed time, and once the total exceeds cycleTime the move steps 0
        // → 1 → 2 → 0 and the timer restarts. With a cycleTime of 0.4 s, each move stays on the
        // button for just over 0.4 s.
        if (cycleClientMoves) 
        {
            timer += Time.deltaTime;
            if (timer > cycleTime) 
            {
                clientMove++;
                if (clientMove > 2) 
                {
                    clientMove = 0;
                }
                ChangeButton(clientMove);
                timer = 0.0f;
            }
        }
    }
    
    /// <summary>
    /// Updates the button text and sprite and makes the given move the clientChoice, so whatever is
    /// shown when ChooseClientMove runs is what gets scored. The tick sound is indexed by the
    /// clientMove field, which equals moveNumber at both call sites.
    /// </summary>
    private void ChangeButton(int moveNumber)
    {
        switch ((RPS)moveNumber) 
        {
            case RPS.Rock:
                rpsButtonLabel.text = ConversationData.gameText["#flirt01"];
                break;
            case RPS.Paper:
                rpsButtonLabel.text = ConversationData.gameText["#flirt02"];
                break;
            case RPS.Scissors:
                rpsButtonLabel.text = ConversationData.gameText["#flirt03"];
                break;
        }
        
        clientChoice = (RPS)moveNumber;
        rpsButtonSprite.spriteName = rpsSpriteNames[(int)clientChoice];
        flirtingGame.restaurantFlow.PlaySoundEffect(tickerAudio[clientMove]);
    }
    
    /// <summary>
    /// Resets the board for a new round. It hides the last round's icons and result text,
    /// re-enables the move and cheat buttons, and restarts the cycle from wherever clientMove last
    /// stood.
    /// </summary>
    public void NextTurn()
    {
        NGUITools.SetActive(scoreBoard,false);
        NGUITools.SetActive(clientRPSIcon.gameObject,false);
        NGUITools.SetActive(candidateRPSIcon.gameObject,false);
        NGUITools.SetActive(scoreTextLabel.gameObject,false);
        roundNumber++;
        cycleClientMoves = true;
        candidateMoveShown = false;
        NGUITools.SetActive(rpsButton.gameObject, true);
        NGUITools.SetActive(cheatButton.gameObject, true);
        ConversationTools.HideNextButton();
        ShowKitty();
    }
    
    /// <summary>
    /// Hides the minigame and reports the total. Any positive gameResult counts as a win for
    /// analytics, and a total of -3 or lower, such as three losses, also sets failed flag 4 and
    /// checks the related achievement.
    /// </summary>
    public void FinishedGame()
    {
        NGUITools.SetActive(gameObject, false);
        flirtingGame.gameScore = gameResult;
        
        
        if(gameResult > 0)
        {
            Top.Stats.Analytics.MiniGamePlayed("Flirting",true);
        }                                 
        else
        {
            Top.Stats.Analytics.MiniGamePlayed("Flirting",false);   
            if(gameResult <= -3)
            {
                Progression.miniGamesFailed[4] = true;
                Progression.CheckAndUnlockMiniGameFailedAchievement();
            }
        }
    }
    
    /// <summary>
    /// Handler for the move button. It stops the cycle so clientChoice stays fixed, plays the
    /// client's animation, sound and icon, and hides both buttons so neither can be pressed again
    /// this round. It then starts ShowResult.
    /// </summary>
    public void ChooseClientMove()
    {
        cycleClientMoves = false;
        Top.Kitty.ForceHide();
        NGUITools.SetActive(scoreBoard,true);
        ConversationTools.AnimClient(rpsAnimation[(int)clientChoice]);
        ConversationTools.HideNextButton();
        
        clientRPSIcon.spriteName = rpsSpriteNames[(int)clientChoice];
        
        clientRPSIcon.transform.parent.GetComponent<Animation>().Play();
        
        NGUITools.SetActive(clientRPSIcon.gameObject, true);
        
        NGUITools.SetActive(rpsButton.gameObject, false);
        NGUITools.SetActive(cheatButton.gameObject, false);
        switch (clientChoice) 
        {
            case RPS.Rock:
                flirtingGame.restaurantFlow.PlaySoundEffect(kissAudio);
                break;
            case RPS.Paper:
                flirtingGame.restaurantFlow.PlaySoundEffect(winkAudio);
                break;
            case RPS.Scissors:
                flirtingGame.restaurantFlow.PlaySoundEffect(flutterAudio);
                break;
        }
        
        flirtingGame.restaurantFlow.PlayGenericSelectSoundEffect();
        flirtingGame.restaurantFlow.earpiece.Play();
        
        StartCoroutine(ShowResult());
    }
    
    /// <summary>
    /// Cheat handler. When the player can afford cheatCost, it charges the coins and reveals the
    /// candidate move while the client move is still cycling, so the player can wait for the
    /// winning move. Without enough coins it shows a kitty comment, and OnMessageFinished restores
    /// the prompt.
    /// </summary>
    public void ShowCandidateMove()
    {
        if (Player.HasEnoughCoins(cheatCost)) 
        {
            Top.RemoveCoinsFromPlayer((uint)cheatCost);
            CandidateMove();
            // Hiding the cheat button prevents a second purchase in the same round; NextTurn shows
            // it again.
            NGUITools.SetActive(cheatButton.gameObject, false);
            flirtingGame.restaurantFlow.PlayMoneySoundEffect();
            
            Top.Stats.Analytics.CheatUsed("Flirting");
            Top.Stats.UpdateStat("Times Cheated");
            Top.Stats.UpdateStat("Coins spent on Cheating",cheatCost);
        }                 
        else 
        {
            KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
            kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
            Top.Kitty.MessageFinished = new TopKittyMessage.MessageEventHandler(OnMessageFinished);
            Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageUI);
        }
    }
    
    /// <summary>
    /// Random.Range with int arguments excludes its upper bound, so the candidate gets 0 to 2
    /// uniformly. The roll is independent of clientChoice and is kept in candidateChoice for Score.
    /// </summary>
    private void CandidateMove()
    {
        candidateMoveShown = true;
        Top.Kitty.ForceHide();
        candidateChoice = (RPS)Random.Range(0, 3);
        ConversationTools.AnimCandidate(rpsAnimation[(int)candidateChoice]);
        ConversationTools.HideNextButton();
        candidateRPSIcon.spriteName = rpsSpriteNames[(int)candidateChoice];
        candidateRPSIcon.transform.parent.GetComponent<Animation>().Play();
        NGUITools.SetActive(candidateRPSIcon.gameObject, true);
    }
    
    /// <summary>
    /// After a one-second pause, it scores at once if the cheat already revealed the candidate
    /// move. Otherwise it rolls and shows the move now and waits another second before Result, so
    /// the move is visible before the outcome.
    /// </summary>
    private IEnumerator ShowResult()
    {
        yield return new WaitForSeconds(1);
        if (candidateMoveShown) 
        {
            StartCoroutine(Result(0));
        }
        else 
        {
            CandidateMove();
            StartCoroutine(Result(1));
        }
    }
    
    private IEnumerator Result(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        int score = Score(clientChoice, candidateChoice);
        // roundNumber is 1-based, so round 1 fills scoreSprite[0].
        UISprite tempScoreSprite = scoreSprite[roundNumber-1];
        
        switch (score) 
        {
            case 1:
                scoreTextLabel.text = ConversationData.gameText["#flirt04"];
                scoreTextLabel.color = Color.green;
                tempScoreSprite.spriteName = "happy_2";
                flirtingGame.restaurantFlow.PlayPositiveResultSoundEffect();
                break;
            case 0:
                scoreTextLabel.text = ConversationData.gameText["#flirt05"];
                scoreTextLabel.color = Color.yellow;
                tempScoreSprite.spriteName = "neutral";
                break;
            case -1:
                scoreTextLabel.text = ConversationData.gameText["#flirt06"];
                scoreTextLabel.color = Color.red;
                tempScoreSprite.spriteName = "angry_2";              
                flirtingGame.restaurantFlow.PlayNegativeResultSoundEffect();                
                break;
            default:
                Debug.LogWarning("Error with score :" + score);
                break;
        }
        
        NGUITools.SetActive(tempScoreSprite.gameObject,true);
        NGUITools.SetActive(scoreTextLabel.gameObject,true);

        // Added after the display, so gameResult holds the total of every round scored so far; the
        // next button then lets the flow continue.
        gameResult += score;
        NGUITools.SetActive(flirtingGame.restaurantFlow.nextButton.gameObject, true);
        
        print("Next!!!");
    }
    
    /// <summary>
    /// Scores the round from the client's side: +1 when the client's move beats the candidate's
    /// (rock beats scissors, paper beats rock, scissors beats paper), -1 when it loses and 0 on a
    /// tie. For example, Paper against Rock returns 1 and Rock against Paper returns -1.
    /// </summary>
    private int Score(RPS client, RPS candidate)
    {
        switch (client) 
        {
            case RPS.Rock:
                switch (candidate)  
                {
                    case RPS.Rock:
                        return 0;
                    case RPS.Paper:
                        return -1;
                    case RPS.Scissors:
                        return 1;
                }
                break;
                
            case RPS.Paper:
                switch (candidate)
                {
                    case RPS.Rock:
                        return 1;
                    case RPS.Paper:
                        return 0;
                    case RPS.Scissors:
                        return -1;
                }
                break;
                
            case RPS.Scissors:
                switch (candidate) 
                {
                    case RPS.Rock:
                        return -1;

                    case RPS.Paper:
                        return 1;
                    case RPS.Scissors:
                        return 0;
                }
                break;
        }
        // Reached only for a value outside the three enum members; such a round logs a warning and
        // counts as a tie.
        Debug.LogWarning("Error with RPS Scoring: " + client + ":" + candidate);
        return 0;
    }
    
    /// <summary>
    /// Shows the round prompt at the top centre and clears MessageFinished, so a handler left from
    /// a not-enough-coins comment does not run again.
    /// </summary>
    private void ShowKitty()
    {
        string kittyMessage = ConversationData.gameText["#kittyflirt01"];
        string kittyExpression = Top.Kitty.GetHUDExpression("#kittyflirt01");
        Top.Kitty.ShowTitleMessage(kittyMessage, kittyExpression, TopKittyMessage.TopCenterPosition);
        Top.Kitty.MakeCurrentMessageGlitzy();
        Top.Kitty.MessageFinished = null;
    }
    
    void OnTutorialComplete (string hash)
    {
        ShowKitty();
    }
    
    /// <summary>
    /// Callback for the not-enough-coins comment. It clears itself first and reshows the round
    /// prompt only for that message hash.
    /// </summary>
    void OnMessageFinished (string hash)
    {
        Top.Kitty.MessageFinished = null;
        if (hash == "#kitty_not_enough_coins")
        {
            ShowKitty();
        }  
    }
}
