/*
 * Runs the agency lobby, where up to three queued clients from Top.queueList are shown in the
 * fixed slots client1 to client3 and the player picks one to go on. Populate hooks the map events
 * and calls Setup. Setup stamps new clients, decides whether the lobby clock runs and refills the
 * queue if flagged. It then regenerates only the slots beyond populatedWithCount and starts
 * BringInCharacters to reveal them with an entry animation. Selected and UnSelected keep one
 * selectedClient and the next button in step. The bell and phone share a press counter that forms
 * a hidden toggle, and the radio, add and clear actions change the queue and rerun Setup.
 */
using System;
using System.Collections;
using UnityEngine;

public class Lobby : MonoBehaviour {
    public FlowDatingAgency flowDatingAgency;
    public Animation clientAnim;
    public UISprite background;
    public AudioSource bellAudio;
    public AudioSource phoneAudio;
    public AudioSource panicAudio;
    public AudioSource audioSource;

    // Client audio
    public AudioSource clientSelectedAudioSource;
    /// <summary>
    /// Played in the order 0, 1, 0 as clients walk in, so it needs at least two clips.
    /// </summary>
    public AudioClip[] clientEnterAudio;
    /// <summary>
    /// Selected picks one of indices 0 to 2 at random, so this must hold at least three clips.
    /// </summary>
    public AudioClip[] clientSelectedAudio;
    public AudioClip maleSelectedAudio;       // Separate gender audio
    public AudioClip femaleSelectedAudio;     // Separate gender audio

    public LobbyClient client1;
    public LobbyClient client2;
    public LobbyClient client3;
    public UIButton nextButton;
    public UIButton radioButton;
    public UIButton mapButton;
    public UIButton backButton;
    public UIButton addToLobbyButton;
    public UIButton addClientButton;
    public LobbyOverlay lobbyOverlay;
    public LobbyClock lobbyClock;
    public MapSubscreen mapScreen;

    /// <summary>
    /// The client whose Selected call last succeeded; null while nobody is picked, which UnSelected
    /// uses to skip most of its work.
    /// </summary>
    private LobbyClient selectedClient = null;

    /// <summary>
    /// How many slots, counted from client1, already hold a generated character. Setup rebuilds
    /// only slots at or past this count, and BringInCharacters sets it to Top.queueSize. Zeroing it
    /// forces every slot to be rebuilt and the full entry animation to play.
    /// </summary>
    private int populatedWithCount = 0;
    /// <summary>
    /// True while the kitty title message should be showing, so UnSelected(true) and Selected know
    /// whether to show or hide it.
    /// </summary>
    private bool kittyOnscreen = false;

    private KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
    private KittyMessageUI kittyMessageMapUI = KittyMessageUI.MakeHUD();

    private uint radioCost = 50;

    private int charactersRemoved = 0;

    /// <summary>
    /// Bell presses since the last reset; PhoneButton acts only when this is exactly ten.
    /// </summary>
    private int bellPressed = 0;
    private bool bellRung = false;
    private float bellTimer = 0f;
    /// <summary>
    /// Seconds, counted from the first bell press after a reset, within which the presses must all
    /// happen.
    /// </summary>
    private float timeToDoPressesIn = 10f;

    /// <summary>
    /// Once bellRung is set the timer only grows, and BellButton does not reset it. Ten presses
    /// must therefore all fall within 10 seconds of the first, or the count is dropped.
    /// </summary>
    private void Update(){
        if(bellRung){
            bellTimer = bellTimer + Time.deltaTime;
            if(bellTimer > timeToDoPressesIn){
                bellPressed = 0;
                bellRung = false;
                bellTimer = 0f;
            }
        }
    }

    /// <summary>
    /// On resume, stops any panic alarm. If the lobby had already been shown, it zeroes
    /// populatedWithCount so Setup regenerates and re-animates every client.
    /// </summary>
    private void OnApplicationPause(bool pause) {
        if(!pause) {
            PanicButtonStop(string.Empty);
            // if we have been populated previously, force re-display now that the app is returning
            if(populatedWithCount > 0) {
                populatedWithCount = 0;
                Setup(true);
            }
        }
    }

