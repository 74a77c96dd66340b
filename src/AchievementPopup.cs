/*
 * Shows a sliding notification for each reported achievement, one at a time. ShowAchievement
 * queues IDs found in ConversationData.achievements and calls Popup only while the popup object is
 * inactive, so later IDs wait for the one on screen. Popup dequeues one ID, fills labels and
 * trophy, stores the reward values and starts DoAnimation. DoAnimation fades the points in and
 * out, then the coins, pays the coins through Top.AddCoinsToPlayer and slides out. Finally it
 * calls Popup for the next queued ID or deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementPopup : MonoBehaviour
{
    public UILabel achievementLabel;
    public UILabel descriptionLabel;
    public UILabel pointsLabel;
    public UILabel coinsLabel;
    public UISprite trophySprite;

    public TweenAlpha coinTweenAlpha;
    public TweenAlpha pointsTweenAlpha;

    private int points;
    /// <summary>
    /// Coin reward of the achievement on display, set in Popup and paid partway through
    /// DoAnimation.
    /// </summary>
    private uint coins;

    /// <summary>
    /// IDs waiting to be shown; the object's active state tells whether a DoAnimation run is
    /// draining this queue.
    /// </summary>
    private Queue<string> achievementQueue = new Queue<string>();

    public void ShowAchievement(string achievementID)
    {
        // Unknown IDs are dropped here, so every queued ID resolves in Popup; a duplicate ID is
        // queued again and shown twice.
        if (ConversationData.GetRowFromID(achievementID, ConversationData.achievements) != null)
        {
            achievementQueue.Enqueue(achievementID);

            // When already active, the running DoAnimation picks this ID up after its slide-out.
            if (!gameObject.activeSelf)
            {
                Popup();
            }
        }
    }

    private void Popup()
    {
        string achievementID = achievementQueue.Dequeue();
        string[] achievement = ConversationData.GetRowFromID( achievementID, ConversationData.achievements );

        if (achievement != null)
        {
            // The popup is activated before StartCoroutine, because Unity can't start a coroutine
            // on an inactive object; both reward tweens start hidden.
            NGUITools.SetActiveSelf(this.gameObject, true);
            NGUITools.SetActiveSelf(coinTweenAlpha.gameObject, false);
            NGUITools.SetActiveSelf(pointsTweenAlpha.gameObject, false);

            string achievementHash = achievement[0];
            achievementLabel.text = ConversationData.gameText[achievementHash];

            string descHash = achievement[9];
            descriptionLabel.text = ConversationData.gameText[descHash];

            pointsLabel.text = achievement[4] + " " + ConversationData.gameText["#pointslabel"].ToString();
            coinsLabel.text = "+" + achievement[5] + " " + ConversationData.gameText["#coinslabel"].ToString();

            // int.Parse and uint.Parse throw FormatException or OverflowException on non-numeric
            // text, and uint also rejects a negative coin value.
            points = int.Parse(achievement[4]);
            coins = uint.Parse(achievement[5]);

            string rank = achievement[1];
            
            if (rank == "Bronze")
            {
                trophySprite.spriteName = "trophy_bronze";
            }
            else if (rank == "Silver")
            {
                trophySprite.spriteName = "trophy_silver";
            }
            else if (rank == "Gold")
            {
                trophySprite.spriteName = "trophy_gold";
            }
            else if (rank == "Platinum")
            {
                trophySprite.spriteName = "trophy_platinum";
            }

            GetComponent<Animation>().Play("achievementSlideIn");
            StartCoroutine(DoAnimation());
        }
    }

    private IEnumerator DoAnimation()
    {
        yield return new WaitForSeconds(0.5f);

        NGUITools.SetActiveSelf(pointsTweenAlpha.gameObject, true);
        // Play, reset, play restarts the fade from its start value even if the previous popup left
        // the tween reversed.
        pointsTweenAlpha.PlayForward();
        pointsTweenAlpha.ResetToBeginning();
        pointsTweenAlpha.PlayForward();

        // With a tween duration of 0.5s, the points fade in, hold 1s, then fade out with 0.5s
        // spare: 1.5s plus 1.0s of waits after the opening 0.5s delay.
        yield return new WaitForSeconds(pointsTweenAlpha.duration + 1.0f);
        pointsTweenAlpha.PlayReverse();
        yield return new WaitForSeconds(pointsTweenAlpha.duration + 0.5f);

        NGUITools.SetActiveSelf(pointsTweenAlpha.gameObject, false);

        NGUITools.SetActiveSelf(coinTweenAlpha.gameObject, true);
        coinTweenAlpha.PlayForward();
        coinTweenAlpha.ResetToBeginning();
        coinTweenAlpha.PlayForward();

        yield return new WaitForSeconds(coinTweenAlpha.duration);
        // Coins are paid once the coin fade-in has finished, before it fades back out.
        Top.AddCoinsToPlayer(coins);

        yield return new WaitForSeconds(1.0f);
        coinTweenAlpha.PlayReverse();
        yield return new WaitForSeconds(coinTweenAlpha.duration + 0.5f);


        NGUITools.SetActiveSelf(coinTweenAlpha.gameObject, false);
        GetComponent<Animation>().Play("achievementSlideOut");
        // Waits 0.65s for the slide-out clip before reusing or hiding the object.
        yield return new WaitForSeconds(0.65f);

        if (achievementQueue.Count > 0)
        {
            Popup();
        }
        else
        {
            NGUITools.SetActiveSelf(this.gameObject, false);
        }
    }
}
