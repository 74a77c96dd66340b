/*
 * Shows the player's name badge: portrait, level, XP bar, job title, quote and a reputation meter
 * with an arrow. Populate loads the current Player values and draws them at once. FillScores(true,
 * true) and FillRepMeter(true) instead start animations that Update advances each frame from the
 * badge's own values toward Player's totals. An XP animation pauses at each level-up after raising
 * LevelChanged and only continues after ResumeAnimation; ScoreAnimationFinished, ReputationChanged
 * and ReputationAnimationFinished are raised as the other stages are reached.
 */
using System;
using UnityEngine;

public class NameBadge : MonoBehaviour
{
    public delegate void EventHandler();

    public UnityEngine.Animation levelHeartAnimation;

    /// <summary>
    /// XP threshold of the current level as read from Player; uiLastLevelXPScore follows the
    /// animated level instead and is the bar's lower bound during animation.
    /// </summary>
    private int lastLevelXPScore;

    public UnityEngine.Color[] levelColour;

    public CharacterBody characterSprites;

    public NameBadge.EventHandler ScoreAnimationFinished;

    public NameBadge.EventHandler ReputationAnimationFinished;

    public NameBadge.EventHandler LevelChanged;

    public NameBadge.EventHandler ReputationChanged;

    /// <summary>
    /// Displayed XP, which counts up toward Player.xpTotal while animateXP is set.
    /// </summary>
    private float playerXP;

    private int nextLevelXP;

    private int uiLastLevelXPScore;

    /// <summary>
    /// Displayed reputation, which moves toward Player.reputationTotal while animateRep is set.
    /// </summary>
    private float reputationTotal;

    private float reputationChangeRate;

    /// <summary>
    /// XP per second the bar fills at; for example, 120 XP of gain takes two seconds.
    /// </summary>
    private float xpUpSpeed = 60f;

    private int playerLevel = 1;

    public UISlider levelSlider;

    public UnityEngine.GameObject arrowRotate;

    public UILabel levelNumberText;

    public UILabel levelQuoteText;

    public UILabel playerName;

    public UILabel jobTitle;

    public UILabel reputationText;

    public UnityEngine.GameObject hiParentObject;

    public UnityEngine.GameObject prestigeParentObject;

    public UILabel prestigeLabel;

    private bool animateRep;

    private bool animateXP;

    /// <summary>
    /// Set at each animated level-up; while it is set, Update advances neither animation.
    /// </summary>
    private bool animationPaused;

    public UnityEngine.Animation reputationTextAnimation;

    public UnityEngine.Animation reputationMeterAnimation;

    private int previousReputationLevel = 1;

    /// <summary>
    /// Restarts the XP pulse whenever it ends, so the bar keeps pulsing until the XP count-up
    /// finishes.
    /// </summary>
    private void Update()
    {
        if (!this.animationPaused)
        {
            this.FillScoresAnimated();
            this.FillRepMeterAnimated();
            if (this.animateXP && !base.GetComponent<UnityEngine.Animation>().isPlaying)
            {
                this.PlayXPBarPulsateAnimation();
            }
        }
    }

    public void Populate()
    {
        this.characterSprites.character = Player.character;
        this.characterSprites.GenerateCharacter();
        this.characterSprites.charAnim.idleAnimate = false;
        this.characterSprites.charAnim.SnapPlayer();
        this.characterSprites.charAnim.ChangeExpression("default player");
        this.characterSprites.charAnim.DontBlink();
        this.playerName.text = Player.playerName;
        this.nextLevelXP = Player.nextLevelXP;
        this.playerXP = (float)Player.xpTotal;
        this.playerLevel = Player.level;
        this.reputationTotal = (float)Player.reputationTotal;
        this.previousReputationLevel = Player.reputationLevel;
        // At level 1 the lower threshold keeps its current value, which is 0 on a fresh badge.
        if (Player.level > 1)
        {
            this.lastLevelXPScore = int.Parse(ConversationData.level_thresholds[Player.level][2]);
        }
        this.uiLastLevelXPScore = this.lastLevelXPScore;
        this.FillScores();
        // A player who has completed the game at least once sees the prestige count instead of the
        // hi element.
        if (Player.gameCompletedCount > 0)
        {
            NGUITools.SetActive(this.hiParentObject, false);
            NGUITools.SetActive(this.prestigeParentObject, true);
            if (this.prestigeLabel != null)
            {
                this.prestigeLabel.text = Player.gameCompletedCount.ToString();
            }
        }
        else
        {
            NGUITools.SetActive(this.hiParentObject, true);
            NGUITools.SetActive(this.prestigeParentObject, false);
        }
    }

    public void FillScores()
    {
        this.FillScores(true, false);
    }

