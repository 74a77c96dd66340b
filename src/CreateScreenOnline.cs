/*
 * Online opt-in step: shows Next and hides Back, and copies the toggle's state into
 * Player.onlineOptIn on entry and on every change.
 */
using UnityEngine;

public class CreateScreenOnline : MonoBehaviour 
{
	public CreateCharacterFlow flow;
	
	public UIToggle toggle;
	
	public void Populate()
	{
		NGUITools.SetActive(this.gameObject, true);
		
		NGUITools.SetActive(flow.backButton.gameObject, false);
		NGUITools.SetActive(flow.nextButton.gameObject, true);
		
		Player.onlineOptIn = toggle.value;
	}
	
	public void OnToggleChanged()
	{
			Player.onlineOptIn = toggle.value;
			
			flow.MakeSelectionSFX();
	}
}
