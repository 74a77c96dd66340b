/*
 * Lets the player pick one stereotype button during character creation and keeps the choice in
 * stereotypeNumber. Populate resets every button, then restores the saved choice when
 * Player.createdCharacter is set. SelectStereotype derives the index from the pressed button's
 * name. Both paths highlight the button, show the matching kitty and enable next.
 */
using UnityEngine;

public class CreateScreenStereotype : MonoBehaviour {

    // Editor Variables
    //**********************************
    public CreateCharacterFlow createFlow;
    public UIButton[] stereotypeButtons;

    // Public Variables
    //**********************************
    public int stereotypeNumber;

    // Functions
    //**********************************
    public void Populate()
    {
        NGUITools.SetActive(createFlow.backButton.gameObject, true);
        NGUITools.SetActive(createFlow.nextButton.gameObject, false);

        DefaultButtons();
        

        if (Player.createdCharacter) // skipping from another character
        {
            // The saved number indexes stereotypeButtons directly, so it must be below the array
            // length.
            int savedStereotypeNumber = Player.character.stereotypeNumber;

            stereotypeButtons[savedStereotypeNumber].GetComponent<UISprite>().spriteName = "button_green";
            NGUITools.SetActive(stereotypeButtons[savedStereotypeNumber].transform.FindChild("tick").gameObject, true);
            stereotypeNumber = savedStereotypeNumber;
            // The kitty image index is the stereotype index offset by 24, the same as in
            // SelectStereotype.
            createFlow.ShowKitty(savedStereotypeNumber + 24);
            NGUITools.SetActive(createFlow.nextButton.gameObject, true);
        }
    }

    public void SelectStereotype(GameObject go)
    {
        DefaultButtons();
        // Button objects must be named "Button N" with N starting at 1: "Button 3" gives index 2
        // and kitty 26.
        int selectedStereotypeNumber = int.Parse(go.name.Replace("Button ", string.Empty)) - 1;
        go.GetComponent<UISprite>().spriteName = "button_green";
        NGUITools.SetActive(go.transform.FindChild("tick").gameObject, true);
        stereotypeNumber = selectedStereotypeNumber;
        createFlow.ShowKitty(selectedStereotypeNumber + 24);
        NGUITools.SetActive(createFlow.nextButton.gameObject, true);
        createFlow.MakeSelectionSFX();
    }

    public void DefaultButtons()
    {
        int count = 0;
        foreach (UIButton buttons in stereotypeButtons)
        {
            buttons.gameObject.GetComponent<UISprite>().spriteName = "button_pink";
            // Label keys follow array order: the third button (count 2) gets "#stereo02".
            buttons.transform.FindChild("Label").GetComponent<UILabel>().text = ConversationData.gameText["#stereo0" + count];
            NGUITools.SetActive(buttons.transform.FindChild("tick").gameObject, false);
            count++;
        }
        NGUITools.SetActive(createFlow.nextButton.gameObject, false);
    }
    
}
