/*
 * Controls the main-menu area with one screen. Awake keeps a single instance and wires the screen
 * back to it. Init makes the menu and screen active, fills the screen, starts the ambience and
 * hides the loading screen. NextArea and GameOverScreen pass the request on to Top.
 */
using UnityEngine;

public class FlowMainMenu : MonoBehaviour
{
    #region Interface
	public Top flowTop;
	
	#endregion

    #region Inspector Variables
	
	private static FlowMainMenu Instance;
	public MainMenu1 screen1;

	public UIAtlas mainMenuGUI, titleScreen, splashPhotos, kittyUnlocks1, kittyUnlocks2;
	public AudioClip[] music;
	
	public VocalTools vocalTools;
	public AudioSource ambiance;

    #endregion
	
	#region Unity
	private void Awake()
	{	 
		if (Instance)
			DestroyImmediate(gameObject);
		else
		{
			Instance = this;
			screen1.flowMainMenu = this;
			vocalTools.SetupVoices();
		}
	}
	#endregion
	
	#region Public methods
	
	public void NextArea()
	{
		flowTop.NextArea();
	}
	
	public void GameOverScreen()
	{
		flowTop.GoToGameCompleteScreen();
	}

	public void Init()
	{
		Initialize();
	}
	
	///<summary>
	///This function is used initialize the menu.
	///</summary>
	///
	private void Initialize()
	{
		flowTop.innerStage = 0;
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(screen1.gameObject, true);
		screen1.Populate();
		ambiance.Play();
		flowTop.loadingScreen.Hide();
	}
	
	#endregion
}
