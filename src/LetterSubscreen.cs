/*
 * Shows a mail letter's text, either revealed by a typewriter effect or all at once, and then,
 * depending on the letter type, runs a follow-up reward sequence. SetupUnreadLetter starts the
 * reveal, and for challenge letters it adds xp and reputation to Player right away. If a kitty
 * message is open, the reveal starts paused and Update resumes it. After the reveal, a tap on the
 * fullscreen collider opens either the rep/XP badge overlay or the coin overlay. The badge
 * sequence then moves on through callbacks from LetterSubscreenAnimation and the name badge: XP in
 * (when xp > 0), reputation in, level messages, badge out, and finally a gift or the close button.
 */
using System.Collections;

using UnityEngine;

public class LetterSubscreen : MonoBehaviour
{
	public MailSubscreen mailSubscreen;
	public GiftLetterSubscreen giftSubscreen;

	public LetterSubscreenAnimation letterAnimation;

	public UILabel mainTextLabel;
	public GameObject closeButton;

	public GameObject[] letterDecorationObjects;

	public LetterPhoto letterPhoto;
	
	public DreamDate dreamDate;

	public LetterSubscreenOnlinePlayer onlinePlayerUI;

	public GameObject kittyHead;

	public GameObject stampObject;

	public GameObject repXPOverlay;
	public GameObject tapIcon;

	public GameObject fullscreenColliderObject;

	public GameObject coinRewardObject;

	public UILabel stampLabel;
	public UISprite stampSprite;
	public TweenAlpha stampTweenAlpha;

	public NameBadge nameBadge;

	/// <summary>
	/// Defaults that SetupUnreadLetter replaces; BadgeAnimateInComplete reads xp to decide whether
	/// the XP step runs.
	/// </summary>
	private uint xp = 30;
	private int reputation = 5;

	//XP stuff
	public UILabel xpLevelLabel;
	public UILabel reputationLabel;

	public UILabel repXPInfoLabel;

	public TweenAlpha xpTweenAlpha;
	public TweenAlpha reputationTweenAlpha;

	public AudioClip resultItem1AudioClip;
	public AudioClip resultItem2AudioClip;
	public AudioClip levelUpAudioClip;
	public AudioClip levelDownAudioClip;

	public AudioClip[] giftAudioClip;

	/// <summary>
	/// -1 means no gift; BadgeAnimateOutComplete opens the gift subscreen only when this is above
	/// -1.
	/// </summary>
	public int giftID = -1;

	/// <summary>
	/// Reputation level read before this letter's totals are added; OnReputationChanged compares it
	/// with the new level to choose the up or down message.
	/// </summary>
	private int previousPlayerLevel = 1;

	/// <summary>
	/// Coin reward for Facebook letters; zero or less skips the tap-to-show step and goes straight
	/// to the close button.
	/// </summary>
	public int coins;

	public AudioSource textAppearingAudioSource;
	public AudioClip gradeStampAudio;
	public AudioClip textAppearingAudio;

	private TypewriterEffect typewriterEffect;
	private LetterSubscreenCoinOverlay coinOverlay;

	/// <summary>
	/// Set by EnableTapToShowOverlay after its delay and cleared on the first tap, so the overlay
	/// opens once per letter.
	/// </summary>
	private bool canTapToShowOverlay;

	/// <summary>
	/// True while a reveal that began behind a kitty message is waiting for Update to resume it.
	/// </summary>
	private bool typewriterStartedPaused;

	public TypeOfLetter typeOfLetter;

	private void Start () 
	{
		coinOverlay = GetComponent<LetterSubscreenCoinOverlay>();
	}
	
	/// <summary>
	/// Checks every frame. The looping typing sound starts here rather than in SetupUnreadLetter
	/// when the reveal began paused.
	/// </summary>
	private void Update () 
	{
		if (typewriterStartedPaused && (Top.IsKittyMessageOpen() == false))
		{
			typewriterEffect.Resume();
			typewriterStartedPaused = false;

			textAppearingAudioSource.loop = true;
			textAppearingAudioSource.clip = textAppearingAudio;
			textAppearingAudioSource.Play();
		}
	}

