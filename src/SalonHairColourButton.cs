/*
 * Shows one hair colour swatch. Populate tints and labels it for a colour number, a press sends
 * that number to the parent SalonColouristScreen, and SetSelected swaps the look.
 */
using UnityEngine;

public class SalonHairColourButton : MonoBehaviour {
    public UISprite backgroundSprite;
    public UISprite hairSprite;
    public UISprite tickSprite;
    public UILabel nameLabel;

    public int colourNumber;

    public void Populate(int hairColourNumber, Gender gender) {
        string[] colours;
        if(gender == Gender.Male) {
            // Column 1 is split on '/' into three 0 to 255 channels, so 255/128/0 becomes roughly
            // (1, 0.5, 0).
            colours = CharacterData.colour_hair_male[hairColourNumber][1].Split("/"[0]);
        } else {
            colours = CharacterData.colour_hair_female[hairColourNumber][1].Split("/"[0]);
        }
        float red = ToolBox.ParseFloat(colours[0]) / 255f;
        float green = ToolBox.ParseFloat(colours[1]) / 255f;
        float blue = ToolBox.ParseFloat(colours[2]) / 255f;
        hairSprite.color = new Color(red, green, blue);

        // The text key is built from the number, for example #hairColour3.
        string textKey = string.Format("#hairColour{0}", hairColourNumber);
        nameLabel.text = ConversationData.gameText[textKey];

        colourNumber = hairColourNumber;
    }

    public void ButtonPressed() {
        SalonColouristScreen colouristScreen = GetComponentInParent<SalonColouristScreen>();
        colouristScreen.ChangeSelectedColour(colourNumber, this);
    }

    public void SetSelected(bool selected) {
        if(selected) {
            backgroundSprite.spriteName = "button_green";
            NGUITools.SetActive(tickSprite.gameObject, true);
        } else {
            backgroundSprite.spriteName = "button_pink";
            NGUITools.SetActive(tickSprite.gameObject, false);
        }
    }
}
