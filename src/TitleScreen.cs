/*
 * Runs the title screen. Awake hides the menu behind a loading label and starts waiting on the
 * social service. Populate loads the language, draws the player's character and starts the tweens,
 * then EnableContinue restores the volumes. Once the social service reports connected or
 * disconnected, it shows the menu and allows the tap to continue. The language button toggles
 * between English and Spanish and saves the choice in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class TitleScreen : MonoBehaviour
{
	public Top flowTop;
	public UITweener[] tweens;
	public UILabel loadingLabel;
	public UISprite background;
	public CharacterBody body;
	
	public GameObject changeLanguageParentGO;
	
	public GameObject uiToHideGO;
	
	public UISprite logoMobile;
	public UISprite logoPC;
	
	public VocalTools vocalTools;
	
	public UILabel languageText;
	
	public float rotateSpeed1 = 100f;
	public float rotateSpeed2 = -100f;
	
	private bool canClick = false;
	
	/// <summary>
	/// Set in Awake and cleared by either social callback; EnableContinue polls it.
	/// </summary>
	private bool connectingToSocial = false;
	
	private void Awake()
	{
		flowTop.kb.SetOffscreen();
		
		connectingToSocial = true;
		// Both connecting and disconnecting end the wait, so a failed sign-in still lets the menu
		// appear.
		UM_GameServiceManager.OnPlayerConnected += OnSocialConnectionFinished;
		UM_GameServiceManager.OnPlayerDisconnected += OnSocialConnectionFinished;
		
		NGUITools.SetActive( loadingLabel.gameObject, true );
		
		NGUITools.SetActive( logoMobile.gameObject, true );
		NGUITools.SetActive( logoPC.gameObject, false );//we're on iOS and Android - no PC build as yet
		
		NGUITools.SetActive( uiToHideGO, false );	
		
		NGUITools.SetActive( changeLanguageParentGO, false );	
	}
	public void Populate()
	{
		LoadLanguage();
		
		body.character = Player.character;
		body.GenerateCharacter();
		
		Top.kittyButton.SetOffscreen();
		
		foreach( UITweener tween in tweens )
		{
			tween.enabled = true;
		}
		
		StartCoroutine( EnableContinue() );
	}
	
	public void GoToMainMenu()
	{
		if( canClick )
		{
			flowTop.BackToTitleScreen();
		}
	}
	
	/// <summary>
	/// Unlike GoToMainMenu, this does not wait for canClick.
	/// </summary>
	public void GoToMainMenuPC()
	{
		flowTop.BackToTitleScreen();		
	}
	
	private IEnumerator EnableContinue()
	{
		// Saved volumes replace the current values only when their key exists.
		if( PlayerPrefs.HasKey( "volumeSFX" ) )
		{
			Top.volumeSFX = PlayerPrefs.GetFloat( "volumeSFX" );
		}
		
		if( PlayerPrefs.HasKey( "volumeMusic" ) )
		{
			Top.volumeMusic = PlayerPrefs.GetFloat( "volumeMusic" );
		}
		
		if( PlayerPrefs.HasKey( "volumeVox" ) )
		{
			Top.volumeVox = PlayerPrefs.GetFloat( "volumeVox" );
		}
		
		yield return new WaitForSeconds( 0.25f );
		
		// Polled every quarter second; the menu stays hidden until a social callback arrives.
		while( connectingToSocial )
		{
			yield return new WaitForSeconds( 0.25f );
		}
		
		NGUITools.SetActive( loadingLabel.gameObject, false );
		
		NGUITools.SetActive( uiToHideGO, true );		

		canClick = true;
	}
	
	public void ShowQuitScreen()
	{
		Top.Instance.Pause();
		Top.Instance.pauseScreen.QuitGameScreen();
	}
	
	public void ShowOptionsScreen()
	{
		Top.Instance.Pause();
		Top.Instance.pauseScreen.OptionsScreen();
	}
	
	public void ChangeLanguage()
	{
		// Any current language other than English or Spanish switches to English.
		GameLanguage nextLang = GameLanguage.English;
		
		if( ConversationData.currentTranslationLanguage == GameLanguage.English )
		{
			nextLang = GameLanguage.Spanish;
		}
		else if( ConversationData.currentTranslationLanguage == GameLanguage.Spanish )
		{
			nextLang = GameLanguage.English;
		}
		
		if( nextLang != ConversationData.currentTranslationLanguage )
		{
			StartCoroutine( ChangeLanguageCoroutine( nextLang ) );
		}
	}
	
	private void LoadLanguage()
	{
		if( PlayerPrefs.HasKey( "GameLanguage" ) )
		{
			int languagePref = PlayerPrefs.GetInt( "GameLanguage" );
			GameLanguage gameLanguage = (GameLanguage)languagePref;
			flowTop.convData.SetLanguageDictionary( gameLanguage );
			Debug.Log( "Stored Language: " + gameLanguage );
		}
		else
		{
			// With no saved choice the device language is used and stored, so later launches read
			// it from PlayerPrefs.
			GameLanguage gameLanguage = DeviceLanguage.GetDeviceLanguage();
			flowTop.convData.SetLanguageDictionary( gameLanguage );
			PlayerPrefs.SetInt( "GameLanguage", (int)gameLanguage );
			
			Debug.Log( "Device Language: " + gameLanguage );
		}
		
		UpdateUILanguage();
	}
	
	private IEnumerator ChangeLanguageCoroutine( GameLanguage nextLanguage )
	{
		// Switching to a non-English language shows the change panel and hides the menu while the
		// dictionary loads.
		if( nextLanguage != GameLanguage.English )
		{
			NGUITools.SetActive( uiToHideGO, false );
			NGUITools.SetActive( changeLanguageParentGO, true );
		}
		
		// The two end-of-frame waits let frames be drawn with the panel showing before the
		// dictionary swap runs.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		Top.Instance.convData.SetLanguageDictionary( nextLanguage );
		
		System.GC.Collect();
		
		NGUITools.SetActive( changeLanguageParentGO, false );
		NGUITools.SetActive( uiToHideGO, true );
		
		UpdateUILanguage();
		
		// Saves the language the dictionary reports after the swap.
		PlayerPrefs.SetInt( "GameLanguage", (int)ConversationData.currentTranslationLanguage );
	}
	
	private void UpdateUILanguage()
	{
		UIRoot.Broadcast( "SwapLanguageText" );
		
		if( ConversationData.currentTranslationLanguage == GameLanguage.English )
		{
			// The button names the language it switches to.
			languageText.text = "Español";
		}
		else
		{
			languageText.text = "English";
		}
	}
	
	private void OnSocialConnectionFinished()
	{
		connectingToSocial = false; 
	}
	
	private void OnDestroy()
	{
		// Removes the handlers from the static events so they are not called after this screen is
		// destroyed.
		UM_GameServiceManager.OnPlayerConnected -= OnSocialConnectionFinished;
		UM_GameServiceManager.OnPlayerDisconnected -= OnSocialConnectionFinished;
	}
}
