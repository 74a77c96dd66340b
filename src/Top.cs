using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Top : MonoBehaviour
{
	/* =========================================================================
	 * viariables
	 */
	// Reference to a createable instance of this class so static functions can
	// be called from any unity scene.
	[HideInInspector] public static	Top	Instance;
	public static GameObject	go;
	public	UIRoot				topUIRoot;
	public	DebugStuff			debugStuff;

	// Progression data Left In for Legacy Saves.
	public static bool levelUp = false;
	public static bool defeatedKitty = false;
	public static bool startedNewGamePlus = false;

	// To display to the player when they meet given couple again.
	public static List<MatchedCoupleInformation> lettersPastCouples = new List<MatchedCoupleInformation>();

	// Description for a Facebook profile the player has met.
	public static List<FacebookInformation> lettersFacebook = new List<FacebookInformation>();

	// Description of a ValteLin you have been told.
	public static List<ValteLinInformation> lettersValteLin = new List<ValteLinInformation>();

	// Description of a Avatar Date you have been told.
	public static List<AvatarDateInformation> lettersAvatar = new List<AvatarDateInformation>();

	public static Player		player;

	// Reporter for telling how well you did at a date.
	public	Reporter			reporter;

	// Conversation Data
	public	ConversationData	convData;
	public	CharacterData		charData;
	public	ProbabilityData		probData;

	// PauseMenu audio can track with other stuff
	public	PauseMenu	pauseScreen;

	// Loading Screen
	public	LoadingScreen		loadingScreen;

	// Main audio bgm source.  For global timescale control
	public static		AudioSource	musicAudiosource;
	public				AudioSource	sfxAudioSource;

	// To skip or not to skip the Lobby
	public static bool skipLobby = false;

	// Reset the Lobby, if true, reset Lobby if false, do not reset if already has default characters inside.
	public static bool			refillLobby = true;

	// Client chosen for the next couple.  This choice is preserved if the 'Reload Couples' Button is used.
	public static bool			clientChosen = false;

	// Candidates that the player has to pick from to match to the clients want in a date.
	public static int queueSize = 3;
	public static	List<Character>				queueList;

	// The index number for the Character that will be matched to date.
	public static int chosenCandidateIndex = 0;

	// These are the different screens that will be transistioned between
	public	TitleScreen			titleScreen;
	public	FlowMainMenu		flowMainMenu;
	public	FlowDatingAgency	flowDatingAgency;
	public	FlowDate			flowDate;
	public	GameCompleteScreen	completeScreen;

	// Reference to an alternate mouse pointer that is used inside the loading screen is passed between levels. 
	public	MousePointer	mousePointer;

	// Atlas.  Shared Only at Top Level
	public	UIAtlas			guiAtlas;
	public	UIAtlas			kittyAtlas;
	public	UIAtlas			fontAtlas;
	public	UIAtlas			characterAtlas1;					// Candidates and Clients Default Characters.
	public	UIAtlas			maleClothesAtlas;
	public	UIAtlas			femaleClothesAtlas;

	public	RestaurantLoading	restaurantLoading;

	// Pause Menu
	public static	PauseMenu	pauseMenu;

	// Stage Variables
	public int topStage;
	public int innerStage;

	// Kitty Message
	public				TopKittyMessage kittyMessage;

	// Portrait Maker
	public CharacterPortraitMaker portraitMaker;

	// Player Stats
	public PlayerStats playerStats;
	public				AchievementPopup achievementPopup;

	[HideInInspector]
	public static		KittyButton		kittyButton;
	public				KittyButton		kb;

	//Kitty Message sound effect
	public AudioClip gameStartAudio = null;

	// Clients Selected each Name
	public static Character client;

	// Candidate Selected each Name
	public static Character candidate;

	// Waiter Character
	public static Character				waiter;

	// A copy of all Characters before they are gone through and selected for a date
	public static List<Character>		databaseList;

	public bool showTutorials = true;

	public static	float			volumeSFX = 1.0f;
	public static	float			volumeMusic = 1.0f;
	public static	float			volumeVox = 1.0f;

	public static bool isDebug = false;

	public static int datesSinceLiar = 0;
	public static int datesSinceRateGamePopup = 0;

	public static bool hasInternet = false;

	public static bool gameLoaded = false;

	public static bool bigHead = false;

	public static DateTime lastPlayDateTime = DateTime.MaxValue;

	private void OnGUI()
	{
		// Draws a one-pixel button far off screen every GUI pass; it is never visible and its
		// result is ignored.
		GUI.Button(new Rect(-100f, -1000f, 1f, 1f), string.Empty);
	}

	/* =========================================================================
	 * public properties
	 */
	// Kitty Message
	public static TopKittyMessage Kitty { get{ if (Instance != null) { return Instance.kittyMessage; } return null; } }

	// Portrait Maker
	public static CharacterPortraitMaker PortraitMaker { get { if (Instance != null) { return Instance.portraitMaker; } return null; } }

	public static PlayerStats Stats { get { if (Instance != null) { return Instance.playerStats; } return null; } }

	/* =========================================================================
	 * public functions
	 */
	public void Awake()
	{
		// A second Top arriving with a later scene load destroys itself, so the first instance and
		// its static caches stay the only ones.
		if (Instance)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(this);

			// Initialize runs only after the expansion file check, directly on non-Android
			// platforms or from CoroutineDownloadObb once the bundle has loaded.
			DownloadObb();
		}
	}

	private void Initialize()
	{
		Debug.Log("Initialize");

		go = gameObject;
		charData.Initialize();
		convData.Initialize();
		probData.Initialize();

		pauseMenu = pauseScreen;
		pauseMenu.flowTop = this;

		//Remove and Hide so it is not interfering with the datingagency kitty.
		NGUITools.SetActive(mousePointer.gameObject, false);

		// Cache the SmallKitty in charge of timing.
		kittyButton = kb;

		// Cache the Audiosource to control Music timescale.
		musicAudiosource = go.GetComponent<AudioSource>();
		// The music source ignores listener volume and pause, so AudioListener changes do not
		// affect it.
		musicAudiosource.ignoreListenerVolume = true;
		musicAudiosource.ignoreListenerPause = true;

		//Correct aspect ratios to ensure adjustable screen sizes.
		CorrectAspectRatio(topUIRoot);

		Application.targetFrameRate = 60;

		// Initialize social services after a short delay.
		StartCoroutine(InitializeSocial());

		// Create default Candidates
		CreateCharacters.MakeClientAndCandidate();

		// Create Player 1
		Player.NewPlayer("TempGame");
		Progression.UnlockProgression(1);

		// Create Lobby.
		CreateCharacters.MakeLobby();

		// Create Database
		CreateCharacters.MakeDatabase(true);

		StartCoroutine(HasInternetConnection());

		// Skip creation of default Data
		gameLoaded = false;

		// Do not pause
		UnPause();

		// In the editor the inspector value of topStage is kept, so a chosen screen can be started
		// directly; builds always start at 0.
		if (!Application.isEditor)
		{
		topStage = 0;
		}

		// Start Game
		Flow((TopFlow)topStage, innerStage);
	}

	/**
	 * \brief Begins a pause by slowing down everything. 
	 * Since this is set in Top, the timescale will carry onto all other scenes.
	**/
	public void Pause()
	{
		paused = true;
		pauseMenu.Paused();
	}


	/**
	 * \brief Ends a pause by resuming everything.
	 * Since this is set in Top, the timescale will carry onto all other scenes.
	**/
	public void UnPause()
	{
		pauseMenu.UnPaused();

		paused = false;
	}

	/// <summary>
	/// Pauses or Unpauses depending on current state.
	/// </summary>
	public void TogglePause()
	{
		if (paused)
		{
			UnPause();
		}
		else
		{
			Pause();
		}
	}

	/// <summary>
	/// Jump over to the TitleScreen scene
	/// </summary>
	public void BackToTitleScreen()
	{
		loadingScreen.Show(true);
		topStage = 1;
		innerStage = 0;
		loadingScreen.LoadScreen(topStage);
	}

	/// <summary>
	/// Jump over to the GameCompleteScreen scene
	/// </summary>
	public void GoToGameCompleteScreen()
	{
		// Passes false instead of the true used by the other transitions before loading the
		// completion screen.
		loadingScreen.Show(false);
		topStage = 4;
		innerStage = 0;
		loadingScreen.LoadScreen(topStage);
	}

	/// <summary>
	/// Jump over to the CreditsScene scene
	/// </summary>
	public void GoToCreditsScreen()
	{
		loadingScreen.Show(true);
		topStage = 5;
		innerStage = 0;
		loadingScreen.LoadScreen(topStage);
	}

	/// <summary>
	/// If Kitty is out, Bring her in
	/// </summary>
	public void NextArea()
	{
		SmallKitty.kittyAway = false;

		loadingScreen.Show(true);

		// Goto Next Area
		topStage++;
		innerStage = 0;

		// if bigger than area of options, go to start
		if (topStage > 4)
			topStage = 0;

		// Fade out book, Change Screen, Fade in new screen
		loadingScreen.LoadScreen(topStage);
	}
	
	/// <summary>
	/// Call when Loading Finishes
	/// </summary>
	public void LoadingFinished()
	{
		MonoBehaviour.print("Loading DONE!!!");
		Flow((TopFlow)topStage, 0);
	}

	public void PlayGameStartAudio()
	{
		sfxAudioSource.PlayOneShot(gameStartAudio);
	}

	/// <summary>
	/// Immediately jump to given Screen and Wait for it to close
	/// </summary>
	/// <param name="top"></param>
	/// <param name="inner"></param>
	public void Flow(TopFlow top, int inner)
	{
		topStage = (int)top;
		// The inner argument is overwritten by the stored innerStage, so callers' values are
		// ignored; LoadingFinished passes 0 and still gets innerStage.
		inner = innerStage;
		// innerStage is cleared after use so the next Flow starts the screen at its first inner
		// step unless something sets it again.
		innerStage = 0;

		switch (top)
		{
			case TopFlow.TitleScreen:
				{
					// Title Screen
					titleScreen = FindObjectOfType(typeof(TitleScreen)) as TitleScreen;
					titleScreen.flowTop = this;
					CorrectAspectRatio((UIRoot)titleScreen.GetComponent(typeof(UIRoot)));
					NGUITools.SetActive(titleScreen.gameObject, true);

					titleScreen.Populate();
				}
				break;
			case TopFlow.MainMenu:
				{
					// Main Menu
					flowMainMenu = FindObjectOfType(typeof(FlowMainMenu)) as FlowMainMenu;
					flowMainMenu.flowTop = this;
					CorrectAspectRatio((UIRoot)flowMainMenu.GetComponent(typeof(UIRoot)));

					flowMainMenu.Init();
				}
				break;
			case TopFlow.DatingAgency:
				{
					// Dating Agency
					flowDatingAgency = FindObjectOfType(typeof(FlowDatingAgency)) as FlowDatingAgency;
					flowDatingAgency.flowTop = this;
					CorrectAspectRatio((UIRoot)flowDatingAgency.GetComponent(typeof(UIRoot)));
					flowDatingAgency.PostLoadingScreen = true;
					NGUITools.SetActive(flowDatingAgency.gameObject, true);

					// Create Database of Characters
					CreateCharacters.MakeDatabase(false);

					flowDatingAgency.CreatePortraitAtlas(inner);
				}
				break;
			case TopFlow.Date:
				{
					// Date
					flowDate = FindObjectOfType(typeof(FlowDate)) as FlowDate;
					flowDate.flowTop = this;
					CorrectAspectRatio((UIRoot)flowDate.GetComponent(typeof(UIRoot)));
					flowDate.restaurantLoading.LoadRestaurant(dateVenue);
					flowDate.PostLoadingScreen = true;
					NGUITools.SetActive(flowDate.gameObject, true);

					// Start first of Restaurant
					flowDate.Init(inner);
				}
				break;

			case TopFlow.GameComplete:
				{
					completeScreen = FindObjectOfType(typeof(GameCompleteScreen)) as GameCompleteScreen;
					completeScreen.flowTop = this;
					CorrectAspectRatio((UIRoot)completeScreen.GetComponent(typeof(UIRoot)));
					NGUITools.SetActive(completeScreen.gameObject, true);
					
					completeScreen.Populate(true);

					loadingScreen.Hide();
				}
				break;

			case TopFlow.CreditsScreen:
				{
					completeScreen = FindObjectOfType(typeof(GameCompleteScreen)) as GameCompleteScreen;
					completeScreen.flowTop = this;
					CorrectAspectRatio((UIRoot)completeScreen.GetComponent(typeof(UIRoot)));
					NGUITools.SetActive(completeScreen.gameObject, true);
					
					completeScreen.Populate(false);

					loadingScreen.Hide();
				}
				break;

			default:
				Debug.LogWarning("Incorrect TopStage");
				break;
		}

		// Recorded so the loading screen can later pass this value to TurnOffLastScreen and tear
		// down the screen shown now.
		LoadingScreen.lastScreen = topStage;
	}

	/// <summary>
	/// Turn off the Gameobject of the Previous Screen
	/// Called at end of LoadingScreen while still completely covering the screen
	/// </summary>
	/// <param name="lastScreenNumber"></param>
	public void TurnOffLastScreen(int lastScreenNumber)
	{
		// Any missing screen reference or texture throws here; the catch logs and skips the rest,
		// including the unused asset sweep.
		try
		{
			switch ((TopFlow)lastScreenNumber)
			{
				case TopFlow.TitleScreen:
				{
					// Title Screen
					NGUITools.SetActive(titleScreen.gameObject, false);

					Resources.UnloadAsset(titleScreen.background.mainTexture);

					Destroy(titleScreen.gameObject);
				}
				break;

				case TopFlow.MainMenu:
				{
					NGUITools.SetActive(flowMainMenu.gameObject, false);

					Resources.UnloadAsset(flowMainMenu.mainMenuGUI.texture);
					Resources.UnloadAsset(flowMainMenu.titleScreen.texture);
					Resources.UnloadAsset(flowMainMenu.splashPhotos.texture);
					Resources.UnloadAsset(flowMainMenu.kittyUnlocks1.texture);
					Resources.UnloadAsset(flowMainMenu.kittyUnlocks2.texture);

					foreach (AudioClip a in flowMainMenu.music)
					{
						Resources.UnloadAsset(a);
					}

					flowMainMenu.vocalTools.UnloadAudioClips();

					Destroy(flowMainMenu.gameObject);
				}
				break;

				case TopFlow.DatingAgency:
				{
					NGUITools.SetActive(flowDatingAgency.gameObject, false);

					Resources.UnloadAsset(flowDatingAgency.gameshow.texture);
					Resources.UnloadAsset(flowDatingAgency.hotseat.texture);
					Resources.UnloadAsset(flowDatingAgency.waitingRoom.texture);
					Resources.UnloadAsset(flowDatingAgency.mainMenuGUI.texture);

					foreach (AudioClip a in flowDatingAgency.music)
					{
						Resources.UnloadAsset(a);
					}

					flowDatingAgency.vocalTools.UnloadAudioClips();

					PortraitMaker.RemoveAtlasTexture();

					Destroy(flowDatingAgency.gameObject);
				}
				break;

				case TopFlow.Date:
				{
					NGUITools.SetActive(flowDate.gameObject, false);

					flowDate.restaurantFlow.vocalTools.UnloadAudioClips();
					flowDate.restaurantLoading.UnloadRestaurantAtlasTextures();

					Resources.UnloadAsset(flowDate.outsideRestaurant.texture);
					Resources.UnloadAsset(flowDate.winScreenAtlas.texture);
					Resources.UnloadAsset(flowDate.loseScreenAtlas.texture);
					Resources.UnloadAsset(flowDate.gameshow.texture);
					Resources.UnloadAsset(flowDate.foodGifts.texture);
					Resources.UnloadAsset(flowDate.minigames.texture);

					foreach (AudioClip a in flowDate.music)
					{
						Resources.UnloadAsset(a);
					}

					Destroy(flowDate.gameObject);
				}
				break;

				case TopFlow.GameComplete:
				case TopFlow.CreditsScreen:
				{
					NGUITools.SetActive(completeScreen.gameObject, false);

					Resources.UnloadAsset(completeScreen.creditsAtlas.texture);

					foreach (AudioClip a in completeScreen.music)
					{
						Resources.UnloadAsset(a);
					}

					Destroy(completeScreen.gameObject);
				}
				break;

				default:
				{
				Debug.LogWarning("Incorrect TopStage");
				}
				break;
			}

			// Runs for every screen, so high score textures are freed on each transition, not only
			// when a particular screen closes.
			OnlineHighScores.Instance.UnloadTextures();

			// Makes this more clear what is happening.
			titleScreen = null;
			flowMainMenu = null;
			flowDatingAgency = null;
			flowDate = null;
			completeScreen = null;

			// Unloads anything no longer referenced after the screen objects above are destroyed
			// and its textures and clips released.
			Resources.UnloadUnusedAssets();
		}
		catch
		{
			Debug.LogWarning("Unable to turn off last screen gameobject. Current: " + (TopFlow)topStage + " Last: " + (TopFlow)lastScreenNumber);
		}
	}

	/// <summary>
	/// Correct aspect ratio.
	/// </summary>
	/// <param name="root">Root.</param>
	private void CorrectAspectRatio(UIRoot root)
	{
		// With the debug flag off, manualHeight and portrait scale are left as they are.
		if (debugStuff.deviceAspectRatio)
		{
			// Round Screen Aspect Ratio values to a Hundredths
			float deviceAspectRatio = (float)Math.Round(((float)Screen.width / (float)Screen.height), 2);

			// Round Ideal Aspect Ratio Values
			float aspect_1_3333 = (float)Math.Round(1.3333333333333333, 2);
			float aspect_5_4    = (float)Math.Round(1.25, 2);
			float aspect_1_4222 = (float)Math.Round(1.4222222222222223, 2);
			// 1600/1125 = 1.4222

			if (deviceAspectRatio == aspect_1_3333 ||
				deviceAspectRatio == aspect_5_4	   )
			{
				// Standard perfect aspect ratio
				root.manualHeight = 768;

				// Portraits do not need to be scaled.
				portraitMaker.transform.localScale = Vector3.one;
			}
			else if (deviceAspectRatio == aspect_1_4222)
			{
				// Tall aspect ratio
				root.manualHeight = 720;

				// Scale Portraits so the width is within bounds.
				float scaleVar = ((float)root.manualHeight / 768f);
				portraitMaker.transform.localScale = new Vector3(scaleVar, scaleVar, 1);
			}
			else
			{
				// Extra Tall aspect ratio
				root.manualHeight = 640;

				// Scale Portraits so the width is within bounds.
				float scaleVar = ((float)root.manualHeight / 768f);
				portraitMaker.transform.localScale = new Vector3(scaleVar, scaleVar, 1);
			}
		}
	}

	public static void ShowTutorialMessage(string	hash)
	{
		if (Instance != null)
		{			
			if (Instance.showTutorials)
			{
				Instance.kittyMessage.ShowTutorial(hash);
			}
			else
			{
				Instance.kittyMessage.SimulateMessageFinished(hash);
			}
		}
	}

	public static void SetTutorialCallback(TopKittyMessage.MessageEventHandler callback)
	{
		if (Instance != null)
		{
			Instance.kittyMessage.MessageFinished = callback;
		}
	}

	public static bool IsKittyMessageOpen()
	{
		if (Instance != null)
		{
			// Reports the message object's own active flag; a message under an inactive parent
			// still counts as open.
			return Instance.kittyMessage.gameObject.activeSelf;
		}
		return false;
	}
	public static void DoGameTransition(LoadingScreen.EventHandler eventHandler)
	{
		if (Instance != null)
		{
			Instance.loadingScreen.DoTransitionWithoutLoad(eventHandler);
		}
	}

	#region Timing
	private static bool paused = false;
	public static bool allowPause = false;

	private void OnApplicationPause(bool pause)
	{
		// On resume the connection is checked again, as it may have changed while the app was in
		// the background.
		if (!pause)
		{
			StartCoroutine(HasInternetConnection());
		}
	}

	private static IEnumerator HasInternetConnection()
	{
		UnityWebRequest www = UnityWebRequest.Get("https://www.google.com");
		yield return www.SendWebRequest();
		// Any request error, including a timeout or DNS failure, is treated as no internet;
		// hasInternet stays at its old value until the request completes.
		if (www.error != null)
		{
			hasInternet = false;
		}
		else
		{
			hasInternet = true;
		}

		Debug.Log("Has Internet: "+ hasInternet); 
	}


	private static IEnumerator InitializeSocial()
	{
		// The half second delay gives other startup work a frame or more before social services
		// start.
		yield return new WaitForSeconds(0.5f);
		SocialStuff.Initialize();
	}
	#endregion
	
	// adds coins to the player - don't use Player.AddCoins because that is local to Plugin
	public static void AddCoinsToPlayer(uint coins)
	{
		AddCoinsToPlayer(coins, true);
	}

	// adds coins to the player - don't use Player.AddCoins because that is local to Plugin
	public static void AddCoinsToPlayer(uint coins, bool autoUpdateUI)
	{
		Player.AddCoins(coins);

		if (autoUpdateUI)
		{
			kittyButton.UpdateCoinsToPlayerTotal();
		}
	}

	// Remove coins from the player - don't use Player.RemoveCoins because that is local to Plugin
	public static void RemoveCoinsFromPlayer(uint coins)
	{
		RemoveCoinsFromPlayer(coins, true);
	}

	// Remove coins from the player - don't use Player.RemoveCoins because that is local to Plugin
	public static void RemoveCoinsFromPlayer(uint coins, bool autoUpdateUI)
	{
		Player.RemoveCoins(coins);

		if (autoUpdateUI)
		{
			kittyButton.UpdateCoinsToPlayerTotal();
		}

		// Coins spent are only charged to the current date while a date screen reference exists;
		// TurnOffLastScreen clears it.
		if (Instance != null && Instance.flowDate != null)
		{
			Instance.flowDate.coinsSpentOnDate += coins;
		}
	}

	// Check and unlock achievements
	public static void UnlockAchievement(string achievementID)
	{
		// Empty ids and calls before Top exists are ignored.
		if (!String.IsNullOrEmpty(achievementID) && Instance != null)
		{
			if (Player.achievementManager.UnlockAchievement(achievementID))
			{

				Instance.achievementPopup.ShowAchievement(achievementID);
			}

			// if the player unlocked all the acheivements (except for unlock itself) then unlock unlock!
			if (!Player.achievementManager.IsUnlocked("#achievement31") &&
			    Player.achievementManager.AmountUnlocked == AchievementManager.totalNumberOfAchievements)
			{
				UnlockAchievement("#achievement31");
			}
		}
	}
	#region Serialization functions

	public static Dictionary<string, object> Save()
	{
		TopSerialize save = new TopSerialize();
		return save.Save();
	}

	public static void Load(Dictionary<string, object> dict)
	{
		TopSerialize save = new TopSerialize();
		save.Load(dict);
		// Audio is set up after loading so restored volumes take effect; this requires pauseMenu
		// to be assigned by Initialize first.
		pauseMenu.SetupAudio();
	}

	#endregion
	void OnApplicationQuit()
	{
		PluginInterface.ShutdownPlugin();
	}

	#region Obb
	private void DownloadObb()
	{
		Debug.LogWarning("Download Obb");
		// The title screen is found and fitted before Initialize, so it can be shown while the
		// expansion file is fetched.
		if (topStage == 0)
		{
			titleScreen = FindObjectOfType(typeof(TitleScreen)) as TitleScreen;
			titleScreen.flowTop = this;
			CorrectAspectRatio((UIRoot)titleScreen.GetComponent(typeof(UIRoot)));
		}

		// Only need to download OBB files from Google if we are on android and it's not 
		// already been done

		if (Application.platform == RuntimePlatform.Android && GooglePlayDownloader.RunningOnAndroid())
		{
			string expPath = GooglePlayDownloader.GetExpansionFilePath();
			// With no external storage, Initialize is never called and the game stays on this
			// screen.
			if (expPath == null)
			{
				Debug.LogWarning("External storage is not available!");
			}
			else
			{
				string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				Debug.Log("expPath: " + expPath);
				Debug.Log("mainPath: "+mainPath);

				// FetchOBB starts the download when the file is absent; the coroutine then waits
				// for the file either way.
				if (mainPath == null)
				{
					GooglePlayDownloader.FetchOBB();
				}
				StartCoroutine(CoroutineDownloadObb());
			}
		}
		else
		{
			this.Initialize();
		}
	}

	/// <summary>
	/// Downloads the obb and loads the asset bundles in it.  
	/// (Currently doesn't do anything with the assets, we just need the entire
	/// bundle downloaded)
	/// </summary>
	protected IEnumerator CoroutineDownloadObb()
	{
		string mainPath;
		do
		{
			// Polls every half second with no limit until the main expansion path exists.
			yield return new WaitForSeconds(0.5f);
			string expPath = GooglePlayDownloader.GetExpansionFilePath();
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			Debug.LogWarning("waiting mainPath " + mainPath);
		}
		while (mainPath == null);

		string uri = "file://" + mainPath;
		Debug.LogWarning("downloading " + uri);
		// Version 0 is passed as the cache version, so a cached copy is reused across launches.
		WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
		yield return www;

		// On a load error Initialize is not called and startup stops here.
		if (www.error != null)
		{
			Debug.LogWarning("wwww error " + www.error);
		}
		else
		{
			this.Initialize();
		}
	}
	#endregion

	public void SaveGameInCloud(string saveData)
	{
		StartCoroutine(CloudSave(saveData));
	}

	/// <summary>
	/// Saves the game in cloud at the end of the current frame.
	/// </summary>
	/// <param name="saveData">Save data.</param>
	private IEnumerator CloudSave(string saveData)
	{
		// Deferring to the end of the frame lets the save run after the frame's updates and
		// rendering.
		yield return new WaitForEndOfFrame();
		SocialStuff.SaveGameInCloud(saveData);
	}

	/// <summary>
	/// Fixes the aspect ratio on every screen. Used if you have to resize a screen (ex Characterflow resize option)
	/// </summary>
	public void FixAspectRatio()
	{
		foreach (Camera a in Camera.allCameras)
		{
			// Camera aspects are reset first so they follow the resized screen before UIRoot
			// heights are recalculated.
			a.ResetAspect();
		}
		CorrectAspectRatio(topUIRoot);

		switch ((TopFlow)topStage)
		{
			case TopFlow.TitleScreen:
			{
				// Title Screen
				CorrectAspectRatio((UIRoot)titleScreen.GetComponent(typeof(UIRoot)));
			}
			break;
			
			case TopFlow.MainMenu:
			{
				CorrectAspectRatio((UIRoot)flowMainMenu.GetComponent(typeof(UIRoot)));
			}
			break;
			
			case TopFlow.DatingAgency:
			{
				CorrectAspectRatio((UIRoot)flowDatingAgency.GetComponent(typeof(UIRoot)));
			}
			break;
			
			case TopFlow.Date:
			{
				CorrectAspectRatio((UIRoot)flowDate.GetComponent(typeof(UIRoot)));
			}
			break;
			
			case TopFlow.GameComplete:
			{
				CorrectAspectRatio((UIRoot)completeScreen.GetComponent(typeof(UIRoot)));
			}
			break;

			case TopFlow.CreditsScreen:
			{
				CorrectAspectRatio((UIRoot)completeScreen.GetComponent(typeof(UIRoot)));
			}
			break;
			
			default:
			{
				Debug.LogWarning("Incorrect TopStage");
			}
			break;
		}
	}

	public static void RemoveErroneousAvatarCharacters()
	{
		// Walks backwards so RemoveAt does not shift entries not yet visited.
		for (int i = queueList.Count - 1; i >= 0; --i)
		{
			Character character = queueList[i];
			// Only real avatars are checked; other characters are kept even with empty gender or
			// sexuality text.
			if (character.realAvatar)
			{
				if (String.IsNullOrEmpty(character.genderText) || String.IsNullOrEmpty(character.sexualityText))
				{					
					queueList.RemoveAt(i);
				}
			}
		}
		
		for (int i = databaseList.Count - 1; i >= 0; --i)
		{
			Character character = databaseList[i];
			if (character.realAvatar)
			{
				if (String.IsNullOrEmpty(character.genderText) || String.IsNullOrEmpty(character.sexualityText))
				{					
					databaseList.RemoveAt(i);
				}
			}
		}
	}
	
	public static int dateVenue = 1;
	public static int dateVenueDifficulty = 1;
	public static DateType lastDateType = DateType.Sucessful;

	public static int dateGiftNumber = -1;
	public static int lastClientSpeechType = -1;
	public static int lastCandidateSpeechType = -1;
}