	public void SetupUnreadLetter(string text, uint xp, int reputation)
	{
		Opened();

		// Any earlier effect is destroyed so that only one TypewriterEffect drives the label.
		if (typewriterEffect != null)
		{
			Destroy(typewriterEffect);
			typewriterEffect = null;
		}

		this.xp = xp;
		this.reputation = reputation;

		// The label holds the full text when the effect is added and Setup runs; it is emptied
		// only afterwards, below.
		mainTextLabel.UnlockScale();
		mainTextLabel.text = text;
		mainTextLabel.LockScale();
		typewriterEffect = mainTextLabel.gameObject.AddComponent<TypewriterEffect>();
		typewriterEffect.Setup();
		typewriterEffect.Finished = OnTypewriterFinished;
		typewriterEffect.charsPerSecond = 60;

		if (Top.IsKittyMessageOpen())
		{
			typewriterEffect.Pause();
			typewriterStartedPaused = true;
		}
		else
		{
			textAppearingAudioSource.loop = true;
			textAppearingAudioSource.clip = textAppearingAudio;
			textAppearingAudioSource.Play();
		}

		mainTextLabel.text = string.Empty;

		NGUITools.SetActive(stampObject, false);
		NGUITools.SetActive(closeButton, false);
		NGUITools.SetActive(tapIcon, false);
		// Enabled during the reveal so a tap reaches FullscreenColliderPressed, which skips to the
		// end.
		NGUITools.SetActive(fullscreenColliderObject, true);

		if (typeOfLetter == TypeOfLetter.ChallengeLetter)
		{
			// Read before the totals change. Example: level 3 here and 4 after
			// UpdateLevelAndReputation leads to the green "#reputationup" message later.
			previousPlayerLevel = Player.reputationLevel;
			NGUITools.SetActive(kittyHead, false);
			dreamDate.Hide();

			nameBadge.Populate();
			
			// The totals are applied when the letter is set up, not when the reward overlay later
			// plays.
			Player.xpTotal += xp;
			Player.reputationTotal += reputation;
			
			Player.UpdateLevelAndReputation();
			
			// A loss is recorded as a positive count, for example -5 becomes 5 under "Reputation
			// Down". Zero records neither stat.
			if (reputation < 0)
			{
				Top.Stats.UpdateStat("Reputation Down", Mathf.Abs(reputation));
			}
			else if (reputation > 0)
			{
				Top.Stats.UpdateStat("Reputation Up", reputation);	
			}
			
			xpLevelLabel.text = xp.ToString();
			reputationLabel.text = reputation.ToString();
			
			// Zero counts as a gain and is shown in green.
			if (reputation >= 0)
			{
				reputationLabel.color = Color.green;
			}
			else
			{
				reputationLabel.color = Color.red;
			}

			stampTweenAlpha.ResetToBeginning();
			stampTweenAlpha.enabled = true;
		}
		else if (typeOfLetter == TypeOfLetter.AvatarLetter)
		{
			NGUITools.SetActive(kittyHead, false);
		}
		else
		{
			NGUITools.SetActive(kittyHead, true);
			letterPhoto.Hide();
			dreamDate.Hide();
		}
	}

	/// <summary>
	/// Shows the text at once with no reveal: it stops the typing sound, clears the paused flag,
	/// and shows the close button. Player totals are not touched, and challenge letters get their
	/// stamp immediately.
	/// </summary>
	public void SetText(string text)
	{
		Opened();
		
		if (typewriterEffect != null)
		{
			Destroy(typewriterEffect);
			typewriterEffect = null;
		}

		textAppearingAudioSource.Stop();
		typewriterStartedPaused = false;

		mainTextLabel.UnlockScale();
		mainTextLabel.text = text;
		mainTextLabel.LockScale();

		if (typeOfLetter == TypeOfLetter.ChallengeLetter)
		{
			NGUITools.SetActive(stampObject, true);
			NGUITools.SetActive(kittyHead, false);
			dreamDate.Hide();
		}
		else if (typeOfLetter == TypeOfLetter.AvatarLetter)
		{
			NGUITools.SetActive(kittyHead, false);
			NGUITools.SetActive(stampObject, false);
		}
		else
		{
			NGUITools.SetActive(stampObject, false);
			letterPhoto.Hide();
			NGUITools.SetActive(kittyHead, true);
			dreamDate.Hide();
		}

		NGUITools.SetActive(closeButton, true);
		NGUITools.SetActive(fullscreenColliderObject, false);
		NGUITools.SetActive(tapIcon, false);

		stampTweenAlpha.enabled = false;
	}

