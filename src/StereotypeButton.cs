/*
 * One selectable stereotype entry on the progression subscreen. Populate stores the index and sets
 * the icon and label. A click writes the index back to the subscreen, highlights this entry, and
 * shows the confirm button and a Kitty message for it.
 */
using UnityEngine;

public class StereotypeButton : MonoBehaviour
{
    public ProgressionSubscreen progressionSubscreen;
    public int stereotypeIndex;
    public UISprite bgSprite;
    public UISprite iconSprite;
    public UILabel label;
    public UISprite tick;

    public void Populate(int index)
    {
        stereotypeIndex = index;
        SetupForIndex(index);
    }

    private void SetupForIndex(int index)
    {
        // Indexes 0 to 9 each set an icon; any other index keeps the current sprite, although the
        // label is still looked up.
        switch (index)
        {
            case 0:
                iconSprite.spriteName = "Shop Items/shop_edgy";
                break;

            case 1:
                iconSprite.spriteName = "Shop Items/shop_practical";
                break;

            case 2:
                iconSprite.spriteName = "Shop Items/shop_hippy";
                break;

            case 3:
                iconSprite.spriteName = "Shop Items/shop_chic";
                break;

            case 4:
                iconSprite.spriteName = "Shop Items/shop_arty";
                break;

            case 5:
                iconSprite.spriteName = "Shop Items/shop_practical";
                break;

            case 6:
                iconSprite.spriteName = "Shop Items/shop_sporty";
                break;

            case 7:
                iconSprite.spriteName = "Shop Items/shop_glam";
                break;

            case 8:
                iconSprite.spriteName = "Shop Items/shop_comic";
                break;

            case 9:
                iconSprite.spriteName = "Shop Items/shop_hipster";
                break;

            default:
                break;
        }

        // The key is built by plain concatenation: index 3 gives #stereo03, and index 10 would
        // give #stereo010.
        label.text = ConversationData.gameText["#stereo0" + index];
    }

    private void OnClick()
    {
        progressionSubscreen.progressionIndex = stereotypeIndex;
        // ResetButtons runs before this entry is highlighted, so the green background and tick are
        // applied after it.
        progressionSubscreen.ResetButtons();

        bgSprite.spriteName = "button_green";
        NGUITools.SetActive(tick.gameObject, true);

        NGUITools.SetActive(progressionSubscreen.confirmButton.gameObject, true);

        // Kitty messages for stereotypes are offset by 24, so index 3 shows message 27.
        progressionSubscreen.ShowKitty(stereotypeIndex + 24);
    }
}
