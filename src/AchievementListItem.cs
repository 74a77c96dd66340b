/*
 * Fills one row of an achievement list from a row of ConversationData.achievements. It looks up
 * the title and description text through gameText and picks a trophy sprite from the rank column.
 * It then shows either the trophy with a tick or a lock icon with an optional progress counter,
 * depending on Player.achievementManager. Populate is the entry point and calls SetCounter only
 * for locked achievements; the caller alternates row backgrounds through the useColor1 flag.
 */
using UnityEngine;

public class AchievementListItem : MonoBehaviour
{
    public UISprite trophySprite;
    public UISprite achievementSprite;
    public UISprite tickSprite;
    public UISprite unlockedSprite;
    public UISprite bgSprite;

    public UILabel titleLabel;
    public UILabel descriptionLabel;

    public Color bgColor1;
    public Color bgColor2;

    public UILabel counterLabel;

    public void Populate(int achievementNumber, bool useColor1)
    {
        // The table is read at 1 + achievementNumber, so achievementNumber 0 reads the table's
        // second row. Columns used: 0 title hash, which is also the unlock ID; 1 rank; 9
        // description hash; 11 sprite name.
        string[] values = ConversationData.achievements[1 + achievementNumber];

        string titleHash = values[0];
        titleLabel.text = ConversationData.gameText[titleHash];

        string descHash = values[9];
        descriptionLabel.text = ConversationData.gameText[descHash];

        string imageName = values[11];

        string rank = values[1];

        // A rank other than these four leaves spriteName unchanged, so a reused item keeps the
        // trophy from its previous Populate.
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

       
        // The title hash doubles as the achievement ID for both the unlock check and SetCounter.
        bool isUnlocked = Player.achievementManager.IsUnlocked( values[0] );
        if ( isUnlocked == true )
        {
            NGUITools.SetActive(unlockedSprite.gameObject, false);
            NGUITools.SetActive(trophySprite.gameObject, true);
            NGUITools.SetActive(tickSprite.gameObject, true);

            // make sure we don't use the counter
            NGUITools.SetActive(counterLabel.gameObject, false);
        }
        else
        {
            // Locked rows hide trophy and tick and show the lock icon at its pixel-perfect size
            // shrunk to 0.9, then let SetCounter decide whether the counter appears.
            NGUITools.SetActive(trophySprite.gameObject, false);
            NGUITools.SetActive(tickSprite.gameObject, false);
            NGUITools.SetActive(unlockedSprite.gameObject, true);
            unlockedSprite.spriteName = "locked_icon";
            unlockedSprite.MakePixelPerfect();
            unlockedSprite.transform.localScale = new Vector3(0.9f, 0.9f, 1f);

            // setup counter display
            SetCounter( titleHash );
        }

        if (useColor1)
        {
            bgSprite.color = bgColor1;
        }
        else
        {
            bgSprite.color = bgColor2;
        }

        achievementSprite.spriteName = imageName;
        achievementSprite.MakePixelPerfect();

        // if the secret achievement is not unlocked then display "secret achievement"
        if ( achievementNumber == 26 &&
             isUnlocked == false )
        {
            titleLabel.text = ConversationData.gameText["#secretachievement"].ToString();
            descriptionLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Shows "current/total", e.g. 3/10, only when the manager reports current &gt;= 0 and total
    /// &gt; 0; any other pair, such as a negative current or a total of 0, hides the label.
    /// </summary>
    private void SetCounter( string achievementID )
    {
        int currentProgressValue;
        int totalProgressValue;

        Player.achievementManager.GetAchievementProgress(
            achievementID, 
            out currentProgressValue, 
            out totalProgressValue );


        // display it
        if ( currentProgressValue >= 0 && totalProgressValue > 0 )
        {
            counterLabel.text =  string.Format("{0}/{1}",currentProgressValue, totalProgressValue );

            NGUITools.SetActive(counterLabel.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(counterLabel.gameObject, false);
        }
    }
}
