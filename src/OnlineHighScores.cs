using Facebook;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps your online player and your friends, caches their profile pictures by online ID, and
/// builds the ranked highscore tables used for letters and saved ranks.
/// </summary>
public class OnlineHighScores : MonoBehaviour
{
    #region INTERNAL

    //simple singleton
    private static OnlineHighScores instance;
    //public events
    public delegate void RetrievedDelegate(bool success);
    public delegate void IDDelegate(string id);
    /// <summary>
    /// A single callback slot, reassigned by each flow; starting a second request before the first
    /// answers replaces the listener that would have been told.
    /// </summary>
    public RetrievedDelegate RetrievedData;
    public IDDelegate FacebookPictureReady;

    public string[] debugFriendList;

    //for retries
    private const int maxRetries = 2;
    //variables for getting friend details separately
    private OnlinePlayer lastFullDetailsFriend;
    //variables for getting friends list
    private bool retrievedFriend = false;
    //note: this contains your data, since it's derived from the PlayerData component
    private OnlinePlayer yourOnlinePlayer = new OnlinePlayer();
    /// <summary>
    /// Filled once per friend by RetrieveFriends, in the order of your friend dictionary.
    /// </summary>
    private List<OnlinePlayer> friendPlayerList = new List<OnlinePlayer>();
    private Dictionary<string, Character> friendCharacterDict = new Dictionary<string, Character>();

    private Dictionary<string, Texture2D> textureDict = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Facebook IDs waiting for a picture; the head entry is the one being fetched, so only one
    /// request is in flight at a time.
    /// </summary>
    private Queue<string> textureQueue = new Queue<string>();

    /// <summary>
    /// Starts true so the first update after launch or a delete also refreshes the friends list.
    /// </summary>
    private bool refreshFriendsOnUpdate = true;

    private LocalDataUpdateType localDataUpdateType = LocalDataUpdateType.None;
    private bool performingAutoUpdate = false;

    public static OnlineHighScores Instance
    {
        get
        {
            return instance;
        }
    }

    public bool PerformingAutoUpdate
    {
        get
        {
            return performingAutoUpdate;
        }
    }

    public OnlinePlayer OnlinePlayer
    {
        get
        {
            return yourOnlinePlayer;
        }
    }

    public List<OnlinePlayer> Friends
    {
        get
        {
            return friendPlayerList;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            // Only the surviving instance subscribes, so picture callbacks are never handled
            // twice.
            PlayerStatsDB.Instance.FacebookPictureRetrieved += new PlayerStatsDB.TextureDelegate(OnFacebookPictureRetrieved);
        }
        else
        {
            // A second copy destroys its whole GameObject, not just this component.
            Destroy(gameObject);
        }
    }

    public void Clear()
    {
        // Stops a friend retrieval that is still running so it cannot refill the lists after they
        // are cleared.
        StopAllCoroutines();
        yourOnlinePlayer = new OnlinePlayer();
        lastFullDetailsFriend = null;
        friendPlayerList.Clear();
        friendCharacterDict.Clear();

        // Textures are Unity objects and must be destroyed explicitly; clearing the dictionary
        // alone would leak them.
        UnloadTextures();
        retrievedFriend = false;

        performingAutoUpdate = false;
        localDataUpdateType = LocalDataUpdateType.None;
    }

    public void UnloadTextures()
    {
        foreach (var tex in textureDict.Values)
        {
            Destroy(tex);
        }

        textureDict.Clear();
        // Clearing the queue while a picture request is in flight leaves the later callback
        // with an empty queue, which it ignores.
        textureQueue.Clear();
    }

    public void RefreshFriendsOnNextUpdate()
    {
        refreshFriendsOnUpdate = true;
    }

    #endregion

    #region LOCAL DATA PLAYER GET

