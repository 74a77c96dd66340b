/*
 * Shows a message label below the small kitty, sets the kitty's face and sound to the given
 * expression, and recolours the text green or red with a darker outline.
 */
using UnityEngine;

public class KittyMessageBubbleBelow : MonoBehaviour
{
    public SmallKitty smallKitty;
    public UILabel label;
   
    public void SetTextAndExpression(string text, string expression)
    {
        label.text = text;

        smallKitty.ChangeFace(expression);
        smallKitty.PlayKittySFX(expression,false,string.Empty);
    }

    public void SetToPositiveColour()
    {
        label.color = new Color( 0,1,0)	;
        label.effectColor = new Color(0,0.35f,0.07f);
    }

    public void SetToNegativeColour()
    {
        label.color = new Color( 1,.13f,.13f);
        label.effectColor = new Color(.38f,0f,0f);
    }
}
