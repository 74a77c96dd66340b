/*
 * Downloads a fixed set of published spreadsheet sheets as CSV and saves each one as a text file
 * under the project's Resources/TextFiles folders, replacing a file only when its content differs.
 * Three URL arrays are paired index by index with three name arrays, and each pair has its own
 * target folder. UpdateSpreadsheets resets the progress fields and starts one GetSpreadsheet
 * coroutine per URL, so all requests are in flight together. Each coroutine cleans the CSV lines
 * into a temp.txt in its folder, compares that with the saved file, copies it over if different,
 * and then empties the temp file. A caller can compare downloaded with totalSheets to follow
 * progress.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class GetCharacterData : MonoBehaviour {
	
	//An instance of this class is in main menu GUI
	public GetCharacterData Instance;
	/// <summary>
	/// Static reference to the first instance to run Awake; any later instance sees it set and
	/// destroys its own GameObject.
	/// </summary>
	private static GetCharacterData sharedInstance;
	/// <summary>
	/// Reset by UpdateSpreadsheets and overwritten by each failing sheet, so it holds only the most
	/// recent failure.
	/// </summary>
	private string errorText = string.Empty;
	/// <summary>
	/// Counts sheets saved or found unchanged in the current run; failed sheets never increment it,
	/// so once every request has finished, a value below totalSheets means at least one sheet
	/// failed.
	/// </summary>
	public int downloaded;
	public int totalSheets;
	
	/// <summary>
	/// Appended directly to Application.dataPath and then to a file name, so it needs both the
	/// leading and the trailing slash.
	/// </summary>
	string charInfoFolder = "/Resources/TextFiles/Character_Info/";
	/// <summary>
	/// URL i is saved under characterInfoSheetNames[i], so both arrays must keep the same order;
	/// the URLs are deliberately not in gid order.
	/// </summary>
	string[] characterInfo = new string[]{
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_INFO_SPREADSHEET_KEY&single=true&gid=0&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_INFO_SPREADSHEET_KEY&single=true&gid=1&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_INFO_SPREADSHEET_KEY&single=true&gid=5&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_INFO_SPREADSHEET_KEY&single=true&gid=6&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_INFO_SPREADSHEET_KEY&single=true&gid=7&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_INFO_SPREADSHEET_KEY&single=true&gid=2&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_INFO_SPREADSHEET_KEY&single=true&gid=4&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_INFO_SPREADSHEET_KEY&single=true&gid=3&output=csv"
	};
	/// <summary>
	/// File names without extension; GetSpreadsheet appends ".txt".
	/// </summary>
	string[] characterInfoSheetNames = new string[]{
		"first_names",
		"surnames",
		"stereotypes",
		"affinities",
		"personality",
		"horoscope",
		"location",
		"restaurants"
	};
	
	string interestOccupationFolder = "/Resources/TextFiles/Interests_Occupations/";
	/// <summary>
	/// Paired by index with interestOccupationSheetNames: three URLs, three names.
	/// </summary>
	string[] interestOccupationData = new string[]{
		"https://docs.google.com/spreadsheet/pub?key=INTERESTS_OCCUPATIONS_SPREADSHEET_KEY&single=true&gid=27&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=INTERESTS_OCCUPATIONS_SPREADSHEET_KEY&single=true&gid=28&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=INTERESTS_OCCUPATIONS_SPREADSHEET_KEY&single=true&gid=17&output=csv"
	};
	string[] interestOccupationSheetNames = new string[]{
		"interests",
		"occupations",
		"bad_habits"
	};
	
	string charDataFolder = "/Resources/TextFiles/Character_Data/";
	/// <summary>
	/// Paired by index with characterDataSheetNames; both arrays hold 32 entries.
	/// </summary>
	string[] characterData = new string[]{
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=0&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=11&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=2&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=15&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=14&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=42&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=40&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=43&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=16&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=37&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=3&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=5&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=1&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=17&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=4&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=18&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=21&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=19&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=6&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=22&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=24&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=7&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=28&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=31&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=35&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=32&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=36&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=26&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=27&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=38&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=46&output=csv",
		"https://docs.google.com/spreadsheet/pub?key=CHARACTER_DATA_SPREADSHEET_KEY&single=true&gid=45&output=csv"
	};
	string[] characterDataSheetNames = new string[]{
		"faces",
		"body",
		"noses",
		"colour_skin",
		"hairstyles_male",
		"hairstyles_female",
		"accessories_hair_male",
		"accessories_hair_female",
		"colour_hair_male",
		"colour_hair_female",
		"eyebrows",
		"facial_hair",
		"eyes",
		"colour_eyes",
		"mouths",
		"colour_lips",
		"make_up",
		"clothing_inner_male",
		"clothing_outer_male",
		"clothing_inner_female",
		"clothing_outer_female",
		"accessories_body_male",
		"accessories_body_female",
		"earrings_male",
		"earrings_female",
		"glasses_male",
		"glasses_female",
		"outfits_male",
		"outfits_female",
		"colour_clothes_male",
		"colour_clothes_female",
		"expressions"
	};
	
	/// <summary>
	/// Keeps a single downloader alive across scenes: the first instance registers itself, and any
	/// later copy, such as one created when its scene is loaded again, removes itself.
	/// </summary>
	void Awake ()
	{
		//This class is a singleton. There is only one instance of it. If some other object tries to generate a character, stop it.
		if (sharedInstance)
		{
			// Removes the duplicate's whole GameObject at once, so it never reaches other
			// callbacks in this frame.
			DestroyImmediate(gameObject);
		}
		else
		{
			sharedInstance = this;
			Instance = this;			
			// Keeps the object through scene loads, so sharedInstance does not end up referring to
			// a destroyed object after a scene change.
			DontDestroyOnLoad(this);
		}
	}
	
	public void UpdateSpreadsheets ()
	{
		// These checks only log a warning; the downloads still start, and each coroutine looks up
		// its name using the URL's index.
		if (characterInfo.Length != characterInfoSheetNames.Length) Debug.LogWarning("CharInfo: # of sheet names != # of urls");
		if (interestOccupationData.Length != interestOccupationSheetNames.Length) Debug.LogWarning("CharData: # of sheet names != # of urls");
		if (characterData.Length != characterDataSheetNames.Length) Debug.LogWarning("CharData: # of sheet names != # of urls");
		
		// With the arrays shown this is 8 + 32 + 3 = 43.
		totalSheets = characterInfo.Length + characterData.Length + interestOccupationData.Length;
		downloaded = 0;
		errorText = string.Empty;
		
		for (int i = 0; i < characterInfo.Length; i++)
		{
			// Each URL gets its own coroutine. Requests run concurrently, so sheets can finish in
			// any order.
			StartCoroutine(GetSpreadsheet(characterInfo, characterInfoSheetNames, charInfoFolder, i));
		}
		
		for (int i = 0; i < interestOccupationData.Length; i++)
		{
			StartCoroutine(GetSpreadsheet(interestOccupationData, interestOccupationSheetNames, interestOccupationFolder, i));
		}
		
		for (int i = 0; i < characterData.Length; i++)
		{
			StartCoroutine(GetSpreadsheet(characterData, characterDataSheetNames, charDataFolder, i));
		}
	}
	
	/// <summary>
	/// Fetches url[sheet] and saves the cleaned text as sheetName[sheet] + ".txt" in folder,
	/// updating downloaded on success or errorText on failure.
	/// </summary>
	IEnumerator GetSpreadsheet (string[] url, string[] sheetName, string folder, int sheet)
	{
		WWW sheetRequest = new WWW(url[sheet]);
		// Suspends until the request completes. Everything after this runs without yielding, so
		// coroutines that share a folder never interleave their use of temp.txt.
		yield return sheetRequest;
		
		if (sheetRequest.error == null)
		{
			//Just in case it is in use, empty contents of temporary file
			var tempPath = Application.dataPath + folder + "temp.txt";
			// The false argument truncates the file, so nothing is left over from an earlier
			// sheet.
			var sr = new StreamWriter(tempPath, false);

			// Splitting on '\n' leaves a trailing '\r' on each line when the data uses CRLF
			// endings; the loop removes it.
			var charData = sheetRequest.text.Split('\n');
			//Char 160 at the end of CSVs messes up. Replace with normal space.
			char c160 = Convert.ToChar(160);
			
			foreach (var n in charData)
			{
				//Empty ,, at the end does not need to be there.
				if (n.StartsWith(",,")) break;
				
				var newLine = n;
				if (newLine.EndsWith("\r")) newLine = newLine.Substring(0, newLine.Length - 1);
				
				// Converts each non-breaking space (char 160) to an ordinary space, so the saved
				// text compares and parses as plain spaces.
				newLine = newLine.Replace(c160, ' ');
				sr.WriteLine(newLine);
			}
			sr.Close();
			
			// For example, sheet 0 of characterInfo is saved to dataPath +
			// "/Resources/TextFiles/Character_Info/first_names.txt".
			var destinationPath = Application.dataPath + folder + sheetName[sheet] + ".txt";
			
			if (!ToolBox.FileEquals(tempPath, destinationPath))
			{
				// The true argument lets File.Copy overwrite an existing destination file.
				File.Copy(tempPath, destinationPath, true);
				Debug.LogWarning(sheetName[sheet] + " updated!");
			}
			else
			{
				Debug.Log(sheetName[sheet] + " same");
			}
			
			//Empty contents of temporary file
			File.WriteAllText(tempPath, string.Empty);

			downloaded++;
		}
		else
		{
			// Only errorText and the log record the failure; downloaded is left unchanged.
			errorText = "Error with sheet " + sheet + ": " + sheetName[sheet];
			Debug.LogWarning(errorText);
			Debug.LogWarning(sheetRequest.error);
		}
	}
}