    /// <summary>
    /// Entry point for showing the lobby: resets the bell sequence and screen state, hooks the map
    /// events, runs a full Setup with the inactivity check, then saves.
    /// </summary>
    public void Populate() {
        NGUITools.SetActive(addToLobbyButton.gameObject, false);
        NGUITools.SetActive(addClientButton.gameObject, false);
        bellPressed = 0;
        bellRung = false;
        bellTimer = 0f;
        Top.clientChosen = false; // Turn on purchase buttons at costumeshop, for tokens

        kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
        kittyMessageMapUI.position = KittyMessageScreenPosition.TopCenter;

        // hide lobby clock for now
        NGUITools.SetActive(lobbyClock.gameObject, false);

        // setup the map screen
        mapScreen.StereotypeVenueClicked += OnMapStereotypeClicked;
        mapScreen.Closed += OnMapClosed;

        Setup(true);

        Player.SaveGame();
    }

    /// <summary>
    /// Rebuilds the lobby from Top.queueList. It first hides all slots and action buttons, which
    /// BringInCharacters and ShowMapAndRadioButton show again later, so every Setup ends with a
    /// fresh reveal. checkInactivity is false when the caller has just changed the queue itself.
    /// </summary>
    private void Setup(bool checkInactivity) {
        NGUITools.SetActive(client1.gameObject, false);
        NGUITools.SetActive(client2.gameObject, false);
        NGUITools.SetActive(client3.gameObject, false);
        NGUITools.SetActive(radioButton.gameObject, false);
        NGUITools.SetActive(mapButton.gameObject, false);
        NGUITools.SetActive(backButton.gameObject, false);

        UnSelected(false);

        Top.Kitty.ForceHide();

        // set create times for characters - needed for kitty powers
        for(int i = 0; i < Top.queueList.Count; i++) {
            // Each client gets its creation times once, on its first appearance here; the flag
            // keeps later Setups from restamping them.
            if(!Top.queueList[i].clientSeenInLobby) {
                CreateCharacters.SetCharacterTimes(Top.queueList[i]);
                Top.queueList[i].clientSeenInLobby = true;
            }
        }

        // add delay to show after the title screen show animation of chars
        float delay = 0f;
        // The extra second of delay applies only to the first Setup after the loading screen;
        // clearing the flag keeps later Setups immediate.
        if(flowDatingAgency.PostLoadingScreen) {
            delay = 1f;
            flowDatingAgency.PostLoadingScreen = false;
        }

        // Hide if kitty powers in queue
        bool hasKitty = false;
        for (int i = 0; i < Top.queueList.Count; i++)
        {
            if (Top.queueList[i].IsKittyPowers())
            {
                hasKitty = true;
                break;
            }
        }

        // turn on lobby clock if required
        if(Top.queueList.Count == 3 || hasKitty) {
            lobbyClock.Hide();
        }else if(Player.CombinedLevel() > 1) {
            lobbyClock.Populate();
        }

        if (checkInactivity && CheckInactivity()) { return; }

        print(string.Format("Refill Lobby: {0}", Top.refillLobby));
        print(string.Format("Lobby Size: {0}", Top.queueSize));

        // May add up to two overdue clients through CreateNewCharacters(count, false). That call
        // raises Top.queueSize and sets Top.refillLobby before the refill check below.
        if(lobbyClock.IsActive) {
            lobbyClock.CheckForNewClientsOnEntry();
        }

        // The flag is consumed here, so the queue is rebuilt at most once per Setup.
        if(Top.refillLobby) {
            CreateCharacters.MakeLobby();
            Top.refillLobby = false;
            Top.clientChosen = false;
        }

        // Popup the Lobby Tutorial from the Mobile Upgrade
        if(!Player.tutorial.HasSeenMessage("#tutorial11")){
            Top.ShowTutorialMessage("#tutorial11");
            Top.SetTutorialCallback(OnMessageFinished);
        }

        Top.lastDateType = DateType.GenericLines;

        // lobby1
        if(Top.queueList.Count >= 1 && populatedWithCount < 1) {
            client1.body.character = Top.queueList[0];
            client1.body.GenerateCharacter();
            client1.Populate();
            client1.UnSelected();
            client1.body.charAnim.SnapPlayer();
        }else if(Top.queueList.Count >= 1) {
            NGUITools.SetActive(client1.gameObject, true);
        }

        // lobby2
        if(Top.queueList.Count >= 2) {
            if(populatedWithCount < 2) {
                client2.body.character = Top.queueList[1];
                client2.body.GenerateCharacter();
                client2.Populate();
                client2.UnSelected();
                client2.body.charAnim.SnapPlayer();
            }else {
                NGUITools.SetActive(client2.gameObject, true);
            }
        }

        // lobby3
        if(Top.queueList.Count >= 3) {
            if(populatedWithCount < 3) {
                client3.body.character = Top.queueList[2];
                client3.body.GenerateCharacter();
                client3.Populate();
                client3.UnSelected();
                client3.body.charAnim.SnapPlayer();
            }else {
                NGUITools.SetActive(client3.gameObject, true);
            }
        }

        // Ends with no client picked; if one was picked, UnSelected(true) brings the kitty back.
        SelectNone();

        // The reveal runs after the delay above; StopAllCoroutines in Selected or UnSelected
        // cancels it.
        StartCoroutine(BringInCharacters(delay));

        kittyOnscreen = false;
        NGUITools.SetActive(nextButton.gameObject, false);

        // The radio price is reloaded on every Setup, so RadioButton charges the current value.
        radioCost = PriceHelper.GetPriceFromHash("#price_refill_lobby");
    }

