/*
 * Builds KittyMessageInfo from text keys in ConversationData. Comments pick one of six lettered
 * variants at random. Tutorial and new-player messages read extra columns from a table row, and
 * HUD messages get their face from Top.Kitty. The getters return null for a missing comment
 * variant, HUD text or new-player row, or for a tutorial above the player's level.
 */
using UnityEngine;

public class KittyMessageProvider
{
    public KittyMessageInfo GetCommentInfoFromHash(string hash)
    {
        KittyMessageInfo info = new KittyMessageInfo();
        // The upper bound is exclusive, so 0 to 5 maps to the suffixes a to f; "greet" with choice
        // 2 becomes "greetc". If that variant is absent, the result is null and no other letter is
        // tried. Comment info has no expression set.
        int choice = Random.Range(0, 6);
        if (choice == 0)
        {
            hash += "a";
        }
        else if (choice == 1)
        {
            hash += "b";
        }
        else if (choice == 2)
        {
            hash += "c";
        }
        else if (choice == 3)
        {
            hash += "d";
        }
        else if (choice == 4)
        {
            hash += "e";
        }
        else
        {
            hash += "f";
        }
        if (ConversationData.gameText.ContainsKey(hash))
        {
            info.messageText = ConversationData.gameText[hash];
        }
        else
        {
            return null;
        }
        return info;
    }

    public KittyMessageInfo GetTutorialInfoFromHash(string hash)
    {
        KittyMessageInfo info = new KittyMessageInfo();

        // Tutorial columns: 2 is the required level, 4 the expression, 5 the position, 6 the
        // highlight "x,y,w,h" and 7 the tap icon "x,y". A missing key throws.
        string[] row = ConversationData.kitty_tutorial[(int)ConversationData.kittyTutorialDictionary[hash]];

        int requiredLevel = 0;
        // A blank or non-numeric level leaves 0, so the message shows at any level.
        int.TryParse(row[2], out requiredLevel);

        if (Player.level >= requiredLevel)
        {
            info.expression = row[4];
            info.messageText = ConversationData.gameText[hash];

            if (!string.IsNullOrEmpty(row[6]))
            {
                string[] highlightRectStrings = row[6].Split(',');
                // int.Parse throws on a malformed entry; "10,20,100,50" gives (10,20,100,50).
                int highlightX = int.Parse(highlightRectStrings[0]);
                int highlightY = int.Parse(highlightRectStrings[1]);
                int highlightWidth = int.Parse(highlightRectStrings[2]);
                int highlightHeight = int.Parse(highlightRectStrings[3]);
                info.showHighlight = true;
                info.highlightRegion = new Vector4(highlightX, highlightY, highlightWidth, highlightHeight);
            }

            if (!string.IsNullOrEmpty(row[7]))
            {
                string[] highlightRectStrings = row[7].Split(',');
                int positionX = int.Parse(highlightRectStrings[0]);
                int positionY = int.Parse(highlightRectStrings[1]);
                info.moveTapIcon = true;
                info.tapIconPosition = new Vector2(positionX, positionY);
            }
        }
        else
        {
            return null;
        }
        return info;
    }

    /// <summary>
    /// Only "top" or "bottom" in column 5 changes the position; any other value leaves ui
    /// untouched.
    /// </summary>
    public void UpdateTutorialPositionFromHash(string hash, KittyMessageUI ui)
    {
        string[] row = ConversationData.kitty_tutorial[(int)ConversationData.kittyTutorialDictionary[hash]];

        if (!string.IsNullOrEmpty(row[5]))
        {
            if (row[5] == "top")
            {
                ui.position = KittyMessageScreenPosition.TopCenter;
            }
            else if (row[5] == "bottom")
            {
                ui.position = KittyMessageScreenPosition.BottomCenter;
            }
        }
    }

    public KittyMessageInfo GetHUDInfoFromHash(string hash)
    {
        KittyMessageInfo info = new KittyMessageInfo();

        if (ConversationData.gameText.ContainsKey(hash))
        {
            info.expression = Top.Kitty.GetHUDExpression(hash);
            info.messageText = ConversationData.gameText[hash];
        }
        else
        {
            return null;
        }
        return info;
    }

    public KittyMessageInfo GetNewPlayerInfoFromHash(string hash)
    {
        KittyMessageInfo info = new KittyMessageInfo();

        string[] row = ConversationData.GetRowFromID(hash, ConversationData.kitty_new_player);

        if (row != null)
        {
            info.expression = row[2];

            string newHash = row[0];//This is an odd special case: Kitty comes in with the intro and defines things for the new player per level
            // The text is looked up by column 0 of the row found, not by the hash passed in.
            info.messageText = ConversationData.gameText[newHash];
        }
        else
        {
            return null;
        }
        return info;
    }
}
