/*
 * Shows a rate-the-game popup, with the kitty's message placed kittyExplicitY units above the
 * middle of the screen. "No" stores ratedGameStatus -1, and "remind later" closes without changing
 * it. When the app resumes from a pause, the game counts as rated (status 1). Every way out hides
 * the buttons and the kitty, waits 0.55 seconds, returns to the main screen and then deactivates
 * the popup and its parent.
 */
using System.Collections;
using Prime31;
using UnityEngine;

public class RateGamePopup : MonoBehaviour 
{
	public MainMenu1 mainMenu;
	public GameObject buttonParentObject;
	
	public void Populate()
	{
		SetActive(true);
		NGUITools.SetActive(buttonParentObject.gameObject, true);
		
		KittyMessageUI hudUI = KittyMessageUI.MakeHUD();
        hudUI.position = KittyMessageScreenPosition.Explicit;
        hudUI.explicitPosition = TopKittyMessage.MiddleCenterPosition + new Vector3(0, kittyExplicitY, 0);
		
        string textRating = ConversationData.gameText["#kittyrategame01"];
        string exp_rating = Top.Kitty.GetHUDExpression("#kittyrategame01");
        Top.Kitty.ShowMessage(textRating, exp_rating, hudUI);
	}
	
	public void RateButton()
	{
		Debug.Log("Rate My Game Pressed: " + Application.platform);
		SocialStuff.RateGame();
		mainMenu.PlaySelectionSFX();
	}

	public void RemindLaterButton()
	{
		mainMenu.PlaySelectionSFX();
		Close();
	}

	public void NoButton()
	{
		mainMenu.PlaySelectionSFX();
		Player.ratedGameStatus = -1;
		Close();
	}

	const int kittyExplicitY = 50;
	private void SetActive(bool active)
	{
		// SetActiveSelf changes only the parent object itself, while NGUITools.SetActive is
		// applied to this popup's object.
		NGUITools.SetActiveSelf(gameObject.transform.parent.gameObject, active);
		NGUITools.SetActive(gameObject, active);
	}

	private void Close()
	{
		NGUITools.SetActive(buttonParentObject.gameObject, false);
		Top.Kitty.ForceHide(true);
		StartCoroutine(CloseCoroutine());
	}
	
	private IEnumerator CloseCoroutine()
	{
		yield return new WaitForSeconds(0.55f);
		mainMenu.BackToMainScreen(true);
		SetActive(false);
	}

	void OnApplicationPause(bool pause)
	{
		if(!pause)	
		{
			// Game focused, consider it rated
			Player.ratedGameStatus = 1;
			Close();
		}
	}
}
