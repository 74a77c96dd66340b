/*
 * Runs the pause overlay: it stops and resumes the game clock and audio, switches between its
 * sub-screens, adjusts and saves three volume levels, and lets the player browse kitty tips by
 * category. Awake keeps a single instance across scene loads and builds the volume display and tip
 * index once. Paused stops time and the audio listener while marking the two preview sources to
 * keep playing; UnPaused undoes this. Each volume button changes one of Top's static volumes by
 * 0.1 and calls SetupAudio, which clamps the volumes, applies and saves them, and mirrors them
 * onto the options page. Tips are grouped by category and rebuilt only when the player's combined
 * level changes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// * Attached to PauseContent.*
/// </summary>


public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance; Awake destroys any later duplicate.
    /// </summary>
    private static PauseMenu Instance;

    public Top flowTop;

    public GameObject pcButtons;
    public GameObject mobileButtons;

    public GameObject pauseScreen;

    public DebugPauseScreen debugScreen;
    public ScreenshotScreen screenshotScreen;
    public QuitGameScreen quitGameScreen;
    public OptionsPauseScreen optionsScreen;

    public SmallKitty kitty;
    public UISprite muteSFXCross;
    public UISprite muteMusicCross;
    public UISprite muteVoxCross;
    public UILabel sfxLabel;
    public UILabel musicLabel;
    public UILabel voxLabel;

    public UILabel tipCategoryLabel;
    public UIButton[] musicButtons;
    public UIButton[] sfxButtons;
    public UIButton[] voxButtons;

    public UIButton creditsButton;
    public UIButton privacyPolicyButton;
    public UIButton rateGameButton;
    public UIButton quitGameButton;
    public UILabel bundleVersion;

    public AudioSource soundEffectToggleAudioSource;

    public AudioSource musicToggleAudioSource;
    public AudioClip backAudio;
    public AudioClip screenshotAudio;
    public AudioClip[] toggleSoundOptionsAudio;
    public AudioClip[] changeKittyTipAudio;
    public AudioClip openAudio;

    public AudioClip[] musicClip;
    public AudioClip[] selectionClip;
    public AudioClip[] voxClip;
    private int musicClipNo = 0;

    public UIButton debugMenuButton;

    /// <summary>
    /// A permutation of 0 to 4 that indexes musicClip, so musicClip needs at least five clips.
    /// </summary>
    int[] musicClips = new int[5] { 0, 1, 2, 3, 4 };

    KittyTipGenerator tipGenerator = new KittyTipGenerator();
    Dictionary<string, List<int>> tipDictionary = new Dictionary<string, List<int>>();
    List<string> tipCategoryList = new List<string>();
    /// <summary>
    /// -1 means all tips; any other value indexes tipCategoryList.
    /// </summary>
    int currentTipCategory = -1;
    /// <summary>
    /// In all-tips mode this is a row number in ConversationData.kitty_tips; in category mode it is
    /// a position in that category's row list.
    /// </summary>
    int currentTipIndex;
    /// <summary>
    /// Starting at -1 forces the first SetupTips call to build the index.
    /// </summary>
    int tipLevel = -1;
    /// <summary>
    /// Makes the first UnPaused call silent; later calls play the back sound.
    /// </summary>
    bool initialUnpause = true;

    #region MonoBehaviour

    private void Awake()
    {
        if (Instance)
        {
            // Removes a duplicate immediately, so only the first instance survives scene loads and
            // sets up audio and tips.
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
            // load audio stuff
            SetupAudio();
            SetupTips();
        }
    }
    #endregion


    // Called when you press the pause button
    public void Paused()
    {
        Time.timeScale = 0;
        MainScreen();

        // Music STuff
        Top.musicAudiosource.Pause();

        // Both preview sources ignore the listener pause, so volume previews stay audible while
        // everything else is paused. The music preview also ignores listener volume, because
        // SetupAudio sets AudioListener.volume to the SFX level and the preview applies its own
        // music volume.
        soundEffectToggleAudioSource.ignoreListenerPause = true;
        musicToggleAudioSource.ignoreListenerPause = true;
        musicToggleAudioSource.ignoreListenerVolume = true;

        AudioListener.pause = true;

        NGUITools.SetActive(gameObject, true);
        soundEffectToggleAudioSource.PlayOneShot(openAudio);

        // Reshuffles the music preview order each time the game pauses; musicClipNo is not reset.
        ToolBox.ShuffleThisArray(ref musicClips);

        // The credits button is shown only on stage 1.
        if (flowTop.topStage == 1)
            NGUITools.SetActive(creditsButton.gameObject, true);
        else
            NGUITools.SetActive(creditsButton.gameObject, false);


        // Stops the voices of the active stage; stage 0 has no branch here.
        if (flowTop.topStage == 1)
        {
            flowTop.flowMainMenu.vocalTools.StopAll();
        }
        else if (flowTop.topStage == 2)
        {
            flowTop.flowDatingAgency.vocalTools.StopAll();
        }
        else if (flowTop.topStage == 3)
        {
            flowTop.flowDate.vocalTools.StopAll();
        }

        // Rebuilds the tip index only if the player's level changed since the last build.
        SetupTips();
    }
    public void UnPaused()
    {
        Time.timeScale = 1;
        Top.musicAudiosource.Play();
        AudioListener.pause = false;

        NGUITools.SetActive(gameObject, false);


        // The first unpause plays no back sound.
        if (initialUnpause)
        {
            initialUnpause = false;
        }
        else
        {
            flowTop.sfxAudioSource.PlayOneShot(backAudio);
        }

    }
    public void SfxUp()
    {
        // The result may leave the range; SetupAudio clamps it. For example, 0.9 plus 0.1 gives
        // 1.0, which is at least 0.96, so it becomes 0.98 and the label shows 10. A later SfxDown
        // gives 0.88, shown as 9.
        Top.volumeSFX += .1f;
        SetupAudio();
        soundEffectToggleAudioSource.PlayOneShot(toggleSoundOptionsAudio[UnityEngine.Random.Range(0, toggleSoundOptionsAudio.Length)]);

    }
    public void SfxDown()
    {
        Top.volumeSFX -= .1f;
        SetupAudio();
        soundEffectToggleAudioSource.PlayOneShot(toggleSoundOptionsAudio[UnityEngine.Random.Range(0, toggleSoundOptionsAudio.Length)]);

    }
    public void MusicUp()
    {
        Top.volumeMusic += .1f;
        SetupAudio();

        // Play Different ver. of music
        musicToggleAudioSource.Stop();
        // Each step plays the next clip in the shuffled order at the new music volume.
        musicToggleAudioSource.clip = musicClip[MusicClipSFX()];
        musicToggleAudioSource.volume = Top.volumeMusic;
        musicToggleAudioSource.Play();

    }
    public void MusicDown()
    {
        Top.volumeMusic -= .1f;
        SetupAudio();
        // Play Different ver. of music
        musicToggleAudioSource.Stop();
        musicToggleAudioSource.clip = musicClip[MusicClipSFX()];
        musicToggleAudioSource.volume = Top.volumeMusic;
        musicToggleAudioSource.Play();

    }
    /// <summary>
    /// Advances before reading, so the first call after start returns musicClips[1]. After the
    /// fifth position it reshuffles and returns musicClips[0]. Returned values are always 0 to 4.
    /// </summary>
    private int MusicClipSFX()
    {
    
        musicClipNo++;
        if (musicClipNo >= 5)
        {
            ToolBox.ShuffleThisArray(ref musicClips);
            musicClipNo = 0;
            
        }


        return musicClips[musicClipNo];

    }

    public void VoxUp()
    {
        Top.volumeVox += .1f;
        SetupAudio();
        
        // Plays a sample voice line for the active stage at the new voice volume; other stage
        // values play nothing.
        if (flowTop.topStage == 1)
        {
            flowTop.flowMainMenu.vocalTools.PlayRandom();
        }
        else if (flowTop.topStage == 2)
        {
            flowTop.flowDatingAgency.vocalTools.PlayRandom();
        }
        else if (flowTop.topStage == 3)
        {
            flowTop.flowDate.vocalTools.PlayRandom();

        }
        else if (flowTop.topStage == 0)
        {
            flowTop.titleScreen.vocalTools.PlayRandom();
        }

    }
    public void VoxDown()
    {
        Top.volumeVox -= .1f;
        SetupAudio();

        if (flowTop.topStage == 1)
        {
            flowTop.flowMainMenu.vocalTools.PlayRandom();
        }
        else if (flowTop.topStage == 2)
        {
            flowTop.flowDatingAgency.vocalTools.PlayRandom();
        }
        else if (flowTop.topStage == 3)
        {
            flowTop.flowDate.vocalTools.PlayRandom();

        }
        else if (flowTop.topStage == 0)
        {
            flowTop.titleScreen.vocalTools.PlayRandom();
        }

    }

    public void PrivacyPolicy()
    {
        Application.OpenURL("http://www.gamestudio.example/privacy-policy");
        debugScreen.Populate();
    }

    public void RateGame()
    {
        Debug.Log("Rate My Game Pressed: " + Application.platform);
        SocialStuff.RateGame();

        // Records that the player has taken the rate action.
        Player.ratedGameStatus = 1;
    }

    /// <summary>
    /// Clamps each volume: 0.96 and above becomes 0.98, and 0.05 and below becomes 0 with the mute
    /// cross shown. This snaps float drift from repeated 0.1 steps, so 0.1 minus 0.1 lands exactly
    /// on 0.
    /// </summary>
    public void SetupAudio()
    {
        if (Top.volumeMusic >= .96f)
        {
            Top.volumeMusic = .98f;
            NGUITools.SetActive(muteMusicCross.gameObject, false);

        }
        else if (Top.volumeMusic <= .05f)
        {
            Top.volumeMusic = 0f;
            NGUITools.SetActive(muteMusicCross.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(muteMusicCross.gameObject, false);
        }


        if (Top.volumeSFX >= .96f)
        {
            Top.volumeSFX = .98f;
            NGUITools.SetActive(muteSFXCross.gameObject, false);

        }
        else if (Top.volumeSFX <= .05f)
        {
            Top.volumeSFX = 0f;
            NGUITools.SetActive(muteSFXCross.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(muteSFXCross.gameObject, false);
        }

        if (Top.volumeVox >= .96f)
        {
            Top.volumeVox = .98f;
            NGUITools.SetActive(muteVoxCross.gameObject, false);

        }
        else if (Top.volumeVox <= .05f)
        {
            Top.volumeVox = 0f;
            NGUITools.SetActive(muteVoxCross.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(muteVoxCross.gameObject, false);
        }

        musicLabel.text = Mathf.RoundToInt(Top.volumeMusic * 10).ToString();
        sfxLabel.text = Mathf.RoundToInt(Top.volumeSFX * 10).ToString();
        voxLabel.text = Mathf.RoundToInt(Top.volumeVox * 10).ToString();

        // AudioListener.volume is global, so the SFX level scales every source that does not
        // ignore listener volume.
        Top.musicAudiosource.volume = Top.volumeMusic;
        AudioListener.volume = Top.volumeSFX;


        // Makes the voices of the active stage re-read the voice volume.
        if (flowTop.topStage == 1)
        {
            flowTop.flowMainMenu.vocalTools.SetupVoices();
        }
        else if (flowTop.topStage == 2)
        {
            flowTop.flowDatingAgency.vocalTools.SetupVoices();
        }
        else if (flowTop.topStage == 3)
        {
            flowTop.flowDate.vocalTools.SetupVoices();
        }
        else if (flowTop.topStage == 0)
        {
            flowTop.titleScreen.vocalTools.SetupVoices();
        }


        // Saves the three clamped volumes to PlayerPrefs under these keys.
        PlayerPrefs.SetFloat("volumeSFX", Top.volumeSFX);
        PlayerPrefs.SetFloat("volumeMusic", Top.volumeMusic);
        PlayerPrefs.SetFloat("volumeVox", Top.volumeVox);
        // Keeps the options page labels and crosses in step with the clamped values.
        optionsScreen.SetupAudio();

    }
    void SetupTips()
    {
        if (Player.CombinedLevel() != tipLevel)
        {
            tipDictionary.Clear ();
            tipCategoryList.Clear ();
            // Skips row 0. Rows that pass CanShowRow are grouped by the text in column 1, and
            // categories keep the order they first appear in. For example, rows 1 and 2 in
            // category A and row 3 in B give the list [A, B] with A mapped to [1, 2].
            for (int i = 1; i < ConversationData.kitty_tips.Length; i++)
            {
                if (tipGenerator.CanShowRow(i))
                {
                    string text = ConversationData.kitty_tips[i][1];
                    if (!tipDictionary.ContainsKey(text))
                    {
                        tipDictionary.Add(text, new List<int>());
                        tipCategoryList.Add(text);
                    }

                    tipDictionary[text].Add(i);
                }
            }
            tipLevel = Player.CombinedLevel();
        }
    }

    #region Screens
    public void MainScreen()
    {
        // Always shows the mobile button set and hides the PC set, then shows only the main page
        // among the sub-screens.
        NGUITools.SetActive(mobileButtons, true);
        NGUITools.SetActive(pcButtons, false);

        NGUITools.SetActive(pauseScreen.gameObject, true);
        NGUITools.SetActive(debugScreen.gameObject, false);
        NGUITools.SetActive(screenshotScreen.gameObject, false);
        NGUITools.SetActive(quitGameScreen.gameObject, false);
        NGUITools.SetActive(optionsScreen.gameObject, false);

        tipGenerator.ShowTip(kitty, ConversationData.gameText["#kittyPauseBubble"].ToString(), "positive");
        bundleVersion.text = ConversationData.gameText["#pauseVersionText"].ToString() + CurrentBundleVersion.version;
    }

    /// <summary>
    /// Cycles -1, 0, up to Count-1, then back to -1. For example, with 3 categories, 2 steps to 3,
    /// which is at least 3, so it wraps to -1.
    /// </summary>
    public void ChangeTipCategoryUp()
    {
        currentTipCategory++;
        if (currentTipCategory >= tipCategoryList.Count)
        {
            currentTipCategory = -1;
        }
        ChangeTipCategory();
    }

    public void ChangeTipCategoryDown()
    {
        // Going down from -1 wraps to the last category and from 0 returns to -1. With no
        // categories it stays at -1.
        if (currentTipCategory == -1)
        {
            currentTipCategory = tipCategoryList.Count - 1;
        }
        else
        {
            currentTipCategory--;
            if (currentTipCategory < 0)
                currentTipCategory = -1;
        }
        ChangeTipCategory();
    }

    public void ChangeTipCategory()
    {
        if (currentTipCategory == -1)
        {
            tipCategoryLabel.text = ConversationData.gameText["#pauseTipAll"].ToString();
            tipGenerator.ShowTip(kitty);
        }
        else
        {
            string category = tipCategoryList[currentTipCategory];
            List<int> list = tipDictionary[category];
            // Starts at a random tip within the chosen category; NextTip then steps on from there.
            currentTipIndex = UnityEngine.Random.Range(0, list.Count);
            tipGenerator.ShowTip(kitty, list[currentTipIndex]);
            tipCategoryLabel.text = ConversationData.gameText[category];
        }

        soundEffectToggleAudioSource.PlayOneShot(changeKittyTipAudio[UnityEngine.Random.Range(0, changeKittyTipAudio.Length)]);
    }

    public void NextTip()
    {
        // In all-tips mode it walks rows in order and wraps to row 1, skipping row 0. In category
        // mode it wraps to the first row of the category list.
        currentTipIndex += 1;

        if (currentTipCategory == -1)
        {
            if (currentTipIndex >= ConversationData.kitty_tips.Length)
                currentTipIndex = 1;
            tipGenerator.ShowTip(kitty, currentTipIndex);
        }
        else
        {
            string category = tipCategoryList[currentTipCategory];
            List<int> list = tipDictionary[category];
            if (currentTipIndex >= list.Count)
                currentTipIndex = 0;
            tipGenerator.ShowTip(kitty, list[currentTipIndex]);
        }

        soundEffectToggleAudioSource.PlayOneShot(changeKittyTipAudio[UnityEngine.Random.Range(0, changeKittyTipAudio.Length)]);
    }

    public void TakeScreenShot()
    {
        NGUITools.SetActive(pauseScreen.gameObject, false);
        NGUITools.SetActive(debugScreen.gameObject, false);
        NGUITools.SetActive(quitGameScreen.gameObject, false);
        NGUITools.SetActive(optionsScreen.gameObject, false);
        NGUITools.SetActive(screenshotScreen.gameObject, true);

        screenshotScreen.Populate();

    }

    public void QuitGameScreen()
    {
        NGUITools.SetActive(pauseScreen.gameObject, false);
        NGUITools.SetActive(debugScreen.gameObject, false);
        NGUITools.SetActive(quitGameScreen.gameObject, true);
        NGUITools.SetActive(optionsScreen.gameObject, false);
        NGUITools.SetActive(screenshotScreen.gameObject, false);


        quitGameScreen.Populate();
        PlaySelectSFX(0);
    }

    public void ShowCredits()
    {
        // Unpauses first, so time and audio resume before the credits screen loads.
        UnPaused();
        flowTop.PlayGameStartAudio();
        flowTop.GoToCreditsScreen();
    }

    public void OptionsScreen()
    {
        NGUITools.SetActive(pauseScreen.gameObject, false);
        NGUITools.SetActive(debugScreen.gameObject, false);
        NGUITools.SetActive(quitGameScreen.gameObject, false);
        NGUITools.SetActive(optionsScreen.gameObject, true);
        NGUITools.SetActive(screenshotScreen.gameObject, false);

        optionsScreen.Populate();
        PlaySelectSFX(1);
    }

    #endregion
    #region SFX
    public void PlaySelectSFX(int sfxNumber)
    {

        // sfxNumber indexes selectionClip; callers in these files pass 0, 1 or 2.
        soundEffectToggleAudioSource.PlayOneShot(selectionClip[sfxNumber]);

    }
    public void PlayBackSFX()
    {
        soundEffectToggleAudioSource.PlayOneShot(backAudio);
    }
    #endregion
}
