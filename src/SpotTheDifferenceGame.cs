/*
 * Runs one spot-the-difference round. DoFadeAndCharacterRegen fades out and has the helper change
 * one random feature of the candidate; Populate shows the answer buttons. The player selects a
 * type and confirms it. The round state is changedAppearanceType plus newPartInfo and
 * previousPartInfo, and it is compared against selectedAppearanceType on confirm. A coroutine
 * chain then shows the result, flashes the old and new look, and reports correctDecision to
 * spotTheDifference.GameResult. A paid cheat greys out one wrong button, at most once per
 * Populate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpotTheDifferenceGame : MonoBehaviour
{
    /// <summary>
    /// MakeCharacterDifferent casts Random.Range(0, 6) to this enum, so its six members must stay
    /// mapped to 0 through 5.
    /// </summary>
    public enum AppearanceType
    {
        HairAccessory,
        Hair,
        HairColour,
        GlassesEarring,
        MakeupFaceHair,
        Clothes
    }

    public SpotTheDifference spotTheDifference;
    public FadeAnim fadeAnim;
    public GameObject uiParent, partParent;
    public GameObject tickObject;
    public SpotTheDifferenceButton[] buttons;
    public CharacterBody characterBody;
    public UIButton confirmButton;
    public UIButton cheatButton;
    public UILabel partLabel;
    public UILabel resultLabel;
    public UILabel cheatCostLabel;
    public AudioClip candidateLeaveAudio;
    public AudioClip candidateReturnAudio;
    public AudioClip kittyAppearAudio;

    /// <summary>
    /// Shares characterBody with this game; the reference is assigned in DoFadeAndCharacterRegen.
    /// </summary>
    private SpotTheDifferenceAppearanceHelper appearanceHelper = new SpotTheDifferenceAppearanceHelper();

    /// <summary>
    /// Both default to Clothes; the selected type only matters after a button click, since the
    /// confirm button stays hidden until then.
    /// </summary>
    private SpotTheDifferenceGame.AppearanceType selectedAppearanceType = AppearanceType.Clothes;
    private SpotTheDifferenceGame.AppearanceType changedAppearanceType = AppearanceType.Clothes;

    /// <summary>
    /// The wrong button greyed out by the cheat; null means the cheat has not been used this round.
    /// </summary>
    private SpotTheDifferenceButton disabledButton;
    /// <summary>
    /// Values after and before the change, filled by the helper and replayed alternately by
    /// ChangeParts.
    /// </summary>
    private AppearancePartInfo newPartInfo;
    private AppearancePartInfo previousPartInfo;
    private bool correctDecision;
    private uint cheatCost;

    public void Populate()
    {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActiveSelf(uiParent, true);

        NGUITools.SetActive(cheatButton.gameObject, true);

        NGUITools.SetActive(partParent, false);
        NGUITools.SetActive(resultLabel.gameObject, false);
        NGUITools.SetActive(tickObject, false);
        NGUITools.SetActive(confirmButton.gameObject, false);

        characterBody.charAnim.idleAnimate = false;

        // Clearing this re-arms the cheat for the new round.
        disabledButton = null;

        // Every button goes back to pink and clickable at the start of a round.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetSelected(false);
        }

        cheatCost = PriceHelper.GetPriceFromHash("#price_spot_difference_cheat");
        cheatCostLabel.text = cheatCost.ToString();

        correctDecision = false;

        // On the first visit the tutorial is shown, and the Kitty prompt waits for
        // OnTutorialComplete.
        if (!Player.tutorial.HasSeenMessage("#tutorial54"))
        {
            Top.ShowTutorialMessage("#tutorial54");
            Top.SetTutorialCallback(OnTutorialComplete);
        }
        else
        {
            ShowKitty();
        }

        spotTheDifference.restaurantFlow.PlayGenericHUDAppearSoundEffect();
    }

    public void DoFadeAndCharacterRegen()
    {
        // The helper must get characterBody before MakeCharacterDifferent calls into it.
        appearanceHelper.characterBody = characterBody;

        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(uiParent, false);

        fadeAnim.target = gameObject;

        string leavingText = ConversationData.gameText["#spotdiff08"];

        fadeAnim.Fade(leavingText);

        MakeCharacterDifferent();
    }

    /// <summary>
    /// Callback from FadeAnim
    /// </summary>
    public void FinishedFade()
    {
        spotTheDifference.GameFinishedFade();
    }

    public void SelectAppearance(SpotTheDifferenceButton button)
    {
        // The cheat-disabled button is skipped because SetSelected would turn it pink and
        // clickable again.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] != disabledButton)
            {
                buttons[i].SetSelected(false);
            }
        }

        button.SetSelected(true);

        if (Top.IsKittyMessageOpen())
        {
            Top.Kitty.ForceHide(true);
        }

        NGUITools.SetActive(partParent, true);
        partParent.GetComponent<Animation>().Play("generalBounceIn");

        NGUITools.SetActive(tickObject, true);

        // The confirm button bounces in on the first selection only, not on each change of choice.
        if (!confirmButton.gameObject.activeSelf)
        {
            NGUITools.SetActive(confirmButton.gameObject, true);
            confirmButton.gameObject.GetComponent<Animation>().Play("generalBounceIn");
        }

        partLabel.text = GetNameFromAppearanceType(button.appearance);

        selectedAppearanceType = button.appearance;

        spotTheDifference.restaurantFlow.PlayGenericSelectSoundEffect();
    }

    public void ConfirmAppearance()
    {
        spotTheDifference.restaurantFlow.PlayGenericSelectSoundEffect();

        // Correct only when the chosen type equals the type the helper actually changed.
        if (selectedAppearanceType == changedAppearanceType)
        {
            correctDecision = true;
            resultLabel.text = ConversationData.gameText["#spotgame01"];
            resultLabel.color = Color.green;
            resultLabel.effectColor = new Color(0.0f, 0.35f, 0.07f);
        }
        else
        {
            correctDecision = false;
            resultLabel.text = ConversationData.gameText["#spotgame02"];
            resultLabel.color = Color.red;
            resultLabel.effectColor = new Color(0.35f, 0.0f, 0.0f);
        }

        // No cheating is possible once an answer is in.
        NGUITools.SetActive(cheatButton.gameObject, false);

        StartCoroutine(AnimateResultLabelAndContinue());
    }

    public void CheatButtonClicked()
    {
        if (Player.HasEnoughCoins((int)cheatCost))
        {
            Top.RemoveCoinsFromPlayer(cheatCost);

            // Draws random buttons until it finds one whose type was not the changed one; the loop
            // is skipped when a button is already disabled.
            while (disabledButton == null)
            {
                int randomButton = Random.Range(0, buttons.Length);

                if (buttons[randomButton].appearance != changedAppearanceType)
                {
                    disabledButton = buttons[randomButton];
                }
            }

            // gameOver false: if the player had this button selected, SelectedButtonDisabled hides
            // the confirm controls and shows the prompt again.
            disabledButton.SetDisabled(false);

            NGUITools.SetActive(cheatButton.gameObject, false);

            spotTheDifference.restaurantFlow.PlayMoneySoundEffect();

            Top.Stats.Analytics.CheatUsed("Spot the Difference");
            Top.Stats.UpdateStat("Times Cheated");
            Top.Stats.UpdateStat("Coins spent on Cheating", (float)cheatCost);
        }
        else
        {
            // Without enough coins Kitty comments instead, and OnMessageFinished restores the
            // prompt afterwards when nothing is selected.
            KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
            kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;

            Top.Kitty.MessageFinished = OnMessageFinished;

            Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageUI);
        }
    }

    /// <summary>
    /// Returns the screen to its no-selection state after the cheat greys out the selected button.
    /// </summary>
    public void SelectedButtonDisabled()
    {
        NGUITools.SetActive(confirmButton.gameObject, false);
        NGUITools.SetActive(partParent, false);
        NGUITools.SetActive(tickObject, false);

        ShowKitty();
    }

    private string GetNameFromAppearanceType(SpotTheDifferenceGame.AppearanceType appearanceType)
    {
        switch (appearanceType)
        {
            case SpotTheDifferenceGame.AppearanceType.HairAccessory:
                return ConversationData.gameText["#spotdiff01"];

            case SpotTheDifferenceGame.AppearanceType.Hair:
                return ConversationData.gameText["#spotdiff02"];

            case SpotTheDifferenceGame.AppearanceType.HairColour:
                return ConversationData.gameText["#spotdiff03"];

            case SpotTheDifferenceGame.AppearanceType.GlassesEarring:
                return ConversationData.gameText["#spotdiff06"];

            case SpotTheDifferenceGame.AppearanceType.MakeupFaceHair:
                // genderNumber 0 gets the facial-hair label and any other value the make-up label,
                // matching the helper's split.
                if (Top.candidate.genderNumber == 0)
                {
                    return ConversationData.gameText["#spotdiff04"];
                }
                else
                {
                    return ConversationData.gameText["#spotdiff05"];
                }

            case SpotTheDifferenceGame.AppearanceType.Clothes:
                return ConversationData.gameText["#spotdiff07"];

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Locks all buttons and pauses 1.1 s. It then shows the result for 1.25 s and fades it over
    /// 0.5 s. Finally it relabels the part panel with the type that really changed, which may
    /// differ from the player's choice, and starts the flashing.
    /// </summary>
    private IEnumerator AnimateResultLabelAndContinue()
    {
        NGUITools.SetActive(confirmButton.gameObject, false);
        NGUITools.SetActive(partParent, false);

        for (int i = 0; i < buttons.Length; i++)
        {
            // gameOver true stops SetDisabled from calling SelectedButtonDisabled for the selected
            // button.
            buttons[i].SetDisabled(true);
        }

        characterBody.charAnim.ChangeExpression("worried player");

        yield return new WaitForSeconds(1.1f);

        NGUITools.SetActive(resultLabel.gameObject, true);

        TweenAlpha alphaTween = resultLabel.GetComponent<TweenAlpha>();

        if (alphaTween != null)
        {
            alphaTween.PlayForward();
            alphaTween.ResetToBeginning();
            alphaTween.PlayForward();
        }

        TweenPosition positionTween = resultLabel.GetComponent<TweenPosition>();

        if (positionTween != null)
        {
            positionTween.ResetToBeginning();
            positionTween.PlayForward();
        }

        if (correctDecision)
        {
            characterBody.charAnim.ChangeExpression("ecstatic player");
            spotTheDifference.restaurantFlow.PlayPositiveResultSoundEffect();
        }
        else
        {
            characterBody.charAnim.ChangeExpression("distraught player");
            spotTheDifference.restaurantFlow.PlayNegativeResultSoundEffect();
        }

        yield return new WaitForSeconds(1.25f);

        if (alphaTween != null)
        {
            alphaTween.PlayReverse();
        }

        yield return new WaitForSeconds(0.5f);

        NGUITools.SetActive(resultLabel.gameObject, false);
        NGUITools.SetActive(partParent, true);
        partParent.GetComponent<Animation>().Play("generalBounceIn");
        partLabel.text = GetNameFromAppearanceType(changedAppearanceType);

        StartCoroutine(FlashParts());
    }

    /// <summary>
    /// Three cycles of old look then new look at 0.45 s each give 2.7 s of flashing ending on the
    /// changed appearance, then 0.8 s more before the object is hidden and the result reported.
    /// </summary>
    private IEnumerator FlashParts()
    {
        int timesToAlternate = 3;
        int count = 0;

        while (count < timesToAlternate)
        {
            ChangeParts(true);

            yield return new WaitForSeconds(0.45f);

            ChangeParts(false);

            yield return new WaitForSeconds(0.45f);

            count++;
        }

        yield return new WaitForSeconds(0.8f);

        NGUITools.SetActiveSelf(gameObject, false);

        spotTheDifference.GameResult(correctDecision);
    }

    /// <summary>
    /// Rolls random types until the helper reports a part id of 0 or more. Types that cannot
    /// succeed, such as glasses or earrings at difficulty 1, simply roll again.
    /// </summary>
    private void MakeCharacterDifferent()
    {
        // The helper reads and writes characterBody.character, which is set to Top.candidate here.
        characterBody.character = Top.candidate;

        newPartInfo = new AppearancePartInfo();
        previousPartInfo = new AppearancePartInfo();

        AppearanceType chosenChangeType = AppearanceType.Clothes;

        while (newPartInfo.partID < 0)
        {
            chosenChangeType = (AppearanceType)Random.Range(0, 6);

            appearanceHelper.ChangeAppearanceForType(chosenChangeType, newPartInfo, previousPartInfo);
        }

        changedAppearanceType = chosenChangeType;

        spotTheDifference.restaurantFlow.candidateBody.GenerateCharacter();

        characterBody.GenerateCharacter();
    }

    /// <summary>
    /// usePrevious true shows the values from before the change and false shows the changed ones.
    /// The switch goes by newPartInfo.part, which the helper set on the accepted attempt.
    /// </summary>
    private void ChangeParts(bool usePrevious)
    {
        AppearancePartInfo partInfo = newPartInfo;

        if (usePrevious)
        {
            partInfo = previousPartInfo;
        }

        switch (newPartInfo.part)
        {
            case ChangedAppearancePart.HairAccessory:
                characterBody.character.accessories_hair = partInfo.partID;
                characterBody.character.colour_hair_accessory = partInfo.partColourID;
                break;

            case ChangedAppearancePart.Hair:
                characterBody.character.hairstyle = partInfo.partID;
                characterBody.character.colour_hair = partInfo.partColourID;
                break;

            case ChangedAppearancePart.HairColour:
                characterBody.character.colour_hair = partInfo.partID;
                break;

            case ChangedAppearancePart.FacialHair:
                characterBody.character.facial_hair = partInfo.partID;
                break;

            case ChangedAppearancePart.MakeUp:
                characterBody.character.make_up = partInfo.partID;
                break;

            case ChangedAppearancePart.Glasses:
                characterBody.character.glasses = partInfo.partID;
                characterBody.character.colour_glasses = partInfo.partColourID;
                break;

            case ChangedAppearancePart.Earring:
                characterBody.character.earring = partInfo.partID;
                characterBody.character.colour_earring = partInfo.partColourID;
                break;

            case ChangedAppearancePart.InnerClothes:
                characterBody.character.clothing_inner = partInfo.partID;
                characterBody.character.colour_clothes_inner = partInfo.partColourID;
                break;

            case ChangedAppearancePart.OuterClothes:
                characterBody.character.clothing_outer = partInfo.partID;
                characterBody.character.colour_clothes_outer = partInfo.partColourID;
                break;
        }

        characterBody.GenerateCharacter();

        // The expression is set again after every rebuild so it keeps matching correctDecision
        // while the parts flash.
        if (correctDecision)
        {
            characterBody.charAnim.ChangeExpression("ecstatic player");
        }
        else
        {
            characterBody.charAnim.ChangeExpression("distraught player");
        }

        characterBody.charAnim.SnapPlayer();
    }

    private void ShowKitty()
    {
        Vector3 pos = new Vector3(-114.0f, 280.0f, 0.0f);

        string hash = "#kittyspot01";

        string gameText = ConversationData.gameText[hash];

        string expression = Top.Kitty.GetHUDExpression(hash);

        Top.Kitty.ShowTitleMessage(gameText, expression, pos);
        Top.Kitty.SetScale(0.85f);
        Top.Kitty.MakeCurrentMessageGlitzy();

        spotTheDifference.restaurantFlow.PlaySoundEffect(kittyAppearAudio);
    }

    private void OnTutorialComplete(string hash)
    {
        // Clears the tutorial callback before showing the Kitty prompt that Populate deferred.
        Top.SetTutorialCallback(null);

        ShowKitty();
    }

    private void OnMessageFinished(string hash)
    {
        Top.Kitty.MessageFinished = null;

        // The prompt returns only after the not-enough-coins comment, and only when the part panel
        // is hidden, meaning no selection is active.
        if (hash == "#kitty_not_enough_coins" && !partParent.activeSelf)
        {
            ShowKitty();
        }
    }
}
