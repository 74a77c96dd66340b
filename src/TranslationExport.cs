/*
 * Exports the game's text tables as CSV spreadsheets for translators.
 * ExportAllEnglishToSpreadsheets is the entry point: it initializes the data stores, builds
 * exportDir from exportPath, optionally dumps every English key and value to one master file, then
 * calls ExportCategories. That method gathers preformatted rows into linesDict, keyed by a master
 * sheet name whose first Add call fixes the sheet type. It then writes one CSV per key, with a
 * heading of fixed columns plus one column per entry in newLanguages. Only rows whose key cell
 * starts with # are exported, and each variant column becomes its own row with a letter suffix on
 * the key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Buffer for one output CSV: its rows, and the type that picks the heading written above them.
/// </summary>
public class TranslationSpreadsheetInformation
{
	public enum SpreadsheetType {Basic, Personality, Conversation, Dialogue}

	/// <summary>
	/// Each Add method in this file sets the type explicitly when it creates an entry, so this
	/// default is overwritten there.
	/// </summary>
	public SpreadsheetType sheetType = SpreadsheetType.Conversation;
	/// <summary>
	/// Finished CSV rows, already comma-joined and wrapped; the heading is not stored here but
	/// built at write time from sheetType.
	/// </summary>
	public List<string> lines = new List<string>();
}

public class TranslationExport : MonoBehaviour 
{
	/// <summary>
	/// Only Initialize is called on charData and probData; the tables read later are static members
	/// of CharacterData and ConversationData.
	/// </summary>
	public CharacterData charData;
	public ProbabilityData probData;
	/// <summary>
	/// Also used by the master export to select English before gameText is read.
	/// </summary>
	public ConversationData convData;
	/// <summary>
	/// Names of target languages. Each one adds translation columns to every heading: one per name
	/// on category sheets, two in FirstNames and Surnames, three in PlaceNames. The rows written
	/// carry no values for them.
	/// </summary>
	public string[] newLanguages;

	/// <summary>
	/// Maps a master sheet name to its rows; the key doubles as the output file name, so the Date
	/// Conversation sheet ends up in Date Conversation.csv.
	/// </summary>
	private Dictionary<string, TranslationSpreadsheetInformation> linesDict = new Dictionary<string, TranslationSpreadsheetInformation>();

	/// <summary>
	/// Base folder. MakeExportFolder removes one trailing slash or backslash and writes the trimmed
	/// value back here.
	/// </summary>
	public string exportPath = string.Empty;

	/// <summary>
	/// When true, the full English key/value dump is written before the category sheets.
	/// </summary>
	public bool exportMaster = true;

	/// <summary>
	/// Set only by MakeExportFolder and ends in a slash, so file names are appended directly; that
	/// method must run before any writer here.
	/// </summary>
	private string exportDir = string.Empty;

	/// <summary>
	/// The master file goes to exportDir, beside the category files.
	/// </summary>
	public void ExportAllEnglishTextToMaster()
	{
		string path = exportDir + "exportCSV_english.csv";
		// File.OpenWrite does not truncate an existing file, so the file is emptied first;
		// otherwise a shorter export would leave old bytes at its end.
		File.WriteAllText(path, string.Empty);
		FileStream fileStream = File.OpenWrite(path);
		BufferedStream bufferedStream = new BufferedStream(fileStream);
		// This StreamWriter uses UTF-8 without a byte order mark, unlike the category files, which
		// pass Encoding.UTF8 and so get one.
		StreamWriter stringWriter = new StreamWriter(bufferedStream);

		string line = "hashcode,text";
		stringWriter.WriteLine(line);

		// English is selected on convData immediately before the static gameText table is
		// enumerated; the loop reads whatever that table holds at this point, so keep this call
		// ahead of it.
		convData.SetLanguageDictionary(GameLanguage.English);

		foreach (KeyValuePair<string,string> pair in ConversationData.gameText) 
		{
			// Every value is quoted, with an embedded quote doubled.
			string str = string.Empty + pair.Key + ",\"" + pair.Value.Replace("\"", "\"\"") + "\"";
			// For example, key #greet with value Say "hi" becomes #greet,"Say ""hi""". The key
			// itself is written unquoted.
			stringWriter.WriteLine(str);
		}

		// Closing the writer flushes its buffer through both streams and closes them; the two
		// further Close calls find the streams already closed, which Stream permits.
		stringWriter.Close();
		bufferedStream.Close();
		fileStream.Close();

		Debug.Log("Finished Export!");
	}

	public void ExportAllEnglishToSpreadsheets()
	{
		// Initialization runs before any table is read.
		InitializeDataStores();
		// Must come before any file is opened, because every writer builds its path from
		// exportDir.
		MakeExportFolder();

		if(exportMaster == true)
		{
			ExportAllEnglishTextToMaster();
		}

		// Category sheets and the name files are always written; only the master dump is optional.
		ExportCategories();
	}

	public void ExportCategories()
	{
		// Cleared so that running the export twice in one session does not append every row a
		// second time.
		linesDict.Clear();

		// Date Conversations
		string conversationMaster = "Date Conversation";

		// This first call creates the Date Conversation entry with the Conversation type. Dialogue
		// for the five voices comes from columns 6 to 10 and the thought text from column 3; for a
		// row keyed #intro_1, voice c=2 reads column 8 and is keyed #intro_1c with voice type
		// Earthy.
		AddConversationLines(conversationMaster, "Introduction", ConversationData.introduction, 6, 3);
		AddConversationLines(conversationMaster, "Occupation", ConversationData.occupation, 6 , 3);
		AddConversationLines(conversationMaster, "Interests", ConversationData.interestA , 6, 3);
		AddConversationLines(conversationMaster, "GuiltyPleasures", ConversationData.guilty_pleasure, 6, 3);	
		AddConversationLines(conversationMaster, "BadHabits", ConversationData.bad_habit, 6 , 3);
		AddConversationLines(conversationMaster, "Personality", ConversationData.personality, 6, 3);
		AddConversationLines(conversationMaster, "Hairstyle", ConversationData.hairstyle, 6, 3);
		AddConversationLines(conversationMaster, "Face", ConversationData.face, 6, 3);
		AddConversationLines(conversationMaster, "Clothes", ConversationData.clothes, 6, 3);
		AddConversationLines(conversationMaster, "Horoscopes", ConversationData.horoscopes, 6, 3);
		AddConversationLines(conversationMaster, "AbandonDate", ConversationData.abandon_date, 6, 3);
		AddConversationLines(conversationMaster, "AwkwardSilence", ConversationData.akward_silence, 6, 3);
		AddConversationLines(conversationMaster, "EndOfDate", ConversationData.end_of_date, 6, 3);
		AddConversationLines(conversationMaster, "Eye/Hair colour", ConversationData.hair_colour, 6, 3);
		AddConversationLines(conversationMaster, "Punctuality", ConversationData.punctuality , 6, 3);
		AddConversationLines(conversationMaster, "Restaurant", ConversationData.restaurant, 6, 3);
		AddConversationLines(conversationMaster, "Gifts", ConversationData.gifts, 6, 3);
		AddConversationLines(conversationMaster, "Weather", ConversationData.weather, 6, 3);
		// Thought column -1 leaves the thought field empty, and dialogue comes from columns 3 to
		// 7. These rows join the same Date Conversation sheet under the Personality label already
		// used above.
		AddConversationLines(conversationMaster, "Personality", ConversationData.personality_responces, 3, -1);

		// Date Events
		string dateEventMaster = "Date Events";

		// Each progress log names the group that has just been collected, so it appears after that
		// group's calls.
		Debug.Log("Conversations");
		// Date Events rows use the same layout as conversations, so their sheet gets the
		// Conversation type and heading.
		AddConversationLines(dateEventMaster, "MenuGame", ConversationData.menuGame, 6, 3);
		AddConversationLines(dateEventMaster, "Spider", ConversationData.spider, 6, 3);
		AddConversationLines(dateEventMaster, "Ex Partner", ConversationData.ex_partner, 6, 3);
		AddConversationLines(dateEventMaster, "SpotTheWaiter", ConversationData.spotTheWaiter, 6, 3);
		AddConversationLines(dateEventMaster, "SplitTheBill", ConversationData.splitTheBill, 6, 3);
		AddConversationLines(dateEventMaster, "TipTheWaiter", ConversationData.tipTheWaiter, 6, 3);
		AddConversationLines(dateEventMaster, "ChildhoodMemories", ConversationData.childhood_memories, 6, 3);
		AddConversationLines(dateEventMaster, "StifleTheFart", ConversationData.stifle_the_fart, 6, 3);
		AddConversationLines(dateEventMaster, "RingTheTaxi", ConversationData.ring_taxi, 6, 3);
		AddConversationLines(dateEventMaster, "FlirtingGame", ConversationData.flirting_game, 6, 3);
		AddConversationLines(dateEventMaster, "SpotTheDifference", ConversationData.spot_the_difference, 6, 3);
		AddConversationLines(dateEventMaster, "ComplimentTheChef", ConversationData.compliments_to_chef, 6, 3);
		AddConversationLines(dateEventMaster, "DessertTrolley", ConversationData.dessert_trolley, 6, 3);
		AddConversationLines(dateEventMaster, "RememberName", ConversationData.remember_name, 6, 3);
		AddConversationLines(dateEventMaster, "ChocolateBox", ConversationData.chocolate_box, 6, 3);
		AddConversationLines(dateEventMaster, "FindInPicture", ConversationData.find_in_picture, 6, 3);
		AddConversationLines(dateEventMaster, "FindInTheDark", ConversationData.find_in_the_dark, 6, 3);
		AddConversationLines(dateEventMaster, "Selfie", ConversationData.take_a_selfie, 6, 3);
		AddConversationLines(dateEventMaster, "PerfumeGame", ConversationData.spray_perfume, 6, 3);

		// Personality
		string personalityMaster = "Personality Questions";

		Debug.Log("Events");
		// Each question row gives five rows from columns 2 to 6, labelled Question, Answer 1,
		// Answer 2, Button 1 and Button 2.
		AddPersonalityLines(personalityMaster, "Active_Relaxed", ConversationData.active_relaxed, 2);	
		AddPersonalityLines(personalityMaster, "Controlled_Carefree", ConversationData.controlled_carefree, 2);
		AddPersonalityLines(personalityMaster, "Introvert_Extrovert", ConversationData.introvert_extrovert, 2);
		AddPersonalityLines(personalityMaster, "Old School_NewSchool", ConversationData.oldschool_newschool, 2);
		AddPersonalityLines(personalityMaster, "Romantic_Spicy", ConversationData.romantic_spicy, 2);

		// Letters
		string lettersMaster = "Letters";

		Debug.Log("Personality Questions");
		// The Letters sheet is created here with the Dialogue type. These four tables give five
		// voice rows each from columns 1 to 5, while the single-line calls below read only column
		// 1 and add no key suffix.
		AddDialogueLines(lettersMaster, "Positive", ConversationData.letters_positive, 1);
		AddDialogueLines(lettersMaster, "ClientHatesCandidate", ConversationData.letters_client_negative, 1);
		AddDialogueLines(lettersMaster, "CandidateHatesClient", ConversationData.letters_candidate_negative, 1);
		AddDialogueLines(lettersMaster, "HateEachOther",  ConversationData.letters_both_negative, 1);
		AddSingleDialogueLines(lettersMaster, "Avatar", ConversationData.letters_avatar, 1);
		AddSingleDialogueLines(lettersMaster, "Facebook_Changed", ConversationData.letters_facebook_change, 1);
		AddSingleDialogueLines(lettersMaster, "Facebook_Same", ConversationData.letters_facebook_same, 1);
		AddSingleDialogueLines(lettersMaster, "Facebook_Weekly", ConversationData.letters_facebook_weekly, 1);

		// Kitty
		string kittyMaster = "Kitty";

		Debug.Log("Letters");
		// Kitty comments give six rows per key from columns 4 to 9, suffixed a to f, with no voice
		// type; this first call makes the sheet Dialogue.
		AddKittyDialogueLines(kittyMaster, "Comments", ConversationData.kitty_introduction, 4);
		AddSingleDialogueLines(kittyMaster, "Tutorials", ConversationData.kitty_tutorial, 8);
		AddSingleDialogueLines(kittyMaster, "Tips", ConversationData.kitty_tips, 3);
		AddSingleDialogueLines(kittyMaster, "level_unlock", ConversationData.kitty_level_unlock, 4);
		AddSingleDialogueLines(kittyMaster, "new_player", ConversationData.kitty_new_player, 3);
		AddSingleDialogueLines(kittyMaster, "HUD_messages", ConversationData.kitty_hud_messages, 2);

		Debug.Log("Kitty");

		// Other UI
		string otherUIMaseter = "Other Text (UI)";

		// Other UI rows use the Basic layout of key, label and text; without a key column argument
		// the key is read from column 0.
		AddBasicLines(otherUIMaseter, "Dialogue - Other/OtherText", ConversationData.other_text, 2);
		// The same table is read twice with different column pairs: text in column 1 keyed by
		// column 13, then text in column 3 keyed by column 14. Each pass only takes rows whose key
		// in that column starts with #.
		AddBasicLines(otherUIMaseter, "Scoring and Progression/Level Thresholds", ConversationData.level_thresholds, 1, 13);
		AddBasicLines(otherUIMaseter, "Scoring and Progression/Level Thresholds", ConversationData.level_thresholds, 3, 14);
		AddBasicLines(otherUIMaseter, "Scoring and Progression/Progression Unlocks", ConversationData.progression_unlocks, 1, 2);
		AddBasicLines(otherUIMaseter, "Scoring and Progression/Progression Unlocks", ConversationData.progression_unlocks, 3, 6);
		// Gifts pair column 2 with the default key column 0, and column 3 with keys in column 21.
		AddBasicLines(otherUIMaseter, "Scoring and Progression/Gifts", ConversationData.gift_information, 2);
		AddBasicLines(otherUIMaseter, "Scoring and Progression/Gifts", ConversationData.gift_information, 3, 21);
		AddBasicLines(otherUIMaseter, "Scoring and Progression/Achievements", ConversationData.achievements, 2);
		AddBasicLines(otherUIMaseter, "Scoring and Progression/Achievements", ConversationData.achievements, 3, 9);
		AddBasicLines(otherUIMaseter, "Dialogue - Other/PC Text", ConversationData.pc_text, 3);

		Debug.Log("Other UI Text");

		// Interests and Occupations
		string interestAndOccupationsMaster = "Interests and Occupations";

		// Here the text sits in column 0 and the keys further right, in columns 15, 17 and 14.
		AddBasicLines(interestAndOccupationsMaster, "New Interests", CharacterData.interests, 0, 15);
		AddBasicLines(interestAndOccupationsMaster, "New Occupations", CharacterData.occupations, 0, 17);
		AddBasicLines(interestAndOccupationsMaster, "Bad_Habits", CharacterData.bad_habits, 0, 14);

		Debug.Log("Interest/Occupations");

		// Other Conversations
		string otherConversationMaster = "Other Text (Conversations)";

		// Post-date comments give up to fifteen rows per key: good from columns 6 to 10,
		// bad_dumped from 12 to 16 and, on rows long enough, bad_dumping from 18 to 22.
		AddPostDateDialogueLines(otherConversationMaster, "Dialogue - Other/PostDateComments", ConversationData.post_date_comments, 6);
		AddDialogueLines(otherConversationMaster, "Dialogue - Other/Proposal", ConversationData.proposal, 6);
		AddDialogueLines(otherConversationMaster, "Dialogue - Other/New Client Intro", ConversationData.new_client_intro, 6);
		AddDialogueLines(otherConversationMaster, "Dialogue - Other/Between Dates", ConversationData.between_dates, 6);
		// Pre-date dialogue starts at column 4, so its five voices span columns 4 to 8.
		AddDialogueLines(otherConversationMaster, "Dialogue - Other/PreDate", ConversationData.pre_date, 4);

		Debug.Log("Other Conversations");

		// Character Data
		string dateCharacterDataMaster = "Character Data";

		// facial_hair text comes from column 2 keyed by column 20; make_up text comes from column
		// 0 keyed by column 22.
		AddBasicLines(dateCharacterDataMaster, "facialhair", CharacterData.facial_hair, 2, 20);
		AddBasicLines(dateCharacterDataMaster, "make_up", CharacterData.make_up, 0, 22);

		Debug.Log("Character Data");

		// Restaurant and Food
		string restaurantAndFoodMaster = "Restaurants and Food";

		// Each cuisine is read twice: text in column 0 keyed by column 11, then text in column 1
		// keyed by column 12. Both passes share the cuisine's label, and the caribbean table is
		// labelled Jamaican.
		AddBasicLines(restaurantAndFoodMaster, "British", ConversationData.british, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "British", ConversationData.british, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "French", ConversationData.french, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "French", ConversationData.french, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "American", ConversationData.american, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "American", ConversationData.american, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "Italian", ConversationData.italian, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "Italian", ConversationData.italian, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "Chinese", ConversationData.chinese, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "Chinese", ConversationData.chinese, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "Jamaican", ConversationData.caribbean, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "Jamaican", ConversationData.caribbean, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "Spanish", ConversationData.spanish, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "Spanish", ConversationData.spanish, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "Indian", ConversationData.indian, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "Indian", ConversationData.indian, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "German", ConversationData.german, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "German", ConversationData.german, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "Japanese", ConversationData.japanese, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "Japanese", ConversationData.japanese, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "Greek", ConversationData.greek, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "Greek", ConversationData.greek, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "Swedish", ConversationData.swedish, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "Swedish", ConversationData.swedish, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "Australian", ConversationData.australian, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "Australian", ConversationData.australian, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "South African", ConversationData.southAfrican, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "South African", ConversationData.southAfrican, 1, 12);
		AddBasicLines(restaurantAndFoodMaster, "Thai", ConversationData.thai, 0, 11);
		AddBasicLines(restaurantAndFoodMaster, "Thai", ConversationData.thai, 1, 12);
		// Name lists take text from column 1, with keys in columns 4, 7 and 3.
		AddBasicLines(restaurantAndFoodMaster, "Restaurant Names", ConversationData.restaurant_names, 1, 4);
		AddBasicLines(restaurantAndFoodMaster, "Dessert_names", ConversationData.dessert_names, 1, 7);
		AddBasicLines(restaurantAndFoodMaster, "Chocolate_names", ConversationData.chocolate_names, 1, 3);

		Debug.Log("Restaurants and Food");

		// Misc
		string miscMaster = "Misc";

		// Loading lines pair text in column 1 with the default key column 0.
		AddBasicLines(miscMaster, "Kitty/Loading Lines", ConversationData.loading_lines, 1);

		Debug.Log("Misc");

		// Name tables bypass linesDict and go straight to their own files, so they too need
		// exportDir set beforehand.
		WriteFirstNames();
		WriteSurnames();
		WritePlaceNames();

		// One file per master sheet; FileMode.Create replaces any earlier file of the same name.
		foreach(KeyValuePair<string, TranslationSpreadsheetInformation> pair in linesDict)
		{
			using(FileStream fs = new FileStream(exportDir + pair.Key + ".csv", FileMode.Create, FileAccess.ReadWrite))
			{
				// Encoding.UTF8 writes a byte order mark at the start of each file.
				using(StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
				{
					string heading = string.Empty;

					// The heading's fixed columns follow the fields each Add method writes for
					// that type, for instance five for Conversation: key, label, voice, thought
					// and English.
					if(pair.Value.sheetType == TranslationSpreadsheetInformation.SpreadsheetType.Basic)
					{
						heading = "hashcode,spreadsheet,english";
					}
					else if(pair.Value.sheetType == TranslationSpreadsheetInformation.SpreadsheetType.Conversation)
					{
						heading = "hashcode,spreadsheet,voice type,type,english";
					}
					else if(pair.Value.sheetType == TranslationSpreadsheetInformation.SpreadsheetType.Dialogue)
					{
						heading = "hashcode,spreadsheet,voice type,english";
					}
					else if(pair.Value.sheetType == TranslationSpreadsheetInformation.SpreadsheetType.Personality)
					{
						heading = "hashcode,spreadsheet,description,english";
					}

					// With two names in newLanguages, a Basic heading reads
					// hashcode,spreadsheet,english followed by those two names, while each row
					// ends after the English field and its trailing comma.
					for(int i = 0; i < newLanguages.Length; i++)
					{
						heading += "," + newLanguages[i];
					}

					sw.WriteLine(heading);

					// Rows go out in the order they were added, so sheet order follows the call
					// order in ExportCategories.
					for(int i = 0; i < pair.Value.lines.Count; i++)
					{
						sw.WriteLine(pair.Value.lines[i]);
					}
				}
			}
		}
	}

	public void InitializeDataStores()
	{
		// All three fields must be assigned; a missing one throws here, before anything is
		// written.
		charData.Initialize();
		convData.Initialize();
		probData.Initialize();
	}

	private void MakeExportFolder()
	{
		// Only one trailing separator is removed: exports/ becomes exports, giving
		// exports/translationMaster/, while exports// keeps one slash and gives
		// exports//translationMaster/.
		if(exportPath.EndsWith("/") || exportPath.EndsWith("\\"))
		{
			// The trimmed value is stored back in exportPath, so a second call finds nothing to
			// trim.
			exportPath = exportPath.Substring(0, exportPath.Length - 1);
		}

		exportDir = exportPath + "/translationMaster/";

		// CreateDirectory also creates any missing parent folders.
		if(!Directory.Exists(exportDir))
		{
			Directory.CreateDirectory(exportDir);
		}
	}

	/// <summary>
	/// Turns each #-keyed row into five rows, one per voice c = 0 to 4. The key gets suffix a to e,
	/// the voice type runs Normal, Posh, Earthy, Trendy, Nerdy, and the text comes from column
	/// dialogueColumn + c. Rows must have at least dialogueColumn + 5 cells, and thoughtColumn must
	/// be -1 or a valid index, or indexing throws.
	/// </summary>
	private void AddConversationLines(string master, string spreadsheet, string[][] arrayData, int dialogueColumn, int thoughtColumn)
	{
		// The first call for a master creates its entry and fixes its sheet type; later calls of
		// any Add method only append rows to it.
		if(!linesDict.ContainsKey(master))
		{
			TranslationSpreadsheetInformation info = new TranslationSpreadsheetInformation();
			info.sheetType = TranslationSpreadsheetInformation.SpreadsheetType.Conversation;

			linesDict.Add(master, info);
		}

		for(int i = 0; i < arrayData.Length; i++)
		{
			// The test runs on the untrimmed cell, so a key with leading whitespace is skipped
			// even though the written key is trimmed.
			if(arrayData[i][0].StartsWith("#"))
			{
				for(int c = 0; c < 5; c++)
				{
					int column = dialogueColumn + c;
					// The same thought text is repeated on all five voice rows; with -1 it stays
					// empty.
					string thought = thoughtColumn != -1 ? arrayData[i][thoughtColumn] : string.Empty;

					string line = arrayData[i][0].Trim() + GetKeyForNumber(c);
					string voiceType = GetVoiceTypeForNumber(c);

					string dialogue = arrayData[i][column];

					// Only the dialogue passes through Wrap; the key, label, voice type and
					// thought are written as they are. The trailing comma leaves one empty field
					// after the English text.
					string output = string.Format("{0},{1},{2},{3},{4},", line, spreadsheet, voiceType, thought, Wrap(dialogue));

					linesDict[master].lines.Add(output);
				}
			}
		}
	}

	/// <summary>
	/// Works like AddConversationLines without the thought column: five voice rows per #-keyed row
	/// from columns dialogueColumn to dialogueColumn + 4, on a Dialogue sheet.
	/// </summary>
	private void AddDialogueLines(string master, string spreadsheet, string[][] arrayData, int dialogueColumn )
	{
		if(!linesDict.ContainsKey(master))
		{
			TranslationSpreadsheetInformation info = new TranslationSpreadsheetInformation();
			info.sheetType = TranslationSpreadsheetInformation.SpreadsheetType.Dialogue;

			linesDict.Add(master, info);
		}

		for(int i = 0; i < arrayData.Length; i++)
		{
			if(arrayData[i][0].StartsWith("#"))
			{
				for(int c = 0; c < 5; c++)
				{
					int column = dialogueColumn + c;

					string line = arrayData[i][0].Trim() + GetKeyForNumber(c);
					string voiceType = GetVoiceTypeForNumber(c);

					string dialogue = arrayData[i][column];

					string output = string.Format("{0},{1},{2},{3},", line, spreadsheet, voiceType, Wrap(dialogue));

					linesDict[master].lines.Add(output);
				}
			}
		}
	}

	/// <summary>
	/// One row per #-keyed row: text from dialogueColumn alone, the key without a letter suffix and
	/// an empty voice type.
	/// </summary>
	private void AddSingleDialogueLines(string master, string spreadsheet, string[][] arrayData, int dialogueColumn )
	{
		if(!linesDict.ContainsKey(master))
		{
			TranslationSpreadsheetInformation info = new TranslationSpreadsheetInformation();
			info.sheetType = TranslationSpreadsheetInformation.SpreadsheetType.Dialogue;

			linesDict.Add(master, info);
		}

		for(int i = 0; i < arrayData.Length; i++)
		{
			if(arrayData[i][0].StartsWith("#"))
			{
				string line = arrayData[i][0].Trim();
				string voiceType = string.Empty;

				string dialogue = arrayData[i][dialogueColumn];

				string output = string.Format("{0},{1},{2},{3},", line, spreadsheet, voiceType, Wrap(dialogue));

				linesDict[master].lines.Add(output);
			}
		}
	}

	/// <summary>
	/// Writes three blocks of five voice rows per #-keyed row. With dialogueColumn 6, a key #pd_1
	/// gives #pd_1a_good to #pd_1e_good from columns 6 to 10, then #pd_1a_bad_dumped onwards from
	/// columns 12 to 16. The bad_dumping block comes from columns 18 to 22, but only on rows of at
	/// least 23 cells. Columns 11 and 17 are not read here.
	/// </summary>
	private void AddPostDateDialogueLines(string master, string spreadsheet, string[][] arrayData, int dialogueColumn )
	{
		if(!linesDict.ContainsKey(master))
		{
			TranslationSpreadsheetInformation info = new TranslationSpreadsheetInformation();
			info.sheetType = TranslationSpreadsheetInformation.SpreadsheetType.Dialogue;

			linesDict.Add(master, info);
		}

		for(int i = 0; i < arrayData.Length; i++)
		{
			if(arrayData[i][0].StartsWith("#"))
			{
				for(int c = 0; c < 5; c++)
				{
					int column = dialogueColumn + c;

					string line = arrayData[i][0].Trim() + GetKeyForNumber(c) + "_good";
					string voiceType = GetVoiceTypeForNumber(c);

					string dialogue = arrayData[i][column];

					string output = string.Format("{0},{1},{2},{3},", line, spreadsheet, voiceType, Wrap(dialogue));

					linesDict[master].lines.Add(output);
				}

				for(int c = 0; c < 5; c++)
				{
					// The dumped block starts six columns after the good block, leaving one unread
					// column between them.
					int column = dialogueColumn + 6 + c;

					string line = arrayData[i][0].Trim() + GetKeyForNumber(c) + "_bad_dumped";
					string voiceType = GetVoiceTypeForNumber(c);

					string dialogue = arrayData[i][column];

					string output = string.Format("{0},{1},{2},{3},", line, spreadsheet, voiceType, Wrap(dialogue));

					linesDict[master].lines.Add(output);
				}

				// Only rows that hold the whole dumping block, up to dialogueColumn + 16, give it.
				if(arrayData[i].Length >= dialogueColumn + 17)
				{
					for(int c = 0; c < 5; c++)
					{
						int column = dialogueColumn + 12 + c;

						string line = arrayData[i][0].Trim() + GetKeyForNumber(c) + "_bad_dumping";
						string voiceType = GetVoiceTypeForNumber(c);

						string dialogue = arrayData[i][column];

						string output = string.Format("{0},{1},{2},{3},", line, spreadsheet, voiceType, Wrap(dialogue));

						linesDict[master].lines.Add(output);
					}
				}
			}
		}
	}


	/// <summary>
	/// Defaults the key column to 0.
	/// </summary>
	private void AddBasicLines(string master, string spreadsheet, string[][] arrayData, int textColumn)
	{
		AddBasicLines(master, spreadsheet, arrayData, textColumn, 0);
	}

	/// <summary>
	/// keyColumn both filters rows, since its cell must start with #, and supplies the written key.
	/// One table can therefore feed several passes, each pairing a text column with its own key
	/// column.
	/// </summary>
	private void AddBasicLines(string master, string spreadsheet, string[][] arrayData, int textColumn, int keyColumn)
	{
		if(!linesDict.ContainsKey(master))
		{
			TranslationSpreadsheetInformation info = new TranslationSpreadsheetInformation();
			info.sheetType = TranslationSpreadsheetInformation.SpreadsheetType.Basic;

			linesDict.Add(master, info);
		}


		for(int i = 0; i < arrayData.Length; i++)
		{
			if(arrayData[i][keyColumn].StartsWith("#"))
			{
				string line = arrayData[i][keyColumn].Trim();
				string text = arrayData[i][textColumn];

				// Basic rows have three fields plus the trailing comma: key, label and wrapped
				// text.
				string output = string.Format("{0},{1},{2},", line, spreadsheet, Wrap(text));

				linesDict[master].lines.Add(output);
			}
		}
	}

	/// <summary>
	/// Same as AddDialogueLines but with six columns, dialogueColumn to dialogueColumn + 5,
	/// suffixed a to f, and an empty voice type on every row.
	/// </summary>
	private void AddKittyDialogueLines(string master, string spreadsheet, string[][] arrayData, int dialogueColumn )
	{
		if(!linesDict.ContainsKey(master))
		{
			TranslationSpreadsheetInformation info = new TranslationSpreadsheetInformation();
			info.sheetType = TranslationSpreadsheetInformation.SpreadsheetType.Dialogue;

			linesDict.Add(master, info);
		}

		for(int i = 0; i < arrayData.Length; i++)
		{
			if(arrayData[i][0].StartsWith("#"))
			{
				for(int c = 0; c < 6; c++)
				{
					int column = dialogueColumn + c;

					string line = arrayData[i][0].Trim() + GetKeyForNumber(c);
					string voiceType = string.Empty;

					string dialogue = arrayData[i][column];

					string output = string.Format("{0},{1},{2},{3},", line, spreadsheet, voiceType, Wrap(dialogue));

					linesDict[master].lines.Add(output);
				}
			}
		}
	}

	/// <summary>
	/// Five rows per #-keyed row from columns dialogueColumn to dialogueColumn + 4; the description
	/// field names each cell's role by position in place of a voice type.
	/// </summary>
	private void AddPersonalityLines(string master, string spreadsheet, string[][] arrayData, int dialogueColumn)
	{
		if(!linesDict.ContainsKey(master))
		{
			TranslationSpreadsheetInformation info = new TranslationSpreadsheetInformation();
			info.sheetType = TranslationSpreadsheetInformation.SpreadsheetType.Personality;

			linesDict.Add(master, info);
		}

		for(int i = 0; i < arrayData.Length; i++)
		{
			if(arrayData[i][0].StartsWith("#"))
			{
				for(int c = 0; c < 5; c++)
				{
					int column = dialogueColumn + c;

					string line = arrayData[i][0].Trim() + GetKeyForNumber(c);
					string descriptor = string.Empty;

					switch(c)
					{
					case 0:
						descriptor = "Question";
						break;
					case 1:
						descriptor = "Answer 1";
						break;
					case 2:
						descriptor = "Answer 2";
						break;
					case 3:
						descriptor = "Button 1";
						break;
					case 4:
						descriptor = "Button 2";
						break;
					}

					string dialogue = arrayData[i][column];

					string output = string.Format("{0},{1},{2},{3},", line, spreadsheet, descriptor, Wrap(dialogue));

					linesDict[master].lines.Add(output);
				}
			}
		}
	}

	private void WriteFirstNames()
	{
		using(FileStream fs = new FileStream(exportDir + "FirstNames.csv", FileMode.Create, FileAccess.ReadWrite))
		{
			using(StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
			{
				string heading = "men,women";
				
				for(int i = 0; i < newLanguages.Length; i++)
				{
					// Each language adds a men and a women column, matching the two name columns.
					heading += ",men-" + newLanguages[i] + ",women-" + newLanguages[i];
				}
				
				sw.WriteLine(heading);
				
				// Starts at 1, so row 0 of the table is not exported; names are written without
				// Wrap and end with a trailing comma.
				for(int i = 1; i < CharacterData.first_names.Length; i++)
				{
					sw.WriteLine(string.Format("{0},{1},", CharacterData.first_names[i][0], CharacterData.first_names[i][1]));
				}
			}
		}
	}

	private void WriteSurnames()
	{
		using(FileStream fs = new FileStream(exportDir + "Surnames.csv", FileMode.Create, FileAccess.ReadWrite))
		{
			using(StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
			{
				string heading = "surname start,surname end";
				
				for(int i = 0; i < newLanguages.Length; i++)
				{
					heading += ",start-" + newLanguages[i] + ",end-" + newLanguages[i];
				}
				
				sw.WriteLine(heading);
				
				// As with first names, row 0 is skipped and each row writes its start and end
				// cells.
				for(int i = 1; i < CharacterData.surnames.Length; i++)
				{
					sw.WriteLine(string.Format("{0},{1},", CharacterData.surnames[i][0], CharacterData.surnames[i][1]));
				}
			}
		}
	}

	private void WritePlaceNames()
	{
		using(FileStream fs = new FileStream(exportDir + "PlaceNames.csv", FileMode.Create, FileAccess.ReadWrite))
		{
			using(StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
			{
				string heading = "Location first word,Location start,Location end";
				
				for(int i = 0; i < newLanguages.Length; i++)
				{
					heading += ",first word-" + newLanguages[i] + ",start-" + newLanguages[i] + ",end-" + newLanguages[i];
				}
				
				sw.WriteLine(heading);
				
				// Row 0 is skipped; each row writes the three location cells.
				for(int i = 1; i < CharacterData.location.Length; i++)
				{
					sw.WriteLine(string.Format("{0},{1},{2},", CharacterData.location[i][0], CharacterData.location[i][1], CharacterData.location[i][2]));
				}
			}
		}
	}

	/// <summary>
	/// Quotes values containing a comma, a quote or a line break, with embedded quotes doubled.
	/// </summary>
	string Wrap(string str)
	{
		// For example a,b becomes "a,b" and say "hi" becomes "say ""hi"""; text with none of these
		// characters is returned as is. A null argument throws.
		if(str.Contains(",") || str.Contains("\"") || str.Contains("\n"))
			return "\"" + str.Replace("\"", "\"\"") + "\"";

		return str;
	}

	private string GetKeyForNumber(int number)
	{
		// Maps a variant index to the key suffix: 0 to 5 give a to f, and anything else gives
		// ignore. The callers here pass at most 5.
		switch(number)
		{
			case 0:
				return "a";
			case 1:
				return "b";
			case 2:
				return "c";
			case 3:
				return "d";
			case 4:
				return "e";
			case 5:
				return "f";
		}

		return "ignore";
	}

	private string GetVoiceTypeForNumber(int number)
	{
		// Maps a voice index 0 to 4 to its name, and anything else gives Ignore; the callers here
		// pass only 0 to 4.
		switch(number)
		{
			case 0:
				return "Normal";
			case 1:
				return "Posh";
			case 2:
				return "Earthy";
			case 3:
				return "Trendy";
			case 4:
				return "Nerdy";
		}

		return "Ignore";
	}
}
