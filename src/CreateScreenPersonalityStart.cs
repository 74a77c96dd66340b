using UnityEngine;

/// <summary>
/// Intro screen for the personality questions, with an optional skip for players who already
/// created a character.
/// </summary>
public class CreateScreenPersonalityStart : MonoBehaviour {

    // Editor Variables
    //**********************************
    public CreateCharacterFlow createFlow;
    public UIButton skipButton;

    // Functions
    //**********************************
    public void Populate()
    {
        // Turn on back and next buttons
        NGUITools.SetActive(createFlow.backButton.gameObject, true);
        NGUITools.SetActive(createFlow.nextButton.gameObject, true);

        // Activate the skip button if there is another character
        if (Player.createdCharacter)
        {
            NGUITools.SetActive(skipButton.gameObject, true);
        }
        else // otherwise turn it off - normal flow
        {
            NGUITools.SetActive(skipButton.gameObject, false);
        }
    }

    public void Skip()
    {
        createFlow.JumpToAreYouSureScreen();
    }
}
