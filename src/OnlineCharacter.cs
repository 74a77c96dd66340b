using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Does one job on the matchmaker database (upload, download or delete one avatar) and then
/// removes itself, so callers can wait until it is null.
/// </summary>
public class OnlineCharacter : MonoBehaviour {

    private const int maxAttempts = 3;
    private const int avatarsPerQuery = 100;

    private string currentJSON;
    private bool sentBackAfterGame;

    // Uploads the player's own avatar, creating its document (and so its online ID) the first time
    public void UpdateLocalPlayer() {
        if (Top.hasInternet && Player.onlineOptIn && Player.character != null) {
            StartCoroutine(SendAvatarCharacter(Player.character));
        }
        else {
            Destroy(this);
        }
    }

    // Sends back a character that has been used in a game: its new dates and times used (a local one
    // goes up as a new avatar)
    public void UploadDatabaseCharacter(Character c) {
        if (Top.hasInternet && c != null) {
            sentBackAfterGame = true;
            StartCoroutine(SendAvatarCharacter(c));
        }
        else {
            Destroy(this);
        }
    }

    public void DeleteCharacter(Character c) {
        if (Top.hasInternet && c != null && !string.IsNullOrEmpty(c.onlineID)) {
            StartCoroutine(DeleteCharacterCoroutine(c, c.onlineID));
        }
        else {
            Destroy(this);
        }
    }

    // Fills the target straight away with a new local character, then swaps in the looks and identity
    // of the least used online avatar of that gender, stereotype and sexuality when one arrives
    public void GetDatabaseCharacter(Character target, int gender, int stereotype, int sexuality, int starRating, bool isClient, bool avoidUsedAvatars) {
        target.NewSpecificCharacter(gender, stereotype, sexuality, starRating);
        CreateCharacters.SetCharacterTimes(target);

        if (Top.hasInternet) {
            string view = "_design/StereoType/_view/" + (StereoType)stereotype + "-" + (Gender)gender + "-" + (Sexuality)sexuality;
            StartCoroutine(DownloadAvatar(target, URL.matchmakerDB + view + "?include_docs=true&limit=" + avatarsPerQuery, isClient, avoidUsedAvatars));
        }
        else {
            Destroy(this);
        }
    }

    public IEnumerator SendAvatarCharacter(Character c) {
        for (int attempt = 0; attempt < maxAttempts; attempt++) {
            // Start from the stored document so its revision is current and its dates are kept
            Dictionary<string, object> storedDoc = null;
            Character stored = null;
            if (!string.IsNullOrEmpty(c.onlineID)) {
                yield return StartCoroutine(Request(URL.matchmakerDB + c.onlineID, null));
                storedDoc = ParseDict(currentJSON);
                stored = ImportCharacter(storedDoc);
                if (stored == null && sentBackAfterGame) {
                    // Someone else's avatar that is no longer online stays gone
                    break;
                }
            }

            Character upload = MakeUploadCharacter(c, stored);
            yield return StartCoroutine(Request(URL.matchmakerDB, MakeDocument(c.onlineID, storedDoc, upload)));

            var reply = ParseDict(currentJSON);
            if (reply != null && reply.ContainsKey("id")) {
                c.onlineID = (string)reply["id"];
                c._rev = (string)reply["rev"];
                c.timesUsed = upload.timesUsed;
                if (c != Player.character) {
                    // These dates are online now, and the avatar counts as used here, so this game does not
                    // download it back as a new character
                    c.avatarDates = string.Empty;
                    CountAsUsed(c.onlineID);
                }
                else {
                    // The save keeps the player's own avatar's ID, so later sessions update this document;
                    // the last play date the session's start reads (daily bonus, birthday) stays as loaded
                    DateTime lastPlayed = Player.dateTime;
                    Player.SaveGame();
                    Player.dateTime = lastPlayed;
                }
                Debug.Log("OnlineCharacter : Uploaded " + c.onlineID);
                break;
            }
        }

        Destroy(this);
    }

    private IEnumerator DeleteCharacterCoroutine(Character c, string onlineID) {
        for (int attempt = 0; attempt < maxAttempts; attempt++) {
            yield return StartCoroutine(Request(URL.matchmakerDB + onlineID, null));
            var storedDoc = ParseDict(currentJSON);
            if (storedDoc == null || !storedDoc.ContainsKey("_rev")) {
                break;
            }

            var deleteDict = new Dictionary<string, object>();
            deleteDict.Add("_id", onlineID);
            deleteDict.Add("_rev", storedDoc["_rev"]);
            deleteDict.Add("_deleted", true);
            yield return StartCoroutine(Request(URL.matchmakerDB, deleteDict));

            if (currentJSON != null) {
                Debug.Log("OnlineCharacter : Deleted " + onlineID);
                if (c.onlineID == onlineID) {
                    c.onlineID = string.Empty;
                    c._rev = string.Empty;
                }
                break;
            }
        }

        Destroy(this);
    }

