/*
 * Runs the dating-agency area as a small state machine keyed by an integer stage. Flow shows one
 * screen (lobby, hot seat, are-you-sure, envelope or salon) by toggling the screens' GameObjects,
 * calls that screen's Populate and picks music for the stage. NextScreen steps forward one stage,
 * and BackToLobby and BackToDatabase jump back; stages 5 and 11 hand control to Top.NextArea.
 * CreatePortraitAtlas first renders portraits for the database characters and resumes Flow at the
 * requested stage when the atlas callback fires.
 */
using UnityEngine;

public class FlowDatingAgency : MonoBehaviour
{
    #region Interface
    public Top flowTop;
    #endregion
    #region Inspector Variables

    /// <summary>
    /// The first controller to wake stores itself here; a later one destroys its own GameObject in
    /// Awake.
    /// </summary>
    private static FlowDatingAgency Instance;
    public UIAtlas gameshow;
    public UIAtlas hotseat;
    public UIAtlas waitingRoom;
    public UIAtlas mainMenuGUI;
    public AudioClip[] music;
    public Lobby lobby;
    public HotSeatScreen hotSeat;
    public AreYouSure areYouSure;
    public SalonScreen salon;
    public EnvelopeScreen envelopeScreen;
    public DatingAgencyFade fadeOverlay;
    public VocalTools vocalTools;
    public AudioSource audioSource;
    public AudioClip dateSelectAudio, backAudio;
     public AudioClip[] confirm;
    public AudioClip moneyAudio;

    #endregion

    public bool PostLoadingScreen { get; set; }

    /// <summary>
    /// Track numbers appended to the ambient-music file name; their order is rearranged by
    /// ToolBox.ShuffleThisArray in Awake and again each time MusakSong wraps past the end.
    /// </summary>
    private int[] musakArray = new int[]{1,2,3};

    /// <summary>
    /// Index into musakArray of the track most recently returned by MusakSong.
    /// </summary>
    private int musakPlaying;
    /// <summary>
    /// Current stage; CreatePortraitAtlas sets it so OnCharactersAdded knows which stage to resume.
    /// </summary>
    private int innerStage;
   
    #region Unity
    private void Awake()
    {
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
        }
        
        // Each screen gets a back-reference so it can reach this controller.
        lobby.flowDatingAgency = this;
        
        hotSeat.flowDatingAgency = this;
        
        areYouSure.flowDatingAgency = this;
        
        envelopeScreen.flowDatingAgency = this;
        
