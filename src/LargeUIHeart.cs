/*
 * Treats two sprites as one heart. The alpha property reads the left half and writes both halves.
 * Awake finds the halves by position when either one is unassigned.
 */
using UnityEngine;

public class LargeUIHeart : MonoBehaviour
{
    public UISprite 	heartLeftSprite;
    public UISprite 	heartRightSprite;

    public float alpha
    {
        get
        {
            return heartLeftSprite.alpha;
        }

        set
        {
            // The new value is compared only against the left half, so both halves are written
            // only when the left value changes.
            if(value != heartLeftSprite.alpha)
            {
                heartLeftSprite.alpha = value;
                heartRightSprite.alpha = value;
            }
        }
    }

    void Awake()
    {
        if(heartLeftSprite == null || heartRightSprite == null)
        {
            SetupHeartSprites();
        }
    }

    private void SetupHeartSprites()
    {
        UISprite[] sprites = GetComponentsInChildren<UISprite>();

        for(int i = 0; i < sprites.Length; i++)
        {
            // Children left of the local origin become the left half, and all others, including x
            // = 0, become the right half. When several fall on one side, the last one found wins.
            if(sprites[i].transform.localPosition.x < 0)
            {
                heartLeftSprite = sprites[i];
            }
            else
            {
                heartRightSprite = sprites[i];
            }
        }
    }
}
