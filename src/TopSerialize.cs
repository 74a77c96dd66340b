/*
 * Converts the game state held in static fields of Top to a Dictionary<string, object> tree for
 * the save game, and back. Save writes flags, counters and volumes, then each letter list, the
 * client and candidate, the lobby queue, the database and the player stats, each nested object
 * through its own Save. Load reads the same keys and rebuilds each letter and character as a new
 * ScriptableObject through its Load. It then sorts the letters newest first and caps past-couple
 * letters at 40. Load expects a dictionary shaped like Save's output: apart from
 * avatarDateLetters, every key is read without a presence check.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Generic;

public class TopSerialize
    {
        // This value will be stored in the save game
        // This way we can identify upgrades and keep backwards compatibility
        private static readonly int saveVersionNumber = 1;

        public Dictionary<string, object> Save()
        {
            Dictionary<string, object> data = new Dictionary<string, object> ();
            data.Add ("version_number", saveVersionNumber);

            data.Add ("chosenCandidateIndex", Top.chosenCandidateIndex);
            data.Add ("queueSize", Top.queueSize);
            data.Add ("refillLobby", Top.refillLobby);
            data.Add ("skipLobby", Top.skipLobby);
            data.Add ("clientChosen", Top.clientChosen);
            data.Add ("levelUp", Top.levelUp);
            data.Add ("defeatedKitty", Top.defeatedKitty);
            data.Add ("startedNewGamePlus", Top.startedNewGamePlus);
            data.Add ("lastClientSpeechType", Top.lastClientSpeechType);
            data.Add ("lastCandidateSpeechType", Top.lastCandidateSpeechType);
            data.Add ("datesSinceLiar", Top.datesSinceLiar);
            data.Add ("volumeMusic", Top.volumeMusic);
            data.Add ("volumeSFX", Top.volumeSFX);
            data.Add ("volumeVox", Top.volumeVox);

            // Letter Data
            List<Dictionary<string, object>> coupleLetters = new List<Dictionary<string, object>> ();
            // Each letter list is stored as a list of per-letter dictionaries in its current
            // order; Load re-sorts them, so this order is not preserved.
            for (int j = 0; j < Top.lettersPastCouples.Count; j++) {
                coupleLetters.Add(Top.lettersPastCouples[j].Save());
            }
            data.Add ("coupleLetters", coupleLetters);
            List<Dictionary<string, object>> fbLetters = new List<Dictionary<string, object>> ();
            for (int j = 0; j < Top.lettersFacebook.Count; j++) {
                fbLetters.Add(Top.lettersFacebook[j].Save());
            }
            data.Add ("fbLetters", fbLetters);
            List<Dictionary<string, object>> avatarDateLetters = new List<Dictionary<string, object>> ();
            for (int j = 0; j < Top.lettersAvatar.Count; j++) {
                avatarDateLetters.Add(Top.lettersAvatar[j].Save());
            }
            data.Add ("avatarDateLetters", avatarDateLetters);
            data.Add ("avatarLetters", new List<Dictionary<string, object>> ());
            List<Dictionary<string, object>> valteLinLetters = new List<Dictionary<string, object>> ();
            for (int j = 0; j < Top.lettersValteLin.Count; j++) {
                valteLinLetters.Add (Top.lettersValteLin [j].Save ());
            }
            data.Add ("valteLinLetters", valteLinLetters);

            // The client and candidate are stored apart from the lobby; Load uses the loaded
            // client to re-link the matching lobby entry.
            data.Add ("client", Top.client.Save ());
            data.Add ("candidate", Top.candidate.Save ());

            List<Dictionary<string, object>> lobby = new List<Dictionary<string, object>>();
            for (int j = 0; j < Top.queueList.Count; j++)
            {
                lobby.Add(Top.queueList[j].Save());
            }
            data.Add("lobby", lobby);
            
            List<Dictionary<string, object>> database = new List<Dictionary<string, object>>();
            for ( int j = 0; j < Top.databaseList.Count; j++)
            {
                database.Add(Top.databaseList[j].Save());
            }
            data.Add("database", database);

            data.Add ("playerStats", Top.Stats.Save ());

            return data;
        }

        public void Load(Dictionary<string, object> dict)
        {
            int version_number = System.Convert.ToInt32(dict["version_number"]);

            // Convert.ToInt32 and ToSingle accept any boxed numeric type, such as long or double
            // from a deserializer. The bool fields below use a direct cast, which throws
            // InvalidCastException unless the stored value is a bool.
            Top.chosenCandidateIndex = System.Convert.ToInt32(dict["chosenCandidateIndex"]);
            Top.queueSize = System.Convert.ToInt32(dict["queueSize"]);
            Top.refillLobby = (bool)dict["refillLobby"];
            Top.skipLobby = (bool)dict["skipLobby"];
            Top.clientChosen = (bool)dict["clientChosen"];
            Top.levelUp = (bool)dict["levelUp"];
            Top.defeatedKitty = (bool)dict["defeatedKitty"];
            Top.startedNewGamePlus = (bool)dict["startedNewGamePlus"];
            Top.lastClientSpeechType = System.Convert.ToInt32(dict["lastClientSpeechType"]);
            Top.lastCandidateSpeechType = System.Convert.ToInt32(dict["lastCandidateSpeechType"]);
            Top.datesSinceLiar = System.Convert.ToInt32(dict["datesSinceLiar"]);

            Top.volumeMusic = System.Convert.ToSingle(dict["volumeMusic"]);
            Top.volumeSFX = System.Convert.ToSingle(dict["volumeSFX"]);
            Top.volumeVox = System.Convert.ToSingle(dict["volumeVox"]);

            // A volume kept in PlayerPrefs overrides the one read from the save just above.
            if (UnityEngine.PlayerPrefs.HasKey("volumeSFX"))
            {
                Top.volumeSFX = UnityEngine.PlayerPrefs.GetFloat("volumeSFX");
            }
            if (UnityEngine.PlayerPrefs.HasKey("volumeMusic"))
            {
                Top.volumeMusic = UnityEngine.PlayerPrefs.GetFloat("volumeMusic");
            }
            if (UnityEngine.PlayerPrefs.HasKey("volumeVox"))
            {
                Top.volumeVox = UnityEngine.PlayerPrefs.GetFloat("volumeVox");
            }

            // The lists are replaced rather than cleared, so code still holding an old list keeps
            // the pre-load letters.
            Top.lettersPastCouples = new List<MatchedCoupleInformation> ();
            Top.lettersAvatar = new List<AvatarDateInformation>();
            Top.lettersFacebook = new List<FacebookInformation> ();
            Top.lettersValteLin = new List<ValteLinInformation> ();
            // The as IList cast yields null for a missing or wrongly typed entry, and Count then
            // throws NullReferenceException. Only avatarDateLetters is guarded by ContainsKey, so
            // a save without it loads with an empty avatar list.
            IList coupleLetters = dict["coupleLetters"] as IList;
            for (int j = 0; j < coupleLetters.Count; j++)
            {
                MatchedCoupleInformation data = UnityEngine.ScriptableObject.CreateInstance<MatchedCoupleInformation>();
                data.Load (coupleLetters[j] as Dictionary<string, object>);
                Top.lettersPastCouples.Add (data);
            }
            IList fbLetters = dict["fbLetters"] as IList;
            for (int j = 0; j < fbLetters.Count; j++)
            {
                FacebookInformation data = UnityEngine.ScriptableObject.CreateInstance<FacebookInformation>();
                data.Load (fbLetters[j] as Dictionary<string, object>);
                Top.lettersFacebook.Add (data);
            }
            if (dict.ContainsKey("avatarDateLetters"))
            {
                IList avatarDateLetters = dict ["avatarDateLetters"] as IList;
                for (int j = 0; j < avatarDateLetters.Count; j++) {
                    AvatarDateInformation data = UnityEngine.ScriptableObject.CreateInstance<AvatarDateInformation>();
                    data.Load (avatarDateLetters[j] as Dictionary<string, object>);
                    Top.lettersAvatar.Add (data);
                }
            }
            IList valteLinLetters = dict["valteLinLetters"] as IList;
            for (int j = 0; j < valteLinLetters.Count; j++)
            {
                ValteLinInformation data = UnityEngine.ScriptableObject.CreateInstance<ValteLinInformation>();
                data.Load (valteLinLetters[j] as Dictionary<string, object>);
                Top.lettersValteLin.Add (data);
            }

            // CompareByDate sorts newest first, so the RemoveRange below keeps the 40 most recent
            // past-couple letters. Example: with 45 letters, RemoveRange(40, 5) drops indices 40
            // to 44, the five oldest.
            Top.lettersAvatar.Sort (CompareByDate);
            Top.lettersFacebook.Sort (CompareByDate);
            Top.lettersValteLin.Sort (CompareByDate);
            Top.lettersPastCouples.Sort (CompareByDate);
            if (Top.lettersPastCouples.Count > 40)
            {
                Top.lettersPastCouples.RemoveRange(40, Top.lettersPastCouples.Count - 40);
            }

            // Client and candidate are loaded before the lobby so the lobby loop can compare each
            // entry with Top.client.
            Top.client = UnityEngine.ScriptableObject.CreateInstance<Character>();
            Top.candidate = UnityEngine.ScriptableObject.CreateInstance<Character>();
            Top.client.Load(dict["client"] as Dictionary<string, object>);
            Top.candidate.Load(dict["candidate"] as Dictionary<string, object>);

            Top.queueList.Clear();
            Top.queueList = new List<Character>();
            IList lobby = dict["lobby"] as IList;
            for (int j = 0; j < lobby.Count; j++)
            {
                Character character = UnityEngine.ScriptableObject.CreateInstance<Character>();
                character.Load(lobby[j] as Dictionary<string, object>);
                // A lobby entry equal to the client by Character.Compare is replaced by the
                // Top.client instance itself. The lobby and Top.client then share one object, so a
                // change through either is seen in both, and the freshly loaded copy is discarded.
                if (character.Compare(Top.client))
                {
                    Top.queueList.Add(Top.client);
                }
                else
                {
                    Top.queueList.Add(character);
                }
            }

            Top.databaseList.Clear();
            Top.databaseList = new List<Character>();
            IList database = dict["database"] as IList;
            for (int j = 0; j < database.Count; j++)
            {
                Character character = UnityEngine.ScriptableObject.CreateInstance<Character>();
                character.Load(database[j] as Dictionary<string, object>);
                Top.databaseList.Add(character);
            }

            // Stats is cleared and reloaded in place rather than replaced, so existing references
            // to it stay valid.
            Top.Stats.Clear ();
            Top.Stats.Load (dict ["playerStats"] as Dictionary<string, object>);
        }

        //used for sorting the letters by send date
        private static int CompareByDate(System.Object x, System.Object y)
        {
            // Every list sorted with this comparer must hold LetterInformationBase-derived items;
            // any other type throws InvalidCastException.
            LetterInformationBase info1 = (LetterInformationBase)x;
            LetterInformationBase info2 = (LetterInformationBase)y;
            // The arguments are passed to DateTime.Compare in reverse (y then x), so a later send
            // date sorts first.
            return System.DateTime.Compare(info2.letterSendDateTime, info1.letterSendDateTime);
        }
    }
