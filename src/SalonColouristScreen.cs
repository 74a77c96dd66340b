/*
 * Lets the player preview and pick a new hair colour. Populate numbers the swatch buttons, builds
 * a copy of the character for the preview and selects the first swatch. A swatch press calls
 * ChangeSelectedColour, which recolours the copy and reloads the costs. ConfirmSelection passes
 * the copy and both costs to the parent SalonScreen.
 */
using UnityEngine;

public class SalonColouristScreen : MonoBehaviour {
    public SalonHairColourButton[] hairColourButtons;
    public UILabel timeCostLabel;
    public UILabel coinCostLabel;
    public CharacterBody characterBody;

    private int coinCost = 100;
    private int timeCost = 100;

    public void Populate(Character character) {
        Gender gender = (Gender)character.genderNumber;

        // Numbers run from 1 upward, skipping the character's current colour: with colour 2 and
        // three buttons they get 1, 3 and 4.
        int buttonIndex = 1;
        for(int i = 0; i < hairColourButtons.Length; i++) {
            if(buttonIndex == character.colour_hair) {
                // Skip this hair colour (it's already selected)
                buttonIndex++;
            }
            hairColourButtons[i].Populate(buttonIndex, gender);
            hairColourButtons[i].SetSelected(false);
            buttonIndex++;
        }
        hairColourButtons[0].SetSelected(true);

        // make copy of character to avoid messing with current chars data
        string characterString = character.CharacterExport();
        Character characterCopy = ScriptableObject.CreateInstance<Character>();
        characterCopy.CharacterImport(characterString);

        characterBody.character = characterCopy;
        // Negative x mirrors the preview horizontally at 90% scale.
        characterBody.transform.localScale = new Vector3(-0.9f, 0.9f, 1f);

        int newColourNumber = hairColourButtons[0].colourNumber;
        UpdatePreview(newColourNumber);
    }

    /// <summary>
    /// Leaves exactly one swatch selected and changes only the preview copy, not the character
    /// passed to Populate.
    /// </summary>
    public void ChangeSelectedColour(int newColourNumber, SalonHairColourButton selectedButton) {
        for(int i = 0; i < hairColourButtons.Length; i++) {
            hairColourButtons[i].SetSelected(false);
        }
        selectedButton.SetSelected(true);

        characterBody.character.colour_hair = newColourNumber;
        UpdatePreview(newColourNumber);

        SalonScreen salonScreen = GetComponentInParent<SalonScreen>();
        salonScreen.audioSource.PlayOneShot(salonScreen.selectSFX[salonScreen.ClipSFX()]);
    }

    public void ConfirmSelection() {
        SalonScreen salonScreen = GetComponentInParent<SalonScreen>();
        salonScreen.ShowFinalChoice(characterBody.character, timeCost, coinCost);
        salonScreen.audioSource.PlayOneShot(salonScreen.selectSFX[salonScreen.ClipSFX()]);
    }

    private void UpdatePreview(int hairNumber) {
        // Regenerates the preview as a still, non-blinking pose. It then reloads the costs: coins
        // from column 14 of the colour's row and time from the price table.
        characterBody.character.colour_hair = hairNumber;
        characterBody.GenerateCharacter();
        characterBody.charAnim.SnapPlayer();
        characterBody.charAnim.DontBlink();
        characterBody.charAnim.idleAnimate = false;

        coinCost = int.Parse(CharacterData.colour_hair_male[hairNumber][14]);
        timeCost = (int)PriceHelper.GetPriceFromHash("#price_salon_time_hair_colour");

        coinCostLabel.text = coinCost.ToString();
        timeCostLabel.text = timeCost.ToString();
    }
}
