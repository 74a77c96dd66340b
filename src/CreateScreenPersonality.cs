/*
 * Shows one two-sided personality question during character creation and records which side the
 * player picks. Populate must run first: it stores the category, question and answer slot, builds
 * the text keys, fills the labels and side icons, and sizes the speech bubble. It also changes the
 * kitty face and updates the progress bar. ChooseLeft and ChooseRight then write true or false
 * into createFlow.pAnswers at [category, number] and highlight the chosen button. ResetButtons is
 * shared by all three and keeps the next button hidden until an answer is chosen.
 */
using UnityEngine;

public class CreateScreenPersonality : MonoBehaviour {

    // Editor Variables
    //**********************************
    public CreateCharacterFlow createFlow;
    public PersonalityProgressBar personalityBar;
    //  Labels
    public UILabel questionLabel;
    public UILabel optionsLabel;
    public UILabel answer1Label;
    public UILabel answer2Label;

    public UIButton buttonLeft;
    public UIButton buttonRight;

    public UISprite spriteLeft;
    public UISprite spriteRight;

    //  Kitty Sprite
    public UISprite kittySprite;
    public UISprite speechBubbleSprite;
    public Animation speechBubbleAnimation;

    // Public Variables
    //**********************************
    public int category;
    /// <summary>
    /// Question id used to build the text keys; only Populate reads it.
    /// </summary>
    public int question;
    /// <summary>
    /// Answer slot in createFlow.pAnswers; it can differ from the question id.
    /// </summary>
    public int number;

    /// <summary>
    /// Starts at 1 but is incremented before first use, so the first face shown is variant 2, then
    /// 3, then 1.
    /// </summary>
    private int kittyFaceIndex = 1;

    // Functions
    //**********************************
    public void Populate(int pCategory, int pQuestion, int qNumber)
    {
        category = pCategory;
        question = pQuestion;
        number = qNumber;

        NGUITools.SetActive(createFlow.backButton.gameObject, true);
        NGUITools.SetActive(createFlow.nextButton.gameObject, true);

        // This runs after the next button was turned on above and hides it again, so next stays
        // hidden until ChooseLeft or ChooseRight turns it back on.
        ResetButtons();

        string questionHeader = string.Empty;

        
        // The left sprite names the answer stored as true and the right one the answer stored as
        // false; PersonalityProgressBar.FillIcon uses the same names per category.
        switch (category)
        {
            case 0:
                questionHeader = "#pqar";
                spriteLeft.spriteName = "active";
                spriteRight.spriteName = "relaxed";
                break;
            case 1:
                questionHeader = "#pqcc";
                spriteLeft.spriteName = "control";
                spriteRight.spriteName = "free";
                break;
            case 2:
                questionHeader = "#pqei";
                spriteLeft.spriteName = "introvert";
                spriteRight.spriteName = "extrovert";
                break;
            case 3:
                questionHeader = "#pqet";
                spriteLeft.spriteName = "oldschool";
                spriteRight.spriteName = "experimental";
                break;
            case 4:
                questionHeader = "#pqsr";
                spriteLeft.spriteName = "romantic";
                spriteRight.spriteName = "spicy";
                break;
            default:
                Debug.LogWarning("Error with personality number: " + category);
                break;
        }

        string questionEntry = string.Empty;
        // Pads to two digits so keys line up: question 3 gives "03", and with category 2 the
        // question key becomes "#pqei03a"; question 12 stays "12".
        if (question < 10)
        {
            questionEntry = "0" + question;
        }
        else
        {
            questionEntry = "" + question;
        }

        // Keys with suffix "a" hold the question, "b" and "c" the two options joined by the
        // localized "or" line, and "d" and "e" the two button answers.
        questionLabel.text = ConversationData.gameText[questionHeader + questionEntry + "a"];

        string optionsText = "\n " + ConversationData.gameText["#personalityOR"] + " \n";

        optionsLabel.text = ConversationData.gameText[questionHeader + questionEntry + "b"];
        optionsLabel.text += optionsText;
        optionsLabel.text += ConversationData.gameText[questionHeader + questionEntry + "c"];

        answer1Label.text = ConversationData.gameText[questionHeader + questionEntry + "d"];
        answer2Label.text = ConversationData.gameText[questionHeader + questionEntry + "e"];

        spriteLeft.MakePixelPerfect();
        spriteRight.MakePixelPerfect();

        // The bubble height comes from the bounds of everything under the options label's parent,
        // plus 20 units of padding: bounds 180 high give a 200-high bubble.
        Bounds widgetBounds = NGUIMath.CalculateRelativeWidgetBounds(optionsLabel.transform.parent, true);

        speechBubbleSprite.height = (int)widgetBounds.size.y + 20;
        speechBubbleAnimation.Play("generalBounceIn");

        UpdateKittySprite();
        // Lights one light on this category's segment and marks it active, which also moves and
        // retitles the bar label.
        personalityBar.FillLights(pCategory, 1);
        personalityBar.SetActiveSegment(pCategory);
    }

    public void ChooseLeft()
    {
        ResetButtons();
        buttonLeft.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "button_green";
        NGUITools.SetActive(buttonLeft.transform.FindChild("tick").gameObject, true);
        NGUITools.SetActive(createFlow.nextButton.gameObject, true);
        // True marks the left-side answer for this category and slot; ChooseRight stores false in
        // the same cell, so the last pick wins.
        createFlow.pAnswers[category, number] = true;
        createFlow.MakeSelectionSFX();
    }

    public void ChooseRight()
    {
        ResetButtons();
        buttonRight.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "button_green";
        NGUITools.SetActive(buttonRight.transform.FindChild("tick").gameObject, true);
        NGUITools.SetActive(createFlow.nextButton.gameObject, true);
        createFlow.pAnswers[category, number] = false;
        createFlow.MakeSelectionSFX();
    }

    /// <summary>
    /// Puts both answer buttons back to pink with hidden ticks and hides next; each choice calls it
    /// first so only one button stays highlighted.
    /// </summary>
    void ResetButtons()
    {
        buttonLeft.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "button_pink";
        NGUITools.SetActive(buttonLeft.transform.FindChild("tick").gameObject, false);
        buttonRight.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "button_pink";
        NGUITools.SetActive(buttonRight.transform.FindChild("tick").gameObject, false);
        NGUITools.SetActive(createFlow.nextButton.gameObject, false);
    }

    void UpdateKittySprite()	//Changes the kitty face
    {
        if (kittySprite != null)
        {
            // Cycles 1, 2, 3, 1 so consecutive questions show different face variants.
            kittyFaceIndex++;
            if (kittyFaceIndex > 3)
            {
                kittyFaceIndex = 1;
            }

            if (!Top.client.IsKittyPowers())
            {
                // Random.Range with ints excludes 100, so values 0 to 50 (51 of 100) give the
                // neutral face and voice, and 51 to 99 (49 of 100) the positive ones.
                int index = Random.Range(0, 100);

                if (index <= 50)
                {
                    kittySprite.spriteName = string.Format("Neutral_{0}", kittyFaceIndex);
                    createFlow.mainMenu.flowMainMenu.vocalTools.PlayKitty("neutral");
                }
                else
                {
                    kittySprite.spriteName = string.Format("Positive_{0}", kittyFaceIndex);
                    createFlow.mainMenu.flowMainMenu.vocalTools.PlayKitty("positive");
                }
            }
            else
            {
                // When the kitty-powers check is true, the face is blanked and no voice line
                // plays.
                kittySprite.spriteName = "blank";
            }
        }
    }
	
}