    /// <summary>
    /// Picks a client and returns true, or returns false if that client is already selected.
    /// StopAllCoroutines also cancels a pending reveal or button delay, so ShowMapAndRadioButton is
    /// restarted at once to keep the map, back and radio buttons reachable.
    /// </summary>
    public bool Selected(LobbyClient client) {
        if(client != selectedClient) {
            StopAllCoroutines();
            StartCoroutine(ShowMapAndRadioButton(0f));

            UnSelected(false);
            selectedClient = client;
            if(kittyOnscreen) {
                Top.Kitty.ForceHide();
                kittyOnscreen = false;
            }
            NGUITools.SetActive(nextButton.gameObject, true);

            // Any gender number other than male gets the female clip.
            if (selectedClient.body.character.genderNumber == (int)Gender.Male){
                clientSelectedAudioSource.clip = maleSelectedAudio;
            }else {
                clientSelectedAudioSource.clip = femaleSelectedAudio;
            }

            clientSelectedAudioSource.pitch = 1;
            clientSelectedAudioSource.volume = Top.volumeVox;
            clientSelectedAudioSource.Play();

            // Float range split into thirds: below 33 plays clip 0, below 66 clip 1, otherwise
            // clip 2; a roll of 50.2 plays clip 1.
            float rand = UnityEngine.Random.Range(0f,100f);

            if(rand < 33f) {
                audioSource.PlayOneShot(clientSelectedAudio[0]);
            }else if(rand < 66f) {
                audioSource.PlayOneShot(clientSelectedAudio[1]);
            }else {
                audioSource.PlayOneShot(clientSelectedAudio[2]);
            }
            
            return true;
        }else {
            return false;
        }
    }

    public void SelectNone() {
        // called from StereotypeBubble.ButtonPressed()
        // if there is a arrow over the head already and they're
        // asked a question, just deselect the client
        UnSelected(true);
    }

    /// <summary>
    /// The bell reset always happens, but the rest, including StopAllCoroutines, runs only when a
    /// client was selected. With nobody picked, running coroutines carry on. Slot resets stop at
    /// the queue length, so slots without a client are left alone.
    /// </summary>
    public void UnSelected(bool showKitty) {
        bellPressed = 0;
        bellRung = false;

        if(selectedClient != null) {
            // stop talking
            StopAllCoroutines();

            selectedClient = null;
            client1.bubble.Hide();
            client2.bubble.Hide();
            client3.bubble.Hide();

            if(Top.queueList.Count >= 1) {
                client1.UnSelected();
            }
            if(Top.queueList.Count >= 2) {
                client2.UnSelected();
            }
            if(Top.queueList.Count >= 3) {
                client3.UnSelected();
            }
            if(showKitty && kittyOnscreen == false) {
                ShowKitty();
                kittyOnscreen = true;
            }

            clientSelectedAudioSource.Stop();

            NGUITools.SetActive(nextButton.gameObject, false);
        }
    }

    /// <summary>
    /// Buys a full queue. With enough coins it sets queueSize to 3 and the refill flag, rebuilds
    /// through Setup(false) and then takes radioCost. Otherwise the kitty comment's finish
    /// callback, OnMessageFinished, brings the lobby kitty back.
    /// </summary>
    public void RadioButton() {
        bellPressed = 0;
        bellRung = false;

        if(Player.HasEnoughCoins((int)radioCost)) {
            Top.refillLobby = true;
            Top.queueSize = 3;
            Setup(false);
            Top.RemoveCoinsFromPlayer(radioCost);
            flowDatingAgency.audioSource.PlayOneShot(flowDatingAgency.moneyAudio);
             } else {
            Top.Kitty.MessageFinished = OnMessageFinished;
            Top.Kitty.ShowComment("#kitty_not_enough_coins");
            UnSelected(false);
        }
    }