        ToolBox.ShuffleThisArray(ref musakArray);
        vocalTools.SetupVoices();
    }

    #endregion

    #region Public methods
    /// <summary>
    /// A screen that skips itself calls this from inside Flow, so one call can cascade: with one
    /// restaurant unlocked and the salon locked, stage 3 sets the venue and moves to 4, which moves
    /// to 5, which leaves the area.
    /// </summary>
    public void NextScreen()
    {
        innerStage++;
        Flow(innerStage);
    }

    public void NextArea()
    {
        flowTop.NextArea();
    }

    public void BackToDatabase()
    {
        Flow(1);

    }
    public void BackToLobby()
    {
        Flow(0);
    }

    /// <summary>
    /// The target stage is stored before the build starts because OnCharactersAdded resumes Flow at
    /// innerStage.
    /// </summary>
    public void CreatePortraitAtlas(int innerStageOnComplete)
    {
        innerStage = innerStageOnComplete;

        Character[] characters = Top.databaseList.ToArray();
      
        Top.PortraitMaker.Reset();
        Top.PortraitMaker.characterScale = .38f;
        // The completion callback is set before AddCharactersToAtlas so it is in place whenever
        // the build reports completion.
        Top.PortraitMaker.SpritesAdded = OnCharactersAdded;
        Top.PortraitMaker.SetPanelClip(new Vector2(0,22), new Vector2(400,134));
        Top.PortraitMaker.AddCharactersToAtlas(characters, true);
    }

    public void Flow(int inner)
    {
        // The stage is mirrored into flowTop so Top sees the same value.
        innerStage = inner;
        flowTop.innerStage = inner;
        switch (inner)
        {

                //LOBBY
            case 0:

                // skipLobby works once: it is cleared and the flow goes straight to stage 1; the
                // picture load below runs in both branches.
                if (!Top.skipLobby)
                {
                    PlayMusic(inner);
                    NGUITools.SetActive(lobby.gameObject, true);	                   
                    NGUITools.SetActive(hotSeat.gameObject, false);
                    NGUITools.SetActive(areYouSure.gameObject, false);
                    NGUITools.SetActive(salon.gameObject, false);
                    NGUITools.SetActive(envelopeScreen.gameObject, false);
                    lobby.Populate();
                }
                else
                {
                    Top.skipLobby = false;
                    NextScreen();
                }

                OnlineHighScores.Instance.LoadFacebookPictures();
                break;

                //DATABASE

            case 1:
                PlayMusic(inner);
                
                NGUITools.SetActive(lobby.gameObject, false);
                NGUITools.SetActive(hotSeat.gameObject, true);
                NGUITools.SetActive(areYouSure.gameObject, false);
                NGUITools.SetActive(salon.gameObject, false);
                NGUITools.SetActive(envelopeScreen.gameObject, false);
                hotSeat.Populate();
                break;

                //ARE YOU SURE
            case 2:

                PlayMusic(inner);
                
                NGUITools.SetActive(lobby.gameObject, false);
                NGUITools.SetActive(hotSeat.gameObject, false);
                NGUITools.SetActive(areYouSure.gameObject, true);
                NGUITools.SetActive(salon.gameObject, false);
                NGUITools.SetActive(envelopeScreen.gameObject, false);
                areYouSure.Populate();

                break;

                //ENVELOPE UNLOCK ANIMATION
            case 3:
                // With one restaurant or none unlocked there is nothing to choose, so venue 1 is
                // used and the envelope screen is skipped.
                if (Progression.restaurantsUnlocked.Count > 1)//if there is more than 1 restaurant to unlock
                {
                    PlayMusic(inner);
                    
                    NGUITools.SetActive(lobby.gameObject, false);
                    NGUITools.SetActive(hotSeat.gameObject, false);
                    NGUITools.SetActive(areYouSure.gameObject, false);
                    NGUITools.SetActive(salon.gameObject, false);
                    NGUITools.SetActive(envelopeScreen.gameObject, true);
                    envelopeScreen.Populate();
                }
                else
                {
                    Top.dateVenue = 1;
                    NextScreen();
                }

                break;

                //SALON
            case 4:
                // With the salon locked the flow moves to stage 5, which leaves the area.
                if (Progression.salonUnlocked)
                {
                    PlayMusic(inner);
                    NGUITools.SetActive(lobby.gameObject, false);
                    NGUITools.SetActive(hotSeat.gameObject, false);
                    NGUITools.SetActive(areYouSure.gameObject, false);
                    NGUITools.SetActive(salon.gameObject, true);
                    NGUITools.SetActive(envelopeScreen.gameObject, false);
                    salon.Populate();
                }
                else
                {
                    NextScreen();
                }
                break;

            // Stage 5 is the end of this area.
            case 5:

                NextArea();
                break;

            //TUTORIAL Horse
            case 10:

                // The tutorial stage unlocks all eight salon flags so the full salon can be shown;
                // stage 11 clears the same eight flags before leaving the area.
                PlayMusic(inner);
                Progression.salonUnlocked = true;

                Progression.salonStylistUnlocked = true;
                Progression.salonMakeupArtistUnlocked = true;
                Progression.salonHairStylistUnlocked = true ;
                Progression.salonExpensiveGiftsUnlocked = true ;

                Progression.salonColouristUnlocked = true;
                Progression.salonCheapGiftsUnlocked= true ;
                Progression.salonBarberUnlocked = true;

                NGUITools.SetActive(lobby.gameObject, false);
                NGUITools.SetActive(hotSeat.gameObject, false);
                NGUITools.SetActive(areYouSure.gameObject, false);
                NGUITools.SetActive(salon.gameObject, true);
                NGUITools.SetActive(envelopeScreen.gameObject, false);
                salon.Populate();

                break;

            case 11:
                Progression.salonUnlocked = false;

                Progression.salonStylistUnlocked = false;
                Progression.salonMakeupArtistUnlocked = false;
                Progression.salonHairStylistUnlocked = false ;
                Progression.salonExpensiveGiftsUnlocked = false ;

                Progression.salonColouristUnlocked = false;
                Progression.salonCheapGiftsUnlocked= false ;
                Progression.salonBarberUnlocked = false;

                NextArea();
                break;

            default:

                // Any other stage, such as 6 to 9, only logs a warning and changes no screen.
                Debug.LogWarning("Incorrect innerStage");
                break;

        }

    }
    #endregion

    #region Event Handling methods
    private void OnCharactersAdded()
    {
        // The callback is cleared first so a later atlas build does not re-enter this handler,
        // then the render texture is released before the screen is shown.
        Top.PortraitMaker.SpritesAdded = null;
        Top.PortraitMaker.RemoveRenderTexture();
        Top.PortraitMaker.TurnOff();
        Flow(innerStage);
        flowTop.loadingScreen.Hide();
    }
    #endregion

    public void DateSelectAudio()
    {
        flowTop.sfxAudioSource.PlayOneShot(dateSelectAudio);
    }

    public void DateConfirmAudio(int sfx)
    {
        // The index is not range-checked against the confirm array.
        audioSource.PlayOneShot(confirm[sfx]);
    }

    #region Private methods
    
    /// <summary>
    /// Plays the correct music depending on the current innerStage.
    /// </summary>
    /// <param name="innerStage">The inner stage.</param>
    private void PlayMusic(int innerStage)
    {
        // Stages 0, 1, 4 and 10 restart with a new ambient track on every call; stages 2 and 3
        // keep the gameshow track running and only refresh its volume; any other stage leaves the
        // music alone.
        switch (innerStage)
        {
            case 0:
            case 1:
            case 4:
            case 10://Tutorial Horse

                Top.musicAudiosource.Stop();
                // The track number is appended to the path, so a returned 2 loads
                // mu_office_musak_02; if no such clip exists, the cast gives null.
                Top.musicAudiosource.clip = Resources.Load ("audio/Assets_Music_Ambience/mu_office_musak_0"+MusakSong().ToString()) as AudioClip;

                Top.musicAudiosource.volume = 0.9f * Top.volumeMusic;
                Top.musicAudiosource.loop = true;
			
                Top.musicAudiosource.Play();

                break;

            case 2:
            case 3:
                Top.musicAudiosource.volume = 0.9f * Top.volumeMusic;
                // Restarts unless the gameshow clip is already playing, so moving between stages 2
                // and 3 does not cut the music.
                if (!Top.musicAudiosource.isPlaying || (Top.musicAudiosource.isPlaying && Top.musicAudiosource.clip.name != "mu_exciting_gameshow"))
                {
                    Top.musicAudiosource.Stop();
                    Top.musicAudiosource.clip = Resources.Load("audio/Assets_Music_Ambience/mu_exciting_gameshow") as AudioClip;
                    Top.musicAudiosource.loop = true;
			
                    Top.musicAudiosource.Play();

                }
                break;
        }
    }

    /// <summary>
    /// Returns the element after the current index and leaves the index there; for example, with
    /// {3,1,2} and index 0 it returns 1 and then 2. On the next call the index passes the end, so
    /// the array is reordered and the index reset to 0. If the new first element equals the track
    /// just played, the method recurses once and returns the second element instead, so with
    /// distinct values the same track never plays twice in a row.
    /// </summary>
    private int MusakSong()
    {
        int returnMusakSong =  musakArray[musakPlaying];

        musakPlaying++;

        if (musakPlaying > musakArray.Length - 1)
        {
            ToolBox.ShuffleThisArray(ref musakArray);
            musakPlaying = 0;
        }

        if (musakArray[musakPlaying] == returnMusakSong)
        {
            returnMusakSong = MusakSong();
        }
        else
        {
            returnMusakSong = musakArray[musakPlaying];
        }

        return returnMusakSong;
    }
    #endregion
}
