/*
 * Cycles three water sprites, showing one at a time. Update accumulates smoothed frame time and,
 * each time it passes changeTime seconds, ChangeSprite advances usedSprite through 1, 2, 0 and
 * enables only the matching sprite. Since usedSprite starts at 0 and is incremented before use,
 * the first switch shows sprite2; until then the sprites keep their scene states.
 */
using UnityEngine;

public class AnimateWater : MonoBehaviour
{
    public UISprite sprite1;
    public UISprite sprite2;
    public UISprite sprite3;

    public float changeTime = 1.0f;

    private float timer;

    private int usedSprite;

    private void Update()
    {
        timer += Time.smoothDeltaTime;

        if (timer > changeTime)
        {
            // Resetting to zero rather than subtracting changeTime drops the overshoot, so each
            // step lasts slightly longer than changeTime.
            timer = 0.0f;
            ChangeSprite();
        }
    }

    private void ChangeSprite()
    {
        usedSprite += 1;
        if (usedSprite > 2)
        {
            usedSprite = 0;
        }

        switch (usedSprite)
        {
            case 0:
                {
                    NGUITools.SetActive(sprite1.gameObject, true);
                    NGUITools.SetActive(sprite2.gameObject, false);
                    NGUITools.SetActive(sprite3.gameObject, false);
                }
                break;
            case 1:
                {
                    NGUITools.SetActive(sprite1.gameObject, false);
                    NGUITools.SetActive(sprite2.gameObject, true);
                    NGUITools.SetActive(sprite3.gameObject, false);
                }
                break;
            case 2:
                {
                    NGUITools.SetActive(sprite1.gameObject, false);
                    NGUITools.SetActive(sprite2.gameObject, false);
                    NGUITools.SetActive(sprite3.gameObject, true);
                }
                break;
        }
    }
}
