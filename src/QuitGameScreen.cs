/*
 * Runs the quit-confirmation screen: it shows a random kitty quit line on open, then either quits
 * the application or leaves the screen.
 */
using UnityEngine;

public class QuitGameScreen : MonoBehaviour {
	
	public PauseMenu pauseMenu;
	public SmallKitty smallKitty;
	
	
	public void Populate()
	{
		//Reset The Face
		string face = "negative01";

		// Integer Random.Range excludes 11, so codes 1 to 10 are picked.
		int randomLines = Random.Range(1, 11);
		string code = "#kittyQuit" + randomLines;
		string speech = ConversationData.gameText[code];
		smallKitty.TipTween(speech, face);
		smallKitty.kittyFace.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
	}
	
	public void QuitGame()
	{
		Application.Quit();
	}
	
	public void BackToPauseMenu()
	{
		if(Top.Instance.topStage == (int)TopFlow.MainMenu)
			Top.Instance.UnPause();
		else
			pauseMenu.MainScreen();
		pauseMenu.PlayBackSFX();
	}
	
}
