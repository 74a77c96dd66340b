/*
 * Shows a single-line kitty title message. Setting the text changes the face and sound and hides
 * the face. After two end-of-frame waits, the face reappears at minus a third of the measured
 * width, and the bubble sprite and its anchors are refreshed to fit the new text. CanAnimate is
 * then raised for listeners such as the neon frame. The colour helpers use the same values as the
 * bubble-below message.
 */
using System;
using System.Collections;
using UnityEngine;

public class KittyMessageTitle : MonoBehaviour
{
    public delegate void EventHandler();

    private const int halfKittyWidth = 97;
    public EventHandler CanAnimate;

    public GameObject kittyFaceObject;
    public SmallKitty smallKitty;
    public UILabel label;
    public UISprite bubbleSprite;

    public void SetTextAndExpression(string text, string expression)
    {
        label.text = text;

        smallKitty.ChangeFace(expression);
        smallKitty.PlayKittySFX(expression,false,string.Empty);

        NGUITools.SetActive(kittyFaceObject, false);
        StartCoroutine(UpdatePosition());
    }

    public void SetToPositiveColour()
    {
        label.color = new Color(0, 1, 0);
        label.effectColor = new Color(0, 0.35f, 0.07f);
    }

    public void SetToNegativeColour()
    {
        label.color = new Color(1, .13f, .13f);
        label.effectColor = new Color(.38f, 0f, 0f);
    }

    private IEnumerator UpdatePosition()
    {
        yield return new WaitForEndOfFrame();

        //Second assures we will get right size on ios.
        yield return new WaitForEndOfFrame();

        NGUITools.SetActive(kittyFaceObject, true);

        Bounds titleBounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
        float newX = -titleBounds.size.x/3f;
        kittyFaceObject.transform.localPosition = new Vector3(newX, kittyFaceObject.transform.localPosition.y, 0f);

        bubbleSprite.Update();
        bubbleSprite.UpdateAnchors();

        if (CanAnimate != null)
        {
            CanAnimate();
        }
    }
}