	/// <summary>
	/// Hides every decoration first. -1 leaves them all hidden, 1 to Length-1 shows that entry, and
	/// any other value shows entry 0. Example: with 3 objects, level 5 shows index 0. A null array
	/// does nothing.
	/// </summary>
	public void SetLetterDecorationLevel(int level)
	{
		if (letterDecorationObjects != null)
		{
			for (int i = 0; i < letterDecorationObjects.Length; ++i)
			{
				NGUITools.SetActive(letterDecorationObjects[i], false);
			}

			if (level == -1)
			{
				return;
			}

			if (level > 0 && level < letterDecorationObjects.Length)
			{
				NGUITools.SetActive(letterDecorationObjects[level], true);
			}
			else
			{
				NGUITools.SetActive(letterDecorationObjects[0], true);
			}
		}
	}

	public void SetStampGrade(string grade, bool goodColor)
	{
		stampLabel.text = grade;
		
		// The stat name includes the grade text, so "A" is recorded as "Letter Grade A".
		Top.Stats.UpdateStat("Letter Grade " + grade);

		if (goodColor)
		{
			stampLabel.color = Color.green;
			stampSprite.color = Color.green;
		}
		else
		{
			stampLabel.color = Color.red;
			stampSprite.color = Color.red;
		}
	}

	/// <summary>
	/// The collider is hidden on every tap. A tap during the reveal skips it; a tap after
	/// EnableTapToShowOverlay opens the overlay that matches the letter type.
	/// </summary>
	public void FullscreenColliderPressed()
	{
		NGUITools.SetActive(fullscreenColliderObject, false);

		if (typewriterEffect != null)
		{
			SkipTypewriter();
		}
		else if (canTapToShowOverlay)
		{
			NGUITools.SetActive(tapIcon, false);
			canTapToShowOverlay = false;

			if (typeOfLetter == TypeOfLetter.ChallengeLetter)
			{
				ShowRepXPOverlay();
			}
			else if (typeOfLetter == TypeOfLetter.FacebookLetter)
			{
				ShowCoinOverlay();
			}
		}
	}

	#region Util

	private void Opened()
	{
		NGUITools.SetActiveSelf(coinRewardObject, false);
	}

	/// <summary>
	/// Clearing the reference sends the next tap to the overlay branch of
	/// FullscreenColliderPressed.
	/// </summary>
	private void SkipTypewriter()
	{
		if (typewriterEffect != null)
		{
			typewriterEffect.ForceEnd();
			typewriterEffect = null;
		}
	}

	private void SetCharacter(CharacterBody characterBody, Character character)
	{
		characterBody.character = character;
		characterBody.GenerateCharacter();
	}

	/// <summary>
	/// Unhooks itself and stops the typing sound. Challenge letters then play the stamp, and
	/// Facebook letters with coins wait for a tap; all other cases show the close button.
	/// </summary>
	private void OnTypewriterFinished()
	{
		typewriterEffect.Finished = null;
		textAppearingAudioSource.Stop();

		if (typeOfLetter == TypeOfLetter.ChallengeLetter)
		{
			NGUITools.SetActive(stampObject, true);

			stampObject.GetComponent<Animation>().Play("letterStamp");

			textAppearingAudioSource.PlayOneShot(gradeStampAudio);

			StartCoroutine(EnableTapToShowOverlay());
		}
		else if (typeOfLetter == TypeOfLetter.FacebookLetter)
		{
			if (coins > 0)
			{
				StartCoroutine(EnableTapToShowOverlay());
			}
			else
			{
				ShowCloseButton();
			}
		}
		else
		{
			ShowCloseButton();
		}
	}