    public void UpdateLocalData()
    {
        if (Top.hasInternet)
        {
            //only check our online player facebookID (if they don't have one there's no point in checking because nothing will proc!)
            //we'll create the facebook ID if it doesn't exist when we get their data
            if (!String.IsNullOrEmpty(Player.facebookID))
            {
                // Both times are reduced to their day, so the checks below compare whole days, not
                // moments.
                DateTime currentTime = DateHelper.ResetTime(DateTime.UtcNow);
                DateTime lastUpdateTime = DateHelper.ResetTime(Player.highscoreSaveData.lastDailyUpdateTime);
                DateTime currentWeek = DateHelper.GetWeekFromDateTime(currentTime);
                DateTime lastUpdateWeek = DateHelper.GetWeekFromDateTime(lastUpdateTime);

                //check if it's a new week, and we haven't just updated too late to get last week's board
                if (currentWeek != lastUpdateWeek)
                {
                    TimeSpan timeDiff = currentTime - lastUpdateTime;
                    // A gap over 7 days means the update came too late for last week's board, so
                    // no weekly letter is made; the update type is then left as it was.
                    if (timeDiff.TotalDays <= 7)
                    {
                        localDataUpdateType = LocalDataUpdateType.Weekly;
                    }
                }
                else if (currentTime != lastUpdateTime)
                //check if it's a new day
                {
                    localDataUpdateType = LocalDataUpdateType.Daily;
                }
                else
                //just update our stats (no mess with the friends board letters, etc)
                {
                    localDataUpdateType = LocalDataUpdateType.StatsOnly;
                }

                // Set before the request so callers can tell an automatic update is running until
                // a callback clears it.
                performingAutoUpdate = true;
                //update our Facebook ID (cannot use function to also get the Friends list) [Last version of Facebook SDK for Unity]
                PlayerStatsDB.Instance.FinishedWorking = OnPlayerRetrievedForLocalUpdate;
                // The second argument asks for no Facebook login during this automatic update.
                PlayerStatsDB.Instance.UpdatePlayer(refreshFriendsOnUpdate, false);
            }
            else if (String.IsNullOrEmpty(Player.character.onlineID))
            {
                // Without a Facebook ID the only remaining work is making sure the character has
                // an online ID.
                OnlineCharacter onlineChar = Top.go.AddComponent<OnlineCharacter>();
                onlineChar.UpdateLocalPlayer();
            }
        }
    }

    //called when we get our player info
    private void OnPlayerRetrievedForLocalUpdate(bool success)
    {
        // Cleared first so later database work does not re-enter this handler.
        PlayerStatsDB.Instance.FinishedWorking = null;

        if (success)
        {
            //our most up-to-date online player
            yourOnlinePlayer = PlayerStatsDB.Instance.OnlinePlayer;
            GetPictureForFacebookPerson(yourOnlinePlayer.facebookID, yourOnlinePlayer.ID);

            //if we have a facebook ID then we can check for friends and send one if they need it
            RetrievedData = OnFriendsRetrievedForLocalUpdate;
            GetFriends();
        }
        else
        {
            performingAutoUpdate = false;
        }
    }

    //called when we get our friend details back
    private void OnFriendsRetrievedForLocalUpdate(bool success)
    {
        RetrievedData = null;

        if (success)
        {
            // Letters are made only when you have friends to rank against; ranks and the update
            // time are saved either way.
            if (yourOnlinePlayer.friendDict.Count > 0)
            {
                if (localDataUpdateType == LocalDataUpdateType.Weekly)
                {
                    //make the new weekly highscore letter and update the Merchant's client storage
                    HighscoreTableLetterCreator creator = new HighscoreTableLetterCreator();
                    creator.MakeWeeklyLetter();
                }
                else if (localDataUpdateType == LocalDataUpdateType.Daily)
                {
                    //only refresh daily on certain days (can be changed)
                    DateTime currentTime = DateHelper.ResetTime(DateTime.UtcNow);

                    // Daily letters go out only four days a week; on other days a Daily update
                    // just refreshes ranks.
                    if (currentTime.DayOfWeek == DayOfWeek.Monday ||
                        currentTime.DayOfWeek == DayOfWeek.Wednesday ||
                        currentTime.DayOfWeek == DayOfWeek.Friday || 
                        currentTime.DayOfWeek == DayOfWeek.Sunday)
                    {
                        //make the new daily highscore letter and update the Merchant's client storage
                        HighscoreTableLetterCreator creator = new HighscoreTableLetterCreator();
                        creator.MakeDailyLetter();
                    }
                }
                //don't need to update letters for the All Time Best (since they just increase or stay the same)
            }

            //update the Player's highscore save data ranks
            Player.highscoreSaveData.UpdateTableRank("matches_made", GetRankInTable("matches_made", HighscoreTimespan.Weekly), 
                GetRankInTable("matches_made", HighscoreTimespan.AllTime));
            Player.highscoreSaveData.UpdateTableRank("reputation", GetRankInTable("reputation", HighscoreTimespan.Weekly), 
                GetRankInTable("reputation", HighscoreTimespan.AllTime));

            // Saved only on success, so a failed update is retried as the same update type next
            // time.
            Player.highscoreSaveData.lastDailyUpdateTime = DateTime.UtcNow;
            Player.SaveGame();

            localDataUpdateType = LocalDataUpdateType.None;
        }

        // Cleared on failure too, so a failed friend retrieval does not leave the flag stuck.
        performingAutoUpdate = false;
    }

