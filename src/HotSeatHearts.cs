/*
 * Drives a row of three hearts made of NGUI sprites. Each public method first stops the shared
 * Animation, resets the scale of each heart's parent transform, swaps all three sprite images and
 * re-fits them, then sets how many hearts show. Fill and FillBrokenHearts read noOfHearts to
 * decide how many hearts stay opaque and how many clips to chain. ThreeStrikes shows three
 * shrunken cancel marks and plays nothing. Callers set noOfHearts before calling a fill method,
 * and heartIcons must hold at least three entries.
 */
using UnityEngine;

public class HotSeatHearts : MonoBehaviour
{
    /// <summary>
    /// Every method uses indices 0, 1 and 2 directly. The scale is written to each icon's parent
    /// transform, not to the sprite.
    /// </summary>
    public UISprite[] heartIcons;
    /// <summary>
    /// Only Fill and FillBrokenHearts read this. A value of 3 or more acts like 3, and a value
    /// below 1 acts like 0.
    /// </summary>
    public int noOfHearts;
    public Animation heartAnim;
			
    /// <summary>
    /// Shrinks each heart holder to 0.8 and shows the cancel sprite at full opacity. No clip is
    /// started after the Stop.
    /// </summary>
    public void ThreeStrikes()
    {
        // Stopped first, so that clips chained by an earlier fill are not left playing under the
        // cancel state.
        heartAnim.Stop();
        heartIcons[0].transform.parent.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        heartIcons[1].transform.parent.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        heartIcons[2].transform.parent.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        heartIcons[0].spriteName = "cancel";
        heartIcons[1].spriteName = "cancel";
        heartIcons[2].spriteName = "cancel";
        heartIcons[0].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        heartIcons[1].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        heartIcons[2].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        // Re-fits each sprite's size to the image just assigned.
        heartIcons[0].MakePixelPerfect();
        heartIcons[1].MakePixelPerfect();
        heartIcons[2].MakePixelPerfect();
    }
			
    public void Fill()
    {
        heartAnim.Stop();
        heartIcons[0].transform.parent.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        heartIcons[1].transform.parent.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        heartIcons[2].transform.parent.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        heartIcons[0].spriteName = "heart";
        heartIcons[1].spriteName = "heart";
        heartIcons[2].spriteName = "heart";
        heartIcons[0].MakePixelPerfect();
        heartIcons[1].MakePixelPerfect();
        heartIcons[2].MakePixelPerfect();

        // The number of chained clips always matches the number of opaque hearts, up to three. For
        // example, with noOfHearts = 2, clip "1" plays and "2" is queued after it. The first two
        // hearts get alpha 1 and the third is dimmed to 0.25.
        if (noOfHearts >= 3)
        {
            heartAnim.Play("1");
            heartAnim.PlayQueued("2");
            heartAnim.PlayQueued("3");
            heartIcons[0].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            heartIcons[1].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            heartIcons[2].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        else if (noOfHearts >= 2)
        {
            heartAnim.Play("1");
            heartAnim.PlayQueued("2");
            heartIcons[0].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            heartIcons[1].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            heartIcons[2].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
        }
        else if (noOfHearts >= 1)
        {
            heartAnim.Play("1");
            heartIcons[0].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            heartIcons[1].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
            heartIcons[2].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
        }
        else
        {
            // A zero or negative count plays no clip and dims all three hearts to 0.25.
            heartIcons[0].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
            heartIcons[1].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
            heartIcons[2].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
        }
    }
			
    /// <summary>
    /// Uses the same layout and thresholds as Fill and differs only in the broken-heart sprite. A
    /// change to the counting rules has to be made in both methods.
    /// </summary>
    public void FillBrokenHearts()
    {
        heartAnim.Stop();
        heartIcons[0].transform.parent.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        heartIcons[1].transform.parent.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        heartIcons[2].transform.parent.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        heartIcons[0].spriteName = "heart_broken";
        heartIcons[1].spriteName = "heart_broken";
        heartIcons[2].spriteName = "heart_broken";
        heartIcons[0].MakePixelPerfect();
        heartIcons[1].MakePixelPerfect();
        heartIcons[2].MakePixelPerfect();

        if (noOfHearts >= 3)
        {
            heartAnim.Play("1");
            heartAnim.PlayQueued("2");
            heartAnim.PlayQueued("3");
            heartIcons[0].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            heartIcons[1].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            heartIcons[2].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        else if (noOfHearts >= 2)
        {
            heartAnim.Play("1");
            heartAnim.PlayQueued("2");
            heartIcons[0].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            heartIcons[1].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            heartIcons[2].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
        }
        else if (noOfHearts >= 1)
        {
            heartAnim.Play("1");
            heartIcons[0].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            heartIcons[1].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
            heartIcons[2].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
        }
        else
        {
            heartIcons[0].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
            heartIcons[1].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
            heartIcons[2].color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
        }
    }
}
