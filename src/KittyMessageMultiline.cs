/*
 * Shows a two-line kitty message with a small line above a big one. SetTextAndExpression hides the
 * face and waits two end-of-frame points for the labels to measure. The bubble is then widened to
 * the text width plus 50 (300 becomes 350). The face is placed at minus a third of the measured
 * width, and CanAnimate is raised so listeners such as the neon frame can lay themselves out
 * against the final size.
 */
using System;
using System.Collections;
using UnityEngine;

public class KittyMessageMultiline : MonoBehaviour
{
    public delegate void EventHandler();
    public EventHandler CanAnimate;

    public GameObject kittyFaceObject;
    public GameObject textParent;
    public SmallKitty smallKitty;
    public UILabel labelSmall;
    public UILabel labelBig;
    public UISprite bubbleSprite;

    public void SetTextAndExpression(string line1, string line2, string expression)
    {
        labelSmall.text = line1;
        labelBig.text = line2;

        smallKitty.ChangeFace(expression);
        smallKitty.PlayKittySFX(expression,false,string.Empty);
        NGUITools.SetActive(kittyFaceObject, false);
        StartCoroutine(UpdateBubble());
    }

    private IEnumerator UpdateBubble()
    {
        yield return new WaitForEndOfFrame();

        //Second assures we will get right size on ios.
        yield return new WaitForEndOfFrame();

        NGUITools.SetActive(kittyFaceObject, true);
        Bounds textBounds = NGUIMath.CalculateRelativeWidgetBounds(textParent.transform);
        bubbleSprite.width = (int)textBounds.size.x + 50;

        Bounds bubbleBounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
        float newX = -bubbleBounds.size.x/3f;
        kittyFaceObject.transform.localPosition = new Vector3(newX, kittyFaceObject.transform.localPosition.y, 0f);

        if (CanAnimate != null)
        {
            CanAnimate();
        }
    }
}
