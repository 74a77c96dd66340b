/*
 * Poses and plays the main menu's intro animations. The Set methods freeze each widget at the
 * first or last frame of its intro clip, so the widgets can be hidden off-screen or shown in place
 * without animating. The Play methods run those clips, and the kitty button is driven through its
 * own methods. Pulsate plays the play button's separate idle clip.
 */
using UnityEngine;

public class MainMenuAnimation : MonoBehaviour 
{
	public GameObject playButtonGO;
	public GameObject shopButtonGO;
	public GameObject nameBadgeGO;
	public GameObject gameLogoGO;
	public GameObject mailboxGO;

	public void SetAllOffscreen()
	{
		SetToAnimationStart(playButtonGO, "playButtonIn");
		SetToAnimationStart(shopButtonGO, "shopButtonIn");
		SetToAnimationStart(nameBadgeGO, "nameBadgeIn");
		SetToAnimationStart(gameLogoGO, "gameLogoIn");
		Top.kittyButton.SetOffscreen();
		SetToAnimationStart(mailboxGO, "mailboxIn");
	}
	
	public void SetAllOnscreen()
	{
		SetToAnimationEnd(playButtonGO, "playButtonIn");
		SetToAnimationEnd(shopButtonGO, "shopButtonIn");
		SetToAnimationEnd(nameBadgeGO, "nameBadgeIn");
		SetToAnimationEnd(gameLogoGO, "gameLogoIn");
		Top.kittyButton.SetOnscreen();
		SetToAnimationEnd(mailboxGO, "mailboxIn");
	}
	
	public void PlayAllUI()
	{
		PlayButtonIn();
		ShopButtonIn();
		NameBadgeIn();
		GameLogoIn();
		KittyButtonIn();
	}
	
	public void PlayButtonIn()
	{
		playButtonGO.GetComponent<Animation>().Play("playButtonIn");
	}
	
	public void ShopButtonIn()
	{
		shopButtonGO.GetComponent<Animation>().Play("shopButtonIn");
	}
	
	public void NameBadgeIn()
	{
		nameBadgeGO.GetComponent<Animation>().Play("nameBadgeIn");
	}
	
	public void GameLogoIn()
	{
		gameLogoGO.GetComponent<Animation>().Play("gameLogoIn");
	}
	
	public void KittyButtonIn()
	{
		Top.kittyButton.PlayAnimateIn();
	}
	
	public void MailboxIn()
	{
		mailboxGO.GetComponent<Animation>().Play("mailboxIn");
	}
	
	public void PlayButtonPulsate()
	{
		playButtonGO.GetComponent<Animation>().Play("playButton");
	}
	
	/// <summary>
	/// Playing selects the clip; Sample then applies the pose at time 0 at once, and disabling the
	/// state stops it from advancing. Objects without an Animation component are left untouched.
	/// </summary>
	public void SetToAnimationStart(GameObject go, string animationName)
	{
		if (go.GetComponent<Animation>() != null)
		{
			go.GetComponent<Animation>().Play(animationName);
			AnimationState state = go.GetComponent<Animation>()[animationName];
			state.time = 0;
			go.GetComponent<Animation>().Sample();
			state.enabled = false;
		}
	}
	
	/// <summary>
	/// Same as SetToAnimationStart, but time is set to the clip length, so the widget freezes at
	/// its final frame.
	/// </summary>
	public void SetToAnimationEnd(GameObject go, string animationName)
	{
		if (go.GetComponent<Animation>() != null)
		{
			go.GetComponent<Animation>().Play(animationName);
			AnimationState state = go.GetComponent<Animation>()[animationName];
			state.time = state.clip.length;
			go.GetComponent<Animation>().Sample();
			state.enabled = false;
		}
	}
}
