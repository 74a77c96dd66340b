/*
 * Keeps a single instance alive across scene loads that starts a spreadsheet download, waits in
 * Update until every sheet reports downloaded, then reloads character and probability data. It
 * also counts the slash-separated tags in column 1 of the occupation and interest rows, skipping
 * row 0, into sorted tallies. Each tally is written as comma-separated lines under the project's
 * Resources folder and echoed to the console.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class AnalyseInterests : MonoBehaviour {

	private static AnalyseInterests Instance;
	public static SortedList interestsMetaDictionary;
	public static SortedList occupationsMetaDictionary;

	//Script References
	public GetCharacterData getCharData;
	public CharacterData charData;
	public ProbabilityData probData;
	
	private bool downloadData;

	public UILabel debugLabel;

	void Awake() 
	{
		// A later copy is destroyed immediately, so only the first instance survives scene loads.
		if ( Instance )
			DestroyImmediate( gameObject );
		else
		{
			Instance = this;
			DontDestroyOnLoad( this );
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// The downloaded != 0 check stops this firing while both counts are still zero; clearing
		// downloadData makes the reload run once per UpdateSpreadsheets call.
		if(downloadData && getCharData.downloaded != 0 && getCharData.downloaded == getCharData.totalSheets)
		{
			downloadData = false;
			DebugPrint("updating character data");
			LoadSpreadsheets();
		}
	}

	public void LoadSpreadsheets()
	{
		charData.LoadSpreadsheets();
		probData.GetProbabilities();
		DebugPrint("character data Updated!");
	}

	public void SpitOutOccupationMetaData()
	{
		occupationsMetaDictionary = new SortedList();

		// Starts at 1, so row 0 is never tallied.
		for(int i = 1; i < CharacterData.occupations.Length; i++)
		{
			string metaData = CharacterData.occupations[i][1];
			string[] tagArray = metaData.Split('/');
			for(int j = 0; j < tagArray.Length; j++)
			{
				try
				{
					// SortedList.Add throws on a duplicate key, and the catch then increments the
					// existing count; rows "a/b" and "a" give a=2, b=1.
					occupationsMetaDictionary.Add(tagArray[j], 1);
				}
				catch
				{
					int value = (int)occupationsMetaDictionary[tagArray[j]];
					value++;
					occupationsMetaDictionary[tagArray[j]] = value;
				}
			}
		}
		string relativePath = Application.dataPath + "/Resources/TextFiles/Interests_Analysis/occupationMetadata.txt";
		// OpenWrite does not truncate, so the file is emptied first; otherwise a shorter output
		// would leave bytes from an earlier, longer file.
		File.WriteAllText(relativePath, string.Empty);
		FileStream file = File.OpenWrite(relativePath);
		BufferedStream bufferedStream = new BufferedStream(file);
		StreamWriter sw = new StreamWriter(bufferedStream);

		print ("NumberOfTags," + occupationsMetaDictionary.Count);
		sw.WriteLine("NumberOfTags," + occupationsMetaDictionary.Count);
		
		print("\n");
		sw.WriteLine(string.Empty);

		foreach(string key in occupationsMetaDictionary.Keys)
		{
			print(string.Format("{0},{1}", key, occupationsMetaDictionary[key]));
			sw.WriteLine(string.Format("{0},{1}", key, occupationsMetaDictionary[key]));
		}
		// Closing the writer flushes the buffered lines into the file.
		sw.Close();
		bufferedStream.Close();
		file.Close();
	}

	/// <summary>
	/// Same tally-and-write steps as for occupations, applied to the interest rows and
	/// interestsMetadata.txt.
	/// </summary>
	public void SpitOutInterestsMetaData()
	{
		interestsMetaDictionary = new SortedList();

		for(int i = 1; i < CharacterData.interests.Length; i++)
		{
			string metaData = CharacterData.interests[i][1];
			string[] tagArray = metaData.Split('/');
			for(int j = 0; j < tagArray.Length; j++)
			{
				try
				{
					interestsMetaDictionary.Add(tagArray[j], 1);
				}
				catch
				{
					int value = (int)interestsMetaDictionary[tagArray[j]];
					value++;
					interestsMetaDictionary[tagArray[j]] = value;
				}
			}
		}
		string relativePath = Application.dataPath + "/Resources/TextFiles/Interests_Analysis/interestsMetadata.txt";
		File.WriteAllText(relativePath, string.Empty);
		FileStream file = File.OpenWrite(relativePath);
		BufferedStream bufferedStream = new BufferedStream(file);
		StreamWriter sw = new StreamWriter(bufferedStream);

		print ("NumberOfTags," + interestsMetaDictionary.Count);
		sw.WriteLine("NumberOfTags," + interestsMetaDictionary.Count);
		
		print("\n");
		sw.WriteLine(string.Empty);

		foreach(string key in interestsMetaDictionary.Keys)
		{
			print(string.Format("{0},{1}", key, interestsMetaDictionary[key]));
			sw.WriteLine(string.Format("{0},{1}", key, interestsMetaDictionary[key]));
		}
		sw.Close();
		bufferedStream.Close();
		file.Close();
	}

	/// <summary>
	/// Sets the flag Update polls, so the data reload runs once all sheets are downloaded.
	/// </summary>
	public void UpdateSpreadsheets()
	{
		downloadData = true;
		DebugPrint("downloading character data");
		getCharData.UpdateSpreadsheets();
	}

	//Change the debug Label
	public void DebugPrint(string text)
	{
		debugLabel.text = text;
	}
}