    /// <summary>
    /// Animated, it only starts the count-up and ignores fillRepMeter. Otherwise it reloads Player
    /// values and redraws at once; in that branch animated is false, so the reputation meter is
    /// also drawn without animation.
    /// </summary>
    public void FillScores(bool fillRepMeter, bool animated)
    {
        if (animated)
        {
            this.animateXP = true;
            this.PlayXPBarPulsateAnimation();
        }
        else
        {
            this.playerLevel = Player.level;
            this.nextLevelXP = Player.nextLevelXP;
            this.playerXP = (float)Player.xpTotal;
            this.lastLevelXPScore = int.Parse(ConversationData.level_thresholds[Player.level][2]);
            this.uiLastLevelXPScore = this.lastLevelXPScore;
            this.LevelUp();
            this.levelNumberText.text = Player.level + string.Empty;
            // The bar shows progress within the current level; for example, 150 XP between
            // thresholds 100 and 300 gives (150 - 100) / (300 - 100) = 0.25.
            this.levelSlider.value = (float)((long)Player.xpTotal - this.lastLevelXPScore) / (float)(Player.nextLevelXP - this.lastLevelXPScore);
            if (fillRepMeter)
            {
                this.FillRepMeter(animated);
            }
        }
    }

    private void FillScoresAnimated()
    {
        if (this.animateXP)
        {
            this.playerXP += this.xpUpSpeed * Time.deltaTime;
            // Crossing the upper bound raises the displayed level, makes the old bound the new
            // lower bound and reads the next bound from the following level_thresholds row; this
            // only happens while Player.level is below 20.
            if (this.playerXP >= (float)this.nextLevelXP && Player.level < 20)
            {
                this.playerLevel++;
                this.uiLastLevelXPScore = this.nextLevelXP;
                this.nextLevelXP = int.Parse(ConversationData.level_thresholds[this.playerLevel + 1][2]);
                if (this.levelHeartAnimation != null)
                {
                    this.levelHeartAnimation.Play("pulsate");
                }
                this.LevelUp();
                this.animationPaused = true;
                if (this.LevelChanged != null)
                {
                    this.LevelChanged();
                }
            }
            else if (this.playerXP > (float)Player.xpTotal)
            {
                // Overshoot is clamped to the real total before ScoreAnimationFinished is raised.
                this.playerXP = (float)Player.xpTotal;
                this.animateXP = false;
                if (this.ScoreAnimationFinished != null)
                {
                    this.ScoreAnimationFinished();
                }
            }
            this.levelNumberText.text = this.playerLevel + string.Empty;
            this.levelSlider.value = (this.playerXP - (float)this.uiLastLevelXPScore) / (float)(this.nextLevelXP - this.uiLastLevelXPScore);
        }
    }

    /// <summary>
    /// Changes the stored Player total and redraws the meter at once, without animation.
    /// </summary>
    public void AddReputation(int amount)
    {
        Player.reputationTotal += amount;
        this.FillRepMeter();
    }

