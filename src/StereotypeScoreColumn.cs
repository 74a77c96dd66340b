/*
 * In Awake, applies textColor (white by default) once to the name label and to every clothes and
 * headwear score label; later changes to textColor are not applied.
 */
using UnityEngine;

public class StereotypeScoreColumn : MonoBehaviour
{
    public UILabel stereotypeName;
    public UILabel[] clothesScore = null;
    public UILabel[] headwareScore = null;

    public Color textColor = Color.white;

    void Awake()
    {
        stereotypeName.color = textColor;

        foreach (UILabel clothesScoreLabel in clothesScore)
        {
            clothesScoreLabel.color = textColor;
        }

        foreach (UILabel headwareScoreLabel in headwareScore)
        {
            headwareScoreLabel.color = textColor;
        }
    }
}
