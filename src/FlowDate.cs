/*
 * Drives the screens of a single date as a numbered stage machine. Init sets the start stage and,
 * for the find-in-picture minigame, waits for its atlas before StartFlow runs. Flow then activates
 * one screen at a time, and NextScreen advances the stage by one. Stages 0, 1 and 2 are the taxi
 * there, the restaurant and the taxi home, and 30 and 40 are the lose and win screens. Stages 10,
 * 20, 31 and 41 each open the analysis screen with a different DateType.
 */
using UnityEngine;

public class FlowDate : MonoBehaviour
{
	private static FlowDate Instance;
	public Top flowTop;		// assigned in inspector
	
	public UIAtlas foodGifts;
	public UIAtlas outsideRestaurant;
	public UIAtlas loseScreenAtlas;
	public UIAtlas winScreenAtlas;
	public UIAtlas minigames;
	public UIAtlas gameshow;
	
	public AudioClip[] music;
	
	public TaxiToRestaurantScreen taxiToRestaurant;
	public RestaurantFlow restaurantFlow;
	public TaxiHomeScreen taxiHome;
	public WinScreen winScreen;
	public LoseScreen loseScreen;
	public Analysis analysisScreen;
	public VocalTools vocalTools;
	public RestaurantLoading restaurantLoading;
	
	public uint coinsSpentOnDate;
	
	/// <summary>
	/// Current stage number, mirrored into flowTop.innerStage by Flow.
	/// </summary>
	private int innerStage;
	/// <summary>
	/// Stage shown before the current one. Flow uses it to decide whether the analysis screen needs
	/// a transition.
	/// </summary>
	private int previousInnerStage;
	
	public bool PostLoadingScreen { get; set; }
	
	private void Awake ()
	{
		// The first instance becomes the singleton and hands itself to each screen it drives. A
		// later one is destroyed.
		if (Instance) {
			DestroyImmediate (gameObject);
		} else {
			Instance = this;
			taxiToRestaurant.flowDate = this;
			restaurantFlow.flowDate = this;
			taxiHome.flowDate = this;
			winScreen.flowDate = this;
			loseScreen.flowDate = this;
			analysisScreen.flowDate = this;
		}
		
		vocalTools.SetupVoices ();
		
		if (!Application.isEditor) {
			taxiHome.useFakeScores = false;
		}
	}
	
	public void NextScreen ()
	{
		// Records the old stage here because Flow only updates previousInnerStage when its
		// argument differs from innerStage, which no longer holds after the increment.
		previousInnerStage = innerStage;
		innerStage++;
		Flow (innerStage);
	}
	
	public void NextArea ()
	{
		flowTop.NextArea ();
	}
	
	public void Init (int inner)
	{
		innerStage = inner;
		
		int miniGameID = Progression.GetMiniGame (true);
		if (miniGameID == 8 || DebugPauseScreen.midDateEvent == 8) {	// findInPicture minigame
			// StartFlow becomes the AtlasCreated handler, so the date starts from that event
			// instead of right away.
			restaurantFlow.findInPicture.findInPictureGame.AtlasCreated = new FindInPictureGame.EventHandler(StartFlow);
			restaurantFlow.findInPicture.findInPictureGame.MakeCharacters();
		}
		else {
			StartFlow ();
		}
	}
	
	public void Flow (int inner)
	{
		if (inner != innerStage) {
			previousInnerStage = innerStage;
			innerStage = inner;
		}
		
		flowTop.innerStage = inner;
		
		switch (inner) {
		case 0:
			TurnOffScreens ();
			NGUITools.SetActive(taxiToRestaurant.gameObject, true);
			Top.musicAudiosource.loop = true;
			// Music volume scales Top.volumeMusic by 0.25 in the taxi screens and by 0.9 in the
			// restaurant and analysis screens.
			Top.musicAudiosource.volume = 0.25f * Top.volumeMusic;
			Top.musicAudiosource.Play();
			SetupDateStartAnalytics();
			if (Top.client.IsKittyPowers ())
				SmallKitty.kittyAway = true;
			taxiToRestaurant.Populate ();
			break;
		case 1:
			TurnOffScreens ();
			NGUITools.SetActive(restaurantFlow.gameObject, true);
			Top.musicAudiosource.volume = 0.9f * Top.volumeMusic;
			restaurantFlow.stageNumber = 0;
			restaurantFlow.Populate ();
			break;
		case 2:
			TurnOffScreens ();
			NGUITools.SetActive(taxiHome.gameObject, true);
			Top.musicAudiosource.volume = 0.25f * Top.volumeMusic;
			taxiHome.Populate ();
			break;
		case 10:
		case 20:
		case 31:
		case 41:
			// A game transition plays only when coming from the taxi home, lose or win screen (2,
			// 30 or 40). Otherwise the analysis screen opens at once.
			if (previousInnerStage == 2 || previousInnerStage == 30 || previousInnerStage == 40) {
				Top.DoGameTransition (OnTransitionOut);
			} else {
				OnTransitionOut ();
			}
			OnlineHighScores.Instance.LoadFacebookPictures();
			break;
		case 30:
			TurnOffScreens ();
			NGUITools.SetActive(loseScreen.gameObject, true);
			Top.musicAudiosource.Stop ();
			loseScreen.Populate ();
			break;
		case 40:
			TurnOffScreens ();
			NGUITools.SetActive(winScreen.gameObject, true);
			Top.musicAudiosource.Stop ();
			winScreen.Populate ();
			break;
		default:
			Debug.LogWarning ("Incorrect innerStage");
			break;
		}
	}
	