    //Map Button
    public void MapButton() {
        // Hides the lobby buttons and opens the map; OnMapClosed restores them and the kitty when
        // the map closes.
        bellPressed = 0;
        bellRung = false;
        NGUITools.SetActive(radioButton.gameObject, false);
        NGUITools.SetActive(mapButton.gameObject, false);
        NGUITools.SetActive(backButton.gameObject, false);
        UnSelected(false);

        Top.Kitty.ForceHide(false);

        mapScreen.Populate();
        mapScreen.SetToDisplayMode();

        // set the unlocked stereotypes as selectable
        for(int i=0; i<Progression.stereotypesUnlocked.Count; i++) {
            // Only stereotypes in Progression.stereotypesUnlocked become selectable; clicks arrive
            // in OnMapStereotypeClicked.
            mapScreen.SetStereotypeSelectable(Progression.stereotypesUnlocked[i]);
        }
    }

    /// <summary>
    /// An eleventh press inside the window resets the count, so exactly ten presses followed by the
    /// phone trigger the toggle.
    /// </summary>
    public void BellButton(){
        bellAudio.Play();
        bellPressed = bellPressed + 1;
        bellRung = true;
        if(bellPressed >= 11){
            bellPressed = 0;
            bellRung = false;
            bellTimer = 0f;
        }
    }

    /// <summary>
    /// After exactly ten bell presses within the window, flips Top.bigHead and unlocks an
    /// achievement. It then rebuilds the whole lobby through Populate with populatedWithCount
    /// zeroed, so every character is regenerated.
    /// </summary>
    public void PhoneButton(){
        phoneAudio.Play();
        if(bellPressed >= 10){
            bellPressed = 0;
            bellRung = false;
            bellTimer = 0f;

            Top.bigHead = !Top.bigHead;

            Top.UnlockAchievement("#achievement26");

            populatedWithCount = 0;
            Populate();
        }
    }

    /// <summary>
    /// The kitty comment's finish callback is PanicButtonStop, so the alarm and the worried faces
    /// last until the comment ends. Only active slots change expression.
    /// </summary>
    public void PanicButtonStart() {
        bellPressed = 0;
        bellRung = false;
        panicAudio.Play();
        Top.Kitty.ShowComment("#kitty_alarm_lobby");
        Top.Kitty.MessageFinished = PanicButtonStop;
        UnSelected(false);

        if(NGUITools.GetActive(client1.gameObject)) {
            client1.body.charAnim.characterAnimation.ExpressionChange("worried player");
        } if(NGUITools.GetActive(client2.gameObject)) {
            client2.body.charAnim.characterAnimation.ExpressionChange("worried player");
        } if(NGUITools.GetActive(client3.gameObject)) {
            client3.body.charAnim.characterAnimation.ExpressionChange("worried player");
        }
    }

    /// <summary>
    /// Restores the default expression on active slots. The string parameter fits the kitty
    /// MessageFinished callback and is not read.
    /// </summary>
    public void PanicButtonStop(string msg) {
        panicAudio.Stop();

        if(NGUITools.GetActive(client1.gameObject)) {
            client1.body.charAnim.characterAnimation.ExpressionChange("default player");
        } if(NGUITools.GetActive(client2.gameObject)) {
            client2.body.charAnim.characterAnimation.ExpressionChange("default player");
        } if(NGUITools.GetActive(client3.gameObject)) {
            client3.body.charAnim.characterAnimation.ExpressionChange("default player");
        }
    }

    /// <summary>
    /// Empties the queue, flags a refill and zeroes populatedWithCount, so Populate rebuilds every
    /// slot from scratch.
    /// </summary>
    public void ClearLobby() {
        CreateCharacters.ClearLobby();
        Top.refillLobby = true;
        populatedWithCount = 0;
        Populate();
    }

    /// <summary>
    /// Adds one slot up to the cap of 3 and rebuilds; at 3 it does nothing.
    /// </summary>
    public void AddClient() {
        if(Top.queueSize < 3) {
            Top.queueSize++;
            Top.refillLobby = true;
            Setup(false);
        }
    }

