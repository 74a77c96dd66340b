/*
 * One answer button of the round: a click asks the game to select this button's appearance type,
 * and the game drives its green, pink or grey look through SetSelected and SetDisabled.
 */
using UnityEngine;

public class SpotTheDifferenceButton : MonoBehaviour
{
    public SpotTheDifferenceGame game;
    public SpotTheDifferenceGame.AppearanceType appearance = SpotTheDifferenceGame.AppearanceType.Clothes;
    public UISprite backgroundSprite;
    public UISprite iconSprite;

    private bool selected;
    private bool canClick = true;

    public void SetSelected(bool isSelected)
    {
        // Any SetSelected call makes the button clickable again, even after SetDisabled.
        canClick = true;

        selected = isSelected;

        if (selected)
        {
            backgroundSprite.spriteName = "button_green";
            game.tickObject.transform.localPosition = transform.localPosition;
        }
        else
        {
            backgroundSprite.spriteName = "button_pink";
        }
    }

    public void SetDisabled(bool gameOver)
    {
        canClick = false;

        backgroundSprite.spriteName = "button_grey";

        // Only a cheat disable (gameOver false) of the selected button makes the game hide its
        // confirm controls.
        if (selected && !gameOver)
        {
            game.SelectedButtonDisabled();
            selected = false;
        }
    }

    private void OnClick()
    {
        if (canClick && !selected)
        {
            game.SelectAppearance(this);
        }
    }
}
