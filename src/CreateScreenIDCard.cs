/*
 * Final creation screen. It commits the flow's character to Player with a combined first and last
 * name and saves the game. It then reveals the name badge, the character panel and the Next button
 * in timed order.
 */
using UnityEngine;
using System.Collections;
 
public class CreateScreenIDCard : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	public NameBadge namebadge;
	public GameObject nameBadgeAnimationObject;
	public UIPanel characterPanel;
	
	public void Populate()
	{
		// Next, panel and badge start hidden so the coroutine can reveal them one after another.
		NGUITools.SetActive(createFlow.nextButton.gameObject, false);
		NGUITools.SetActive(characterPanel.gameObject, false);
		NGUITools.SetActive(nameBadgeAnimationObject, false);
		
		Player.character = createFlow.playerCharacter;
		Player.playerName = Player.character.customFirstName + " " + Player.character.customLastName;
				
		Player.SaveGame();
		
		namebadge.Populate();
		StartCoroutine(ScreenAnimation());
	}
	
	private IEnumerator ScreenAnimation()
	{
		yield return new WaitForSeconds(0.75f);
		NGUITools.SetActive(nameBadgeAnimationObject, true);
		nameBadgeAnimationObject.GetComponent<Animation>().Play("generalBounceIn");
		// Waits for the length of the Animation component's default clip before showing the panel.
		yield return new WaitForSeconds(nameBadgeAnimationObject.GetComponent<Animation>().clip.length);
		NGUITools.SetActive(characterPanel.gameObject, true);
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
	}
}