    /// <summary>
    /// populatedWithCount is zeroed so the next lobby visit regenerates all slots.
    /// </summary>
    public void NextScreenInFlow() {
        panicAudio.Stop();

        if(!Top.musicAudiosource.isPlaying) {
            Top.musicAudiosource.Play();
        }
        flowDatingAgency.hotSeat.ResetDatabaseForNewClient();
        populatedWithCount = 0;
        flowDatingAgency.NextScreen();
    }

    public void NextAreaInFlow() {
        flowDatingAgency.NextArea();
    }

    // called from LobbyOverlay.BadgeAnimateOutComplete
    // must be public!
    public void OverlayFinished() {
        Setup(false);
    }

    /// <summary>
    /// Grows the queue by the given count, capped at 3: queueSize 2 plus 2 becomes 3. Stamping now
    /// as the creation time restarts the countdown LobbyClock measures from it. setup is false when
    /// LobbyClock.CheckForNewClientsOnEntry calls this from inside Setup; only the clock is then
    /// hidden if the queue is full, and the running Setup sees the refill flag.
    /// </summary>
    public void CreateNewCharacters(int amountOfNewCharacters, bool setup) {
        Top.queueSize = Top.queueSize + amountOfNewCharacters;
        if(Top.queueSize > 3) {
            Top.queueSize = 3;
        }
        CreateCharacters.MakeLobby();

        Player.lastClientCreatedDateTime = DateTime.UtcNow;

        // setup the lobby clock timer for the next character in the queue
        Player.UpdateQueueClientTimespan();

        // set client times and seen in lobby flag
        for(int i = 0; i < Top.queueList.Count; i++) {
            // Marking every queued client as seen keeps Setup from restamping their creation
            // times.
            Top.queueList[i].clientSeenInLobby = true;
        }

        Player.SaveGame();

        Top.refillLobby = true;
        if(setup) {
            Setup(false);
        } else if(Top.queueSize == 3){
            lobbyClock.Hide();
        }
    }

    private bool CheckInactivity() {
        return false;
    }

    private void ShowClientWalkoutMessage() {
        string clientText = string.Empty;
        // Pluralises the count: 1 gives "One person" and 3 gives "3 people", which then replaces
        // @NoOfClients in the message text.
        if(charactersRemoved == 1) {
            clientText = "One person";
        } else {
            clientText = charactersRemoved.ToString() + " people";
        }

        string finalText = ConversationData.gameText["#kittylobby02"];
        finalText = finalText.Replace("@NoOfClients", clientText);
        string expression = Top.Kitty.GetHUDExpression("#kittylobby02");
        Top.Kitty.MessageFinished = OnMessageFinished;
        Top.Kitty.ShowMessage("#kittylobby02", finalText, expression, kittyMessageUI);
    }

    /// <summary>
    /// Shows the slots that hold clients, then picks the entry animation by how many were already
    /// shown: 0 plays EnterClients3, 1 EnterClients2, 2 EnterClients1, and 3 plays none.
    /// </summary>
    private IEnumerator BringInCharacters(float delay) {
        yield return new WaitForSeconds(delay);
        // show character heads, spot animation cues and play animation
        if(Top.queueList.Count >= 1) {
            NGUITools.SetActive(client1.gameObject, true);
        }

        if(Top.queueList.Count >= 2) {
            NGUITools.SetActive(client2.gameObject, true);
        }

        if(Top.queueList.Count >= 3) {
            NGUITools.SetActive(client3.gameObject, true);
        }

        if(populatedWithCount == 0) {
            clientAnim.Play("EnterClients3");
            StartCoroutine(PlayClientEnterSFX("EnterClients3"));
        } else if(populatedWithCount == 1) {
            clientAnim.Play("EnterClients2");
            StartCoroutine(PlayClientEnterSFX("EnterClients2"));
        } else if(populatedWithCount == 2) {
            clientAnim.Play("EnterClients1");
            StartCoroutine(PlayClientEnterSFX("EnterClients1"));
        }

        // The kitty delay grows with the number of newcomers: 3 new wait 1.6 seconds, 2 wait 1.2,
        // otherwise 0.75. For example, queueSize 3 with one already shown gives 2 newcomers and
        // 1.2 seconds.
        int newCharactersInLobby = Top.queueSize - populatedWithCount;
        float barDelay = 0.75f;
        if(newCharactersInLobby == 3) {
            barDelay = 1.6f;
        } else if(newCharactersInLobby == 2) {
            barDelay = 1.2f;
        }

        // Recorded before the waits, so a later Setup treats these slots as built even if this
        // coroutine is cancelled.
        populatedWithCount = Top.queueSize;

        StartCoroutine(ShowMapAndRadioButton(1.8f));

        yield return new WaitForSeconds(barDelay);

        if(Top.IsKittyMessageOpen() == false) {
            ShowKitty();
        }
    }