    /// <summary>
    /// Draws the job title and quote from columns 13 and 14 of the level_thresholds row for
    /// playerLevel, wrapping values above 20 back to 1; Spanish text gets gendered words filled in
    /// from the character's gender.
    /// </summary>
    public void LevelUp()
    {
        if (this.playerLevel > 20)
        {
            this.playerLevel = 1;
        }
        string titleKey = ConversationData.level_thresholds[this.playerLevel][13];
        string title = ConversationData.gameText[titleKey];
        if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish)
        {
            title = TranslationText.ReplaceSpanishGenderText(title, (Gender)Player.character.genderNumber);
        }
        this.jobTitle.text = title;
        string quoteKey = ConversationData.level_thresholds[this.playerLevel][14];
        string quote = ConversationData.gameText[quoteKey];
        if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish)
        {
            quote = TranslationText.ReplaceSpanishGenderText(quote, (Gender)Player.character.genderNumber);
        }
        this.levelQuoteText.text = quote;
    }

    public void FillRepMeter()
    {
        this.FillRepMeter(false);
    }

    /// <summary>
    /// Animated, it sets a rate of 50 units per second toward Player.reputationTotal and lets
    /// FillRepMeterAnimated run; otherwise it snaps the text, colour, expression and arrow to the
    /// Player values.
    /// </summary>
    public void FillRepMeter(bool animated)
    {
        if (animated)
        {
            if ((float)Player.reputationTotal >= this.reputationTotal)
            {
                this.reputationChangeRate = 50f;
            }
            else
            {
                this.reputationChangeRate = -50f;
            }
            this.animateRep = true;
            if (this.reputationMeterAnimation != null)
            {
                this.reputationMeterAnimation.Play("pulsate");
            }
        }
        else
        {
            this.reputationTotal = (float)Player.reputationTotal;
            this.previousReputationLevel = Player.reputationLevel;
            this.UpdateReputationTextFromLevel(Player.reputationLevel);
            // The arrow turns -1.8 degrees per reputation point; for example, 50 points rotates it
            // -90 degrees around z.
            this.arrowRotate.transform.localEulerAngles = new Vector3(0f, 0f, (float)Player.reputationTotal * -1.8f);
        }
    }

    /// <summary>
    /// Must be called after LevelChanged to continue a paused XP animation.
    /// </summary>
    public void ResumeAnimation()
    {
        this.animationPaused = false;
        this.PlayXPBarPulsateAnimation();
    }

    private void FillRepMeterAnimated()
    {
        if (this.animateRep)
        {
            this.reputationTotal += this.reputationChangeRate * Time.deltaTime;
            int reputationLevelFromTotal = Player.GetReputationLevelFromTotal((int)this.reputationTotal);
            this.UpdateReputationTextFromLevel(reputationLevelFromTotal);
            // A level change, ignoring level 0 on either side, pulses the text and raises
            // ReputationChanged; the end check is skipped on that frame, so movement continues.
            if (this.previousReputationLevel > 0 && reputationLevelFromTotal > 0 && reputationLevelFromTotal != this.previousReputationLevel)
            {
                if (this.reputationTextAnimation != null)
                {
                    this.reputationTextAnimation.Play("pulsate");
                }
                if (this.ReputationChanged != null)
                {
                    this.ReputationChanged();
                }
            }
            else if (this.reputationChangeRate > 0f)
            {
                // Stops once the displayed total passes the target in the current direction, then
                // snaps it to the exact total.
                if ((double)this.reputationTotal > Player.reputationTotal)
                {
                    this.animateRep = false;
                    this.reputationTotal = (float)Player.reputationTotal;
                    if (this.ReputationAnimationFinished != null)
                    {
                        this.ReputationAnimationFinished();
                    }
                }
            }
            else if (this.reputationChangeRate < 0f)
            {
                if (this.reputationTotal < (float)Player.reputationTotal)
                {
                    this.animateRep = false;
                    this.reputationTotal = (float)Player.reputationTotal;
                    if (this.ReputationAnimationFinished != null)
                    {
                        this.ReputationAnimationFinished();
                    }
                }
            }
            // Stored every frame, so only the frame where the level changes counts as a change.
            this.previousReputationLevel = reputationLevelFromTotal;
            this.arrowRotate.transform.localEulerAngles = new Vector3(0f, 0f, this.reputationTotal * -1.8f);
        }
    }

    private void PlayXPBarPulsateAnimation()
    {
        if (base.GetComponent<UnityEngine.Animation>() != null)
        {
            base.GetComponent<UnityEngine.Animation>().Play("xpBarPulsate");
        }
    }

    public void UpdateReputationTextFromLevel(int reputationLevel)
    {
        this.reputationText.text = this.GetReputationTextFromLevel(reputationLevel);
        this.reputationText.color = this.GetReputationColourFromLevel(reputationLevel);
        this.CharacterExpressionFromLevel(reputationLevel);
    }

    /// <summary>
    /// Levels 2 to 5 get #title02 to #title05; 0, 1 and any other value share #title01.
    /// </summary>
    public string GetReputationTextFromLevel(int reputationLevel)
    {
        switch (reputationLevel)
        {
            case 0:
                return ConversationData.gameText["#title01"];
            case 1:
                return ConversationData.gameText["#title01"];
            case 2:
                return ConversationData.gameText["#title02"];
            case 3:
                return ConversationData.gameText["#title03"];
            case 4:
                return ConversationData.gameText["#title04"];
            case 5:
                return ConversationData.gameText["#title05"];
            default:
                return ConversationData.gameText["#title01"];
        }
    }

    /// <summary>
    /// levelColour needs at least 5 entries; levels 2 to 5 use index level - 1, and every other
    /// value uses index 0.
    /// </summary>
    public Color GetReputationColourFromLevel(int reputationLevel)
    {
        switch (reputationLevel)
        {
            case 0:
                return this.levelColour[0];
            case 1:
                return this.levelColour[0];
            case 2:
                return this.levelColour[1];
            case 3:
                return this.levelColour[2];
            case 4:
                return this.levelColour[3];
            case 5:
                return this.levelColour[4];
            default:
                return this.levelColour[0];
        }
    }

    /// <summary>
    /// The expression follows reputation from sad (level 0, 1 or any unlisted value) up to ecstatic
    /// at 5, then the pose is snapped and blinking stopped.
    /// </summary>
    private void CharacterExpressionFromLevel(int reputationLevel)
    {
        switch (reputationLevel)
        {
            case 0:
            default:
                this.characterSprites.charAnim.ChangeExpression("sad");
                break;
            case 1:
                this.characterSprites.charAnim.ChangeExpression("sad");
                break;
            case 2:
                this.characterSprites.charAnim.ChangeExpression("default");
                break;
            case 3:
                this.characterSprites.charAnim.ChangeExpression("content");
                break;
            case 4:
                this.characterSprites.charAnim.ChangeExpression("happy");
                break;
            case 5:
                this.characterSprites.charAnim.ChangeExpression("ecstatic");
                break;
        }
        this.characterSprites.charAnim.SnapPlayer();
        this.characterSprites.charAnim.DontBlink();
    }
}
