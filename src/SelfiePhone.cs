/*
 * Runs a selfie minigame. Until the photo is taken, Update keeps changing a random character's
 * expression at random intervals and scores it, and the client and candidate scores combine into a
 * result from 1 to 5. Populate builds both characters and picks the longest interval from
 * Top.dateVenueDifficulty. TakePhoto freezes the characters, fixes selfieResult and schedules the
 * result text and selfie.HidePhone. A paid Cheat reveals perfectSprite, whose colour
 * MoveCharacters keeps updating to signal a good or bad moment.
 */
using UnityEngine;
using System.Collections;

public class SelfiePhone : MonoBehaviour
{
	public TakeASelfie selfie;
	
	public Animation phoneAnim;
	public CharacterBody[] characterBody;
	public UISprite flashSprite;
	public TweenAlpha flashAlpha;
	public GameObject focusCenter;
	public UILabel perfectLabel;
	public UISprite perfectSprite;
	
	public AudioClip photoClip;
	
	public UIButton photoButton;
	public UIButton cheatButton;
    public UILabel cheatCostLabel;
    private uint cheatCost;
	
	/// <summary>
	/// Once true, Update stops calling MoveCharacters, so the expressions and scores at the moment
	/// of the photo stay fixed.
	/// </summary>
	private bool photoTaken;
	private float lookAroundTimer;
	/// <summary>
	/// Seconds until the next expression change, re-rolled after each change. Both timers start at
	/// 0, so the first frame with elapsed time triggers a change.
	/// </summary>
	private float timeBetweenMovement;
	
	public TweenAlpha resultAlpha;
	public TweenPosition resultPosition;
	public UILabel resultLabel;
	
	public int difficulty = 1;
	/// <summary>
	/// Photo quality from 1 to 5: 5 when both are happy, 4 when both are at least neutral, 3 when
	/// the candidate looks better, 2 when the client looks better, and 1 when they are equally low.
	/// </summary>
	public int selfieResult;
	
	/// <summary>
	/// Upper bounds in seconds for the random interval between changes; the lower bound is 0.5 s,
	/// so on hard the expression changes every 0.5 to 1.0 s.
	/// </summary>
	private float easyMovement = 2.0f;
	private float mediumMovement = 1.5f;
	private float hardMovement = 1.0f;
	private float maxTimeBetweenMovement;
	
	/// <summary>
	/// The latest expression score of each character (2 unhappy, 4 neutral, 5 happy), or 0 until
	/// that character first changes.
	/// </summary>
	private int clientScore;
	private int candidateScore;
	
	public void Populate()
	{
		selfieResult = 0;
		photoTaken = false;
		clientScore = 0;
		candidateScore = 0;
		cheatCost = PriceHelper.GetPriceFromHash("#price_take_selfie_cheat");
        cheatCostLabel.text = cheatCost.ToString();
        
        NGUITools.SetActive(cheatButton.gameObject, true);
		NGUITools.SetActive(resultLabel.gameObject, false);
		NGUITools.SetActive(selfie.restaurantFlow.nextButton.gameObject, false);
		
		ConversationTools.HideNextButton();
		
		// Index 0 is the client and index 1 the candidate; MoveCharacters maps these indices to
		// clientScore and candidateScore.
		characterBody[0].character = Top.client;
		characterBody[1].character = Top.candidate;
		
		characterBody[0].GenerateCharacter();
		characterBody[1].GenerateCharacter();
		
		characterBody[0].charAnim.SnapPlayer();
		characterBody[1].charAnim.SnapPlayer();
		
		NGUITools.SetActive(flashSprite.gameObject, false);
		NGUITools.SetActive(perfectSprite.gameObject, false);
		NGUITools.SetActive(focusCenter.gameObject, true);
		
		// An unknown difficulty falls back to the easy interval with a warning.
		switch (Top.dateVenueDifficulty) 
		{
			case 1:
				maxTimeBetweenMovement = easyMovement;
				break;
				
			case 2:
				maxTimeBetweenMovement = mediumMovement;
				break;

			case 3:
				maxTimeBetweenMovement = hardMovement;
				break;
			
			default:
				maxTimeBetweenMovement = easyMovement;
				Debug.LogWarning("Error with difficulty level: " + Top.dateVenueDifficulty);
				break;
		}
		
		NGUITools.SetActive(gameObject, true);
		phoneAnim.Play();
		selfie.restaurantFlow.PlayGenericHUDAppearSoundEffect();
		NGUITools.SetActive(photoButton.gameObject, true);
				
		// On the first visit the tutorial shows instead of the prompt, and OnMessageFinished shows
		// the prompt once the tutorial finishes.
		if (!Player.tutorial.HasSeenMessage("#tutorial64")) 
		{   
			Top.ShowTutorialMessage("#tutorial64");
			Top.SetTutorialCallback(new TopKittyMessage.MessageEventHandler(OnMessageFinished));
		}
		else
		{
			ShowKitty();
		}
	}
	