    private IEnumerator PlayClientEnterSFX(string animName) {
        // Times the entry sounds to the animation. Clips 0, 1 and 0 play at 0, 0.7 and 1.2
        // seconds, and each later sound plays only if its slot is active.
        switch(animName) {
            case "EnterClients3":{
                    audioSource.PlayOneShot(clientEnterAudio[0]);
                    yield return new WaitForSeconds(0.7f);
                    if(NGUITools.GetActive(client2.gameObject)) {
                        audioSource.PlayOneShot(clientEnterAudio[1]);
                    }
                    yield return new WaitForSeconds(0.5f);
                    if(NGUITools.GetActive(client3.gameObject)) {
                        audioSource.PlayOneShot(clientEnterAudio[0]);
                    }
                    break;
                }
            case "EnterClients2":{
                    audioSource.PlayOneShot(clientEnterAudio[0]);
                    yield return new WaitForSeconds(0.7f);
                    if(NGUITools.GetActive(client3.gameObject)) {
                        audioSource.PlayOneShot(clientEnterAudio[1]);
                    }
                    break;
                }
            case "EnterClients1":{
                    audioSource.PlayOneShot(clientEnterAudio[0]);
                    break;
                }
            default:{
                    Debug.LogWarning("Wrong Anim Name: " + animName);
                    break;
                }
        }
    }

    private void ShowKitty() {
        // Skips while any kitty message is open, so the title message never replaces a tutorial or
        // comment.
        if(Top.IsKittyMessageOpen() == false) {
            string finalText = ConversationData.gameText["#kittylobby01"];
            string expression = Top.Kitty.GetHUDExpression("#kittylobby01");
            Top.Kitty.ShowTitleMessage(finalText, expression, new Vector3(0, 225, 0));
            Top.Kitty.MakeCurrentMessageGlitzy();
            kittyOnscreen = true;
        }
    }

    private void OnMessageFinished(string hash) {
        // Clears the tutorial callback for any hash; only the tutorial and not-enough-coins
        // messages bring the lobby kitty back.
        Top.SetTutorialCallback(null);
        if(hash == "#tutorial11") {
            ShowKitty();
        } else if(hash == "#kitty_not_enough_coins") {
            ShowKitty();
            kittyOnscreen = true;
        }
    }

    private void OnMapStereotypeClicked(int stereotypeIndex) {
        // Reads the kitty_new_player row 24 past the clicked index, so index 3 reads row 27.
        // Column 0 is the text hash and column 2 the expression.
        int index = 24 + stereotypeIndex;
        string expression = ConversationData.kitty_new_player[index][2];
        string hash = ConversationData.kitty_new_player[index][0];
        string textKey = ConversationData.gameText[hash];
        Top.Kitty.ShowMessage(textKey, expression, kittyMessageMapUI);
    }

    private void OnMapClosed() {
        // Brings back the lobby kitty and, after 0.1 seconds, the buttons MapButton hid.
        Top.Kitty.ForceHide(false);
        ShowKitty();
        StartCoroutine(ShowMapAndRadioButton(0.1f));
    }

    private IEnumerator ShowMapAndRadioButton(float delay) {
        yield return new WaitForSeconds(delay);

        bool kittyInQueue = false;
        for (int i = 0; i < Top.queueList.Count; i++)
        {
            if (Top.queueList[i].IsKittyPowers())
            {
                kittyInQueue = true;
                break;
            }
        }

        // The radio button needs radio ads unlocked, a queue below 3 and no kitty-powers client;
        // the map and back buttons appear after the delay in every case.
        if (Progression.radioAdsUnlocked && Top.queueSize < 3 && !kittyInQueue) {
            NGUITools.SetActive(radioButton.gameObject, true);
        }

        NGUITools.SetActive(mapButton.gameObject, true);
        NGUITools.SetActive(backButton.gameObject, true);
    }

    // Back to title screen
    public void BackToTitleScreen() {
        Player.SaveGame();
        flowDatingAgency.flowTop.BackToTitleScreen();
    }
}
