/*
 * Loads the game's spreadsheet text assets into static string tables and builds gameText, the map
 * from "#" keys to display text, for the current language. Initialize keeps one instance across
 * scenes and calls LoadSpreadsheets. LoadSpreadsheets sets fileDirectory before each group of
 * FillArray calls, so each sheet name is resolved against the folder assigned just above it. After
 * every table is loaded, it builds the kitty row dictionaries and calls SetLanguageDictionary.
 * That call fills gameText from fixed column layouts of those tables, then lays any translation
 * sheets for the chosen language over it. AddEnglishText also reads CharacterData's tables; any
 * that are still null are skipped, and their keys are missing from gameText.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// Singleton holder for the conversation, event, scoring, kitty, letter and dialogue tables loaded
/// from text assets under Resources, and for gameText, the text of every "#" key in the current
/// language. Each table is an array of rows, row 0 being the sheet's header line.
/// </summary>
public class ConversationData : MonoBehaviour
	{
		/// <summary>
		/// Set only by Initialize. The tables are static, so other code reads them without going
		/// through this instance.
		/// </summary>
		private static ConversationData Instance;

		/// <summary>
		/// Folder prefix that FillArray joins to a sheet name with no separator, so every value
		/// assigned to it must end in a slash.
		/// </summary>
		private static string fileDirectory = string.Empty;

		// Conversation topic ids, as unlocked by Progression and spun by FruitMachineWheel.
		public const int GuiltiPleasures = 6;
		public const int BadHabits = 7;
		public const int Polite = 8;
		public const int Rude = 9;
		public const int Modest = 10;
		public const int Snoring = 11;
		public const int Flirty = 12;

		/// <summary>
		/// Replaced with a new dictionary, not cleared, on every SetLanguageDictionary call, so a
		/// reference kept from before a language change still holds the old text.
		/// </summary>
		public static Dictionary<string, string> gameText = new Dictionary<string, string>();
		/// <summary>
		/// LoadSpreadsheets reads this to choose the language at load time. It changes to a
		/// non-English language only after at least one translation sheet for that language was
		/// found.
		/// </summary>
		public static GameLanguage currentTranslationLanguage = GameLanguage.English;
		/// <summary>
		/// Maps the untrimmed first cell of each kitty_introduction row to its row index, boxed as
		/// an int. kittyTutorialDictionary does the same for kitty_tutorial.
		/// </summary>
		public static Hashtable kittyDictionary;
		public static Hashtable kittyTutorialDictionary;

		// Subject character of each translated key, from column 2 of the translation sheets.
		private static Dictionary<string, ConversationSubjectCharacter> subjectCharacters = new Dictionary<string, ConversationSubjectCharacter>();

		//Conversation_Data
		public static string[][] introduction;
		/// <summary>
		/// Every table stays null until LoadSpreadsheets runs. After that a missing sheet is an
		/// empty array, never null.
		/// </summary>
		public static string[][] gifts;
		public static string[][] occupation;
		public static string[][] interestA;
		public static string[][] personality;
		public static string[][] guilty_pleasure;
		public static string[][] bad_habit;
		public static string[][] hairstyle;
		public static string[][] clothes;
		public static string[][] face;
		public static string[][] horoscopes;
		public static string[][] abandon_date;
		public static string[][] akward_silence;
		public static string[][] end_of_date;
		public static string[][] hair_colour;
		public static string[][] punctuality;
		public static string[][] restaurant;
		public static string[][] weather;

		//Event_Data
		public static string[][] menuGame;
		public static string[][] spider;
		public static string[][] ex_partner;
		public static string[][] spotTheWaiter;
		public static string[][] splitTheBill;
		public static string[][] tipTheWaiter;
		public static string[][] childhood_memories;
		public static string[][] stifle_the_fart;
		public static string[][] ring_taxi;
		public static string[][] flirting_game;
		public static string[][] spot_the_difference;
		public static string[][] compliments_to_chef;
		public static string[][] dessert_trolley;
		public static string[][] remember_name;
		public static string[][] chocolate_box;
		public static string[][] find_in_picture;
		public static string[][] find_in_the_dark;
		public static string[][] take_a_selfie;
		public static string[][] spray_perfume;

		//Personality_Questions
		public static string[][] active_relaxed;
		public static string[][] controlled_carefree;
		public static string[][] introvert_extrovert;
		public static string[][] oldschool_newschool;
		public static string[][] romantic_spicy;
		public static string[][] personality_responces;

		//Restaurant_Menu_Data
		public static string[][] british;
		public static string[][] french;
		public static string[][] spanish;
		public static string[][] italian;
		public static string[][] greek;
		public static string[][] german;
		public static string[][] swedish;
		public static string[][] indian;
		public static string[][] japanese;
		public static string[][] chinese;
		public static string[][] american;
		public static string[][] caribbean;
		public static string[][] restaurant_names;
		public static string[][] dessert_names;
		public static string[][] chocolate_names;
		public static string[][] australian;
		public static string[][] southAfrican;
		public static string[][] thai;

		//Scoring_Data
		public static string[][] progression_unlocks;
		public static string[][] stereotype_preferences;
		public static string[][] horoscopes_scoring;
		public static string[][] proposal_thresholds_scoring;
		public static string[][] proposal_outcomes_scoring;
		public static string[][] level_thresholds;
		public static string[][] letter_thresholds_scoring;
		public static string[][] letter_scoring;
		public static string[][] star_rating_appearance_scoring;
		public static string[][] date_event_scoring;
		public static string[][] prices;
		public static string[][] gift_information;
		public static string[][] type_progression;
		public static string[][] minigame_names;
		public static string[][] number_of_kids;
		public static string[][] achievements;

		//Kitty_Speech
		public static string[][] kitty_introduction;
		public static string[][] kitty_tutorial;
		public static string[][] kitty_tips;
		public static string[][] kitty_hud_messages;
		public static string[][] kitty_level_unlock;
		public static string[][] kitty_new_player;
		public static string[][] loading_lines;

		//Letters
		public static string[][] letters_positive;
		public static string[][] letters_client_negative;
		public static string[][] letters_candidate_negative;
		public static string[][] letters_both_negative;
		public static string[][] letters_avatar;
		public static string[][] letters_facebook_change;
		public static string[][] letters_facebook_same;
		public static string[][] letters_facebook_weekly;

		//DialogueOther
		public static string[][] new_client_intro;
		public static string[][] between_dates;
		public static string[][] pre_date;
		public static string[][] proposal;
		public static string[][] post_date_comments;
		public static string[][] other_text;
		public static string[][] pc_text;

		//Translation/<Language>
		public static string[][] translated_first_names;
		public static string[][] translated_last_names;

		//Translation sheets holding "key, text, subject character" rows
		string[] translationTextSheetNames = new string[] {"t_character_data", "t_date_conv", "t_date_events", "t_kitty",
			"t_letters", "t_misc", "t_other_conv", "t_ui_other_text", "t_personality_questions", "t_interests_occupations", "t_food"};

		/// <summary>
		/// Must run before any table is read, because only this call, through LoadSpreadsheets,
		/// fills the tables. A duplicate instance returns without loading anything.
		/// </summary>
		public void Initialize()
		{
			// Same singleton as CharacterData: a second instance destroys its own GameObject.
			if (Instance) 
			{
				// The first instance has already filled the static tables, so the duplicate is
				// removed without reloading them.
				DestroyImmediate(gameObject);
			} 
			else 
			{
				//Dont want to destroy this object when loading new levels.
				Instance = this;
				// Passing the component keeps its whole GameObject across scene loads; Unity
				// applies this only to root GameObjects.
				DontDestroyOnLoad(this);
				LoadSpreadsheets();
			}
		}

		//Loads every table, then rebuilds the dictionaries and gameText for the current language
		public void LoadSpreadsheets()
		{
			// Each group assigns fileDirectory before its FillArray calls. A call moved under
			// another group's assignment would look for its sheet in that group's folder.
			fileDirectory = "TextFiles/Conversation_Data/";
			FillArray(ref introduction, "introduction");
			FillArray(ref gifts, "gifts");
			FillArray(ref occupation, "occupation");
			FillArray(ref interestA, "interestA");
			FillArray(ref personality, "personality");
			FillArray(ref guilty_pleasure, "guilty_pleasure");
			FillArray(ref bad_habit, "bad_habit");
			FillArray(ref hairstyle, "hairstyle");
			FillArray(ref clothes, "clothes");
			FillArray(ref face, "face");
			FillArray(ref horoscopes, "horoscopes");
			FillArray(ref abandon_date, "abandon_date");
			FillArray(ref akward_silence, "akward_silence");
			FillArray(ref end_of_date, "end_of_date");
			FillArray(ref hair_colour, "hair_colour");
			FillArray(ref punctuality, "punctuality");
			FillArray(ref restaurant, "restaurant");
			FillArray(ref weather, "weather");

			fileDirectory = "TextFiles/Event_Data/";
			FillArray(ref menuGame, "menuGame");
			FillArray(ref spider, "spider");
			FillArray(ref ex_partner, "ex_partner");
			FillArray(ref spotTheWaiter, "spotTheWaiter");
			FillArray(ref splitTheBill, "splitTheBill");
			FillArray(ref tipTheWaiter, "tipTheWaiter");
			FillArray(ref childhood_memories, "childhood_memories");
			FillArray(ref stifle_the_fart, "stifle_the_fart");
			FillArray(ref ring_taxi, "ring_taxi");
			FillArray(ref flirting_game, "flirting_game");
			FillArray(ref spot_the_difference, "spot_the_difference");
			FillArray(ref compliments_to_chef, "compliments_to_chef");
			FillArray(ref dessert_trolley, "dessert_trolley");
			FillArray(ref remember_name, "remember_name");
			FillArray(ref chocolate_box, "chocolate_box");
			FillArray(ref find_in_picture, "find_in_picture");
			FillArray(ref find_in_the_dark, "find_in_the_dark");
			FillArray(ref take_a_selfie, "take_a_selfie");
			FillArray(ref spray_perfume, "spray_perfume");

			fileDirectory = "TextFiles/Personality_Questions/";
			FillArray(ref active_relaxed, "active_relaxed");
			FillArray(ref controlled_carefree, "controlled_carefree");
			FillArray(ref introvert_extrovert, "introvert_extrovert");
			FillArray(ref oldschool_newschool, "oldschool_newschool");
			FillArray(ref romantic_spicy, "romantic_spicy");
			FillArray(ref personality_responces, "personality_responces");

			fileDirectory = "TextFiles/Restaurant_Menu_Data/";
			FillArray(ref british, "british");
			FillArray(ref french, "french");
			FillArray(ref spanish, "spanish");
			FillArray(ref italian, "italian");
			FillArray(ref greek, "greek");
			FillArray(ref german, "german");
			FillArray(ref swedish, "swedish");
			FillArray(ref indian, "indian");
			FillArray(ref japanese, "japanese");
			FillArray(ref chinese, "chinese");
			FillArray(ref american, "american");
			FillArray(ref caribbean, "caribbean");
			FillArray(ref restaurant_names, "restaurant_names");
			FillArray(ref dessert_names, "dessert_names");
			FillArray(ref chocolate_names, "chocolate_names");
			FillArray(ref australian, "australian");
			// The asset name, south_african, differs from the field name here; the quoted name is
			// what Resources.Load looks for.
			FillArray(ref southAfrican, "south_african");
			FillArray(ref thai, "thai");

			fileDirectory = "TextFiles/Scoring_Data/";
			FillArray(ref progression_unlocks, "progression_unlocks");
			FillArray(ref stereotype_preferences, "stereotype_preferences");
			FillArray(ref horoscopes_scoring, "horoscopes_scoring");
			FillArray(ref proposal_thresholds_scoring, "proposal_thresholds_scoring");
			FillArray(ref proposal_outcomes_scoring, "proposal_outcomes_scoring");
			FillArray(ref level_thresholds, "level_thresholds");
			FillArray(ref letter_thresholds_scoring, "letter_thresholds_scoring");
			FillArray(ref letter_scoring, "letter_scoring");
			FillArray(ref star_rating_appearance_scoring, "star_rating_appearance_scoring");
			FillArray(ref date_event_scoring, "date_event_scoring");
			FillArray(ref prices, "prices");
			FillArray(ref gift_information, "gift_information");
			FillArray(ref type_progression, "type_progression");
			FillArray(ref minigame_names, "minigame_names");
			FillArray(ref number_of_kids, "number_of_kids");
			FillArray(ref achievements, "achievements");

			fileDirectory = "TextFiles/Kitty_Speech/";
			FillArray(ref kitty_introduction, "kitty_introduction");
			// Most Kitty_Speech and Letters asset names drop the kitty_ or letters_ prefix that
			// their fields carry, so go by the quoted names.
			FillArray(ref kitty_tutorial, "tutorial");
			FillArray(ref kitty_tips, "tips");
			FillArray(ref kitty_hud_messages, "hud_messages");
			FillArray(ref kitty_level_unlock, "level_unlock");
			FillArray(ref kitty_new_player, "new_player");
			FillArray(ref loading_lines, "loading_lines");

			fileDirectory = "TextFiles/Letters/";
			FillArray(ref letters_positive, "positive");
			FillArray(ref letters_client_negative, "client_negative");
			FillArray(ref letters_candidate_negative, "candidate_negative");
			FillArray(ref letters_both_negative, "both_negative");
			FillArray(ref letters_avatar, "letters_avatar");
			FillArray(ref letters_facebook_change, "letters_facebook_change");
			FillArray(ref letters_facebook_same, "letters_facebook_same");
			FillArray(ref letters_facebook_weekly, "letters_facebook_weekly");

			fileDirectory = "TextFiles/DialogueOther/";
			FillArray(ref new_client_intro, "new_client_intro");
			FillArray(ref between_dates, "between_dates");
			FillArray(ref pre_date, "pre_date");
			FillArray(ref proposal, "proposal");
			FillArray(ref post_date_comments, "post_date_comments");
			FillArray(ref other_text, "other_text");
			FillArray(ref pc_text, "pc_text");

			// Row numbers of the kitty sheets by their first column, header row included.
			kittyDictionary = FillRowDictionary(kitty_introduction);
			kittyTutorialDictionary = FillRowDictionary(kitty_tutorial);

			// Runs last because AddEnglishText reads nearly every table loaded above. Reloading
			// the sheets therefore also rebuilds gameText in the language that was last set
			// successfully.
			SetLanguageDictionary(currentTranslationLanguage);
		}

		/// <summary>
		/// Builds gameText from the English sheets, then, for another language, lays the text of
		/// TextFiles/Translation/[language]/ over it; keys with no translation keep the English text.
		/// A language with no translation sheets at all leaves English in effect.
		/// </summary>
		public void SetLanguageDictionary(GameLanguage lang)
		{
			// Both dictionaries start empty on every call, so switching from one translation to
			// another never leaves the first one's keys behind.
			gameText = new Dictionary<string, string>();
			subjectCharacters = new Dictionary<string, ConversationSubjectCharacter>();
			// English is laid down first, so a key that a translation sheet omits, or gives an
			// empty text cell, still resolves.
			AddEnglishText();
			// Reset here so that a failed switch reports English, which matches the text gameText
			// then holds.
			currentTranslationLanguage = GameLanguage.English;

			if (lang == GameLanguage.English)
			{
				return;
			}

			// The folder is named after lang's ToString(), which for an enum value is its member
			// name.
			string folder = "TextFiles/Translation/" + lang + "/";
			bool found = false;
			foreach (string sheetName in translationTextSheetNames)
			{
				// A sheet missing for this language is skipped, so the sheets that do exist still
				// apply as a partial translation.
				string[][] rows = LoadTable(folder + sheetName);
				if (rows == null)
				{
					continue;
				}
				found = true;
				// Row 0 is the header. Columns: key, translated text, subject character.
				for (int i = 1; i < rows.Length; i++)
				{
					// The "#" test runs before trimming, so a key cell with a leading space drops
					// the row, while "#k " is stored as "#k".
					if (rows[i].Length < 1 || !rows[i][0].StartsWith("#"))
					{
						continue;
					}
					string key = rows[i][0].Trim();
					// Translated text is stored untrimmed. An empty cell keeps the English text.
					if (rows[i].Length > 1 && rows[i][1] != string.Empty)
					{
						gameText[key] = rows[i][1];
					}
					// A blank subject cell records None. This lets GetSubjectCharacterForKey tell
					// a translated key apart from one with no row, which gives NoTranslation.
					ConversationSubjectCharacter subject = ConversationSubjectCharacter.None;
					// Case is ignored, and a number string such as "3" also parses even if no
					// member has that value. On failure the out value is the enum's zero value,
					// and that value is stored after the warning.
					if (rows[i].Length > 2 && rows[i][2] != string.Empty && !Enum.TryParse(rows[i][2].Trim(), true, out subject))
					{
						Debug.LogWarning("Unknown subject character " + rows[i][2] + " for " + key);
					}
					// Written even when the text cell was empty, so a key can carry a subject
					// while still showing English text.
					subjectCharacters[key] = subject;
				}
			}

			// When no sheet was found at all, gameText is plain English and
			// currentTranslationLanguage stays English.
			if (!found)
			{
				Debug.LogWarning("No translation found for " + lang + ", staying in English");
				return;
			}

			// Loaded only on a successful switch; a missing name sheet leaves its field null.
			translated_first_names = LoadTable(folder + "t_first_names");
			translated_last_names = LoadTable(folder + "t_surnames");
			currentTranslationLanguage = lang;
		}

		/// <summary>
		/// The first row whose column 0 is id (both trimmed), or null when there is none.
		/// </summary>
		public static string[] GetRowFromID(string id, string[][] table)
		{
			if (id == null || table == null)
			{
				return null;
			}
			// Both sides are trimmed, so an id of "12 " matches a sheet cell " 12". Row 0 is
			// searched too, so an id equal to a header cell returns the header row.
			id = id.Trim();
			for (int i = 0; i < table.Length; i++)
			{
				// Empty rows are skipped rather than indexed.
				if (table[i].Length > 0 && table[i][0].Trim() == id)
				{
					return table[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Which character the gendered words of a translated line refer to: NoTranslation when the
		/// key has no translation row, None when the row names no subject.
		/// </summary>
		public static ConversationSubjectCharacter GetSubjectCharacterForKey(string key)
		{
			ConversationSubjectCharacter subject;
			// Trimmed to match the keys the translation loader stored. In English the dictionary
			// is empty, so every key gives NoTranslation.
			if (key != null && subjectCharacters.TryGetValue(key.Trim(), out subject))
			{
				return subject;
			}
			return ConversationSubjectCharacter.NoTranslation;
		}

		// The same keys and text that TranslationExport.ExportCategories writes out for translators.
		void AddEnglishText()
		{
			// Each of these sheets holds five variants per key in columns 6 to 10. For example,
			// row "#k1" gives #k1a from column 6 through #k1e from column 10. A null table in this
			// list is skipped by AddSuffixedText.
			string[][][] conversations = {introduction, occupation, interestA, guilty_pleasure, bad_habit, personality,
				hairstyle, face, clothes, horoscopes, abandon_date, akward_silence, end_of_date, hair_colour, punctuality,
				restaurant, gifts, weather, menuGame, spider, ex_partner, spotTheWaiter, splitTheBill, tipTheWaiter,
				childhood_memories, stifle_the_fart, ring_taxi, flirting_game, spot_the_difference, compliments_to_chef,
				dessert_trolley, remember_name, chocolate_box, find_in_picture, find_in_the_dark, take_a_selfie,
				spray_perfume, proposal, new_client_intro, between_dates};
			foreach (string[][] table in conversations)
			{
				AddSuffixedText(table, 6, 5, string.Empty);
			}
			// Same five variants, starting at column 3 for personality_responces and at column 4
			// for pre_date.
			AddSuffixedText(personality_responces, 3, 5, string.Empty);
			AddSuffixedText(pre_date, 4, 5, string.Empty);

			foreach (string[][] table in new string[][][] {active_relaxed, controlled_carefree, introvert_extrovert, oldschool_newschool, romantic_spicy})
			{
				AddSuffixedText(table, 2, 5, string.Empty);
			}

			foreach (string[][] table in new string[][][] {letters_positive, letters_client_negative, letters_candidate_negative, letters_both_negative})
			{
				AddSuffixedText(table, 1, 5, string.Empty);
			}
			foreach (string[][] table in new string[][][] {letters_avatar, letters_facebook_change, letters_facebook_same, letters_facebook_weekly, loading_lines})
			{
				// Key in column 0, text in column 1: one key per row.
				AddText(table, 1, 0);
			}

			// Kitty introductions have six variants, a to f, in columns 4 to 9.
			AddSuffixedText(kitty_introduction, 4, 6, string.Empty);
			AddText(kitty_tutorial, 8, 0);
			AddText(kitty_tips, 3, 0);
			AddText(kitty_level_unlock, 4, 0);
			AddText(kitty_new_player, 3, 0);
			AddText(kitty_hud_messages, 2, 0);

			AddText(other_text, 2, 0);
			// Some sheets hold several keyed texts per row. Here the key in column 13 names the
			// text in column 1, and the key in column 14 names the text in column 3.
			AddText(level_thresholds, 1, 13);
			AddText(level_thresholds, 3, 14);
			AddText(progression_unlocks, 1, 2);
			AddText(progression_unlocks, 3, 6);
			AddText(gift_information, 2, 0);
			AddText(gift_information, 3, 21);
			AddText(achievements, 2, 0);
			AddText(achievements, 3, 9);
			AddText(pc_text, 3, 0);

			// Reads CharacterData's tables as they stand at this moment. In these tables the key
			// column comes after the text column.
			AddText(CharacterData.interests, 0, 15);
			AddText(CharacterData.occupations, 0, 17);
			AddText(CharacterData.bad_habits, 0, 14);
			AddText(CharacterData.facial_hair, 2, 20);
			AddText(CharacterData.make_up, 0, 22);

			// Post date comments: three blocks of five voices, six columns apart.
			AddSuffixedText(post_date_comments, 6, 5, "_good");
			// Each block adds its own suffix. For row "#k", column 6 gives #ka_good, column 12
			// gives #ka_bad_dumped and column 18 gives #ka_bad_dumping.
			AddSuffixedText(post_date_comments, 12, 5, "_bad_dumped");
			AddSuffixedText(post_date_comments, 18, 5, "_bad_dumping");

			// Each cuisine row holds two keyed texts: the key in column 11 names column 0, and the
			// key in column 12 names column 1. The list is written by hand, so a new cuisine field
			// must also be added here.
			foreach (string[][] table in new string[][][] {british, french, american, italian, chinese, caribbean, spanish,
				indian, german, japanese, greek, swedish, australian, southAfrican, thai})
			{
				AddText(table, 0, 11);
				AddText(table, 1, 12);
			}
			AddText(restaurant_names, 1, 4);
			AddText(dessert_names, 1, 7);
			AddText(chocolate_names, 1, 3);
		}

		// One key per row: the "#" key in keyColumn gets the text in textColumn.
		void AddText(string[][] table, int textColumn, int keyColumn)
		{
			if (table == null)
			{
				return;
			}
			foreach (string[] row in table)
			{
				// A row must reach both columns, so a short row is skipped rather than throwing.
				// The key is tested before trimming and stored trimmed, while the text is kept as
				// it is. A later row with the same key overwrites the earlier one.
				if (row.Length > Math.Max(textColumn, keyColumn) && row[keyColumn].StartsWith("#"))
				{
					gameText[row[keyColumn].Trim()] = row[textColumn];
				}
			}
		}

		// Several keys per row: column 0 plus a letter (a, b, c...) plus suffix gets the text of
		// firstColumn, firstColumn + 1, ... for count columns.
		void AddSuffixedText(string[][] table, int firstColumn, int count, string suffix)
		{
			if (table == null)
			{
				return;
			}
			foreach (string[] row in table)
			{
				if (row.Length == 0 || !row[0].StartsWith("#"))
				{
					continue;
				}
				// Stops at the row's end. For example, with firstColumn 6 a row of 8 cells gives
				// only the a and b keys. The letter is 'a' + c, so a count of 6 reaches 'f'.
				for (int c = 0; c < count && firstColumn + c < row.Length; c++)
				{
					gameText[row[0].Trim() + (char)('a' + c) + suffix] = row[firstColumn + c];
				}
			}
		}

		// For sheets with no uniqueness comparison we make a dictionary that returns the row number as an object
		static Hashtable FillRowDictionary(string[][] table)
		{
			Hashtable hashtable = new Hashtable();
			for (int rowNumber = 0; rowNumber < table.Length; rowNumber++)
			{
				// An empty row takes no id, but the row numbers of later rows still match their
				// indexes in the table.
				if (table[rowNumber].Length == 0)
				{
					continue;
				}
				// The first occurrence wins: a repeated id keeps the earlier row number and is
				// only logged. Ids are stored untrimmed, and the header's first cell is also a
				// key, mapped to 0.
				if (hashtable.ContainsKey(table[rowNumber][0]))
				{
					Debug.LogWarning("Repeated: " + table[rowNumber][0]);
				}
				else
				{
					hashtable.Add(table[rowNumber][0], rowNumber);
				}
			}
			return hashtable;
		}

		/// <summary>
		/// Replaces arrayName with the rows of fileDirectory + sheetName. A missing sheet is logged
		/// and leaves an empty table, so the other tables still load.
		/// </summary>
		private void FillArray(ref string[][] arrayName, string sheetName)
		{
			arrayName = LoadTable(fileDirectory + sheetName);
			if (arrayName == null)
			{
				Debug.LogError("Missing sheet: " + fileDirectory + sheetName);
				// An empty array instead of null keeps FillRowDictionary, which reads table.Length
				// without a null check, from throwing.
				arrayName = new string[0][];
			}
		}

		// The rows of a sheet up to the first line starting with ",,", or null if there is no such asset.
		private static string[][] LoadTable(string fullPath)
		{
			// Resources.Load takes a path relative to a Resources folder, without the file
			// extension, and gives null when nothing is there. The cast throws if the asset found
			// is not a TextAsset.
			TextAsset textFile = (TextAsset)Resources.Load(fullPath);
			if (textFile == null)
			{
				return null;
			}

			StringReader stringReader = new StringReader(textFile.text);
			List<string[]> rows = new List<string[]>();
			string text;
			while ((text = stringReader.ReadLine()) != null)
			{
				// A line starting with two commas, meaning its first two cells are empty, ends the
				// sheet, and any filled rows after it are ignored. Blank lines before it are still
				// passed to SplitCsvLine and kept as rows.
				if (text.StartsWith(",,"))
				{
					break;
				}
				rows.Add(CharacterData.SplitCsvLine(text));
			}
			stringReader.Close();
			return rows.ToArray();
		}
	}
