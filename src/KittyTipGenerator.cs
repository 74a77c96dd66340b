using UnityEngine;

/// <summary>
/// Kitty tip generator. Generates a Kitty tip the smallKitty can say,
/// based on a row in the kitty_tips sheet.
/// </summary>
public class KittyTipGenerator
{
   
    /// <summary>
    /// Declared but never referenced in this class; unlock checks go through CanShowRow instead.
    /// </summary>
    private delegate bool CheckUnlockHandler(string idString);

    /// <summary>
    /// Shared by every instance, so the shuffle order and seen flags persist across generators for
    /// the whole session.
    /// </summary>
    static bool firstRun = true;
    static bool[] tipSeen;
    static int[] tipRowIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="KittyTipGenerator"/> class.
    /// </summary>
    public KittyTipGenerator()
    {
    }

    /// <summary>
    /// Shuffles the tips.
    /// </summary>
    void ShuffleTips()
    {
        int numTips = ConversationData.kitty_tips.Length;
        tipSeen = new bool[numTips];
        tipRowIndex = new int[numTips];
        for(int i = 0; i < numTips; i++)
        {
            tipRowIndex[i] = i;
        }
        // Rows are visited in this shuffled order, so tips come out random but without repeats
        // until the deck is rebuilt.
        ToolBox.ShuffleThisArray(ref tipRowIndex);
    }


    /// <summary>
    /// Chooses a tip number to send to the tip generator.
    /// Picks an unseen tip unlocked for the player's current level
    /// Will refresh and shuffle if all tips have been seen
    /// </summary>
    /// <returns>The tip to show.</returns>
    int ChooseTipToShow()
    {
        for(int rowCount = 0; rowCount < tipRowIndex.Length; rowCount++)
        {
            // Locked rows are skipped without being marked seen, so they become available once the
            // player levels up.
            if(CanShowRow(tipRowIndex[rowCount]) == false)
            {
                continue;
            }
            if(tipSeen[tipRowIndex[rowCount]] == false)
            {
                tipSeen[tipRowIndex[rowCount]] = true;
                return tipRowIndex[rowCount];
            }
        }
        // Every unlocked tip has been seen, so all seen flags are reset and the order reshuffled.
        // If no row is unlocked at all, this recursion never ends.
        ShuffleTips();
        return ChooseTipToShow();
    }

    /// <summary>
    /// Shows a randomly chosen tip.
    /// </summary>
    /// <param name="smallKitty">Small kitty.</param>
    public void ShowTip(SmallKitty smallKitty)
    {
        if(firstRun)
        {
            ShuffleTips();
            firstRun = false;
        }
        int rowNumber = ChooseTipToShow();
        ShowTip(smallKitty, rowNumber);
    }

    /// <summary>
    /// Shows the tip using an excel sheet row number.
    /// </summary>
    /// <param name="rowNumber">Row number.</param>
    /// <param name="smallKitty">Small kitty.</param>
    public void ShowTip(SmallKitty smallKitty, int rowNumber)
    {
        // Tip sheet columns used here: 0 is the language id looked up in gameText, 2 is the face,
        // 4 is the unlock level.
        string kittyFace = ConversationData.kitty_tips[rowNumber][2];
        string languageId = ConversationData.kitty_tips[rowNumber][0];
        string lineToSay = ConversationData.gameText[languageId];
        smallKitty.TipTween(lineToSay, kittyFace);
        // Resets the face scale after the tween so a previous animation cannot leave it shrunk.
        smallKitty.kittyFace.transform.localScale = new Vector3(1,1,1);
    }
    
    /// <summary>
    /// Shows the tip.
    /// </summary>
    /// <param name="smallKitty">Small kitty.</param> 
    public void ShowTip(SmallKitty smallKitty, string text, string kittyFace)
    {
        smallKitty.TipTween(text, kittyFace);
        smallKitty.kittyFace.transform.localScale = new Vector3(1,1,1);
    }
    
    /// <summary>
    /// Checks the unlock level of the row against the player's level
    /// to determine if this tip can be shown.
    /// </summary>
    /// <returns>If the tip can be shown.</returns>
    public bool CanShowRow(int rowNumber)
    {
        // Don't show first tip
        if(rowNumber == 0)
        {
            return false;
        }
        
        // Throws if column 4 is not an integer string.
        int levelUnlock = int.Parse(ConversationData.kitty_tips[rowNumber][4]);
        if(Player.level >= levelUnlock)
        {
            return true;
        }
        return false;
    }
}