	private IEnumerator EnableTapToShowOverlay()
	{
		// The 0.7 s pause keeps a tap from opening the overlay right after the reveal ends.
		yield return new WaitForSeconds(0.7f);

		NGUITools.SetActive(fullscreenColliderObject, true);
		NGUITools.SetActive(tapIcon, true);
		canTapToShowOverlay = true;
	}

	private void ShowCoinOverlay()
	{
		NGUITools.SetActiveSelf(coinRewardObject, true);
		coinOverlay.Populate(coins);
	}

	private void ShowRepXPOverlay()
	{
		letterAnimation.ShowRepXPOverlay();
	}

	#endregion

	#region Animation Sequence

	/// <summary>
	/// Reached through LetterSubscreenAnimation when the badge-in clip ends. With xp at 0, the
	/// sequence goes straight to reputation.
	/// </summary>
	public void BadgeAnimateInComplete()
	{
		if (xp > 0)
		{
			AnimateXPIn();
		}
		else
		{
			AnimateRepIn();
		}
	}

	/// <summary>
	/// The final step of the badge sequence: it either hands the gift to the gift subscreen and the
	/// mail subscreen, or ends with the close button.
	/// </summary>
	public void BadgeAnimateOutComplete()
	{
		NGUITools.SetActive(repXPOverlay, false);

		if (giftID > -1)
		{
			giftSubscreen.Populate(giftID);
			mailSubscreen.GiftAwarded(giftID);
		}
		else
		{
			ShowCloseButton();
		}
	}
	
	public void ShowCloseButton()
	{
		NGUITools.SetActive(fullscreenColliderObject, false);
		NGUITools.SetActive(closeButton.gameObject, true);
	}

	private void AnimateXPIn()
	{
		NGUITools.SetActive(xpTweenAlpha.gameObject, true);
		xpTweenAlpha.transform.localPosition = new Vector3(0, 80, 0);
		xpTweenAlpha.transform.localScale = Vector3.one;

		xpTweenAlpha.ResetToBeginning();
		xpTweenAlpha.PlayForward();
	}

	public void XPFadeComplete()
	{
		StartCoroutine(XPFadeCompleteCoroutine());
	}

	/// <summary>
	/// Waits 0.75 s after the XP fade before playing the XP clip.
	/// </summary>
	private IEnumerator XPFadeCompleteCoroutine()
	{
		yield return new WaitForSeconds(0.75f);

		letterAnimation.PlayXPAnimation();
	}

	/// <summary>
	/// Hands the XP fill to the name badge. A level change pauses it through OnLevelChanged, and
	/// when the fill ends, AnimateXPOut leads into the reputation step.
	/// </summary>
	public void XPAnimationFinished()
	{
		nameBadge.FillScores(false, true);
		nameBadge.LevelChanged = OnLevelChanged;
		nameBadge.ScoreAnimationFinished = AnimateXPOut;
		NGUITools.SetActive(xpTweenAlpha.gameObject, false);
	}

	/// <summary>
	/// Shows the "#analysisscreen07" text; the badge resumes filling once that label's fade-out
	/// finishes.
	/// </summary>
	private void OnLevelChanged()
	{
		NGUITools.SetActive(repXPInfoLabel.gameObject, true);
		FadeOutWidget fadeOutWidget = repXPInfoLabel.GetComponent<FadeOutWidget>();
		fadeOutWidget.gameObject.GetComponentInChildren<UILabel>().text = ConversationData.gameText["#analysisscreen07"];
		fadeOutWidget.FadeOutFinished = nameBadge.ResumeAnimation;
		fadeOutWidget.GetComponent<Animation>().Play("letterAnimateInfoText");
	}

	private void AnimateXPOut()
	{
		 StartCoroutine(XPHoldAndAnimateOut());
	}

