/*
 * Test harness for the player stats database. On start it creates ten players with random Facebook
 * IDs and names, then updates each one in turn: it fetches the stored record, looks up every
 * created Facebook ID through a _find query, records the results as friends, and posts the record
 * back. The coroutines are chained with yield return StartCoroutine, so each request completes
 * before the next one begins. facebookIDList and idList are filled together by successful creates,
 * and tempFacebookQueryID carries each lookup result back to TestUpdate. CreateDBEntry is a
 * separate entry point that builds one player from a StatDBTestEntryData.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;
using System.Text;

public class StatDBTesting : MonoBehaviour {

    /// <summary>
    /// Result of TestRetrieveFacebookFriend, read by the caller right after that coroutine
    /// finishes; it is null when no document matched or the request failed.
    /// </summary>
    string tempFacebookQueryID;

    public int promotionPoints = 70;
    public int reputationUpPoints = 120;
    public int reputationDownPoints = 150;

    /// <summary>
    /// Parallel lists: index i holds the Facebook ID and the database id of the same created
    /// player. Only successful creates add to them.
    /// </summary>
    List<string> facebookIDList = new List<string>();
    List<string> idList = new List<string>();

    void Start() {
        StartCoroutine(CreateTestCharacters());
    }

	/// <summary>
	/// All ten creates finish before the first update starts, so every update sees every created
	/// Facebook ID. TestUpdate(i) reads idList[i], so it relies on all ten creates having
	/// succeeded.
	/// </summary>
	IEnumerator CreateTestCharacters() {
        for (int i = 0; i < 10; i++) {
            yield return StartCoroutine(TestCreate(i));
        }

        for (int i = 0; i < 10; i++) {
            yield return StartCoroutine(TestUpdate(i));
        }
    }

    IEnumerator TestCreate(int number) {
        OnlinePlayer onlinePlayer = new OnlinePlayer();
        // A random seven-digit number from 3000000 to 7999999, stored as a string.
        onlinePlayer.facebookID = (UnityEngine.Random.Range(3000000, 8000000)).ToString();

        // Integer Random.Range excludes its upper bound, so indices run from 1 to Length - 1 and
        // row 0 is never picked.
        int firstNameData = Random.Range(1, CharacterData.first_names.Length);
        int lastName1Data = Random.Range(1, CharacterData.surnames.Length);
        int lastName2Data = Random.Range(1, CharacterData.surnames.Length);

        string firstName = CharacterData.first_names[firstNameData][0];
        // The surname joins column 0 of one surnames row with column 1 of another row, which may
        // be the same one.
        string lastName = CharacterData.surnames[lastName1Data][0] + CharacterData.surnames[lastName2Data][1];

        onlinePlayer.generatedName = firstName + " " + lastName;

        byte[] byteData = onlinePlayer.Save();
        Dictionary<string, string> contentTypeDict = new Dictionary<string, string>();
        contentTypeDict.Add("Content-Type", "application/json");
    
        string url = URL.playerStatsDB;
        // WWW sends a POST when given a body; here the body is the JSON from OnlinePlayer.Save.
        WWW www = new WWW(url, byteData, contentTypeDict);
        
        yield return www;

        // A transport error is checked first, then a non-empty body; a record counts as created
        // only if the response has an id key.
        if (!string.IsNullOrEmpty(www.error)) {
            Debug.LogWarning("Stats Create Error (Response) = " + www.error);
        } else if (!string.IsNullOrEmpty(www.text)) {
            var dict = Json.Deserialize(www.text) as Dictionary<string,object>;

            if (dict.ContainsKey("id") == true) {
                Debug.Log("SUCCESS! Id is " + dict["id"]);
                facebookIDList.Add(onlinePlayer.facebookID);
                idList.Add((string)dict["id"]);
            } else {
                Debug.LogWarning("Stats Create Error (No ID created) = " + www.text);
            }
        } else {
            Debug.LogWarning("Stats Create Error (Return) = " + www.text);
        }
    }

    IEnumerator TestUpdate(int number) {
        string playerID = idList[number];
        // TestRetrieve fills op in place, because a coroutine cannot return a value.
        OnlinePlayer op = new OnlinePlayer();
        yield return StartCoroutine(TestRetrieve(playerID, op));

        // Every created Facebook ID, including this player's own, is looked up and added as a
        // friend key. Its value is the matching _id, or null when none was found. Add throws if
        // the key is already in friendDict.
        for (int i = 0; i < facebookIDList.Count; i++) {
            yield return StartCoroutine(TestRetrieveFacebookFriend(facebookIDList[i]));
            op.friendDict.Add(facebookIDList[i], tempFacebookQueryID);
        }

        byte[] byteData = op.Save();
        Dictionary<string, string> contentTypeDict = new Dictionary<string, string>();
        contentTypeDict.Add("Content-Type", "application/json");

        string url = URL.playerStatsDB;
        WWW www = new WWW(url, byteData, contentTypeDict);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("Stats Update Error (Response) = " + www.error);
        }
        else if (!string.IsNullOrEmpty(www.text))
        {
            Debug.Log(www.text);
        }
        else
        {
            Debug.LogWarning("Stats Update Error (Return) = " + www.text);
        }

        yield return new WaitForEndOfFrame();
    }

    IEnumerator TestRetrieve(string playerID, OnlinePlayer onlinePlayer) {
        string url = URL.playerStatsDB + playerID;
        WWW www = new WWW(url);

        yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            Debug.LogWarning("Stats Retrieve Error (Response) = " + www.error);
        } else if (!string.IsNullOrEmpty(www.text)) {
            onlinePlayer.Load(www.text);
            print(www.text);
        } else {
            Debug.LogWarning("Stats Create Error (Return) = " + www.text);
        }
    }

    /// <summary>
    /// Posts a query to the _find endpoint with a selector on facebook_id and fields limited to
    /// _id, then takes the _id of the first document in the docs list.
    /// </summary>
    IEnumerator TestRetrieveFacebookFriend(string facebookID) {
        // Reset first so that a failed or empty lookup does not leave the previous player's id
        // behind.
        tempFacebookQueryID = null;

        var mainDict = new Dictionary<string, object>();

        var selectorDict = new Dictionary<string, object>();
        selectorDict.Add("facebook_id", facebookID);
        mainDict.Add("selector", selectorDict);

        var fieldList = new List<object>();
        fieldList.Add("_id");
        mainDict.Add("fields", fieldList);

        string json = Json.Serialize(mainDict);
        var byteData = Encoding.ASCII.GetBytes(json);

        Dictionary<string, string> contentTypeDict = new Dictionary<string, string>();
        contentTypeDict.Add("Content-Type", "application/json");

        string url = URL.playerStatsDB + "_find";
        WWW www = new WWW(url, byteData, contentTypeDict);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("Stats Retrieve Error (Response) = " + www.error);
        }
        else if (!string.IsNullOrEmpty(www.text))
        {
            print(www.text);
            mainDict = Json.Deserialize(www.text) as Dictionary<string,object>;

            IList docsList = mainDict["docs"] as IList;
            if (docsList.Count > 0) {
                var dict = docsList[0] as Dictionary<string, object>;
                tempFacebookQueryID = (string)dict["_id"];
            }
        }
        else
        {
            Debug.LogWarning("Stats Create Error (Return) = " + www.text);
        }
    }

    public void CreateDBEntry(StatDBTestEntryData data) {
        StartCoroutine(CreateDBEntryCoroutine(data));
    }

    IEnumerator CreateDBEntryCoroutine(StatDBTestEntryData data) {
        // This GET on the matchmaker database acts as a gate: its body is ignored, and only an
        // error stops the player from being created.
        string url = URL.matchmakerDB + data.id;
        WWW www = new WWW(url);

        yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            Debug.LogWarning("Stats Retrieve Error (Response) = " + www.error);
        } else {
            OnlinePlayer onlinePlayer = new OnlinePlayer();
            onlinePlayer.ID = data.id;
            // Eight digits here, 30000000 to 79999999.
            onlinePlayer.facebookID = (UnityEngine.Random.Range(30000000, 80000000)).ToString();
            onlinePlayer.onlineName = data.name;

            onlinePlayer.currentXP = data.xp;
            onlinePlayer.currentReputation = data.reputation;
            onlinePlayer.currentPrestige = data.prestige;

            OnlineStat matches = new OnlineStat();
            OnlineStat reputation = new OnlineStat();

            onlinePlayer.onlineStatDict.Add("matches_made", matches);
            onlinePlayer.onlineStatDict.Add("reputation", reputation);

            // With setStats on, the current week gets 1 to 24 matches and a reputation of -50 to
            // 124, since the upper bounds are exclusive.
            if (data.setStats) {
                matches.UpdateStatForWeek(DateHelper.GetCurrentWeek(), UnityEngine.Random.Range(1, 25));
                reputation.UpdateStatForWeek(DateHelper.GetCurrentWeek(), UnityEngine.Random.Range(-50, 125));
            }

            byte[] byteData = onlinePlayer.Save();
            Dictionary<string, string> contentTypeDict = new Dictionary<string, string>();
            contentTypeDict.Add("Content-Type", "application/json");

            url = URL.playerStatsDB;
            www = new WWW(url, byteData, contentTypeDict);

            yield return www;

            if (!string.IsNullOrEmpty(www.error)) {
                Debug.LogWarning("Stats Create Error (Response) = " + www.error);
            } else {
                Debug.Log("Player created = " + data.id);
            }
        }
    }
}

/// <summary>
/// Input for CreateDBEntry. setStats defaults to true, so random weekly stats are written unless it
/// is cleared.
/// </summary>
public class StatDBTestEntryData {
    public string id;
    public string name;
    public int xp;
    public int reputation;
    public int prestige;
    public bool setStats = true;
}