	private void TurnOffScreens ()
	{
		NGUITools.SetActive(taxiToRestaurant.gameObject, false);
		NGUITools.SetActive(restaurantFlow.gameObject, false);
		NGUITools.SetActive(taxiHome.gameObject, false);
		NGUITools.SetActive(winScreen.gameObject, false);
		NGUITools.SetActive(loseScreen.gameObject, false);
		NGUITools.SetActive(analysisScreen.gameObject, false);
	}
	
	private void OnTransitionOut ()
	{
		Top.musicAudiosource.volume = 0.9f * Top.volumeMusic;
		// The gameshow track is loaded and restarted only when it is not already playing, so a
		// running copy carries on.
		if (!Top.musicAudiosource.isPlaying || (Top.musicAudiosource.isPlaying && Top.musicAudiosource.clip.name != "mu_exciting_gameshow")) {
			Top.musicAudiosource.Stop ();
			Top.musicAudiosource.clip = Resources.Load ("audio/Assets_Music_Ambience/mu_exciting_gameshow") as AudioClip;
			Top.musicAudiosource.loop = true;
			Top.musicAudiosource.Play ();
		}
		
		// Reads innerStage, which Flow set before this runs, whether it is called directly or
		// after the transition.
		switch (innerStage) {
		case 10:
			TurnOffScreens ();
			NGUITools.SetActive(analysisScreen.gameObject, true);
			analysisScreen.howDateWent = DateType.Sucessful;
			analysisScreen.Populate ();
			break;
		case 20:
			TurnOffScreens ();
			NGUITools.SetActive(analysisScreen.gameObject, true);
			analysisScreen.howDateWent = DateType.Rejected;
			analysisScreen.Populate ();
			break;
		case 31:
			TurnOffScreens ();
			NGUITools.SetActive(analysisScreen.gameObject, true);
			analysisScreen.howDateWent = DateType.Failed;
			analysisScreen.Populate ();
			break;
		case 41:
			TurnOffScreens ();
			NGUITools.SetActive(analysisScreen.gameObject, true);
			analysisScreen.howDateWent = DateType.PairedOff;
			analysisScreen.Populate ();
			break;
		default:
			Debug.LogWarning ("Incorrect innerStage");
			break;
		}
	}
	
	private void StartFlow ()
	{
		// The loading screen and portrait maker are turned off only after the first stage is
		// shown, and coinsSpentOnDate is cleared for the new date.
		Flow (innerStage);
		flowTop.loadingScreen.Hide();
		Top.PortraitMaker.TurnOff ();
		
		coinsSpentOnDate = 0;
	}
	
	/// <summary>
	/// Starts date analytics and records the venue name plus a letter grade from matching the
	/// client with the candidate.
	/// </summary>
	private void SetupDateStartAnalytics ()
	{
		Top.Stats.Analytics.DateStarted();
		Top.Stats.Analytics.StartDateLength();
		Top.Stats.Analytics.AddDateCompleteParameter("Date Venue", GetDateVenueName());
		
		MatchedCoupleInformation analyticsMatchedInformation = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		CharacterMatcher matcher = new CharacterMatcher();
		
		analyticsMatchedInformation.client = Top.client;
		analyticsMatchedInformation.candidate = Top.candidate;
		matcher.MatchCharacters(Top.client, Top.candidate);
		analyticsMatchedInformation.PopulateFromMatcher(matcher);
		
		Top.Stats.Analytics.AddDateCompleteParameter("Letter Grade", analyticsMatchedInformation.GetGradeFromRelationshipLevel());
	}
	
	private string GetDateVenueName () {
		// Column 0 of the row at Top.dateVenue.
		return ConversationData.restaurant_names[Top.dateVenue][0];
	}
}
