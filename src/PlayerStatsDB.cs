/*
 * Keeps the current player's document in a remote JSON document database in step with the local
 * Player data, and looks up other players' leaderboard and ID-card data. Public calls start Unity
 * coroutines, sometimes after Facebook SDK login and Graph API callbacks. Every request goes
 * through Get or Post, which leave the reply in the shared currentJSON and currentError fields for
 * the caller to read right after its yield. Each public flow ends by invoking FinishedWorking once
 * with its success, so callers register that delegate before starting a call. Facebook friend IDs
 * gathered from the Graph API build up in cachedFriendDict and are mapped to database document IDs
 * before the player document is saved.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Facebook.Unity;

public class PlayerStatsDB : MonoBehaviour {

    public delegate void FinishedDelegate(bool success);
    /// <summary>
    /// Invoked once at the end of each create, update, full fetch, leaderboard, ID-card and
    /// duplicate-delete flow, with whether it succeeded; single deletes started by DeletePlayer
    /// never invoke it.
    /// </summary>
    public FinishedDelegate FinishedWorking;
    public delegate void TextureDelegate(bool success, Texture2D image);
    /// <summary>
    /// Invoked by GetFacebookPictureForID and its Graph callback; the image is null whenever
    /// success is false.
    /// </summary>
    public TextureDelegate FacebookPictureRetrieved;

    private static PlayerStatsDB instance = null;
    public static PlayerStatsDB Instance {
        get { return instance; }
    }

    // Current player and character info
    private string currentJSON;
    /// <summary>
    /// Holds the last request's error text from Get or Post, or the markers set by the pre-create
    /// search; GetLastError maps it to a DatabaseErrorCode. This field and currentJSON above are
    /// cleared at the start of every request, so they describe only the most recent one.
    /// </summary>
    private string currentError;
    private OnlinePlayer currentOnlinePlayer; // current player
    private Character currentCharacter; // current player's character
    /// <summary>
    /// Set and cleared around each request coroutine and exposed through IsWorking; nothing in this
    /// class reads it before starting work, and all requests share the currentJSON and currentError
    /// slots, so an overlapping request replaces the earlier one's reply.
    /// </summary>
    private bool isWorking; // used to prevent multiple calls while working on async request

    // To track facebook state
    private bool updateFriendsDuringProfileUpdate;
    /// <summary>
    /// Becomes true only in FBSetInit, when the SDK's init callback fires; until then every
    /// Facebook branch is skipped. The flag above it carries UpdatePlayer's friend choice across
    /// the asynchronous login and friend callbacks.
    /// </summary>
    private bool connectedToFacebook;
    public bool IsLoggedIntoFacebook {
        get { return FB.IsLoggedIn; }
    }
    public bool HasFBFriendPermission {
        // Always reports true; no permission check is made.
        get { return true; }
    }

    // Access to the current player
    public OnlinePlayer OnlinePlayer {
        // Also replaced by the leaderboard and ID-card lookups, so after those calls it holds the
        // looked-up player rather than the local one.
        get { return currentOnlinePlayer; }
    
    }
    // Access to the current player's character
    public Character Character {
        // Set only by the ID-card lookup, from the matchmaker database's cached character data;
        // cleared by DeletePlayer.
        get { return currentCharacter; }
    }

    // Locking control to prevent overlapping coroutines
    public bool IsWorking {
        get { return isWorking; }
    }

    /// <summary>
    /// Progress from 0 to 100; set and clamped by PrintFriendsDownloaded and zeroed by
    /// ResetFriendDownloadCount.
    /// </summary>
    public static int percentFriendsDownloaded = 0;

    // To help keep an eye on progress
    private static int noOfFriends = 0;
    /// <summary>
    /// noOfFriends is set to the number of cached friend IDs when GetFriendsFromDB starts, and
    /// friendsDownloaded to that same count when it ends.
    /// </summary>
    private static int friendsDownloaded = 0;

    // Chached online friend dictionary of Facebook IDs of friends (keys) and respective Player Stats DB IDs (values)
    private Dictionary<string, object> cachedFriendDict = new Dictionary<string, object>();
    // For deleting
    private List<string> duplicateFacebookIDList = new List<string>();

    private void Awake() {
        // The first instance becomes the singleton and starts the Facebook SDK once; any later
        // copy destroys its whole GameObject, so other components on that object go with it.
        if (instance == null) {
            instance = this;
            FB.Init(FBSetInit, FBOnHideUnity);
        }
        else {
            Destroy(gameObject);
        }
    }

    // Create a new player document
    // Needs to wait until a new local character is present
    public void CreatePlayer() {
        // Creation runs as a chain: Facebook login, a Graph request for id, name and friends, the
        // duplicate-ID search, then CreatePlayerCoroutine. Without internet, or when not logged in
        // before the SDK has initialised, it reports failure at once.
        if (Top.hasInternet) {
            if (!FB.IsLoggedIn) {
                if (connectedToFacebook) {
                    FB.LogInWithReadPermissions(new List<string>() { "user_friends" }, FacebookLoginCreateCallback);
                }
                else {
                    if (FinishedWorking != null) {
                        FinishedWorking(false);
                    }
                }
            }
            else {
                // When already logged in, a result built from an empty container is passed so the
                // same callback path runs; that callback continues according to FB.IsLoggedIn.
                ResultContainer storeResult = new ResultContainer(string.Empty);
                LoginResult result = new LoginResult(storeResult);
                FacebookLoginCreateCallback(result);
            }
        }
        else {
            if (FinishedWorking != null) {
                FinishedWorking(false);
            }
        }
    }

    private IEnumerator PreCreateCheckFacebookIDExists() {
        // Any documents already carrying Player.facebookID are recorded for
        // DeleteDuplicateFacebookPlayers and set currentError to "facebook id in use", so the
        // create fails and GetLastError reports FacebookDuplicateID. Clearing first keeps hits
        // from an earlier attempt out of the next delete.
        duplicateFacebookIDList.Clear();

        isWorking = true;

        // Full-text search on facebook_id with the ID inside percent-encoded quotes (%3A is a
        // colon, %22 a double quote).
        string fullURL = string.Format("{0}_design/player_stats_search/_search/facebook_id_search?q=facebook_id%3A%22{1}%22", URL.playerStatsDB, Player.facebookID);
        yield return StartCoroutine(Get(fullURL, true));
        if (!string.IsNullOrEmpty( currentJSON )) {
            try {
                var o = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
                var rows = o["rows"] as IList;

                if (rows.Count > 0) {
                    for (int i = 0; i < rows.Count; i++) {
                        var resultDict = rows[i] as Dictionary<string, object>;
                        string docID = (string)resultDict["id"];
                        duplicateFacebookIDList.Add(docID);
                    }
                    currentError = "facebook id in use";
                }
            }
            catch {
                // Any malformed reply, such as one without a rows key, also blocks the create.
                currentError = "exception";
            }
        }

        isWorking = false;

        // currentError may also hold an HTTP error left by Get, which likewise stops the create;
        // an empty reply with no error lets creation continue.
        if (string.IsNullOrEmpty(currentError)) {
            StartCoroutine(CreatePlayerCoroutine());
        }
        else {
            if (FinishedWorking != null) {
                FinishedWorking(false);
            }
        }
    }

    private IEnumerator CreatePlayerCoroutine() {
        isWorking = true;

        // Stays false unless the POST reply parses and carries an id, so a missing character ID,
        // no opt-in or a failed request all report failure.
        bool success = false;

        // Check if we need to create an online character in order to generate our ID
        if (string.IsNullOrEmpty(Player.character.onlineID))
        {
            // The OnlineCharacter component produces Player.character.onlineID. The loop polls
            // every 0.1 s until the component is gone, because Unity's null check is true once it
            // is destroyed, so creation waits as long as that component lives.
            var oCharacter = Top.go.AddComponent<OnlineCharacter>();
            oCharacter.UpdateLocalPlayer();

            while (oCharacter != null)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Check now, it may have been successful in creation above
        if (!string.IsNullOrEmpty(Player.character.onlineID) && Player.onlineOptIn) {
            // Update main Player onlineID with the ID created from character ID
            Player.onlineID = Player.character.onlineID;

            // Get latest set of friends
            yield return StartCoroutine(GetFriendsFromDB());

            // createStats true gives the fresh document empty matches_made and reputation entries
            // before their values are filled.
            OnlinePlayer createdOnlinePlayer = SetupPlayer(true, null);
            byte[] byteData = createdOnlinePlayer.Save();

            // Posting to the database root creates the document; the reply's id becomes
            // Player.onlineID, replacing the character-derived ID set above.
            yield return StartCoroutine(Post(URL.playerStatsDB, byteData));

            if (!string.IsNullOrEmpty(currentJSON)) {
                try {
                    var dict = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
                    if (dict.ContainsKey("id")) {
                        Debug.Log("PlayerStatsDB : Created new player");
                        Player.onlineID = (string)dict["id"];
                        createdOnlinePlayer.ID = Player.onlineID;
                        currentOnlinePlayer = createdOnlinePlayer;
                        cachedFriendDict = currentOnlinePlayer.friendDict;
                        success = true;
                    }
                }
                catch {
                    // A reply that fails to parse clears Player.onlineID, so the player counts as
                    // not created.
                    Player.onlineID = string.Empty;
                    success = false;
                }
            }
        }

        isWorking = false;

        if (FinishedWorking != null) {
            FinishedWorking(success);
        }
    }

    // Note we can only update our own profile, not anyone else's (at this stage)
    public void UpdatePlayer(bool updateFacebookFriends, bool facebookLogin) {
        // Kept in a field because the login and friend callbacks that may run before
        // UpdatePlayerCoroutine receive no arguments. Every online path ends in
        // UpdatePlayerCoroutine: friends are fetched first only when logged in and asked for,
        // login is tried first only when requested, and otherwise the update runs at once.
        updateFriendsDuringProfileUpdate = updateFacebookFriends;
        if (Top.hasInternet) {
            if (IsLoggedIntoFacebook) {
                if (updateFacebookFriends && connectedToFacebook) {
                    FacebookRetrieveFriends();
                }
                else {
                    StartCoroutine(UpdatePlayerCoroutine(updateFriendsDuringProfileUpdate));
                }
            }
            else {
                if (facebookLogin && connectedToFacebook) {
                    FB.LogInWithReadPermissions(new List<string>() { "user_friends" }, FacebookLoginUpdateCallback);
                }
                else {
                    StartCoroutine(UpdatePlayerCoroutine(updateFriendsDuringProfileUpdate));
                }
            }
        }
        else {
            if (FinishedWorking != null) {
                FinishedWorking(false);
            }
        }
    }
	
	/// <summary>
	/// Read-modify-write of the player's own document: fetch it, merge its friend map into the
	/// cache, optionally resolve friend IDs, overwrite fields from local Player data, and post only
	/// when the serialized bytes changed. A failed fetch or a document that fails to Load reports
	/// false without posting.
	/// </summary>
	private IEnumerator UpdatePlayerCoroutine(bool updateFacebookFriends) {
        isWorking = true;

        bool success = false;

        yield return StartCoroutine(Get(URL.playerStatsDB + Player.onlineID, true));

        if (!string.IsNullOrEmpty(currentJSON)) {
            OnlinePlayer updatedOnlinePlayer = new OnlinePlayer();
            if (updatedOnlinePlayer.Load(currentJSON)) {

                // Server friend entries replace cached ones for the same Facebook ID; IDs found
                // only in the cache, such as friends just added with an empty database ID, are
                // kept.
                UpdateCachedDictionaryFromPlayer(updatedOnlinePlayer);

                // Snapshot of the document as fetched, compared after SetupPlayer to decide
                // whether an upload is needed.
                var oldSavedBytes = updatedOnlinePlayer.Save();

                if (updateFacebookFriends) {
                    yield return StartCoroutine(GetFriendsFromDB());
                }

                SetupPlayer(false, updatedOnlinePlayer);

                // Example: if XP, reputation, names and friends all match the fetched document,
                // the bytes are equal, no request is sent, and success is still reported.
                byte[] byteData = updatedOnlinePlayer.Save();
                // Check to see if we need to upload changes
                if( !ToolBox.ByteArraysEqual(oldSavedBytes, byteData) ) {
                    // If the POST gets no reply body, currentOnlinePlayer keeps its previous value
                    // and success stays false.
                    yield return StartCoroutine(Post(URL.playerStatsDB, byteData));

                    if (!string.IsNullOrEmpty(currentJSON)) {
                        currentOnlinePlayer = updatedOnlinePlayer;
                        cachedFriendDict = currentOnlinePlayer.friendDict;
                        success = true;
                        Debug.Log("PlayerStatsDB : Updated player");
                    }
                }
                else {
                    currentOnlinePlayer = updatedOnlinePlayer;
                    cachedFriendDict = currentOnlinePlayer.friendDict;
                    success = true;
                    Debug.Log("PlayerStatsDB : No need to update player, nothing's changed.");
                }
            }
        }
        else {
            Debug.Log("PlayerStatsDB : Couldn't retrieve own player from server.");
        }

        isWorking = false;

        if (FinishedWorking != null) {
            FinishedWorking(success);
        }
	}

    /// <summary>
    /// Get the full player details for the current player, used on logging in to fresh install (needed for character import)
    /// </summary>
    public void GetFullPlayer() {
        StartCoroutine(GetFullPlayerCoroutine());
    }

    /// <summary>
    /// Unlike an update, this loads the stored document as it is, with no local overwrite and no
    /// upload; currentOnlinePlayer is replaced by the new object even when Load fails.
    /// </summary>
    private IEnumerator GetFullPlayerCoroutine() {
        isWorking = true;

        bool success = false;

        yield return StartCoroutine(Get(URL.playerStatsDB + Player.onlineID, true));

        if (!string.IsNullOrEmpty(currentJSON)) {
            currentOnlinePlayer = new OnlinePlayer();
            if (currentOnlinePlayer.Load(currentJSON)) {
                cachedFriendDict = currentOnlinePlayer.friendDict;
                success = true;                
            }
        }

        isWorking = false;

        if (FinishedWorking != null) {
            FinishedWorking(success);
        }
    }

    // -------------------------
    // Deleting
    // -------------------------

    public void DeletePlayer() {
        // Stops every coroutine on this component, so an in-flight request chain ends without
        // calling FinishedWorking; state is then reset before the server delete.
        StopAllCoroutines();

        cachedFriendDict.Clear();
        duplicateFacebookIDList.Clear();

        isWorking = false;
        updateFriendsDuringProfileUpdate = true;

        currentOnlinePlayer = null;
        currentCharacter = null;

        if (Top.hasInternet && !string.IsNullOrEmpty(Player.onlineID)) {
            // Runs without informing listeners; without internet or an onlineID the server
            // document is left alone.
            StartCoroutine(DeletePlayerCoroutine(Player.onlineID, false));
        }
    }

    // Note this deletion doesn't call the delegate (by default) because it's used often after a create/update
    // We need to keep that delegate to preserve success of that call, not overwrite it
    private IEnumerator DeletePlayerCoroutine(string onlineID, bool informListeners) {
        isWorking = true;

        bool success = false;

        // Up to five attempts (retries 0 to 4), each fetching the document again so its current
        // _rev is used. A failed fetch, a document that fails to Load, or an empty POST reply
        // moves on to the next attempt with no delay.
        int retries = 0;
        int maxRetries = 5;
        while (retries < maxRetries) {
            print("Attempt " + retries + " to remove " + onlineID + " from player stats DB.");
            yield return StartCoroutine(Get(URL.playerStatsDB + onlineID, true));
            if (!string.IsNullOrEmpty(currentJSON)) {
                OnlinePlayer playerToDelete = new OnlinePlayer();
                if (playerToDelete.Load(currentJSON)) {
                    // Posting a document with the same _id, its current _rev and _deleted set to
                    // true removes it on the server.
                    var deleteDict = new Dictionary<string, object>();
                    deleteDict.Add("_id", onlineID);
                    deleteDict.Add("_rev", playerToDelete.rev);
                    deleteDict.Add("_deleted", true);
                    string json = MiniJSON.Json.Serialize(deleteDict);

                    byte[] byteData = System.Text.Encoding.ASCII.GetBytes(json);

                    yield return StartCoroutine(Post(URL.playerStatsDB, byteData));

                    if (!string.IsNullOrEmpty(currentJSON)) {
                        print("Removed player from server");
                        success = true;
                        break;
                    }
                }
            }
            retries++;
        }

        isWorking = false;

        // Both calls in this code pass false, leaving the FinishedWorking report to the flow that
        // started them.
        if (informListeners && FinishedWorking != null) {
            FinishedWorking(success);
        }
    }

    public void DeleteDuplicateFacebookPlayers() {
        // With no recorded duplicates it reports success immediately.
        if (duplicateFacebookIDList.Count > 0) {
            StartCoroutine(DeleteDuplicateFacebookPlayersCoroutine());
        }
        else {
            if (FinishedWorking != null) {
                FinishedWorking(true);
            }
        }
    }

    private IEnumerator DeleteDuplicateFacebookPlayersCoroutine() {
        bool success = true;

        // Deletes each recorded duplicate in order. currentError after each one reflects the last
        // request of that delete's final attempt, and any error stops the loop, leaving later IDs
        // undeleted. The list is cleared either way, so another try needs a fresh pre-create
        // search.
        for (int i = 0; i < duplicateFacebookIDList.Count; i++) {
            yield return StartCoroutine(DeletePlayerCoroutine(duplicateFacebookIDList[i], false));

            // Break out if there's an error
            if (!string.IsNullOrEmpty(currentError)) {
                success = false;
                break;
            }
        }

        duplicateFacebookIDList.Clear();

        if (FinishedWorking != null) {
            FinishedWorking(success);
        }
    }

    // ----------------------
    // Leaderboard Calls
    // ----------------------

    public void GetPlayerLeaderboardInfo(string playerID, string facebookID) {
        StartCoroutine(GetPlayerLeaderboardInfoCoroutine(playerID, facebookID));
    }

    /// <summary>
    /// Reads the first row of the leaderboard_info view keyed by playerID into a new
    /// currentOnlinePlayer. No rows, a failed Load or any exception reports false.
    /// </summary>
    private IEnumerator GetPlayerLeaderboardInfoCoroutine(string playerID, string facebookID) {
        isWorking = true;

        bool success = false;

        string fullURL = string.Format("{0}_design/player_stats_view/_view/leaderboard_info?key=%22{1}%22", URL.playerStatsDB, playerID);
        yield return StartCoroutine(Get(fullURL, true));
        if (!string.IsNullOrEmpty(currentJSON)) {
            try {
                var o = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
                var rows = o["rows"] as IList;

                if (rows.Count > 0) {
                    var resultDict = rows[0] as Dictionary<string, object>;
                    var infoDict = resultDict["value"] as Dictionary<string, object>;
                    currentOnlinePlayer = new OnlinePlayer();
                    // ID and facebookID are taken from the arguments after Load, overriding
                    // whatever the view value held.
                    if (currentOnlinePlayer.Load(infoDict)) {
                        // Ensure ID is still set
                        currentOnlinePlayer.ID = playerID;
                        currentOnlinePlayer.facebookID = facebookID;
                        success = true;
                    }
                }
            }
            catch { }
        }

        isWorking = false;

        if (FinishedWorking != null) {
            FinishedWorking(success);
        }
    }

    // ----------------------
    // ID Card Calls
    // ----------------------

    public void GetPlayerIDCardInfo(string playerID) {
        StartCoroutine(GetPlayerIDCardInfoCoroutine(playerID));
    }

    /// <summary>
    /// Two-step lookup: the card_info view row from the player stats database, then the player's
    /// document in the matchmaker database using matchmaker credentials, whose encrypted
    /// character_data is decrypted and imported into a new Character. Success needs both steps.
    /// </summary>
    private IEnumerator GetPlayerIDCardInfoCoroutine(string playerID) {
        isWorking = true;

        bool success = false;

        string fullURL = string.Format("{0}_design/player_stats_view/_view/card_info?key=%22{1}%22", URL.playerStatsDB, playerID);
        yield return StartCoroutine(Get(fullURL, true));
        if (!string.IsNullOrEmpty(currentJSON)) {
            IList resultList = null;
            try {
                var o = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
                resultList = o["rows"] as IList;
            }
            catch {}
            if (resultList != null && resultList.Count > 0) {
                var resultDict = resultList[0] as Dictionary<string, object>;
                var infoDict = resultDict["value"] as Dictionary<string, object>;
                currentOnlinePlayer = new OnlinePlayer();
                if (currentOnlinePlayer.Load(infoDict)) {
                    // Ensure ID is still set
                    currentOnlinePlayer.ID = playerID;
                    // Now go to matchmaker DB for last cached character data (if matchmaker doesn't contain it they have likely not logged in since patch and need to update)
                    yield return StartCoroutine(Get(URL.matchmakerDB + currentOnlinePlayer.ID, false));
                    // Get leaves currentJSON null on any failure or empty reply, so this matches
                    // the empty check used elsewhere.
                    if (currentJSON != null) {
                        var o2 = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
                        // Assigned before the import, so currentCharacter is replaced even when
                        // the import fails.
                        currentCharacter = ScriptableObject.CreateInstance<Character>();
                        try {
                            string decryptedData = Cryptography.Decrypt((string)o2["character_data"]);

                            if (currentCharacter.OnlineImport(decryptedData)) {
                                success = true;
                            }
                        }
                        catch {
                            // A missing or undecryptable character_data, or an import that throws,
                            // clears currentOnlinePlayer; an import that returns false without
                            // throwing leaves it set, with success false.
                            currentOnlinePlayer = null;
                        }
                    }
                }
            }
        }

        isWorking = false;

        if (FinishedWorking != null) {
            FinishedWorking(success);
        }
    }
	
	/// <summary>
	/// Resolves each cached Facebook ID to its player stats document ID in pages of 200. Example:
	/// 450 cached IDs give pages for indexes 0–199, 200–399 and 400–449, and the loop stops once
	/// currentPage * 200 reaches 600. Matched IDs get the document ID, unmatched IDs in a page that
	/// got a reply get an empty string, and a page whose first fetch fails is left unchanged.
	/// </summary>
	private IEnumerator GetFriendsFromDB() {
        List<string> keys = new List<string>(cachedFriendDict.Keys);
        noOfFriends = keys.Count;

        int currentPage = 0;
        while (currentPage * 200 < noOfFriends) {
            string queryString;
            StringBuilder sb = new StringBuilder();
            sb.Append(URL.playerStatsDB);
            sb.Append("_design/player_stats_search/_search/facebook_id_search?q=");
            // Builds an OR of quoted facebook_id terms, percent-encoded (%20 space, %3A colon, %22
            // quote); limit=200 matches the page size.
            for (int i = currentPage * 200; i < keys.Count && i < currentPage * 200 + 200; i++) {
                if (i != 0) {
                    sb.Append("%20OR%20");
                }
                sb.Append("facebook_id%3A");
                sb.Append("%22");
                sb.Append(keys[i]);
                sb.Append("%22");
            }
            sb.Append("&limit=200");
            queryString = sb.ToString();

            yield return StartCoroutine(Get(queryString, true));
            if (!string.IsNullOrEmpty(currentJSON)) {
                Dictionary<string, string> idMappingDict = new Dictionary<string, string>();

                var dict = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
                var rows = dict["rows"] as List<object>;

                // Search replies come in pages with a bookmark; each next request repeats the
                // query with the latest bookmark until a page has no rows or a request fails.
                while( rows.Count > 0 ) {
                    for (int j = 0; j < rows.Count; j++) {
                        var row = rows[j] as Dictionary<string, object>;
                        var fields = row["fields"] as Dictionary<string, object>;
                        string facebookID = fields["facebook_id"] as string;
                        // If two documents share a Facebook ID, the first row seen wins.
                        if (!idMappingDict.ContainsKey(facebookID)) {
                            idMappingDict.Add(facebookID, row["id"] as string);
                        }
                    }

                    string bookmark = dict["bookmark"] as string;
                    string newQueryString = queryString + "&bookmark=" + bookmark;

                    yield return StartCoroutine(Get(newQueryString, true));
                    if (string.IsNullOrEmpty(currentJSON)) {
                        print("Failed to get next set of friend ID data from playerstats DB");
                        break;
                    }

                    dict = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
                    rows = dict["rows"] as List<object>;
                }

                // Only this page's IDs are written, so other pages keep their values from before.
                for (int i = currentPage * 200; i < keys.Count && i < currentPage * 200 + 200; i++) {
                    string facebookID = keys[i];
                    if (idMappingDict.ContainsKey(facebookID)) {
                        cachedFriendDict[facebookID] = idMappingDict[facebookID];
                    }
                    else {
                        cachedFriendDict[facebookID] = string.Empty;
                    }
                }
            }
            else {
                print("Failed to get friend ID data from playerstats DB");
            }
            currentPage++;
        }

        // Set to the full key count after all pages, whether or not each page succeeded.
        friendsDownloaded = keys.Count;
	}

    // ------------------------------
    // Data setup
    // ------------------------------

    private OnlinePlayer SetupPlayer(bool createStats, OnlinePlayer onlinePlayer) {
        // Copies the local Player's identity, totals and names into onlinePlayer, creating one
        // when null, sets its friendDict from cachedFriendDict, and returns the object it filled.
        if (onlinePlayer == null) {
            onlinePlayer = new OnlinePlayer();
        }

        // Player
        onlinePlayer.ID = Player.onlineID;
        onlinePlayer.facebookID = Player.facebookID;        
        onlinePlayer.currentXP = (int)Player.xpTotal;
        onlinePlayer.currentReputation = Player.reputationTotal;
        onlinePlayer.currentPrestige = Player.gameCompletedCount;
        onlinePlayer.generatedName = Player.character.firstName + " " + Player.character.lastName;
        onlinePlayer.onlineName = Player.facebookName;
        onlinePlayer.friendDict = cachedFriendDict;

        // Only a fresh document gets empty matches_made and reputation entries; an update uses the
        // entries loaded from the server before UpdateStat refreshes both.
        if (createStats) {  
            var matchesMadeStat = new OnlineStat();
            var reputationStat = new OnlineStat();
            onlinePlayer.onlineStatDict.Add("matches_made", matchesMadeStat);
            onlinePlayer.onlineStatDict.Add("reputation", reputationStat);
        }

        onlinePlayer.UpdateStat("Matches Made", "matches_made");
        onlinePlayer.UpdateStat("Reputation", "reputation");

        return onlinePlayer;
    }

    /// <summary>
    /// Error text containing "404" maps to DocumentNotFound, only the exact pre-create marker maps
    /// to FacebookDuplicateID, and everything else, including "exception", is Unknown.
    /// </summary>
    public DatabaseErrorCode GetLastError() {
        if (string.IsNullOrEmpty(currentError)) {
            return DatabaseErrorCode.None;
        }
        if (currentError.Contains("404")) {
            return DatabaseErrorCode.DocumentNotFound;
        }
        if (currentError == "facebook id in use") {
            return DatabaseErrorCode.FacebookDuplicateID;
        }
        return DatabaseErrorCode.Unknown;
    }

    /// <summary>
    /// Merge runs one way: the player's entries replace cached values for the same key, new keys
    /// are added, and nothing is removed.
    /// </summary>
    private void UpdateCachedDictionaryFromPlayer(OnlinePlayer onlinePlayer) {
        foreach (var keyValuePair in onlinePlayer.friendDict) {
            string key = keyValuePair.Key;
            if (!cachedFriendDict.ContainsKey(key)) {
                cachedFriendDict.Add(key, keyValuePair.Value);
            }
            else {
                cachedFriendDict[key] = keyValuePair.Value;
            }
        }
    }

    // ------------------------------
    // Unity / Cloudant Calls
    // ------------------------------
	
	private IEnumerator Post(string url, byte[] byteData)
	{
		Dictionary<string, string> hashtable=new Dictionary<string, string>();
		hashtable["Content-Type"] = "application/json";
        hashtable["Authorization"] = OnlineHelper.GetPlayerStatsDBAuthString();
		
        // Both result fields are cleared before sending, so after the yield a null currentJSON
        // with a null currentError means the server replied with an empty body.
        currentError = null;
		currentJSON=null;
		
		// A body makes WWW send a POST, here with the JSON content type and player stats
		// credentials.
		WWW www=new WWW(url, byteData, hashtable);
		yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            currentError = www.error;
            Debug.LogWarning("PlayerStatsDB POST error (response) = " + www.error);
        }
        else {
            if (!string.IsNullOrEmpty(www.text)) {
                currentJSON = www.text;
            }
            else {
                Debug.LogWarning("PlayerStatsDB POST error (no content) = " + www.text);
            }
        }
	}
	
	/// <summary>
	/// Same result contract as Post; the flag picks player stats credentials when true and
	/// matchmaker credentials when false, which only the matchmaker character fetch uses.
	/// </summary>
	private IEnumerator Get(string url, bool playerStatsAuthorization)
	{
        currentError = null;
        currentJSON = null;
		
		Dictionary<string, string> hashtable=new Dictionary<string, string>();
		if (playerStatsAuthorization) {
			hashtable["Authorization"]=OnlineHelper.GetPlayerStatsDBAuthString();
		}
		else {
			hashtable["Authorization"]=OnlineHelper.GetMatchmakerDBAuthString();
		}
	    
		// A null body makes WWW send a GET.
		WWW www=new WWW(url, null, hashtable);
		yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            currentError = www.error;
            Debug.LogWarning("PlayerStatsDB GET error (response) = " + www.error);
		}
        else {
            if (!string.IsNullOrEmpty(www.text)) {
                currentJSON = www.text;
            }
            else {
                Debug.LogWarning("PlayerStatsDB GET error (no content) = " + www.text);
            }
        }
	}

    // ------------------------------
    // Facebook
    // ------------------------------

    private void GetFacebookFriends(IList friendList) {
        // Adds each Graph friend ID to the cache with an empty database ID unless it is already
        // there, so an ID resolved earlier stays. Entries without name or id strings are skipped
        // silently.
        ResetFriendDownloadCount();
        for (int i = 0; i < friendList.Count; i++) {
            try
            {
                var friendDict = friendList[i] as Dictionary<string, object>;
                string name = (string)friendDict["name"];
                string facebookID = (string)friendDict["id"];
                print("Found friend " + name + " with id " + facebookID);
                // Add friends to our local friend list
                if (!cachedFriendDict.ContainsKey(facebookID))
                {
                    cachedFriendDict.Add(facebookID, string.Empty);
                    print("New friend " + name + " added to cached dict");
                }
            }
            catch { }
        }
    }

    public void GetFacebookPictureForID(string facebookID) {
        // Requests a 64×64 profile picture through the Graph API; an empty ID or an uninitialised
        // SDK reports failure at once.
        if (!string.IsNullOrEmpty(facebookID) && connectedToFacebook) {
            FB.API(facebookID + "/picture?height=64&type=normal&width=64", HttpMethod.GET, FacebookPictureCallback);
        }
        else {
            if (FacebookPictureRetrieved != null) {
                FacebookPictureRetrieved(false, null);
            }
        }
    }

    private void FacebookPictureCallback(IGraphResult result) {
        // Check for errors
        if (!string.IsNullOrEmpty(result.Error)) {
            // Error - abort
            print("FB get picture from API failed = " + result.Error);
            if (FacebookPictureRetrieved != null) {
                FacebookPictureRetrieved(false, null);
            }
        }
        else {
            // No error but no texture still counts as failure.
            if (result.Texture != null) {
                if (FacebookPictureRetrieved != null) {
                    FacebookPictureRetrieved(true, result.Texture);
                }
            }
            else {
                if (FacebookPictureRetrieved != null) {
                    FacebookPictureRetrieved(false, null);
                }
            }
        }
    }

    private void FacebookLoginCreateCallback(ILoginResult result) {
        // The login error is only logged; whether the flow continues depends on FB.IsLoggedIn.
        ResetFriendDownloadCount();
        // Check for errors
        if (!string.IsNullOrEmpty(result.Error)) {
            // Error - abort
            print("FB create login error = " + result.Error);
        }
        if (FB.IsLoggedIn) {
            // One Graph request fetches id, name and up to 100 friends.
            FB.API("/me?fields=id,name,friends.limit(100).fields(name,id)", HttpMethod.GET, FacebookRetriveInformationCreateCallback);	
        }
        else {
            print("Login during create failed");
            if (FinishedWorking != null) {
                FinishedWorking(false);
            }
        }
    }

    private void FacebookRetriveInformationCreateCallback(IGraphResult result) {
        if (!string.IsNullOrEmpty(result.Error)) {
            // Error - abort
            print("FB retrieve from API during create error = " + result.Error);
            if (FinishedWorking != null) {
                FinishedWorking(false);
            }
        }
        else {
            try {
                IDictionary<string, object> reply = result.ResultDictionary;
                // Missing id, name or friends keys throw and end the create with failure; an empty
                // friend list is fine.
                Player.facebookID = (string)reply["id"];
                Player.facebookName = (string)reply["name"];
                Debug.LogWarning("PlayerStatsDB: FacebookID = " + Player.facebookID);
                var friends = reply["friends"] as Dictionary<string, object>;
                var friendList = friends["data"] as IList;
                if (friendList.Count > 0) {
                    GetFacebookFriends(friendList);
                }
                print("FB login succeeded on create");
                // The duplicate search needs Player.facebookID, which is only known from this
                // point.
                StartCoroutine(PreCreateCheckFacebookIDExists());
            }
            catch {
                if (FinishedWorking != null) {
                    FinishedWorking(false);
                }
            }
        }
    }

    private void FacebookLoginUpdateCallback(ILoginResult result) {
        // Check for errors
        if (!string.IsNullOrEmpty(result.Error)) {
            // Error - abort
            print("FB update login error = " + result.Error);
        }
        // A failed login does not stop the update; it still runs, just without fresh Facebook
        // friends.
        if (IsLoggedIntoFacebook) {
            if (updateFriendsDuringProfileUpdate) {
                FacebookRetrieveFriends();
            }
            else {
                StartCoroutine(UpdatePlayerCoroutine(updateFriendsDuringProfileUpdate));
            }
        }
        else {
            print("Login during update failed, updating player anyway");
            StartCoroutine(UpdatePlayerCoroutine(updateFriendsDuringProfileUpdate));
        }
    }

    private void FacebookRetrieveFriends() {
        // Same friends field as the create request, without id and name.
        FB.API("/me?fields=friends.limit(100).fields(name,id)", HttpMethod.GET, FacebookRetriveFriendsCallback);
    }

    private void FacebookRetriveFriendsCallback(IGraphResult result) {
        if (!string.IsNullOrEmpty(result.Error)) {
            // Error - abort
            print("FB retrieve from API during find friends error = " + result.Error);
        }
        else {
            try {
                IDictionary<string, object> reply = result.ResultDictionary;
                var friends = reply["friends"] as Dictionary<string, object>;
                var friendList = friends["data"] as IList;
                if (friendList.Count > 0) {
                    GetFacebookFriends(friendList);
                }
                print("FB friends retrieved");
            }
            catch { }
        }

        // Runs whether or not the friend request worked, so an update always follows.
        StartCoroutine(UpdatePlayerCoroutine(updateFriendsDuringProfileUpdate));
    }

    // Triggered on start, used to general overall SDK details
    private void FBSetInit() {
        // Called by the SDK once FB.Init completes; login and Graph calls are attempted only from
        // then on.
        connectedToFacebook = true;
        print("FB SetInit");
        if (IsLoggedIntoFacebook) {
            print("FB logged in on init");
        }
    }

    private void FBOnHideUnity(bool isGameShown)
    {
        print("FB OnHideUnity");
    }

    // --------------------
    // Progress
    // --------------------

    private void PrintFriendsDownloaded() {
        // Example: 150 of 200 friends gives 0.75, rounded to 75; the result is then clamped to
        // 0..100.
        float floatComplete = (float)friendsDownloaded / (float)noOfFriends;
        percentFriendsDownloaded = Mathf.RoundToInt(floatComplete * 100);

        if (percentFriendsDownloaded < 0) {
            percentFriendsDownloaded = 0;
        }
        else if (percentFriendsDownloaded > 100) {
            percentFriendsDownloaded = 100;
        }

        Debug.Log("friend: " + friendsDownloaded + " of " + noOfFriends);
        Debug.Log("Friends Downloaded = " + percentFriendsDownloaded + "%");
    }

    public static void ResetFriendDownloadCount() {
        // Called at the start of friend gathering in both the create login and the friend list
        // paths.
        noOfFriends = 0;
        friendsDownloaded = 0;
        percentFriendsDownloaded = 0;
    }
}
