/*
 * Downloads the player's own character record, decrypts it, and turns each date entry not matched
 * locally into a new avatar letter. RetrieveAvatar starts TryToDownloadAvatar, which runs
 * GetAvatar repeatedly until a download succeeds or ten attempts have been counted; GetAvatar
 * increments the attempt count itself. After a response without an error, the downloaded dates
 * replace the local ones, and the component destroys itself whether or not parsing threw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvatarInformationRetriever : MonoBehaviour
{
    private bool isDownloaded = false;
    private int downloadAttempts;
    private Character newCharacter;


    public void RetrieveAvatar(Character character)
    {
        newCharacter = ScriptableObject.CreateInstance<Character>();
        character = newCharacter;
        StartCoroutine(TryToDownloadAvatar());
    }


    private IEnumerator TryToDownloadAvatar()
    {
        // If these checks fail up front, the component removes itself without making a request.
        if (Top.hasInternet && Application.genuine && downloadAttempts < 10)
        {
            // A request error leaves isDownloaded false, so the loop retries until
            // downloadAttempts reaches 10.
            while (!isDownloaded && downloadAttempts < 10)
            {
                yield return StartCoroutine(GetAvatar());
            }
        }
        else
        {
            Debug.LogWarning("Can't download Avatar");
            Destroy(this);
        }
    }


    private IEnumerator GetAvatar()
    {
        downloadAttempts++;
        Debug.Log("Trying to get Avatar Letter");

        Dictionary<string, string> authDict = new Dictionary<string, string>();
        authDict.Add("Authorization", OnlineHelper.GetMatchmakerDBAuthString());

        // The request URL ends with the character's online ID, so the ID is filled from
        // Player.onlineID when it is missing.
        if (string.IsNullOrEmpty(Player.character.onlineID) && !string.IsNullOrEmpty(Player.onlineID))
        {
            Player.character.onlineID = Player.onlineID;
        }

        WWW www = new WWW(URL.matchmakerDBUnsecure + Player.character.onlineID, null, authDict);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("Error: " + Player.character.onlineID + " : " + www.error);
        }
        else
        {
            // get the avatar and take dates from it
            try
            {
                Dictionary<string, object> onlineDict = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;

                string encryptedCharacterData = (string)onlineDict["character_data"];
                encryptedCharacterData = Cryptography.Decrypt(encryptedCharacterData);

                newCharacter.OnlineImport(encryptedCharacterData);
                Debug.Log("Downloaded Latest: " + newCharacter.customFirstName + " " + newCharacter.customLastName);
                bool hasNewLetter = false;

                AvatarDates localDates = new AvatarDates();
                localDates.UpdateDates(Player.character);

                AvatarDates onlineDates = new AvatarDates();
                onlineDates.MergeCharacterDates(newCharacter, Player.character);

                // An online entry counts as new when no local entry matches it through Compare.
                for (int i = 0; i < onlineDates.dateEntries.size; i++)
                {
                    AvatarDateEntry dateEntry = onlineDates.dateEntries[i];
                    bool newLetter = true;
                    for (int j = 0; j < localDates.dateEntries.size; j++)
                    {
                        if (localDates.dateEntries[j].Compare(dateEntry))
                        {
                            newLetter = false;
                            break;
                        }
                    }

                    if (newLetter)
                    {
                        AvatarDateInformation avatarInfo = ScriptableObject.CreateInstance<AvatarDateInformation>();
                        OnlinePlayer dateOnlinePlayer = OnlineHighScores.Instance.GetOnlinePlayerForOnlineID(onlineDates.dateEntries[i].playerID);
                        // An empty name is passed when the other player is not found online, which
                        // makes the letter use the intro for a missing name.
                        string dateOnlineName = dateOnlinePlayer != null ? dateOnlinePlayer.onlineName : string.Empty;
                        avatarInfo.MakeNewAvatarLetter(onlineDates.dateEntries[i], dateOnlineName);

                        if (!hasNewLetter)
                        {
                            hasNewLetter = true;
                        }
                    }
                }

                // The local dates are replaced with the downloaded ones whether or not any letter
                // was created.
                Player.character.avatarDates = newCharacter.avatarDates;

                if (hasNewLetter)
                {
                    Debug.Log("New Avatar Letter");

                    Top.Stats.Analytics.AvatarLetter();

                    Player.character.timesUsed = newCharacter.timesUsed;
                    Player.lastDownloadedAvatar = DateTime.UtcNow;

                    OnlineCharacter oc = Top.go.AddComponent<OnlineCharacter>();
                    oc.UpdateLocalPlayer();
                }

                isDownloaded = true;
                Debug.Log("Checked Avatar Letters");

            }
            catch
            {
            }

            // Runs after the try block, so the component is removed even when parsing failed.
            Destroy(this);
        }
    }
}
