/*
 * Downloads every character document from the matchmaker database, checks for duplicate names and
 * prints statistics. StartCheck clears the previous results and runs one coroutine, which fetches
 * the URL.matchmakerDB + url listing with an Authorization header. If the reply has rows, each row
 * id that does not contain "design" is downloaded in turn and imported. If it is a single document
 * with _id, that document alone is imported. Each import decrypts character_data into a new
 * Character, tracks the highest times_used, and records name clashes with earlier characters
 * before adding it to characterList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlineDatabaseChecker : MonoBehaviour 
{
	public string url = "_all_docs";

	/// <summary>
	/// Set by StartCheck and cleared only when the coroutine ends, so a second call during a run is
	/// ignored.
	/// </summary>
	bool running = false;


	public List<Character> characterList = new List<Character>();
	List<Character> duplicateList = new List<Character>();
	/// <summary>
	/// Counts the documents requested, excluding ids that contain "design".
	/// </summary>
	public int count = 0;
	public int maxTimesUsed = 0;

	public bool IsRunning { get { return running; } }

	/// <summary>
	/// Ignored while a check is running; the lists and counts are cleared at the start of each run.
	/// </summary>
	public void StartCheck()
	{
		if(!running)
		{
			characterList.Clear();
			duplicateList.Clear();
			count = maxTimesUsed = 0;
			running = true;
			StartCoroutine(GetCharactersFromServer());
		}
	}

	IEnumerator GetCharactersFromServer()
	{
		// Adds the listing bytes and every document's bytes for the size report.
		int bytesDownloaded = 0;

		Dictionary<string, string> authDict = new Dictionary<string, string>();
        authDict.Add("Authorization", OnlineHelper.GetMatchmakerDBAuthString());
		WWW www = new WWW(URL.matchmakerDB + url, null, authDict);
		yield return www;
		
		bytesDownloaded += www.bytesDownloaded;
		Debug.LogWarning(www.text);
		// A reply that is not a JSON object gives null, so neither branch runs and the check just
		// ends.
		Dictionary<string, object> dict = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
		if(dict != null && dict.ContainsKey("rows"))
		{
			IList rowList = dict["rows"] as IList;
			print("Found " + rowList.Count + " characters");

			for(int i = 0; i < rowList.Count; ++i)
			{
				Dictionary<string, object> characterInfoDict = rowList[i] as Dictionary<string, object>;
				string id = (string)characterInfoDict["id"];

				if(!id.Contains("design"))
				{
					count++;
					print("Downloading character " + i + " with id " + id);
					www = new WWW(URL.matchmakerDB + id, null, authDict);
					// Each download is awaited before the next starts, so there is only one
					// request at a time.
					yield return www;
					
					ImportCharacter(www.text, id);
					
					bytesDownloaded += www.bytesDownloaded;
				}
			}

			PrintDuplicates();

			// Divides by 1000, not 1024: 2500 bytes prints as 2.5.
			float kb = (float)bytesDownloaded / 1000.0f;
			print("Kb downloaded = " + kb);
			print("Max times used: " + maxTimesUsed);
			print("Count: " + count);
		}
		else if(dict != null && dict.ContainsKey("_id"))// this is a one off
		{
			ImportCharacter(www.text, (string)dict["_id"]);
		}



		running = false;
	}

	void ImportCharacter(string text, string id)
	{
		// Created before the try block, so the character is still listed even when parsing throws.
		Character theCharacter = ScriptableObject.CreateInstance<Character>();
		
		try
		{
			Dictionary<string, object> dict = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
			
			string encryptText = (string)dict["character_data"];
			
			encryptText = Cryptography.Decrypt(encryptText);
			
			theCharacter.OnlineImport(encryptText);


			// Parsed from the value's string form, so a JSON number works; a missing key throws
			// and lands in the catch.
			int timesUsed = int.Parse(dict["times_used"].ToString());
			if(timesUsed > maxTimesUsed)
			{
				maxTimesUsed = timesUsed;
			}

			if(theCharacter.OnlineImport(encryptText))
			{
				theCharacter.realAvatar = true;
				theCharacter._rev = (string)dict["_rev"];
				theCharacter.onlineID = (string)dict["_id"];
				
				CreateCharacters.SetCharacterTimes(theCharacter);
				
				Debug.Log("From Database: " + theCharacter.customFirstName + " " + theCharacter.customLastName);
			}
			else
			{
				Debug.Log("Online character import failed");
			}
		}
		catch
		{
			Debug.Log("Error with character download");
		}

		// Falls back to the id from the listing when the import failed or threw before onlineID
		// was set.
		if(string.IsNullOrEmpty(theCharacter.onlineID))
		{
			theCharacter.onlineID = id;
		}

		// Check for duplicates
		for(int i = 0; i < characterList.Count; ++i)
		{
			// Names are compared as "first last". On the first match both characters are added and
			// the search stops, so a name seen three times adds the earlier character again.
			string tempName = theCharacter.firstName + " " + theCharacter.lastName;
			string existingName = characterList[i].firstName + " " + characterList[i].lastName;
			if(tempName == existingName)// this character is a duplicate
			{
				duplicateList.Add(theCharacter);
				duplicateList.Add(characterList[i]);
				break;
			}
		}

		// Duplicates are still added, so characterList holds every imported document.
		characterList.Add(theCharacter);	
	}

	void PrintDuplicates()
	{
		for(int i = 0; i < duplicateList.Count; ++i)
		{
			print(duplicateList[i].firstName + " " + duplicateList[i].lastName + " is duplicate with ID = " + duplicateList[i].onlineID );
		}
	}

	void PrintCharacters()
	{
		for(int i = 0; i < characterList.Count; ++i)
		{
			print(characterList[i].firstName + " " + characterList[i].lastName + " is duplicate with ID = " + characterList[i].onlineID + " of type " + characterList[i].stereotypeText );
		}
	}
}