    private IEnumerator DownloadAvatar(Character target, string url, bool isClient, bool avoidUsedAvatars) {
        yield return StartCoroutine(Request(url, null));

        var dict = ParseDict(currentJSON);
        if (dict != null && dict.ContainsKey("rows")) {
            // Rows come least used first
            var rows = dict["rows"] as List<object>;
            for (int i = 0; i < rows.Count; i++) {
                var row = rows[i] as Dictionary<string, object>;
                string id = (string)row["id"];
                if (CanUseAvatar(id, avoidUsedAvatars) && ImportAvatar(target, row["doc"] as Dictionary<string, object>, isClient)) {
                    Debug.Log("OnlineCharacter : Downloaded " + target.customFirstName + " " + target.customLastName + " (" + id + ")");
                    break;
                }
            }
        }

        Destroy(this);
    }

    private bool CanUseAvatar(string id, bool avoidUsedAvatars) {
        // Never the player's own avatar, nor one already in the agency
        if (Player.character != null && id == Player.character.onlineID) {
            return false;
        }
        if (avoidUsedAvatars && Progression.usedAvatarInfo != null && Progression.usedAvatarInfo.ContainsID(id)) {
            return false;
        }
        return !ListHasAvatar(Top.databaseList, id) && !ListHasAvatar(Top.queueList, id);
    }

    private static bool ListHasAvatar(List<Character> list, string id) {
        if (list != null) {
            for (int i = 0; i < list.Count; i++) {
                if (list[i] != null && list[i].onlineID == id) {
                    return true;
                }
            }
        }
        return false;
    }

    private bool ImportAvatar(Character target, Dictionary<string, object> doc, bool isClient) {
        Character avatar = ImportCharacter(doc);
        if (avatar == null) {
            return false;
        }

        // The local job, hobbies and tastes stay: the online data holds only looks, identity and personality
        target.OnlineImport(avatar.OnlineExport());
        target.realAvatar = true;
        target.onlineID = (string)doc["_id"];
        target._rev = (string)doc["_rev"];
        target.timesUsed = Convert.ToInt32(doc["times_used"]) + 1;
        target.facebookFriend = OnlineHighScores.Instance != null && OnlineHighScores.Instance.CheckCharacterIsFacebookFriend(target.onlineID);
        if (isClient) {
            target.ResetClientData();
        }
        else {
            target.ResetCandidateData();
            target.ResetOnlineCandidateData();
        }

        CountAsUsed(target.onlineID);
        return true;
    }

    // This game's refills don't take the avatar again
    private static void CountAsUsed(string onlineID) {
        if (Progression.usedAvatarInfo != null) {
            UsedAvatarInformationEntry entry = new UsedAvatarInformationEntry();
            entry.id = onlineID;
            entry.lastUsedDateTime = DateTime.UtcNow;
            Progression.usedAvatarInfo.AddEntry(entry);
        }
    }

    // The player's own avatar goes up as it is now, keeping the dates other players wrote online;
    // someone else's keeps the owner's latest looks online and gains the dates of this game
    private Character MakeUploadCharacter(Character c, Character stored) {
        if (stored == null) {
            return c;
        }

        int timesUsed = Mathf.Max(stored.timesUsed, c.timesUsed);
        if (c == Player.character) {
            Character upload = ScriptableObject.CreateInstance<Character>();
            upload.OnlineImport(c.OnlineExport());
            upload.avatarDates = stored.avatarDates;
            stored = upload;
        }
        else {
            new AvatarDates().MergeCharacterDates(stored, c);
        }
        stored.timesUsed = timesUsed;
        return stored;
    }

    private static Dictionary<string, object> MakeDocument(string onlineID, Dictionary<string, object> storedDoc, Character upload) {
        var doc = new Dictionary<string, object>();
        if (!string.IsNullOrEmpty(onlineID)) {
            doc.Add("_id", onlineID);
        }
        if (storedDoc != null && storedDoc.ContainsKey("_rev")) {
            doc.Add("_rev", storedDoc["_rev"]);
        }
        doc.Add("character_data", Cryptography.Encrypt(upload.OnlineExport()));
        doc.Add("times_used", upload.timesUsed);
        doc.Add("gender", ((Gender)upload.genderNumber).ToString());
        doc.Add("sexuality", ((Sexuality)upload.sexualityNumber).ToString());
        doc.Add("stereotype", ((StereoType)upload.stereotypeNumber).ToString());
        doc.Add("last_accessed", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture));
        return doc;
    }

    private static Character ImportCharacter(Dictionary<string, object> doc) {
        if (doc == null || !doc.ContainsKey("character_data")) {
            return null;
        }
        Character character = ScriptableObject.CreateInstance<Character>();
        if (character.OnlineImport(Cryptography.Decrypt(doc["character_data"] as string))) {
            return character;
        }
        return null;
    }

    private static Dictionary<string, object> ParseDict(string json) {
        if (string.IsNullOrEmpty(json)) {
            return null;
        }
        try {
            return MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        }
        catch {
            return null;
        }
    }

    // GET when postDict is null, otherwise POST it as JSON; currentJSON stays null on any error
    private IEnumerator Request(string url, Dictionary<string, object> postDict) {
        currentJSON = null;

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Authorization"] = OnlineHelper.GetMatchmakerDBAuthString();
        byte[] byteData = null;
        if (postDict != null) {
            headers["Content-Type"] = "application/json";
            byteData = Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(postDict));
        }

        WWW www = new WWW(url, byteData, headers);
        yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            Debug.LogWarning("OnlineCharacter error = " + www.error);
        }
        else if (!string.IsNullOrEmpty(www.text)) {
            currentJSON = www.text;
        }
    }
}