	/// <summary>
	/// Holds 0.35 s after the XP fill, then starts the reputation step.
	/// </summary>
	private IEnumerator XPHoldAndAnimateOut()
	{
		yield return new WaitForSeconds(0.35f);

		AnimateRepIn();
	}

	public void AnimateRepIn()
	{
		NGUITools.SetActive(reputationTweenAlpha.gameObject, true);
		reputationTweenAlpha.transform.localPosition = new Vector3(0, 80, 0);
		reputationTweenAlpha.transform.localScale = Vector3.one;

		reputationTweenAlpha.ResetToBeginning();
		reputationTweenAlpha.PlayForward();
		GetComponent<AudioSource>().PlayOneShot(resultItem1AudioClip);
	}

	public void RepFadeComplete()
	{
		StartCoroutine(RepFadeCompleteCoroutine());
	}
	
	/// <summary>
	/// Waits 0.75 s, then plays the rep clip, with the result sound delayed a further 0.4 s.
	/// </summary>
	private IEnumerator RepFadeCompleteCoroutine()
	{
		yield return new WaitForSeconds(0.75f);

		GetComponent<AudioSource>().clip = resultItem2AudioClip;
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().PlayDelayed(0.4f);
		letterAnimation.PlayRepAnimation();
	}
	
	/// <summary>
	/// Registers both badge callbacks, so the step can end either through OnReputationChanged or
	/// through AnimateRepOut directly.
	/// </summary>
	public void RepAnimationFinished()
	{
		nameBadge.FillRepMeter(true);
		nameBadge.ReputationAnimationFinished = AnimateRepOut;
		nameBadge.ReputationChanged = OnReputationChanged;

		NGUITools.SetActive(reputationTweenAlpha.gameObject, false);
	}

	/// <summary>
	/// Shows an up or down message when the level moved and continues to AnimateRepOut after its
	/// fade; otherwise it continues at once.
	/// </summary>
	private void OnReputationChanged()
	{
		bool reputationChanged = true;

		if (previousPlayerLevel < Player.reputationLevel)
		{
			repXPInfoLabel.text = ConversationData.gameText["#reputationup"].ToString();
			repXPInfoLabel.color = Color.green;
			GetComponent<AudioSource>().PlayOneShot(levelUpAudioClip);
		}
		else if (previousPlayerLevel > Player.reputationLevel)
		{
			repXPInfoLabel.text = ConversationData.gameText["#reputationdown"].ToString();
			repXPInfoLabel.color = Color.red;
			GetComponent<AudioSource>().PlayOneShot(levelDownAudioClip);
		}
		else
		{
			reputationChanged = false;
		}

		if (reputationChanged)
		{
			NGUITools.SetActive(repXPInfoLabel.gameObject, true);
			FadeOutWidget fadeOutWidget = repXPInfoLabel.GetComponent<FadeOutWidget>();
			fadeOutWidget.FadeOutFinished = AnimateRepOut;
			fadeOutWidget.GetComponent<Animation>().Play("letterAnimateInfoText");
		}
		else
		{
			AnimateRepOut();
		}

		Top.Stats.UpdateStat("Reputation", reputation);

		// Both callbacks are cleared here so the badge cannot start AnimateRepOut again through
		// them.
		nameBadge.ReputationAnimationFinished = null;
		nameBadge.ReputationChanged = null;
	}

	private void AnimateRepOut()
	{
		StartCoroutine(RepHoldAndAnimateOut());
	}

	/// <summary>
	/// Hides the reputation widgets, waits 0.2 s, then plays badge-out, which ends in
	/// BadgeAnimateOutComplete.
	/// </summary>
	private IEnumerator RepHoldAndAnimateOut()
	{
		NGUITools.SetActive(reputationTweenAlpha.gameObject, false);
		NGUITools.SetActive(repXPInfoLabel.gameObject, false);

		yield return new WaitForSeconds(0.2f);

		letterAnimation.AnimateBadgeOut();
	}

	#endregion
}
