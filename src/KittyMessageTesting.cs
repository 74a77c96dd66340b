/*
 * Steps through ten sample kitty messages: the up and down arrows change messageNumber, and
 * ShowMessage shows the message for that number through TopKittyMessage. Numbers 0 to 5 build a
 * message UI object (default or HUD) and pass it along with a key or text and a mood string.
 * Numbers 6 to 9 instead pass a position vector. Numbers outside 0 to 9 match no case, yet the
 * glitzy effect is still applied.
 */
using UnityEngine;

public class KittyMessageTesting : MonoBehaviour {

    public TopKittyMessage kitty;
    /// <summary>
    /// Not clamped, so it can go below 0 or past 9 and show nothing until it is stepped back into
    /// range.
    /// </summary>
    public int messageNumber = 0;

    void Start()
    {
        ShowMessage(messageNumber);
    }

	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            messageNumber++;
            ShowMessage(messageNumber);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            messageNumber--;
            ShowMessage(messageNumber);
        }
	}

    void ShowMessage(int number)
    {
        switch (number)
        {
            case 0:
                // A switch shares one scope across its sections, so ui is declared here and only
                // assigned in cases 1 to 5; moving this declaration out of case 0 stops those
                // cases from compiling.
                var ui = KittyMessageUI.MakeDefault();
                kitty.ShowComment("#kitty_intro01", ui);
                break;
            case 1:
                ui = KittyMessageUI.MakeDefault();
                kitty.ShowMessage("Here is some long text to try out how the border works with long text.", "neutral", ui);
                break;
            case 2:
                ui = KittyMessageUI.MakeDefault();
                kitty.ShowTutorial("#tutorial08", ui);
                break;
            case 3:
                ui = KittyMessageUI.MakeDefault();
                kitty.ShowTutorial("#tutorial33", ui);
                break;
            case 4:
                // Cases 4 and 5 use the HUD layout instead of the default one.
                ui = KittyMessageUI.MakeHUD();
                kitty.ShowHUD("#kittygame01", ui);
                break;
            case 5:
                ui = KittyMessageUI.MakeHUD();
                kitty.ShowMessage("I like cheesestrings and pie so if you are taking me out for a date, make sure they are on the menu!", "positive01", ui);
                break;
            case 6:
                // Cases 6 to 9 take a position instead of a UI object; here it is 100 units up on
                // y.
                kitty.ShowTitleMessage("Wow!", "positive01", new Vector3(0, 100, 0));
                break;
            case 7:
                kitty.ShowTitleMessage("Choose a cool trailer!!!", "positive01", new Vector3(0, 100, 0));
                break;
            case 8:
                kitty.ShowMultilineMessage("What do you think of...", "Flying Horses!", "neutral01", Vector3.zero);
                break;
            case 9:
                kitty.ShowBubbleBelowMessage("You are correct!", "positive", Vector3.zero);
                break;
        }

        // Runs after every number, including those that match no case.
        kitty.MakeCurrentMessageGlitzy();
    }
}