	void Update()
	{
		if (!photoTaken) 
		{
			MoveCharacters();
		}
	}
	
	private void MoveCharacters()
	{
		lookAroundTimer += Time.smoothDeltaTime;
		if (lookAroundTimer > timeBetweenMovement) 
		{
			lookAroundTimer = 0;
			timeBetweenMovement = Random.Range(0.5f, maxTimeBetweenMovement);
			
			// Int Random.Range excludes its upper bound, so the character is 0 or 1 and the
			// expression 0 to 9. Six of ten expressions score 2, two score 4 and two score 5.
			int randomCharacter = Random.Range(0,2);
			int randomExpression = Random.Range(0,10);
			
			int selfieScore = 0;
			
			switch(randomExpression)
			{
			case 0: ///unhappy animations
			    characterBody[randomCharacter].charAnim.ChangeExpression("irritated player");
			    selfieScore = 2;
				break;
			case 1:
			    characterBody[randomCharacter].charAnim.ChangeExpression("worried backward");
			    selfieScore = 2;
				break;
			case 2:
			    characterBody[randomCharacter].charAnim.ChangeExpression("surprised down");
			    selfieScore = 2;
				break;
			case 3:
			    characterBody[randomCharacter].charAnim.ChangeExpression("crazy");
			    selfieScore = 2;
				break;
			case 4:
			    characterBody[randomCharacter].charAnim.ChangeExpression("worried player");
			    selfieScore = 2;
				break;
				
			case 5:
			    characterBody[randomCharacter].charAnim.ChangeExpression("sad player");
			    selfieScore = 2;
				break;
				
			case 6: ///neutral animations
			    characterBody[randomCharacter].charAnim.ChangeExpression("default player");
			    selfieScore = 4;
				break;
			case 7:
			    characterBody[randomCharacter].charAnim.ChangeExpression("content player");
			    selfieScore = 4;
				break;
				
			case 8: ///happy animations

			    characterBody[randomCharacter].charAnim.ChangeExpression("happy player");
			    selfieScore = 5;
				break;	

			case 9:
			    characterBody[randomCharacter].charAnim.ChangeExpression("ecstatic player");
			    selfieScore = 5;
				break;
			}
			
			// Only the changed character's score is replaced; the other keeps its last score.
			if (randomCharacter == 0)
			{
				clientScore = selfieScore;
			}
			else
			{
			    candidateScore = selfieScore;	
			}
			
			// Example: client 5 and candidate 4 fail the first test and pass the second, giving 4.
			// Client 2 and candidate 4 give 3, and both 2, or both still 0, give 1.
			if (clientScore == 5 && candidateScore == 5) {
				selfieResult = 5;
			}
			else if (clientScore >=4 && candidateScore >=4) {
				selfieResult = 4;
			}
			else if (candidateScore > clientScore) {
				selfieResult = 3;
			}
			else if( clientScore > candidateScore)
			{
				selfieResult = 2;
			}
			else
			{
				selfieResult = 1;
			}
			
			// Colours the cheat indicator green for 4 or 5 and red otherwise; it is visible only
			// after Cheat activates perfectSprite.
			switch (selfieResult) {
			case 5:
				perfectSprite.color = Color.green;
				perfectLabel.color = Color.green;
				perfectLabel.text = ConversationData.gameText["#selfiePerfectPhoto"];
				break;
				
			case 4:
				perfectSprite.color = Color.green;
				perfectLabel.color = Color.green;
				perfectLabel.text = ConversationData.gameText["#selfieGoodPhoto"];
				break;
				
			case 1:
			case 2:
			case 3:
				perfectSprite.color = Color.red;
				perfectLabel.color = Color.red;
				perfectLabel.text = ConversationData.gameText["#selfieBadPhoto"];
				break;
				
				default:
				Debug.LogWarning("error with photoscore: " + selfieResult);
				break;
			}
		}
	}
	
