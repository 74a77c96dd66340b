/*
 * Shows an unlock screen for progression steps and waits before offering Continue. Populate sets
 * the icon and, for steps 15 to 18, starts a kitty tutorial and hooks its finish callback. Other
 * steps start a two-second timer. Both paths end in ShowContinueButton. ContinuePressed passes the
 * stored index back to progressionSubscreen and returns to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneralUnlockProgressionSubscreen : MonoBehaviour {
	
	// Editor Variables
	//**********************************
	public ProgressionSubscreen progressionSubscreen;
	public UISprite iconSprite;
	public GameObject itemObject;
    public GameObject continueButtonObject;
	
	// Private Variables
	//**********************************
	private int progressionIndex;
	
	// Public Functions
	//**********************************
    public void Populate(int progressionUnlock)
    {
        NGUITools.SetActive(gameObject, true);

        progressionIndex = progressionUnlock;

        KittyMessageUI kittySubscreenSettings = KittyMessageUI.MakeDefault();
        kittySubscreenSettings.position = KittyMessageScreenPosition.BottomCenter;
        // Set only by the four cases that start a tutorial; any other step takes the timed path
        // below.
        bool waitForKittyMessageToFinish = false;
        switch (progressionUnlock)
        {
            case 15: // Guilty Pleasures
                iconSprite.spriteName = "shop_pleasure";
                Top.Kitty.ShowTutorial("#tutorial37", kittySubscreenSettings);

                waitForKittyMessageToFinish = true;
                break;
            case 16: // Bad habits
                iconSprite.spriteName = "shop_bad_habits";
                Top.Kitty.ShowTutorial("#tutorial38", kittySubscreenSettings);

                waitForKittyMessageToFinish = true;
                break;
            case 17: // Security
                iconSprite.spriteName = "shop_security";
                Top.Kitty.ShowTutorial("#tutorial35", kittySubscreenSettings);

                waitForKittyMessageToFinish = true;
                break;
            case 18: // Radio Shows
                iconSprite.spriteName = "shop_radio";
                Top.Kitty.ShowTutorial("#tutorial36", kittySubscreenSettings);

                waitForKittyMessageToFinish = true;
                break;
        }

        if (waitForKittyMessageToFinish)
        {
            // Continue then appears 0.2 s after the tutorial ends, not after a fixed time.
            Top.Kitty.MessageFinished = OnKittyMessageFinished;
        }
        else
        {
            StartCoroutine(ShowContinueButtonAfterDelay(2.0f));
        }

        // Hiding here is safe after the coroutine starts, because WaitForSeconds holds it for at
        // least the given delay before the button is shown.
        NGUITools.SetActive(continueButtonObject, false);
		
        itemObject.GetComponent<Animation>().Play("generalBounceIn");
    }
	
	public void ContinuePressed() 
    { 
		GetComponent<Animation>().Play("generalBounceOut");
		// Copied back before ReturnToMainMenu, which may read it.
		progressionSubscreen.progressionIndex = progressionIndex;
		progressionSubscreen.ReturnToMainMenu();
		progressionSubscreen.mainMenu.PlayContinueSFX();
	}

    private void OnKittyMessageFinished(string hash)
    {
        // Clears the hook first, so later kitty messages don't re-run this handler.
        Top.Kitty.MessageFinished = null;

        StartCoroutine(ShowContinueButtonAfterDelay(0.2f));
    }

    private void ShowContinueButton()
    {
        NGUITools.SetActive(continueButtonObject, true);
        continueButtonObject.GetComponent<Animation>().Play("generalBounceIn");
    }

    private IEnumerator ShowContinueButtonAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowContinueButton();
    }
}
