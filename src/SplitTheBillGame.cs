/*
 * Runs a pachinko-style coin drop that decides how the bill is split between the client (left
 * scale) and the candidate (right scale). Populate resets counters, labels and portraits, picks a
 * peg layout and three random gold pegs for the difficulty, and links bumpers and bonus coins back
 * to this object. One button cycles through Drop, Disabled and Nudge. After the last drop, Update
 * waits for every live coin to come to rest and offers a Nudge, or ends the game once no coins
 * remain. Scales report landings to CoinLandedInScale, and EndOfGame compares the left share with
 * 70% and 30% to report a result code to splitTheBill.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplitTheBillGame : MonoBehaviour {
    public SplitTheBill splitTheBill;
    /// <summary>
    /// Index 0 shows the client, index 1 the candidate.
    /// </summary>
    public CharacterBody[] heads;
    /// <summary>
    /// Indexed by difficulty minus one in ConfigureForDifficulty; Populate hides them all before
    /// one is shown.
    /// </summary>
    public GameObject[] pegConfigurations;
    /// <summary>
    /// Gold pegs take these in order, so three are needed.
    /// </summary>
    public SplitTheBillCoin[] bonusCoins;
    
    public GameObject coinPrefab;
    public GameObject coinParent;
    
    public Camera gameCamera;
    
    public UISprite dropCoinButtonSprite;
    public UISprite extraCoinButtonSprite;
    public UILabel dropCoinButtonLabel;
    public UILabel coinsRemainingLabel;
    public UILabel resultLabel;
    public UILabel extraCoinCostLabel;
    /// <summary>
    /// Index 0 lights for the client (left), index 1 for the candidate.
    /// </summary>
    public UISprite[] scaleLight;
    public UISprite[] portraitBackground;
    public SplitTheBillBumper[] pachinkoBoardBumpers;
    
    public GameObject basePointerObject;
    public GameObject scaleBarObject;

    public SplitTheBillScale leftScale;
    public SplitTheBillScale rightScale;

    public TweenPosition dropperTweenPosition;
    public Transform dropperCoinSpawnTransform;
    
    public AudioClip[] dropCoinAudio;
    public AudioClip[] coinInHoleAudio;
    public AudioClip[] bounceAudio;
    public AudioClip gamePopupAudio;
    public AudioClip bonusPinAudio;
    private GameObject currentCoinObject;
    public Animation addCoinAnim;
    public GameObject hitFlashPrefab;
    
    /// <summary>
    /// Coins still in play. A coin leaves the list when a scale catches it, and the end-of-game
    /// check runs against this list.
    /// </summary>
    private List<GameObject> coinObjectList = new List<GameObject>();
    /// <summary>
    /// Rate per second at which Update eases the pointer toward its target.
    /// </summary>
    public float barLerpSpeed = 2;

	/// <summary>
	/// Coins available this game; BuyExtraCoin raises it by one per purchase.
	/// </summary>
	private int startingCoinAmount = 8;
    /// <summary>
    /// Also the divisor for the final share in EndOfGame.
    /// </summary>
    private int totalCoinsDropped;
    private int coinsLeft = 0;
    private int coinsRight = 0;
    /// <summary>
    /// Set after the last drop or a nudge; while true, Update polls the coins' physics each frame.
    /// </summary>
    private bool checkForEndOfGame = false;
    private DropButtonState dropButtonState;
    private bool canBuyExtraCoins = true;
    private uint extraCoinCost;

    private Quaternion scaleBarTargetRotation;
    /// <summary>
    /// Angle that Update eases the pointer toward, set on each landing.
    /// </summary>
    private Quaternion basePointerTargetRotation;

    public void Populate() {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(resultLabel.gameObject, false);
        coinObjectList.Clear();
		totalCoinsDropped = 0;
		coinsLeft = 0;
		coinsRight = 0;
        checkForEndOfGame = false;
        canBuyExtraCoins = true;
        coinsRemainingLabel.text = startingCoinAmount.ToString();
        dropButtonState = DropButtonState.Drop;
        SetDropButtonToDrop();
        dropperTweenPosition.enabled = true;
        extraCoinButtonSprite.spriteName = "button_red";
        NGUITools.SetActive(scaleLight[0].gameObject, false);
        NGUITools.SetActive(scaleLight[1].gameObject, false);
        portraitBackground[0].spriteName = "face_back";
        portraitBackground[1].spriteName = "face_back";
        
        // All layouts are hidden so that only the one chosen by ConfigureForDifficulty is active.
        for(int i=0; i<pegConfigurations.Length; i++)
        {
            NGUITools.SetActive(pegConfigurations[i], false);
        }
        
        ConfigureForDifficulty();

        foreach(SplitTheBillBumper bumper in pachinkoBoardBumpers)
        {
            bumper.splitTheBill = this;
        }
        
        // Each bonus coin reads its value and stays hidden until a gold peg spawns it.
        for(int i=0; i<bonusCoins.Length; i++)
        {
            bonusCoins[i].Populate();
            bonusCoins[i].game = this;
            NGUITools.SetActive(bonusCoins[i].gameObject, false);
        }
        
        extraCoinCost = PriceHelper.GetPriceFromHash("#price_splitbill_extra_coin");
        extraCoinCostLabel.text = extraCoinCost.ToString();
        
        // Both portraits are generated as heads only, snapped into pose and set not to blink.
        heads[0].character = Top.client;
        heads[1].character = Top.candidate;
        heads[0].GenerateCharacter();
        heads[0].HeadOnly();
        heads[0].charAnim.SnapPlayer();
        heads[0].charAnim.DontBlink();
        heads[1].GenerateCharacter();
        heads[1].HeadOnly();
        heads[1].charAnim.SnapPlayer();
        heads[1].charAnim.DontBlink();
        
        SpawnCoinAtDropper();
        splitTheBill.restaurantFlow.PlaySoundEffect(gamePopupAudio);
    }

    void Update () 
    {
        if(checkForEndOfGame)
        {
            // An empty list means every coin has reached a scale, so the result can be shown.
            if(coinObjectList.Count == 0)
            {
                checkForEndOfGame = false;
                StartCoroutine(EndOfGame());
            }
            else
            {
                // If any coin's rigidbody is still awake, the check repeats next frame. Once all
                // are asleep, the remaining coins are stuck on the board, so the button turns into
                // a Nudge.
                bool canCheckEndOfGame = true;
                for(int i=0; i<coinObjectList.Count; i++)
                {
                    if(coinObjectList[i].GetComponent<Rigidbody2D>().IsAwake())
                    {
                        canCheckEndOfGame = false;
                        break;
                    }
                }
                if(canCheckEndOfGame)
                {
                    checkForEndOfGame = false;
                    dropButtonState = DropButtonState.Nudge;
                    SetDropButtonToNudge();
                }
            }
        }
        
        // With barLerpSpeed 2 at 1/60 s, each frame closes about 3.3% of the remaining angle.
        basePointerObject.transform.rotation = Quaternion.Lerp(basePointerObject.transform.rotation, basePointerTargetRotation, Time.deltaTime * barLerpSpeed);
    }
    
    /// <summary>
    /// Single handler for the drop button, driven by dropButtonState; it does nothing while
    /// Disabled.
    /// </summary>
    public void PerformButtonAction()
    {
        if(dropButtonState == DropButtonState.Drop)
        {
            totalCoinsDropped ++;
            DropCoin();
            dropButtonState = DropButtonState.Disabled;
            // Coins left to drop, e.g. with 8 to start the eighth drop gives 0. At 0 the end check
            // starts and the dropper stops moving instead of the button being re-enabled.
            int coinCount = startingCoinAmount - totalCoinsDropped;
            if(coinCount > 0)
            {
                StartCoroutine(EnableDropButton());
            }
            else
            {
                checkForEndOfGame = true;
                SetDropButtonToDisabled(ConversationData.gameText["#split06"]);
                dropperTweenPosition.enabled = false;
            }
            
            coinsRemainingLabel.text = coinCount.ToString();
        }
        else if(dropButtonState == DropButtonState.Nudge)
        {
            // Pushes every coin with a random force, sideways -80..80 and upward 30..80. It then
            // disables the button and restarts the end check, so Update can offer another nudge or
            // finish.
            for(int i=0; i<coinObjectList.Count; i++)
            {
                coinObjectList[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-80f, 80f), UnityEngine.Random.Range(30f, 80f)));
            }
            dropButtonState = DropButtonState.Disabled;
            SetDropButtonToDisabled(ConversationData.gameText["#split06"]);
            checkForEndOfGame = true;
        }
    }
    
    /// <summary>
    /// Only works until EndOfGame starts and only if the player can pay.
    /// </summary>
    public void BuyExtraCoin()
    {
        if(canBuyExtraCoins)
        {
            if(Player.HasEnoughCoins((int)extraCoinCost))
            {
                // If every coin was already dropped, the button was left disabled and the dropper
                // stopped, so both are restarted before the count goes up.
                if(totalCoinsDropped == startingCoinAmount)
                {
                    dropperTweenPosition.enabled = true;
                    StartCoroutine(EnableDropButton());
                }
                startingCoinAmount ++;
                Top.RemoveCoinsFromPlayer(extraCoinCost);
                addCoinAnim.PlayQueued("addACoin");
                splitTheBill.restaurantFlow.PlayMoneySoundEffect();
                Top.Stats.Analytics.CheatUsed("Split the Bill");
                Top.Stats.UpdateStat("Times Cheated");
                
                Top.Stats.UpdateStat("Coins spent on Cheating", (float)extraCoinCost);
                
                int coinCount = startingCoinAmount - totalCoinsDropped;
                coinsRemainingLabel.text = coinCount.ToString();

                // Stops Update from offering a Nudge or ending the game while the bought coin has
                // not been dropped.
                checkForEndOfGame = false;

                splitTheBill.restaurantFlow.PlayGenericSelectSoundEffect();
            }
            else
            {
                KittyMessageUI msgUI = KittyMessageUI.MakeDefault();
                msgUI.position = KittyMessageScreenPosition.MiddleCenter;
                Top.Kitty.ShowComment("#kitty_not_enough_coins", msgUI);
            }
        }
    }

    /// <summary>
    /// The scale that fired decides the side; anything other than leftScale counts for the
    /// candidate.
    /// </summary>
    public void CoinLandedInScale(SplitTheBillScale scale, GameObject coinObject)
    {
    	if(scale == leftScale)
        {
            coinsLeft ++;
        }
        else
        {
            coinsRight ++;
        }

        // The coin just counted keeps the denominator at least 1. For 3 left and 1 right,
        // percClient is 0.75 and the angle is Lerp(150, 30, 0.25) = 120. All-left gives 150,
        // all-right 30 and an even split 90.
        float percClient = (float)coinsLeft / (float)(coinsLeft + coinsRight);
        float percCandidate = 1-percClient;
        
        float lerpTest = Mathf.Lerp(150, 30, percCandidate);
        basePointerTargetRotation = Quaternion.Euler(0,0,lerpTest);
        
        // Same 70% and 30% thresholds as EndOfGame, so the lit side previews the result.
        if(percClient > 0.7f)
        {

            NGUITools.SetActive(scaleLight[0].gameObject, true);
            NGUITools.SetActive(scaleLight[1].gameObject, false);
            portraitBackground[0].spriteName = "face_back_lit";
            portraitBackground[1].spriteName = "face_back";
        }
        else if(percClient < 0.3f)
        {
            NGUITools.SetActive(scaleLight[0].gameObject, false);
            NGUITools.SetActive(scaleLight[1].gameObject, true);
            portraitBackground[0].spriteName = "face_back";
            portraitBackground[1].spriteName = "face_back_lit";
        }
        else{
            NGUITools.SetActive(scaleLight[0].gameObject, false);
            NGUITools.SetActive(scaleLight[1].gameObject, false);
            portraitBackground[0].spriteName = "face_back";
            portraitBackground[1].spriteName = "face_back";
        }
        
        // Removing the coin from the list is what lets Update end the game once every coin is
        // caught.
        coinObjectList.Remove(coinObject);
        Destroy(coinObject);
        splitTheBill.restaurantFlow.PlaySoundEffect(coinInHoleAudio[UnityEngine.Random.Range(0, coinInHoleAudio.Length)]);
    }
    
    void SpawnCoinAtDropper()
    {
    }
    
    /// <summary>
    /// Creates the coin at the dropper and switches it to dynamic physics. Reparenting it under
    /// coinParent stops it following the moving dropper.
    /// </summary>
    void DropCoin()
    {
        GameObject coinObject = NGUITools.AddChild(dropperCoinSpawnTransform.gameObject, coinPrefab);
        coinObject.transform.position = dropperCoinSpawnTransform.position;
        NGUITools.SetActive(coinObject, true);
        coinObjectList.Add(coinObject);
        currentCoinObject = coinObject;
        currentCoinObject.GetComponent<Rigidbody2D>().isKinematic = false;
        currentCoinObject.transform.parent = coinParent.transform;
        currentCoinObject = null;
        splitTheBill.restaurantFlow.PlaySoundEffect(dropCoinAudio[UnityEngine.Random.Range(0, dropCoinAudio.Length)]);
    }
    
    /// <summary>
    /// Places a coin at the pointer's x and the dropper's height.
    /// </summary>
    void DropCoinAtMouse()
    {
        GameObject coinObject = NGUITools.AddChild(coinParent, coinPrefab);        
        Vector3 mousePos = gameCamera.ScreenToWorldPoint(Input.mousePosition);
        mousePos.y = dropperCoinSpawnTransform.position.y;
        mousePos.z = 0;
        coinObject.transform.position = mousePos;
        NGUITools.SetActive(coinObject, true);
    }
    
    /// <summary>
    /// Difficulty 1, 2 or 3 sets the dropper tween to 1.1, 0.85 or 0.7 s and picks peg layout 0, 1
    /// or 2.
    /// </summary>
    void ConfigureForDifficulty()
    {
        GameObject selectedPegConfiguration = null;
        if(Top.dateVenueDifficulty == 1)
        {
            dropperTweenPosition.duration = 1.1f;
            selectedPegConfiguration = pegConfigurations[0];
        }
        else if(Top.dateVenueDifficulty ==2)
        {
            dropperTweenPosition.duration = 0.85f;
            selectedPegConfiguration = pegConfigurations[1];
        }
        else if(Top.dateVenueDifficulty ==3)
        {
            dropperTweenPosition.duration = 0.7f;
            selectedPegConfiguration = pegConfigurations[2];
        }
        
        NGUITools.SetActive(selectedPegConfiguration, true);
        Collider2D[] colliders = selectedPegConfiguration.GetComponentsInChildren<Collider2D>();
        
        // Every PachinkoPeg in the layout is linked to this game and populated.
        for(int i=0; i<colliders.Length; i++)
        {
            PachinkoPeg peg = colliders[i].GetComponent<PachinkoPeg>();
            if(peg != null)
            {
                peg.splitTheBill = this;
                
                peg.Populate();
            }
        }
        int goldPegsSpawned = 0;
        
        // Random picks repeat until three different colliders have gold pegs; picks that already
        // have one are skipped. Each gold peg gets the next bonus coin.
        while(goldPegsSpawned < 3)
        {
            int index = UnityEngine.Random.Range(0, colliders.Length);
            if(colliders[index].GetComponent<SplitTheBillGoldPeg>() == null)
            {
                SplitTheBillGoldPeg goldPeg = colliders[index].gameObject.AddComponent<SplitTheBillGoldPeg>();
                goldPeg.bonusCoin = bonusCoins[goldPegsSpawned];
                goldPeg.Populate();
                goldPegsSpawned ++;
            }
        }
        
    }

    /// <summary>
    /// Cooldown shows the "#split05" text with a countdown of 2 then 1, 0.2 s each (about 0.4 s in
    /// all), then returns the button to Drop.
    /// </summary>
    IEnumerator EnableDropButton()
    {
        int currentInterval = 0;
        
        while(currentInterval < 2)
        {
            string waitLine = ConversationData.gameText["#split05"];
            SetDropButtonToDisabled(waitLine + "\n" + (2-currentInterval));
            yield return new WaitForSeconds(0.2f);
            currentInterval ++;
        }
        
        dropButtonState = DropButtonState.Drop;
        SetDropButtonToDrop();
        SpawnCoinAtDropper();
    }
    
    public enum DropButtonState
    {
        Drop,
        Nudge,
        Disabled
    }

    /// <summary>
    /// Stops extra-coin purchases and greys their button, then waits 0.7 s before scoring.
    /// </summary>
    IEnumerator EndOfGame()
    {
        canBuyExtraCoins = false;
        extraCoinButtonSprite.spriteName = "button_grey";
        yield return new WaitForSeconds(0.7f);
        // Coins leave the list only through CoinLandedInScale, so every dropped coin has been
        // counted on one side here. For 6 of 8 left the share is 0.75 and the result is 0; for 2
        // of 8 it is 1; for 4 of 8 it is 2.
        float clientPerc = ((float)coinsLeft / (float)totalCoinsDropped);
        int gameResult = -1;
        if(clientPerc > 0.7f)
        {
            // Shows customFirstName when the friend flag is set, otherwise firstName.
            if (Top.client.facebookFriend) {
                resultLabel.text = Top.client.customFirstName + ConversationData.gameText["#split01"];
            }
            else {
                resultLabel.text = Top.client.firstName + ConversationData.gameText["#split01"];
            }
            gameResult = 0;
            splitTheBill.restaurantFlow.PlayPositiveResultSoundEffect();
        }
        else if(clientPerc < 0.3f)
        {
            if (Top.candidate.facebookFriend) {
                resultLabel.text = Top.candidate.customFirstName + ConversationData.gameText["#split01"];
            }
            else {
                resultLabel.text = Top.candidate.firstName + ConversationData.gameText["#split01"];
            }
            gameResult = 1;
            // For result 1 the sound depends on Top.candidate.pOld.
            if (Top.candidate.pOld)
            {
                splitTheBill.restaurantFlow.PlayNegativeResultSoundEffect();
            }
            else
            {
                splitTheBill.restaurantFlow.PlayPositiveResultSoundEffect();
            }
        }
        else{
            resultLabel.text = ConversationData.gameText["#split02"];
            gameResult = 2;
            splitTheBill.restaurantFlow.PlayPositiveResultSoundEffect();
        }
        
        NGUITools.SetActive(resultLabel.gameObject, true);
        // Both tweens are optional. Forward, reset, forward restarts the fade from its start.
        TweenAlpha tweenAlpha = resultLabel.GetComponent<TweenAlpha>();
        if(tweenAlpha != null)
        {
            tweenAlpha.PlayForward();
            tweenAlpha.ResetToBeginning();
            tweenAlpha.PlayForward();
        }
        TweenPosition tweenPosition = resultLabel.GetComponent<TweenPosition>();
        if(tweenPosition != null)
        {
            tweenPosition.ResetToBeginning();
            tweenPosition.PlayForward();
        }
        
        // The label stays 1.25 s and fades for 0.5 s. The result is then passed to splitTheBill
        // and the game hidden, but only when splitTheBill is set.
        yield return new WaitForSeconds(1.25f);
        if(tweenAlpha != null)
        {
            tweenAlpha.PlayReverse();
        }
        yield return new WaitForSeconds(0.5f);
        if (splitTheBill != null) {
            splitTheBill.GameResult(gameResult);
            NGUITools.SetActive(gameObject, false);
        }
    }
    
    /// <summary>
    /// Green button with the "#split03" text, used for Drop.
    /// </summary>
    private void SetDropButtonToDrop()
    {
        dropCoinButtonSprite.spriteName = "button_green";
        dropCoinButtonLabel.text = ConversationData.gameText["#split03"];
    }
    
    /// <summary>
    /// Yellow button with the "#split04" text, used for Nudge.
    /// </summary>
    private void SetDropButtonToNudge()
    {
        dropCoinButtonSprite.spriteName = "button_yellow";
        dropCoinButtonLabel.text = ConversationData.gameText["#split04"];
    }
    
    /// <summary>
    /// Grey button with the caller's text, used for cooldowns and end checks.
    /// </summary>
    private void SetDropButtonToDisabled(string text)
    {
        dropCoinButtonSprite.spriteName = "button_grey";
        dropCoinButtonLabel.text = text;
    }
    
    /// <summary>
    /// Random bounce clip, called from each bumper collision.
    /// </summary>
    public void PlayBounceSFX()
    {
        splitTheBill.restaurantFlow.PlaySoundEffect(bounceAudio[UnityEngine.Random.Range(0, bounceAudio.Length)]);
    }
}