	/// <summary>
	/// Button handler. It hides the indicator, focus marker and both buttons, plays the flash and
	/// shutter sound, and stops both characters' animation and blinking. It then recomputes
	/// selfieResult with the same ladder as MoveCharacters and picks the matching result text.
	/// </summary>
	public void TakePhoto()
	{
		NGUITools.SetActive(perfectSprite.gameObject, false);
		NGUITools.SetActive(focusCenter.gameObject, false);
		NGUITools.SetActive(cheatButton.gameObject, false);
		
		Top.Kitty.ForceHide();
		
		NGUITools.SetActive(flashSprite.gameObject, true);
		NGUITools.SetActive(photoButton.gameObject, false);
		
		flashAlpha.ResetToBeginning();
		flashAlpha.PlayForward();
		
		selfie.restaurantFlow.GetComponent<AudioSource>().PlayOneShot(photoClip);
		
		for (int index = 0; index < 2; ++index) 
		{
			characterBody[index].charAnim.idleAnimate = false;
			characterBody[index].charAnim.anim.Stop();
			characterBody[index].charAnim.pauseBlink = true;
		}
		
		photoTaken = true;
		string tempText = string.Empty;
		
		if (clientScore == 5 && candidateScore == 5) 
		{
			selfieResult = 5;
		}
		else if (clientScore >= 4 && candidateScore >= 4) 
		{
			selfieResult = 4;
		}
		else if (candidateScore > clientScore) 
		{
			selfieResult = 3;
		}
		else if (clientScore > candidateScore) 
		{
			selfieResult = 2;
		}
		else 
		{
			selfieResult = 1;
		}
		switch (selfieResult) 
		{			
			case 5:
				resultLabel.color = Color.green;
				tempText = ConversationData.gameText["#selfieGreatWin"];
				break;
				
			case 4:
				resultLabel.color = Color.green;
				tempText = ConversationData.gameText["#selfieGoodWin"];
				break;
				
			case 3:
				resultLabel.color = Color.red;
				tempText = ConversationData.gameText["#selfieClientBad"];
				break;
				
			case 2:
				resultLabel.color = Color.red;
				tempText = ConversationData.gameText["#selfieCandidateBad"];
				break;
				
			case 1:
				resultLabel.color = Color.red;
				tempText = ConversationData.gameText["#selfieBothBad"];
				break;
				
			default:
				break;
		}
		
		string clientName = Top.client.firstName;
		string candidateName = Top.candidate.firstName;
		
		// A character flagged facebookFriend uses customFirstName instead of firstName in the
		// placeholders.
		if (Top.client.facebookFriend) 
		{
			clientName = Top.client.customFirstName;
		}
		
		
		if (Top.candidate.facebookFriend) 
		{
			candidateName = Top.candidate.customFirstName;
		}
		
		
		tempText = tempText.Replace("@ClientFirstName", clientName);
		tempText = tempText.Replace("@CandidateFirstName", candidateName);
		
		
		resultLabel.text = tempText;
	
		
		// Both coroutines start together, so the result label appears after 3 s and the phone
		// hides 3 s later.
		StartCoroutine(ShowResultLabel(3.0f));
		StartCoroutine(selfie.HidePhone(6.0f));
	}
	
	/// <summary>
	/// Fades and slides in the result label, then plays the positive sound for results 4 and 5 and
	/// the negative sound otherwise.
	/// </summary>
	private IEnumerator ShowResultLabel(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		NGUITools.SetActive(resultLabel.gameObject, true);
		resultAlpha.ResetToBeginning();
		resultPosition.ResetToBeginning();
		resultAlpha.PlayForward();
		resultPosition.PlayForward();
		
		if (selfieResult >= 4) {
			selfie.restaurantFlow.PlayPositiveResultSoundEffect();
		}
		else {
			selfie.restaurantFlow.PlayNegativeResultSoundEffect();
		}
		
		
		
	}
	
	/// <summary>
	/// Cheat handler. When the player can afford it, it charges cheatCost, shows the live green or
	/// red indicator and hides the cheat button, so it can be bought only once per Populate.
	/// </summary>
	public void Cheat()
	{
		if (Player.HasEnoughCoins((int)cheatCost)) 
		{
			Debug.Log("Cheat");
			Top.RemoveCoinsFromPlayer(cheatCost);
			selfie.restaurantFlow.PlayMoneySoundEffect();
			Top.Stats.Analytics.CheatUsed("TakeASelfie");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating",cheatCost);
			NGUITools.SetActive(perfectSprite.gameObject, true);
			NGUITools.SetActive(cheatButton.gameObject, false);
		}
		else 
		{
			Debug.Log("No Cheat");
			KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
			kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageUI);
			Top.Kitty.MessageFinished = new TopKittyMessage.MessageEventHandler(OnMessageFinished);
		}
		
	}
	
	private void ShowKitty()
	{
		Vector3 kittyPosition = new Vector3();
		kittyPosition.x = -20;
		kittyPosition.y = 292;
		kittyPosition.z = 0;
		
		string kittyMessage = ConversationData.gameText["#kittyselfie01"];
		string kittyExpression = Top.Kitty.GetHUDExpression("#kittyselfie01");
		
		Top.Kitty.ShowTitleMessage(kittyMessage,kittyExpression,kittyPosition);
		Top.Kitty.SetScale(0.85f);
		Top.Kitty.MakeCurrentMessageGlitzy();
	}
	
	/// <summary>
	/// Shared callback for the tutorial and the not-enough-coins comment: it clears the handler and
	/// shows the selfie prompt again.
	/// </summary>
	void OnMessageFinished (string hash)
	{
		Top.Kitty.MessageFinished = null;
		ShowKitty();
	}
}
