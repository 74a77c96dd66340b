/*
 * Loads character CSV text assets from Unity Resources into static jagged arrays and lookup tables
 * that other code can read once loading has run. Initialize keeps a single surviving instance and
 * starts LoadSpreadsheets. LoadSpreadsheets sets the shared fileDirectory before each group of
 * FillArray calls, then builds Hashtables with FillAccDictionary. Both readers stop at the first
 * line starting with two commas and split each line with SplitCsvLine, so a Hashtable's stored row
 * number is the index of the same row in the array loaded from the same file.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;
using System.Linq;
public class CharacterData : MonoBehaviour
	{
		/// <summary>
		/// The first component to run Initialize; later ones compare against it and destroy
		/// themselves.
		/// </summary>
		private static CharacterData Instance;

		/// <summary>
		/// Folder prefix, relative to a Resources folder, that FillArray prepends to the sheet
		/// name; LoadSpreadsheets changes it between groups, so it must be set before each
		/// FillArray call.
		/// </summary>
		private static string fileDirectory = string.Empty;
		/// <summary>
		/// Each array from here to expressions holds one sheet: one inner array per line read, with
		/// as many values as that line split into, so rows can differ in length.
		/// </summary>
		public static string[][] first_names;
		public static string[][] surnames;
		public static string[][] stereotypes;
		public static string[][] affinities;
		public static string[][] personality;
		public static string[][] horoscope;
		public static string[][] location;
		public static string[][] restaurants;
		public static string[][] interests;
		public static string[][] occupations;
		public static string[][] bad_habits;
		public static string[][] horoscopeMatch;
		public static string[][] faces;
		public static string[][] body; 
		public static string[][] noses;
		public static string[][] colour_skin;
		public static string[][] hairstyles_male; 
		public static string[][] hairstyles_female; 
		public static string[][] accessories_hair_male; 
		public static string[][] accessories_hair_female; 
		public static string[][] colour_hair_male; 
		public static string[][] colour_hair_female; 
		public static string[][] eyebrows; 
		public static string[][] facial_hair; 
		public static string[][] eyes; 
		public static string[][] colour_eyes; 
		public static string[][] mouths; 
		public static string[][] colour_lips; 
		public static string[][] make_up; 
		public static string[][] clothing_inner_male; 
		public static string[][] clothing_outer_male; 
		public static string[][] clothing_inner_female; 
		public static string[][] clothing_outer_female; 
		public static string[][] accessories_body_male; 
		public static string[][] accessories_body_female; 
		public static string[][] earrings_male; 
		public static string[][] earrings_female; 
		public static string[][] glasses_male; 
		public static string[][] glasses_female; 
		public static string[][] outfits_male; 
		public static string[][] outfits_female; 
		public static string[][] colour_clothes_male; 
		public static string[][] colour_clothes_female; 
		public static string[][] expressions; 
		/// <summary>
		/// These map the first value of each row in a file to that row's zero-based index, stored
		/// boxed, so readers cast it back with (int) before indexing the array loaded from the same
		/// file.
		/// </summary>
		public static Hashtable colourDictionaryMale;
		public static Hashtable colourDictionaryFemale;
		public static Hashtable hairAccDictionaryMale;
		public static Hashtable hairAccDictionaryFemale;
		public static Hashtable clothesAccDictionaryMale;
		public static Hashtable clothesAccDictionaryFemale;
		public static Hashtable interestsDictionary;
		public static Hashtable occupationDictionary;
		public static Hashtable badHabitDictionary;
		
		public static Hashtable stereotypeMetadataDictionary;
		public static Hashtable personalityMetadataDictionary;
		
		public static Hashtable characterExpressions;

		/// <summary>
		/// filesLoaded counts completed FillArray calls only, not Hashtable builds, so it reaches
		/// noOfTextFiles once every sheet array is filled.
		/// </summary>
		public static int filesLoaded;
		public static int noOfTextFiles;

		//Sheets that hold character information
		string[] characterInfoSheetNames = new string[] {"first_names", "surnames", "stereotypes", "affinities", 
			"personality", "horoscope", "location", "restaurants"};

		//Sheets that hold interest and occupation data
		string[] interestOccupationSheetNames = new string[] {"interests", "occupations", "bad_habits", "horoscopeMatch"};

		//Sheets that hold data for building the characters
		string[] characterDataSheetNames = new string[] {"faces", "body", "noses", "colour_skin", 
			"hairstyles_male", "hairstyles_female", "accessories_hair_male", "accessories_hair_female", "colour_hair_male", 
			"colour_hair_female", "eyebrows", "facial_hair", "eyes", "colour_eyes", "mouths", "colour_lips", 
			"make_up","clothing_inner_male", "clothing_outer_male", "clothing_inner_female", "clothing_outer_female", 
			"accessories_body_male", "accessories_body_female", "earrings_male", "earrings_female", "glasses_male", 
			"glasses_female", "outfits_male", "outfits_female", "colour_clothes_male","colour_clothes_female", "expressions"};

		/// <summary>
		/// Only the first instance to run this loads data; any later instance is destroyed while
		/// the first is still alive.
		/// </summary>
		public void Initialize()
		{
			// Unity's bool conversion is false for a null or destroyed object, so a destroyed
			// earlier instance lets this one take over.
			if (Instance) 
			{
				// Removes the whole duplicate GameObject at once; the static fields keep the data
				// the first instance loaded.
				DestroyImmediate(gameObject);
			} 
			else 
			{
				//Dont want to destroy this object when loading new levels.
				Instance = this;
				// Keeps this object alive across scene loads so it stays the registered Instance.
				DontDestroyOnLoad(this);
				LoadSpreadsheets();
			}
	
		}

		//Initial calls that load the external text files
		public void LoadSpreadsheets()
		{

			// Counts the 8 character-info sheets, the 4 interest and occupation sheets and the 32 character-data sheets, giving 44.
			noOfTextFiles = (characterInfoSheetNames.Length + interestOccupationSheetNames.Length +  characterDataSheetNames.Length);
			// Reset so a repeated call counts from zero again.
			filesLoaded = 0;

			//Load the text files that build the characters
			fileDirectory = "TextFiles/Character_Info/";

			// The index into characterInfoSheetNames picks the file and the ref picks the field,
			// so the two must stay paired when sheets are added or reordered.
			FillArray(ref first_names, characterInfoSheetNames[0]);
			FillArray( ref surnames, characterInfoSheetNames[1]);
			FillArray( ref stereotypes, characterInfoSheetNames[2]);
			FillArray( ref affinities, characterInfoSheetNames[3]);
			FillArray( ref personality, characterInfoSheetNames[4]);
			FillArray( ref horoscope, characterInfoSheetNames[5]);
			FillArray( ref location, characterInfoSheetNames[6]);
			FillArray( ref restaurants, characterInfoSheetNames[7]);

			//Load the interst and occupation text files
			fileDirectory = "TextFiles/Interests_Occupations/";
			// These four files are read relative to the prefix set just above.
			FillArray( ref interests, interestOccupationSheetNames[0]);
			FillArray( ref occupations, interestOccupationSheetNames[1]);
			FillArray( ref bad_habits, interestOccupationSheetNames[2]);
			FillArray( ref horoscopeMatch, interestOccupationSheetNames[3]);
			
			//Load the text file that builds the characters
			fileDirectory = "TextFiles/Character_Data/";
			
			FillArray(ref faces, characterDataSheetNames[0]);
			FillArray(ref body, characterDataSheetNames[1]);
			FillArray(ref noses, characterDataSheetNames[2]);
			FillArray(ref colour_skin, characterDataSheetNames[3]);
			FillArray(ref hairstyles_male, characterDataSheetNames[4]);
			FillArray(ref hairstyles_female, characterDataSheetNames[5]);
			FillArray(ref accessories_hair_male, characterDataSheetNames[6]);
			FillArray(ref accessories_hair_female, characterDataSheetNames[7]);
			FillArray(ref colour_hair_male, characterDataSheetNames[8]);
			FillArray(ref colour_hair_female, characterDataSheetNames[9]);
			FillArray(ref eyebrows, characterDataSheetNames[10]);
			FillArray(ref facial_hair, characterDataSheetNames[11]);
			FillArray(ref eyes, characterDataSheetNames[12]);
			FillArray(ref colour_eyes, characterDataSheetNames[13]);
			FillArray(ref mouths, characterDataSheetNames[14]);
			FillArray(ref colour_lips, characterDataSheetNames[15]);
			FillArray(ref make_up, characterDataSheetNames[16]);
			FillArray(ref clothing_inner_male, characterDataSheetNames[17]);
			FillArray(ref clothing_outer_male, characterDataSheetNames[18]);
			FillArray(ref clothing_inner_female, characterDataSheetNames[19]);
			FillArray(ref clothing_outer_female, characterDataSheetNames[20]);
			FillArray(ref accessories_body_male, characterDataSheetNames[21]);
			FillArray(ref accessories_body_female, characterDataSheetNames[22]);
			FillArray(ref earrings_male, characterDataSheetNames[23]);
			FillArray(ref earrings_female, characterDataSheetNames[24]);
			FillArray(ref glasses_male, characterDataSheetNames[25]);
			FillArray(ref glasses_female, characterDataSheetNames[26]);
			FillArray(ref outfits_male, characterDataSheetNames[27]);
			FillArray(ref outfits_female, characterDataSheetNames[28]);
			FillArray(ref colour_clothes_male, characterDataSheetNames[29]);
			FillArray(ref colour_clothes_female, characterDataSheetNames[30]);
			FillArray(ref expressions, characterDataSheetNames[31]);
			
			// These take full paths and ignore fileDirectory; they reread files already loaded
			// into arrays so their row numbers line up with those arrays.
			FillAccDictionary(ref colourDictionaryMale,"TextFiles/Character_Data/colour_clothes_male");
			FillAccDictionary(ref colourDictionaryFemale, "TextFiles/Character_Data/colour_clothes_female");
			FillAccDictionary(ref hairAccDictionaryMale, "TextFiles/Character_Data/accessories_hair_male");
			FillAccDictionary(ref hairAccDictionaryFemale, "TextFiles/Character_Data/accessories_hair_female");
			FillAccDictionary(ref clothesAccDictionaryMale, "TextFiles/Character_Data/accessories_body_male");
			FillAccDictionary(ref clothesAccDictionaryFemale, "TextFiles/Character_Data/accessories_body_female");
			FillAccDictionary(ref characterExpressions, "TextFiles/Character_Data/expressions");
			
			FillAccDictionary(ref interestsDictionary, "TextFiles/Interests_Occupations/interests");
			FillAccDictionary(ref occupationDictionary, "TextFiles/Interests_Occupations/occupations");
			FillAccDictionary(ref badHabitDictionary, "TextFiles/Interests_Occupations/bad_habits");	
		}

		/// <summary>
		/// Reads the sheet at fileDirectory plus sheetName and replaces the referenced array with a
		/// new one; the ref parameter lets one method fill any of the static fields.
		/// </summary>
		private void FillArray(ref string[][] arrayName, string sheetName)
		{
			string fullPath = fileDirectory + sheetName;
			// Resources.Load takes the path without a file extension and returns null when no
			// asset exists, which would make reading text below throw, so every listed sheet must
			// be present.
			TextAsset textFile = (TextAsset)Resources.Load(fullPath);

			StringReader stringReader = new StringReader(textFile.text);

			ArrayList listOfLines = new ArrayList();

			string text;
			// Rading lines until the first empty row of text. Then closing the stringReader.
			while((text=stringReader.ReadLine())!=null){
				// A line beginning with two commas ends the sheet; it and everything after it are
				// dropped. An empty line does not stop reading and becomes a zero-length row.
				if (text.StartsWith (",,")){
					break;
				}
					listOfLines.Add(text); 

			}
			stringReader.Close();

			//assigning the number of rows in array equal to the number of lines in textfile
			arrayName = new string[listOfLines.Count][];

			int i =0;
			// Rows keep the file's line order, so index i is the i-th line read, counting a header
			// line if the file has one.
			foreach (string s in listOfLines) {
				//processes the text into an array using regular expressions.
				arrayName[i] = SplitCsvLine(s);
				i ++;
			}
			// Counted only after the array has been assigned.
			filesLoaded++;
		}

		// For accessory files with no uniqueness comparison we make a dictionary that returns the row number as an object
		void FillAccDictionary(ref Hashtable hashtable, string filename){
			// A new table each call, so rebuilding drops old entries.
			hashtable = new Hashtable();
			TextAsset textFile = (TextAsset)Resources.Load(filename);
			StringReader stringReader = new StringReader(textFile.text);

			string text;
			// Counts every line read from 0, the same numbering FillArray uses for its rows.
			int rowNumber = 0;
			// Rading lines until the first empty row of text. Then closing the stringReader.
			while((text=stringReader.ReadLine())!=null){
				if (text.StartsWith ("," + ",")){
					break;
				}
			
				string[] lineArray = SplitCsvLine(text);
				
				try{
					// Hashtable.Add throws on an existing key; the catch keeps the first row's
					// number and logs the repeat. Rows x, y, x give x mapped to 0 and y to 1, with
					// one warning for x.
					hashtable.Add(lineArray[0], rowNumber);
				}
				catch{
					Debug.LogWarning("Repeated: " + lineArray[0]);
				}
				// Incremented even for a repeated key so later rows keep their true index.
				rowNumber ++;
			}
			stringReader.Close();
			
		}
		
		// Makes the string into an array the length of the values in the line
		public static string[] SplitCsvLine(string line){
			// Each match is one field: quotes around single- or double-quoted values are removed,
			// backslash escapes inside them stay as written, and whitespace around values is
			// trimmed. The line a, "b c" ,,d gives a, b c, an empty value and d; a trailing comma
			// adds no final empty value because of the opening lookahead.
			string pattern = @"
	    # Match one value in valid CSV string.
	    (?!\s*$)                                      # Don't match empty last value.
	    \s*                                           # Strip whitespace before value.
	    (?:                                           # Group for value alternatives.
	      '(?<val>[^'\\]*(?:\\[\S\s][^'\\]*)*)'       # Either $1: Single quoted string,
	    | ""(?<val>[^""\\]*(?:\\[\S\s][^""\\]*)*)""   # or $2: Double quoted string,
	    | (?<val>[^,""\s\\]*(?:\s+[^,""\s\\]+)*)    # or $3: Non-comma, non-quote stuff.
	    )                                             # End group of value alternatives.
	    \s*                                           # Strip whitespace after value.
	    (?:,|$)                                       # Field ends on comma or EOS.
	    ";
			// ExplicitCapture leaves only the named group val capturing, and .NET numbers it 1, so
			// Groups[1] is the field text for whichever alternative matched.
			return (from Match m in Regex.Matches(line, pattern,
			                                      RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture)
			        select m.Groups[1].Value).ToArray();
		}
		
	}
