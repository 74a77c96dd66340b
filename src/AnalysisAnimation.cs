/*
 * Drives the post-date results screen as a chain of callbacks on the Analysis component's objects.
 * Hearts fill first. The client's and then the candidate's speech bubble and tip animate in turn.
 * Coin categories are then popped from Analysis.CoinAnimationStack one at a time into a running
 * total, which finally animates and fades out. A separate chain shows the ID card with XP and
 * reputation. Each step hands on by setting a delegate on another component or by starting a
 * coroutine, and SkipAnimation jumps the bubble and coin steps to their end state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnalysisAnimation : MonoBehaviour {
	
	public TweenAlpha coinsTotalTweenAlpha;
	public TweenAlpha tipsTweenAlpha;
	public TweenAlpha feeTweenAlpha;
	public TweenAlpha dateBonusTweenAlpha;
	public TweenAlpha avatarBonusTweenAlpha;
	
	public AudioClip bubbleAppearAudioClip;
	public AudioClip bubbleTipAudioClip;
	public AudioClip coinItemAudioClip;
	public AudioClip resultItem1AudioClip;
	public AudioClip resultItem2AudioClip;
	public AudioClip promotionIncreaseAudioClip;
	public AudioClip reputationIncreaseAudioClip;
	public AudioClip reputationDecreaseAudioClip;
	public AudioClip levelRepUpAudioClip;
	public AudioClip levelRepDownAudioClip;
	public AudioClip coinsCollect;

	private Analysis analysis;
	/// <summary>
	/// Coin category rows already shown, with the newest at index 0; used to push older rows
	/// further up as new ones arrive.
	/// </summary>
	private List<GameObject> animatedCoinObjects = new List<GameObject>();
	/// <summary>
	/// Whose bubble plays next. It starts at Client, the enum's default, and flips to Candidate
	/// after the client's tip.
	/// </summary>
	private CharacterType nextCharacterBubbleToAnimate;
	/// <summary>
	/// Set while the client plays its exit clip, so that Update can poll for the clip's end.
	/// </summary>
	private bool clientAnimatingOffscreen = false;
	/// <summary>
	/// While set, Update copies the card's fade alpha onto the character panel.
	/// </summary>
	private bool animatingInNameBadge = false;
	/// <summary>
	/// Running sum of popped coin amounts, written to totalCoinsLabel.
	/// </summary>
	private int totalCoins = 0;
	
	public enum CharacterType {
		Client,
		Candidate
	}
	
	void Start() {
		analysis = GetComponent<Analysis>();
	}
	
	void Update() {
		
		// Polled every frame; when the exit clip stops, the flag is cleared and the coin total is
		// shown.
		if(clientAnimatingOffscreen && !analysis.clientAnimation.isPlaying) {
			clientAnimatingOffscreen = false;
			ShowTotalCoins();
		}
		
		if(animatingInNameBadge) {
			// Keeps the character panel's alpha in step with the card's fade until it reaches 1.
			TweenAlpha tweenAlpha = analysis.xpRepParentObject.GetComponent<TweenAlpha>();
			if(tweenAlpha != null) {
				analysis.characterUIPanel.alpha = tweenAlpha.value;
				if(tweenAlpha.value >= 1f) {
					animatingInNameBadge = false;
				}
			}
		}
		
	}

	/// <summary>
	/// Jumps the bubble and coin steps straight to their final state. Running coroutines are
	/// stopped first so no delayed step fires mid-skip. Every remaining stack entry is then popped,
	/// added to totalCoins and laid out with skipAnimation true, and the label is written once
	/// after the loop. The total animation still plays 1.5 seconds later.
	/// </summary>
	public void SkipAnimation() {
		StopAllCoroutines();
		
		analysis.hearts.FillWithoutAnimation();
		NGUITools.SetActive(analysis.coinsParentObject, true);
		NGUITools.SetActive(coinsTotalTweenAlpha.gameObject, true);

		// stop all tweens
		StopAllTweensForObject(coinsTotalTweenAlpha.gameObject);
		StopAllTweensForObject(tipsTweenAlpha.gameObject);
		StopAllTweensForObject(feeTweenAlpha.gameObject);
		StopAllTweensForObject(dateBonusTweenAlpha.gameObject);
		StopAllTweensForObject(avatarBonusTweenAlpha.gameObject);
		
		while (analysis.CoinAnimationStack.Count > 0) {
			CoinAnimationDataHelper temp = analysis.CoinAnimationStack.Pop() as CoinAnimationDataHelper;
			TweenAlpha nextTweenAlpha = GetNextCoinTweenAlpha(temp.category);
			totalCoins += temp.amount;
			AnimateUIForNextCoinCategory(nextTweenAlpha, true);
		}
		analysis.totalCoinsLabel.text = totalCoins.ToString();
		NGUITools.SetActive(analysis.clientTipObject, true);
		NGUITools.SetActive(analysis.candidateTipObject, true);

		// Stop puts both of each bubble's clips on their last frame.
		AnalysisSpeechBubble speechBubble1 = analysis.clientTipObject.GetComponentInChildren<AnalysisSpeechBubble>();
		if(speechBubble1 != null) {
			speechBubble1.Stop();
		}

		AnalysisSpeechBubble speechBubble2 = analysis.candidateTipObject.GetComponentInChildren<AnalysisSpeechBubble>();
		if(speechBubble2 != null) {
			speechBubble2.Stop();
		}
		
		StartCoroutine(PlayTotalCoinsAnimationAfterDelay(1.5f));
	}

	void StopAllTweensForObject(GameObject go) {
		// Sampling each tweener at factor 1 applies its end value before it is disabled, so the
		// object stays where the tween would have finished.
		UITweener[] tweens = go.GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; i++) {
			tweens[i].Sample(1.0f, false);
			tweens[i].enabled = false;
		}	
	}

	/// <summary>
	/// Coroutine that opens the chain. After the delay it fills the hearts, and when they finish
	/// the first speech bubble plays. When skipping is allowed, ShowNextButton(false) runs half a
	/// second after the fill starts.
	/// </summary>
	public IEnumerator StartAnimation(float delay, bool canSkip) {
		yield return new WaitForSeconds(delay);
		
		NGUITools.SetActive(analysis.hearts.gameObject, true);
		analysis.hearts.FillAnimationFinished = PlaySpeechBubbleAnimation;
		analysis.hearts.Fill();
		
		if (canSkip) {
			yield return new WaitForSeconds(0.5f);
			analysis.ShowNextButton(false);
		}
	}
	
	/// <summary>
	/// Shared by both characters; nextCharacterBubbleToAnimate selects the target bubble.
	/// </summary>
	private void PlaySpeechBubbleAnimation() {
		
		GameObject bubbleObject = null;
		if(nextCharacterBubbleToAnimate == CharacterType.Client) {
			bubbleObject = analysis.clientTipObject;
		} else if(nextCharacterBubbleToAnimate == CharacterType.Candidate) {
			bubbleObject = analysis.candidateTipObject;
		}
		
		NGUITools.SetActive(bubbleObject, true);
		AnalysisSpeechBubble speechBubble = bubbleObject.GetComponentInChildren<AnalysisSpeechBubble>();
		if(speechBubble != null) {
			speechBubble.PlaySpeechBubbleAnimation();
			// After three client strikes on a date that was neither successful nor paired off, the
			// tip is not chained: the bubble retracts, the client walks off, and Update later
			// shows the coin total. Otherwise the bubble's finish hook moves on to the tip.
			if(Top.client.clientStrikes == 3 && analysis.howDateWent != DateType.Sucessful && analysis.howDateWent != DateType.PairedOff) {
				StartCoroutine(ClientWalkOff(1.5f, 0.5f));
			} else {
				speechBubble.BubbleAnimationFinished = PlayTipAnimation;
			}
		}
		GetComponent<AudioSource>().PlayOneShot(bubbleAppearAudioClip);
	}
	
	/// <summary>
	/// The bubble plays in reverse after firstDelay. After secondDelay the exit clip starts with
	/// idle animation off, and the flag hands completion over to Update.
	/// </summary>
	private IEnumerator ClientWalkOff(float firstDelay, float secondDelay) {
		
		yield return new WaitForSeconds(firstDelay);
		
		// play reverse tip speech bubble animation
		AnalysisSpeechBubble speechBubble = analysis.clientTipObject.GetComponentInChildren<AnalysisSpeechBubble>();
		if(speechBubble != null) {
			speechBubble.PlaySpeechBubbleAnimationReverse();
		}
		
		yield return new WaitForSeconds(secondDelay);
		
		// play animation
		clientAnimatingOffscreen = true;
		analysis.clientAnimation.Play("characterAnim_exit_sad");
		analysis.clientBody.charAnim.idleAnimate = false;
	}
	
	/// <summary>
	/// After the client's tip, the candidate's bubble plays next. After the candidate's tip, the
	/// coins are shown and the order resets to Client.
	/// </summary>
	public void PlayTipAnimation() {
		
		GameObject bubbleObject = null;
		if(nextCharacterBubbleToAnimate == CharacterType.Client) {
			bubbleObject = analysis.clientTipObject;
		} else if(nextCharacterBubbleToAnimate == CharacterType.Candidate) {
			bubbleObject = analysis.candidateTipObject;
		}
		
		NGUITools.SetActive(bubbleObject, true);
		AnalysisSpeechBubble speechBubble = bubbleObject.GetComponentInChildren<AnalysisSpeechBubble>();
		if(speechBubble != null) {
			speechBubble.PlayTipAnimation();
			if(nextCharacterBubbleToAnimate == CharacterType.Client) {
				speechBubble.TipAnimationFinished = PlaySpeechBubbleAnimation;
				nextCharacterBubbleToAnimate = CharacterType.Candidate;
			} else if(nextCharacterBubbleToAnimate == CharacterType.Candidate) {
				nextCharacterBubbleToAnimate = CharacterType.Client;
				speechBubble.TipAnimationFinished = ShowTotalCoins;
			}
		}
		GetComponent<AudioSource>().PlayOneShot(bubbleTipAudioClip);
	}
	
	/// <summary>
	/// Only starts the total's fade; the category loop begins from TotalCoinsFadedIn.
	/// </summary>
	public void ShowTotalCoins() {
		NGUITools.SetActive(analysis.coinsParentObject, true);
		NGUITools.SetActive(coinsTotalTweenAlpha.gameObject, true);
		coinsTotalTweenAlpha.enabled = true;
	}
	
	public void TotalCoinsFadedIn() {
		StartCoroutine(NextCoinCategoryCoroutine(0.0f));
	}
	
	/// <summary>
	/// One step of the coin loop: it pops one category, adds its amount and lays it out, and
	/// AnimateUIForNextCoinCategory schedules the next step 0.55 s later. When the stack is empty,
	/// the next button is hidden and the total animation plays after 0.5 s.
	/// </summary>
	private IEnumerator NextCoinCategoryCoroutine(float delay) {
		yield return new WaitForSeconds(delay);
		
		if(analysis.CoinAnimationStack.Count > 0) {

			CoinAnimationDataHelper temp = analysis.CoinAnimationStack.Pop() as CoinAnimationDataHelper;
			TweenAlpha nextTweenAlpha = GetNextCoinTweenAlpha(temp.category);
			totalCoins += temp.amount;
			analysis.totalCoinsLabel.text = totalCoins.ToString();
			AnimateUIForNextCoinCategory(nextTweenAlpha, false);
			GetComponent<AudioSource>().PlayOneShot(coinItemAudioClip);
		
		} else {
			analysis.HideNextButton();
			yield return new WaitForSeconds(0.5f);

			PlayTotalCoinsAnimation();
		}
	}

	/// <summary>
	/// Each new category moves the total 28 units down and places the new row 80 above the total's
	/// new position. Older rows are stacked 48 apart above that. Example: a total at y 0 moves to
	/// -28, the new row goes to 52, and the rows at indices 1 and 2 go to 100 and 148.
	/// </summary>
	private void AnimateUIForNextCoinCategory(TweenAlpha nextTweenAlpha, bool skipAnimation) {
	
		Vector3 tweenToPosition = new Vector3(0.0f, 80.0f, 0.0f);
		Vector3 currentPosition = coinsTotalTweenAlpha.transform.localPosition;
		currentPosition.y -= 28f;
		if(skipAnimation) {
			coinsTotalTweenAlpha.transform.localPosition = currentPosition;
		} else {
			SetupCoinTween(coinsTotalTweenAlpha.gameObject, 0.3f, coinsTotalTweenAlpha.transform.localPosition, currentPosition);
		}
		
		NGUITools.SetActive(nextTweenAlpha.gameObject, true);
		// Inserted at the front, so index i sets how far up the row sits.
		animatedCoinObjects.Insert(0, nextTweenAlpha.gameObject);
		
		if(skipAnimation) {
			nextTweenAlpha.transform.localPosition = currentPosition + tweenToPosition;
		} else {
			// In animated mode the row starts on the total's position and slides up while its
			// alpha tween runs.
			nextTweenAlpha.enabled = true;
			nextTweenAlpha.transform.localPosition = currentPosition;
			SetupCoinTween(nextTweenAlpha.gameObject, 0.3f, currentPosition, currentPosition + tweenToPosition);
		}
		
		if(animatedCoinObjects.Count > 1) {
			// move it down
			for(int i = 1; i < animatedCoinObjects.Count; i++) {
				Vector3 endPosition = currentPosition + tweenToPosition + new Vector3( 0.0f, 48.0f, 0.0f) * i;
				if(skipAnimation) {
					animatedCoinObjects[i].transform.localPosition = endPosition;
				} else {
					SetupCoinTween(animatedCoinObjects[i], 0.3f, animatedCoinObjects[i].transform.localPosition, endPosition);
				}
			}
		}

		StartCoroutine(NextCoinCategoryCoroutine(0.55f));
	}
	
	/// <summary>
	/// Maps the stack's category strings to their rows; any other string returns null.
	/// </summary>
	private TweenAlpha GetNextCoinTweenAlpha(string category) {
		TweenAlpha nextTweenAlpha = null;
		if(category == "tip") {
			nextTweenAlpha = tipsTweenAlpha;
		} else if(category == "fee") {
			nextTweenAlpha = feeTweenAlpha;
		} else if(category == "date_bonus") {
			nextTweenAlpha = dateBonusTweenAlpha;
		} else if(category == "avatar") {
			nextTweenAlpha = avatarBonusTweenAlpha;
		}
		return nextTweenAlpha;
	}

	/// <summary>
	/// Reuses the object's TweenPosition when it has one. Resetting before setting from and to
	/// makes each call start a fresh tween.
	/// </summary>
	private void SetupCoinTween(GameObject go, float duration, Vector3 startPosition, Vector3 endPosition) {
		TweenPosition tween = go.GetComponent<TweenPosition>();
		if (tween == null) {
			tween = go.AddComponent<TweenPosition>();
		}
		
		tween.ResetToBeginning();
		tween.duration = duration;
		tween.from = startPosition;
		tween.to = endPosition;
		tween.PlayForward();
	}

	private void PlayTotalCoinsAnimation() {
		// Stops the component's AudioSource and turns off its looping when the total animation
		// starts.
		GetComponent<Animation>().Play("animateTotalCoins");
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().loop = false;	
	}
	
	private IEnumerator PlayTotalCoinsAnimationAfterDelay(float delay) {
		yield return new WaitForSeconds(delay);

		PlayTotalCoinsAnimation();
	}
	
	/// <summary>
	/// Updates the kitty button to the player's coin total, then fades out the coin group after
	/// 0.25 s.
	/// </summary>
	public void TotalCoinsAnimationFinish() {
		Top.kittyButton.UpdateCoinsToPlayerTotal();
		StartCoroutine(FadeOutCoins(0.25f));
		GetComponent<AudioSource>().PlayOneShot(coinsCollect);
	}
	
	private IEnumerator FadeOutCoins(float delay) {
		yield return new WaitForSeconds(delay);

		NGUITools.SetActive(analysis.coinsParentObject, true);
		TweenAlpha ta = analysis.coinsParentObject.GetComponent<TweenAlpha>();
		if(ta != null) {
			ta.enabled = true;
		}
	}
	
	/// <summary>
	/// Starts the card's fade and the alpha mirroring in Update; mirroring only starts when the
	/// card has a TweenAlpha.
	/// </summary>
	public void ShowCard() {
		
		NGUITools.SetActive(analysis.xpRepParentObject, true);
		TweenAlpha tweenAlpha = analysis.xpRepParentObject.GetComponent<TweenAlpha>();
		if(tweenAlpha != null) {
			tweenAlpha.enabled = true;
			animatingInNameBadge = true;
		}
	}

	/// <summary>
	/// Picks the first result to show: XP when above zero, otherwise reputation when it moved
	/// either way, otherwise the next button straight away. XP always leads on to reputation
	/// through XPAnimationFinished, even when reputation did not change.
	/// </summary>
	public void OnIDCardVisible() {
		if(analysis.characterUIPanel != null) {
			NGUITools.SetActive(analysis.characterUIPanel.gameObject, true);
		}
		if(analysis.xp > 0 ) {
			ShowXP();
		} else if(analysis.reputation > 0 || analysis.reputation < 0) {
			ShowReputation();
		} else {
			analysis.ShowNextButton();
		}
	}
	
	private void ShowXP() {
		GetComponent<AudioSource>().PlayOneShot(resultItem1AudioClip);
		NGUITools.SetActive(analysis.xpTweenAlpha.gameObject, true);
		analysis.xpTweenAlpha.enabled = true;
	}
	
	/// <summary>
	/// Each fade-in callback waits half a second before playing its count animation.
	/// </summary>
	public void XPFadedIn() {
		StartCoroutine(AnimateXP(0.5f));
	}
	
	private IEnumerator AnimateXP(float delay) {
		yield return new WaitForSeconds(delay);
		
		GetComponent<AudioSource>().PlayOneShot(resultItem2AudioClip);
		GetComponent<Animation>().Play("animateXP");
	}
	
	/// <summary>
	/// The name badge fills the meter. A level change mid-fill shows the promotion banner, and
	/// reputation follows when the fill ends.
	/// </summary>
	public void XPAnimationFinished() {
		analysis.nameBadge.FillScores(false, true);
		GetComponent<AudioSource>().PlayOneShot(promotionIncreaseAudioClip);
		analysis.nameBadge.LevelChanged = OnLevelChanged;
		analysis.nameBadge.ScoreAnimationFinished = ShowReputation;
	}
	
	private void OnLevelChanged() {
		NGUITools.SetActive(analysis.idCardInfoWidget.gameObject, true);
		analysis.idCardInfoWidget.gameObject.GetComponentInChildren<UILabel>().text = ConversationData.gameText["#analysisscreen07"];
		analysis.idCardInfoWidget.GetComponent<Animation>().Play("postGameTextSlide");
		// The badge's fill resumes only after the banner has faded out.
		analysis.idCardInfoWidget.FadeOutFinished = analysis.nameBadge.ResumeAnimation;
		GetComponent<AudioSource>().PlayOneShot(levelRepUpAudioClip);
	}
	
	private void ShowReputation() {
		GetComponent<AudioSource>().PlayOneShot(resultItem1AudioClip);
		NGUITools.SetActive(analysis.reputationTweenAlpha.gameObject, true);
		analysis.reputationTweenAlpha.enabled = true;
	}
	
	public void ReputationFadedIn() {
		StartCoroutine(AnimateReputation(0.5f));
	}
	
	private IEnumerator AnimateReputation(float delay) {
		yield return new WaitForSeconds(delay);
		
		GetComponent<AudioSource>().PlayOneShot(resultItem2AudioClip);
		GetComponent<Animation>().Play("animateReputation");
	}
	
	/// <summary>
	/// When the reputation level changed, the banner from OnReputationChanged takes over and shows
	/// the next button after it fades. Otherwise the badge shows the next button when the meter
	/// finishes. The sound follows the total: 40 to 55 plays the rise, 55 to 40 plays the fall, 40
	/// to 40 is silent, and 100 to 100 still plays the rise.
	/// </summary>
	public void ReputationAnimationFinished() {
		analysis.nameBadge.FillRepMeter(true);
		if(analysis.PreviousReputationLevel != Player.reputationLevel) {
			analysis.nameBadge.ReputationChanged = OnReputationChanged;	
			if(analysis.PreviousReputationLevel > Player.reputationLevel) {
				GetComponent<AudioSource>().PlayOneShot(levelRepDownAudioClip);
			} else {
				GetComponent<AudioSource>().PlayOneShot(levelRepUpAudioClip);
			}
		} else {
			analysis.nameBadge.ReputationAnimationFinished = analysis.ShowNextButton;		
			if((analysis.PreviousReputationTotal < Player.reputationTotal) || (analysis.PreviousReputationTotal == 100 && Player.reputationTotal == 100)) {
				GetComponent<AudioSource>().PlayOneShot(reputationIncreaseAudioClip);
			} else if(analysis.PreviousReputationTotal > Player.reputationTotal) {
				GetComponent<AudioSource>().PlayOneShot(reputationDecreaseAudioClip);
			}
		}
	}
	
	private void OnReputationChanged() {
		NGUITools.SetActive(analysis.idCardInfoWidget.gameObject, true);
		UILabel label = analysis.idCardInfoWidget.GetComponentInChildren<UILabel>();
		if(label != null) {
			if(Player.reputationLevel > analysis.PreviousReputationLevel) {
				label.text = ConversationData.gameText["#reputationup"].ToString();
			} else {
				label.text = ConversationData.gameText["#reputationdown"].ToString();
				label.color = Color.red;
			}
		}
		analysis.idCardInfoWidget.GetComponent<Animation>().Play("postGameTextSlide");
		analysis.idCardInfoWidget.FadeOutFinished = analysis.ShowNextButton;
		// The hook is cleared after this first use.
		analysis.nameBadge.ReputationChanged = null;
	}

}