    //for finding the rank of a player in a board (will include yourself)
    private int GetRankInTable(string tableName, HighscoreTimespan timespan)
    {
        List<HighscoreEntryData> list = GetHighscoreTable(tableName, timespan);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].playerOnlineID == Player.onlineID)
            {
                return list[i].currentRank;
            }
        }

        // If you are not in the table you are ranked last, for example 5 when four friends and no
        // entry of yours are listed; an empty table gives 0.
        return list.Count;
    }

    #endregion

    #region YOUR PLAYER GET

    public void GetPlayer(bool facebookLoginOnUpdate)
    {
        PlayerStatsDB.Instance.FinishedWorking = OnPlayerCreatedOrUpdated;
        if (!string.IsNullOrEmpty(Player.onlineID))
        {
            // A stored online ID means the player exists online, so it is updated; otherwise a new
            // player is created.
            PlayerStatsDB.Instance.UpdatePlayer(refreshFriendsOnUpdate, facebookLoginOnUpdate);
        }
        else
        {
            PlayerStatsDB.Instance.CreatePlayer();
        }
    }

    private void OnPlayerCreatedOrUpdated(bool success)
    {
        PlayerStatsDB.Instance.FinishedWorking = null;

        if (success)
        {
            if (refreshFriendsOnUpdate)
            {
                // The refresh is one-shot: after a successful update friends are refreshed again
                // only after RefreshFriendsOnNextUpdate or DeletePlayer.
                refreshFriendsOnUpdate = false;
            }

            //resave the game with the updated stuff (might have been a Facebook login to get your ID & friends list)
            Player.SaveGame();

            yourOnlinePlayer = PlayerStatsDB.Instance.OnlinePlayer;
            //if we didn't have a picture for ourselves, get one; this should only happen the first time (or whenever you delete the Player localStorage)
            GetPictureForFacebookPerson(yourOnlinePlayer.facebookID, yourOnlinePlayer.ID);

            if (RetrievedData != null)
            {
                RetrievedData(true);
            }
        }
        else
        {
            //check for a deleted player
            if (PlayerStatsDB.Instance.GetLastError() == DatabaseErrorCode.DocumentNotFound)
            {
                // The online record is gone, so the local IDs are cleared and the next GetPlayer
                // creates a new player.
                Player.onlineID = string.Empty;
                Player.facebookID = string.Empty;
                Player.facebookName = string.Empty;
            }

            if (RetrievedData != null)
            {
                RetrievedData(false);
            }
        }
    }

    private void OnPlayerRetrieved(bool success)
    {
        PlayerStatsDB.Instance.FinishedWorking = null;

        if (success)
        {
            yourOnlinePlayer = PlayerStatsDB.Instance.OnlinePlayer;

            if (RetrievedData != null)
            {
                RetrievedData(true);
            }
        }
        else
        {
            if (RetrievedData != null)
            {
                RetrievedData(false);
            }
        }
    }

    #endregion

    #region FRIEND GET

    public void GetFriends()
    {
        StartCoroutine(RetrieveFriends());
    }

    IEnumerator RetrieveFriends()
    {
        // Both lists are rebuilt from scratch, so friends missing from the dictionary disappear.
        friendPlayerList.Clear();
        friendCharacterDict.Clear();
        PlayerStatsDB.Instance.FinishedWorking = OnFriendRetrieved;
        int retries = 0;

        //remove yourself from the list
        if (yourOnlinePlayer.friendDict.ContainsKey(Player.facebookID))
        {
            yourOnlinePlayer.friendDict.Remove(Player.facebookID);
            Debug.Log("Removed Player's ID: " + Player.facebookID);
        }

        foreach (KeyValuePair<string, object> kvp in yourOnlinePlayer.friendDict)
        {
            retries = 0;
            retrievedFriend = false;
            // Each friend gets at most maxRetries (2) attempts; a friend who fails both times is
            // skipped, and the retrieval still reports success.
            while (retries < maxRetries)
            {
                string facebookID = kvp.Key;
                string onlineID = (string)kvp.Value;

                //only get player leaderboard info so we can see how many cells we have to load when searching
                //if we want to see the more detailed info, then we can call this function
                PlayerStatsDB.Instance.GetPlayerLeaderboardInfo(onlineID, facebookID);
                // Polls every 50 ms until the database finishes, because OnFriendRetrieved sets
                // retrievedFriend only when the request completes.
                while (PlayerStatsDB.Instance.IsWorking)
                {
                    yield return new WaitForSeconds(0.05f);
                }
                if (retrievedFriend)
                {
                    break;
                }
                retries++;
            }
        }

        // Released before notifying so the next flow can install its own database callback.
        PlayerStatsDB.Instance.FinishedWorking = null;

        if (RetrievedData != null)
        {
            RetrievedData(true);
        }

        yield break;
    }

    //a callback for the PlayerStatsDB's finished working event
    private void OnFriendRetrieved(bool success)
    {
        // A failure only marks this attempt; the retry loop in RetrieveFriends decides whether to
        // try again.
        if (!success)
        {
            retrievedFriend = false;
            return;
        }

        retrievedFriend = true;
        OnlinePlayer retrievedPlayer = PlayerStatsDB.Instance.OnlinePlayer;

        // The database's current player object is stored as it is; each request is expected to
        // fill a separate object.
        friendPlayerList.Add(retrievedPlayer);
    }

    #endregion

    #region DETAILED FRIEND GET (Level, XP, etc.)

    /// <summary>
    /// Works only for friends already in the retrieved list; any other ID returns with no callback
    /// at all.
    /// </summary>
    public void GetFriendDetailed(string friendID)
    {
        lastFullDetailsFriend = null;
        //try finding this person in the retrieved friends list
        foreach (OnlinePlayer p in friendPlayerList)
        {
            if (p.ID == friendID)
            {
                lastFullDetailsFriend = p;
                break;
            }
        }

        //either retrieve it somehow (but don't overload the DB friends list)
        if (lastFullDetailsFriend != null)
        {
            //get the character if you don't have it yet
            if (!friendCharacterDict.ContainsKey(lastFullDetailsFriend.ID))
            {
                PlayerStatsDB.Instance.FinishedWorking = OnFullFriendDetailsRetrieved;
                PlayerStatsDB.Instance.GetPlayerIDCardInfo(friendID);
            }
            //otherwise just call this now
            else
            {
                if (RetrievedData != null)
                {
                    RetrievedData(true);
                }
            }
        }
    }

    //a callback for the PlayerStatsDB's finished working event (gets the character)
    private void OnFullFriendDetailsRetrieved(bool success)
    {
        PlayerStatsDB.Instance.FinishedWorking = null;

        if (success)
        {
            OnlinePlayer retrievedPlayer = PlayerStatsDB.Instance.OnlinePlayer;
            //copy data over to the listed friend (ID & facebookID are already there)
            lastFullDetailsFriend.currentXP = retrievedPlayer.currentXP;
            lastFullDetailsFriend.currentReputation = retrievedPlayer.currentReputation;
            lastFullDetailsFriend.currentPrestige = retrievedPlayer.currentPrestige;
            friendCharacterDict[lastFullDetailsFriend.ID] = PlayerStatsDB.Instance.Character;
        }

        if (RetrievedData != null)
        {
            // Listeners are told on failure too, with the cached friend left unchanged.
            RetrievedData(success);
        }
    }

    public Character GetCharacterForFriendID(string friendID)
    {
        if (friendCharacterDict.ContainsKey(friendID))
        {
            return friendCharacterDict[friendID];
        }

        return null;
    }

    public OnlinePlayer GetOnlinePlayerForOnlineID(string friendID)
    {
        for (int i = 0; i < Friends.Count; i++)
        {
            if (friendID == Friends[i].ID)
            {
                return Friends[i];
            }
        }

        return null;
    }

    #endregion

    #region PICTURE GET

    public Texture2D GetPictureForOnlineID(string onlineID)
    {
        if (textureDict.ContainsKey(onlineID))
        {
            return textureDict[onlineID];
        }

        return null;
    }

    public bool CheckCharacterIsFacebookFriend(string databaseID)
    {
        if (friendPlayerList != null)
        {
            for (int i = 0; i < friendPlayerList.Count; i++)
            {
                if (friendPlayerList[i].ID == databaseID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion

    #region GENERAL HELPERS

    //this will be called when deleting your game data (also will delete online stuff)
    public void DeletePlayer()
    {
        Clear();
        SwapProfileScreen.DeletePlayer("GameA");
        PlayerStatsDB.Instance.DeletePlayer();
        refreshFriendsOnUpdate = true;
    }

    //this will load all pictures again from local storage (when need to unload them, such as on offload)
    public void LoadFacebookPictures()
    {
        GetPictureForFacebookPerson(yourOnlinePlayer.facebookID, yourOnlinePlayer.ID);

        for (int i = 0; i < friendPlayerList.Count; ++i)
        {
            GetPictureForFacebookPerson(friendPlayerList[i].facebookID, friendPlayerList[i].ID);
        }
    }

    //this will try to get the Facebook Profile Picture based on an optional cache
    private void GetPictureForFacebookPerson(string facebookID, string onlineID)
    {
        //can't do anything if no Online ID was provided
        if (string.IsNullOrEmpty(onlineID))
        {
            return;
        }

        //first check if this online ID has been retrieved already (so we don't keep getting it)
        if (textureDict.ContainsKey(onlineID))
        {
            return;
        }

        // Pictures are cached on disk by Facebook ID but kept in memory by online ID.
        string pictureFileName = Application.persistentDataPath + "/" + facebookID + ".png";

        //see if a local copy of the picture is already created (doesn't check against updates, to save server bandwidth!)
        if (File.Exists(pictureFileName))
        {
            byte[] bytes = File.ReadAllBytes(pictureFileName);

            // LoadImage resizes the texture to the image it decodes, so 64x64 is only a starting
            // size.
            Texture2D texture = new Texture2D(64, 64, TextureFormat.ARGB32, false);
            texture.LoadImage(bytes);

            if (textureDict.ContainsKey(onlineID))
            {
                textureDict[onlineID] = texture;
            }
            else
            {
                textureDict.Add(onlineID, texture);
            }

            if (FacebookPictureReady != null)
            {
                FacebookPictureReady(onlineID);
            }
        }
        //otherwise get the picture from Facebook servers and save it locally
        else
        {
            // Without a Facebook session a missing picture is not requested, and no callback
            // follows.
            if (PlayerStatsDB.Instance.IsLoggedIntoFacebook)
            {
                //add it to the queue
                textureQueue.Enqueue(facebookID);
                //see if this file in the queue isn't being worked on, then we can do it
                if (textureQueue.Count == 1)
                {
                    //don't close the session or callback is lost
                    PlayerStatsDB.Instance.GetFacebookPictureForID(textureQueue.Peek());
                }
            }
        }
    }

    //this is called on the first facebook picture retrieved ever
    private void OnFacebookPictureRetrieved(bool success, Texture2D texture2D)
    {
        //remove the current person from the queue and see if another one is being worked on
        if (textureQueue.Count == 0)
        {
            return;
        }
        string facebookID = textureQueue.Dequeue();

        if (success)
        {
            string onlineID = null;
            // A Facebook ID that is not a friend is taken to be your own and mapped to your online
            // ID.
            if (yourOnlinePlayer.friendDict.ContainsKey(facebookID))
            {
                onlineID = (string)yourOnlinePlayer.friendDict[facebookID];
            }
            else
            {
                onlineID = yourOnlinePlayer.ID;
            }

            if (!string.IsNullOrEmpty(onlineID))
            {
                if (textureDict.ContainsKey(onlineID))
                {
                    textureDict[onlineID] = texture2D;
                }
                else
                {
                    textureDict.Add(onlineID, texture2D);
                }
            }

            // A failed write to disk is ignored; the texture stays in memory, but listeners are
            // not told it is ready.
            try
            {
                byte[] bytes = texture2D.EncodeToPNG();
                File.WriteAllBytes(Application.persistentDataPath + "/" + facebookID + ".png", bytes);

                if (FacebookPictureReady != null)
                {
                    FacebookPictureReady(onlineID);
                }
            }
            catch
            {
            }
        }

        //see if another file is in queue
        if (textureQueue.Count > 0)
        {
            // Starts the next request, keeping downloads one at a time.
            PlayerStatsDB.Instance.GetFacebookPictureForID(textureQueue.Peek());
        }
    }

    #endregion

    #region HIGHSCORE TABLES

    //get sorted lists for a specific timespan of a certain stat name
    public List<HighscoreEntryData> GetHighscoreTable(string onlineStatName, HighscoreTimespan timespan)
    {
        List<HighscoreEntryData> retList = new List<HighscoreEntryData>();

        // Your own entry is always included, so the table holds you plus each friend who has the
        // stat.
        AddHighscoreEntry(Instance.OnlinePlayer, onlineStatName, retList, timespan);
        for (int i = 0; i < Instance.Friends.Count; i++)
        {
            AddHighscoreEntry(Instance.Friends[i], onlineStatName, retList, timespan);
        }

        //sort by previous place
        //first sort for the last ranks
        if (timespan == HighscoreTimespan.Weekly)
        {
            retList.Sort(CompareHighscoreEntryLast);
            for (int i = 0; i < retList.Count; i++)
            {
                retList[i].lastRank = i + 1;
            }
        }

        //then sort for current ranks
        retList.Sort(CompareHighscoreEntryCurrent);
        for (int i = 0; i < retList.Count; i++)
        {
            retList[i].currentRank = i + 1;
        }

        return retList;
    }

    private void AddHighscoreEntry(OnlinePlayer player, string onlineStatName, List<HighscoreEntryData> list, HighscoreTimespan timespan)
    {
        // A player without this stat is left out of the table altogether.
        if (player.onlineStatDict.ContainsKey(onlineStatName))
        {
            OnlineStat stat = player.onlineStatDict[onlineStatName];
            if (stat != null)
            {
                HighscoreEntryData data = new HighscoreEntryData();

                data.playerOnlineID = player.ID;
                //favor the in-game name there (if you have not changed it, it will be empty)
                if (!string.IsNullOrEmpty(player.onlineName))
                {
                    data.playerName = player.onlineName;
                }
                //otherwise grab the random first name from the online player (will also be initialized to the same value as an in-game name change)
                else
                {
                    data.playerName = player.generatedName;
                }

                //favor the last week (in case it's a new week and your last week table is still linked to your current stats)
                if (timespan == HighscoreTimespan.Weekly)
                {
                    // Weekly tables rank by this week's value and also keep last week's for
                    // comparison.
                    data.currentScore = stat.GetStatValueForWeek(DateHelper.GetCurrentWeek());
                    data.lastScore = stat.GetStatValueForWeek(DateHelper.GetLastWeek());
                    data.useLastScore = true;
                }
                else if (timespan == HighscoreTimespan.AllTime)
                {
                    data.currentScore = stat.GetAllTimeBest();
                    data.useLastScore = false;
                }

                // The all-time best is kept for every row, weekly tables included.
                data.bestScore = stat.GetAllTimeBest();

                list.Add(data);
            }
        }
    }

    /// <summary>
    /// Higher scores come first; on a tie you are put after the other player, so at 50 against a
    /// friend's 50 you rank second.
    /// </summary>
    private int CompareHighscoreEntryCurrent(HighscoreEntryData a, HighscoreEntryData b)
    {
        //base off score first (get the highest score listed)
        if (a.currentScore > b.currentScore)
        {
            return -1;
        }
        else if (a.currentScore < b.currentScore)
        {
            return 1;
        }
        //base off yourself second (get your ID at the end)
        else if (a.playerOnlineID == Player.onlineID)
        {
            return 1;
        }
        else if (b.playerOnlineID == Player.onlineID)
        {
            return -1;
        }
        // no changes, keep things equal
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Same order as CompareHighscoreEntryCurrent, applied to last week's scores.
    /// </summary>
    private int CompareHighscoreEntryLast(HighscoreEntryData a, HighscoreEntryData b)
    {
        //base off score first (get the highest score listed)
        if (a.lastScore > b.lastScore)
        {
            return -1;
        }
        else if (a.lastScore < b.lastScore)
        {
            return 1;
        }
        //base off yourself second (get your ID at the end)
        else if (a.playerOnlineID == Player.onlineID)
        {
            return 1;
        }
        else if (b.playerOnlineID == Player.onlineID)
        {
            return -1;
        }
        // no changes, keep things equal
        else
        {
            return 0;
        }
    }

    #endregion
}
