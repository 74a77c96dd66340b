/*
 * Downloads a fixed set of published CSV sheets and writes each one to a text file under the
 * project's Resources/TextFiles folders, replacing a stored file only when its content has
 * changed. Each data group is a pair of parallel arrays, one of URLs and one of file names matched
 * by index, plus a folder path. UpdateSpreadsheets checks the pairs, resets the progress counters
 * and starts one GetSpreadsheet coroutine per URL, so all downloads run side by side. Each
 * coroutine cleans the rows into a temp.txt in its folder, compares that with the stored file,
 * copies it over when different, and counts the sheet in downloaded on success.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Runs as a component so it can start coroutines; Awake keeps a single instance alive across scene
/// loads.
/// </summary>
public class GetConversationData : MonoBehaviour
{
	/// <summary>
	/// Set to this component by Awake on the surviving instance only; unlike sharedInstance it is
	/// an instance field, so reading it already needs a reference to the component.
	/// </summary>
	public GetConversationData Instance;
	/// <summary>
	/// Static marker of the first instance to run Awake; any later instance that finds it set is
	/// destroyed.
	/// </summary>
	private static GetConversationData sharedInstance;
	
	// Texfiles/ConversationData/
	string conversationInfoFolder = "/Resources/TextFiles/Conversation_Data/";
	/// <summary>
	/// Download URLs for the conversation group; entry i is saved as conversationInfoSheetNames[i]
	/// + ".txt" in conversationInfoFolder, so reordering one array without the other writes sheets
	/// under the wrong names.
	/// </summary>
	string [] conversationInfo = {
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=0&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=24&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=3&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=4&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=29&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=19&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=20&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=11&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=17&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=15&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=10&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=23&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=30&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=22&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=38&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=35&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=41&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFROcDJSajNlTFhsYmFLWUJTek1MZ0E&single=true&gid=42&output=csv" 
   	};
	/// <summary>
	/// File names, without extension, for conversationInfo by index; for example index 0 becomes
	/// introduction.txt. Both arrays hold 18 entries.
	/// </summary>
	string[] conversationInfoSheetNames = {
		"introduction",
        "gifts",
	    "occupation",
		"interestA",
		"personality",
		"guilty_pleasure",
		"bad_habit",
        "hairstyle",
		"clothes",
		"face",
        "horoscopes",
        "abandon_date",
		"akward_silence",
		"end_of_date",
		"hair_colour",
		"punctuality",
		"restaurant",
		"weather"
    };
    // Texfiles/Event_Data/
    string eventInfoFolder = "/Resources/TextFiles/Event_Data/";
    /// <summary>
    /// Event URLs, matched by index to eventInfoSheetNames and saved under eventInfoFolder; both
    /// arrays hold 19 entries.
    /// </summary>
    string[] eventInfo = {
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=1&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=28&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=29&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=21&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=26&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=27&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=31&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=32&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=33&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=37&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=35&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=38&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=40&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=39&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=41&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=42&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=44&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=45&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFRrTndPUlRJNGlnREwzenRNeGpHVEE&single=true&gid=46&output=csv"
    };
	string[] eventInfoSheetNames = {
        "menuGame",
		"spider",
		"ex_partner",
		"spotTheWaiter",
		"splitTheBill",
		"tipTheWaiter",
        "childhood_memories",
		"stifle_the_fart",
		"ring_taxi",
		"flirting_game",
		"spot_the_difference",
        "compliments_to_chef",
        "dessert_trolley",
        "remember_name",
        "chocolate_box",
        "find_in_picture",		
        "find_in_the_dark",
		"take_a_selfie",
		"spray_perfume"		
    };
    // Texfiles/Personality_Questions/
    string personalityQuestionsInfoFolder = "/Resources/TextFiles/Personality_Questions/";
    /// <summary>
    /// Personality question URLs, matched by index to personalityQuestionsInfoSheetNames; 6 entries
    /// each.
    /// </summary>
    string[] personalityQuestionsInfo = {
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFo0aDU4RDQ5UlYwd3VYS0xIX2dNQWc&single=true&gid=3&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFo0aDU4RDQ5UlYwd3VYS0xIX2dNQWc&single=true&gid=1&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFo0aDU4RDQ5UlYwd3VYS0xIX2dNQWc&single=true&gid=2&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFo0aDU4RDQ5UlYwd3VYS0xIX2dNQWc&single=true&gid=4&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFo0aDU4RDQ5UlYwd3VYS0xIX2dNQWc&single=true&gid=5&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFo0aDU4RDQ5UlYwd3VYS0xIX2dNQWc&single=true&gid=8&output=csv",
    };
    string[] personalityQuestionsInfoSheetNames = {
        "active_relaxed",
        "controlled_carefree",
        "introvert_extrovert",
        "oldschool_newschool",
        "romantic_spicy",
        "personality_responces"
    };
    // Texfiles/Restaurant_Menu_Data
    string foodInfoFolder = "/Resources/TextFiles/Restaurant_Menu_Data/";
    /// <summary>
    /// Food URLs, matched by index to foodInfoSheetNames and saved under foodInfoFolder; 18 entries
    /// each.
    /// </summary>
    string[] foodInfo = {
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=0&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=2&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=4&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=3&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=8&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=7&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=10&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=5&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=9&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=1&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=6&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=13&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=11&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=14&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=15&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=18&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=17&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AtWc5pbKZP28dHB3NzZudjZrSlUzTEY4R3VIOEJKZXc&single=true&gid=16&output=csv"
    };
    string[] foodInfoSheetNames = {
        "british",
        "french",
        "spanish",
        "italian",
        "greek",
        "german",
        "swedish",
        "indian",
        "japanese",
        "chinese",
        "american",
        "caribbean",
        "restaurant_names",
        "dessert_names",
        "chocolate_names",
        "australian",
        "south_african",
        "thai"
    };
    // Texfiles/Scoring_Data/
    string scoringInfoFolder = "/Resources/TextFiles/Scoring_Data/";
    /// <summary>
    /// Scoring URLs, matched by index to scoringInfoSheetNames; 17 entries each.
    /// </summary>
    string[] scoringInfo = {
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=10&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=15&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=3&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=5&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=6&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=8&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=9&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=13&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=11&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=16&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=17&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=18&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=21&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=22&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=25&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=26&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdGpHNVpMY2xpSHRDNGJ3UTZ3cnU3UUE&single=true&gid=33&output=csv"
    };
    string[] scoringInfoSheetNames = {
        "progression_unlocks",
        "stereotype_preferences",
        "horoscopes_scoring",
        "proposal_thresholds_scoring",
        "proposal_outcomes_scoring",
        "level_thresholds",
        "letter_thresholds_scoring",
        "letter_scoring",
        "star_rating_appearance_scoring",
        "date_event_scoring",
        "prices",
        "gift_information",
        "type_progression",
        "minigame_names",
        "number_of_kids",
        "achievements",
        "progression_unlocks_steam"
    };
    // Texfiles/Kitty_Speech/
    string kittySpeechInfoFolder = "/Resources/TextFiles/Kitty_Speech/";
    /// <summary>
    /// URLs matched by index to kittySpeechInfoSheetNames and saved under kittySpeechInfoFolder; 7
    /// entries each.
    /// </summary>
    string[] kittySpeechInfo = {
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdE1TSVVRMER6cWFKdHlMZUVxX1R0TWc&single=true&gid=0&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdE1TSVVRMER6cWFKdHlMZUVxX1R0TWc&single=true&gid=2&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdE1TSVVRMER6cWFKdHlMZUVxX1R0TWc&single=true&gid=4&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdE1TSVVRMER6cWFKdHlMZUVxX1R0TWc&single=true&gid=6&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdE1TSVVRMER6cWFKdHlMZUVxX1R0TWc&single=true&gid=5&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdE1TSVVRMER6cWFKdHlMZUVxX1R0TWc&single=true&gid=7&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdE1TSVVRMER6cWFKdHlMZUVxX1R0TWc&single=true&gid=8&output=csv"
    };
    string[] kittySpeechInfoSheetNames = {
        "kitty_introduction",
        "tutorial",
        "tips",
        "hud_messages",
        "level_unlock",
        "new_player",
        "loading_lines"
    };
    // Texfiles/Letters/
    string lettersInfoFolder = "/Resources/TextFiles/Letters/";
    /// <summary>
    /// Letter URLs, matched by index to lettersInfoSheetNames; 9 entries each, all fetched the same
    /// way whatever the URL form.
    /// </summary>
    string[] lettersInfo = {
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFpwSGwxakhLSlBTN2sxVk5DTDhzdlE&single=true&gid=0&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFpwSGwxakhLSlBTN2sxVk5DTDhzdlE&single=true&gid=1&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFpwSGwxakhLSlBTN2sxVk5DTDhzdlE&single=true&gid=2&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFpwSGwxakhLSlBTN2sxVk5DTDhzdlE&single=true&gid=3&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFpwSGwxakhLSlBTN2sxVk5DTDhzdlE&single=true&gid=5&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFpwSGwxakhLSlBTN2sxVk5DTDhzdlE&single=true&gid=6&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFpwSGwxakhLSlBTN2sxVk5DTDhzdlE&single=true&gid=8&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AvaUCqGEvLvLdFpwSGwxakhLSlBTN2sxVk5DTDhzdlE&single=true&gid=9&output=csv",
        "https://docs.google.com/spreadsheets/d/e/2PACX-1vS4iM2N__vN_H2moTvbq8jDrLvCmM0b-SL4yvd9tFnvTp8AfmBBTZuHyOnYe8KNbDJpf28A8KblQ9sP/pub?gid=1643744456&single=true&output=csv"
    };
    string[] lettersInfoSheetNames = {
        "positive",
        "client_negative",
        "candidate_negative",
        "both_negative",
        "letters_avatar",
        "letters_facebook_change",
        "letters_facebook_same",
        "letters_facebook_weekly",
        "letters_avatar_date"
    };
    // TextFiles/DialogOther
    string dialogueOtherFolder = "/Resources/TextFiles/DialogueOther/";
    /// <summary>
    /// URLs matched by index to dialogueOtherSheetNames and saved under dialogueOtherFolder; 7
    /// entries each.
    /// </summary>
    string[] dialogOtherInfo = {
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFBsb1RDTi1XMVExYWM5N18ycUM2N0E&single=true&gid=1&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFBsb1RDTi1XMVExYWM5N18ycUM2N0E&single=true&gid=2&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFBsb1RDTi1XMVExYWM5N18ycUM2N0E&single=true&gid=3&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFBsb1RDTi1XMVExYWM5N18ycUM2N0E&single=true&gid=4&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFBsb1RDTi1XMVExYWM5N18ycUM2N0E&single=true&gid=5&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFBsb1RDTi1XMVExYWM5N18ycUM2N0E&single=true&gid=6&output=csv",
        "https://docs.google.com/spreadsheet/pub?key=0AmEcXBOpg8PCdFBsb1RDTi1XMVExYWM5N18ycUM2N0E&single=true&gid=7&output=csv",
    };
    string[] dialogueOtherSheetNames = {
        "new_client_intro",
        "between_dates",
        "pre_date",
        "proposal",
        "post_date_comments",
        "other_text",
        "pc_text"
    };
	
	/// <summary>
	/// Count of sheets fetched and written without a download error during the current run; reset
	/// to 0 by UpdateSpreadsheets and raised once per successful coroutine, whether or not the
	/// stored file changed.
	/// </summary>
	public int downloaded;
    /// <summary>
    /// Number of URLs across all nine groups as computed by UpdateSpreadsheets; with the current
    /// arrays 18+19+6+18+17+7+9+7+14 = 115. downloaded reaching this value means every sheet
    /// succeeded; a failed sheet leaves downloaded below it for that run.
    /// </summary>
    public int totalSheets;
    /// <summary>
    /// Holds the message for the most recent failed sheet only, since each failure overwrites it;
    /// cleared at the start of each run.
    /// </summary>
    string errorText = string.Empty;

	/// <summary>
	/// Only one downloader is kept across scene loads. A second object that sees sharedInstance already
	/// set is destroyed at once.
	/// </summary>
	void Awake()
	{		
		// Uses UnityEngine.Object's bool conversion, so a destroyed earlier instance counts as
		// unset and the new one takes over.
		if (sharedInstance)
		{
			// Removes the whole duplicate GameObject right away, not just this component, so
			// anything else on that object goes with it.
			DestroyImmediate(this.gameObject);
		}
		else
		{
			sharedInstance = this;
			Instance = this;
			// Applied to this component; Unity keeps the GameObject it belongs to across scene
			// loads, which takes effect only for a root GameObject.
			DontDestroyOnLoad(this);
		}
	}
	
	/// <summary>
	/// Subfolder appended to translationFolder, giving /Resources/TextFiles/Translation/Spanish/
	/// for the Spanish sheets.
	/// </summary>
	public static string spanishTranslationFolder = "Spanish/";
    /// <summary>
    /// Spanish translation URLs, matched by index to translationSheetNames; 14 entries each.
    /// </summary>
    public static string[] spanishTranslationInfo = {
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=998043184&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=1482700297&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=1369708248&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=80238001&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=690266863&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=1072126583&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=714321644&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=838189629&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=607378865&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=819966815&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=1415973552&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=654245637&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=1707939439&single=true&output=csv",
        "https://docs.google.com/spreadsheets/d/1dmMEqWBFrZkN4Sm0yDzKshQt59rR-Sk9XpjpUzW_7-Y/pub?gid=1456489419&single=true&output=csv"
    };
    /// <summary>
    /// File names for spanishTranslationInfo by index; for example index 0 is written as
    /// t_character_data.txt in the Spanish subfolder.
    /// </summary>
    public static string[] translationSheetNames = {
        "t_character_data",
        "t_date_conv",
        "t_date_events",
        "t_first_names",
        "t_kitty",
        "t_letters",
        "t_misc",
        "t_other_conv",
        "t_ui_other_text",
        "t_personality_questions",
        "t_interests_occupations",
        "t_place_names",
        "t_food",
        "t_surnames"
    };
	/// <summary>
	/// Base folder for translations; the language subfolder is appended in UpdateSpreadsheets, not
	/// here.
	/// </summary>
	string translationFolder = "/Resources/TextFiles/Translation/";

	/// <summary>
	/// Starts a full refresh of all groups and returns as soon as the coroutines are started;
	/// progress has to be read later by comparing downloaded with totalSheets.
	/// </summary>
	public void UpdateSpreadsheets()
	{		
		// Each mismatch check only logs a warning and the run still goes ahead. Every loop below
		// runs over the URL array, so each URL index needs a name at the same index for its file
		// to be written.
		if (conversationInfo.Length != conversationInfoSheetNames.Length)
		{
			Debug.LogWarning("conversationInfo: # of sheet names != # of urls");
		}
		if (eventInfo.Length != eventInfoSheetNames.Length)
		{
			Debug.LogWarning("eventInfo: # of sheet names != # of urls");
		}
		if (personalityQuestionsInfo.Length != personalityQuestionsInfoSheetNames.Length)
		{
			Debug.LogWarning("personalityQuestionsInfo: # of sheet names != # of urls");
		}
		if (foodInfo.Length != foodInfoSheetNames.Length)
		{
			Debug.LogWarning("foodInfo: # of sheet names != # of urls");
		}
		if (scoringInfo.Length != scoringInfoSheetNames.Length)
		{
			Debug.LogWarning("scoringInfo: # of sheet names != # of urls");
		}
		if (kittySpeechInfo.Length != kittySpeechInfoSheetNames.Length)
		{
			Debug.LogWarning("kittySpeechInfo: # of sheet names != # of urls");
		}
		if (lettersInfo.Length != lettersInfoSheetNames.Length)
		{
			Debug.LogWarning("lettersInfo: # of sheet names != # of urls");
		}
        if (dialogOtherInfo.Length != dialogueOtherSheetNames.Length)
        {
            Debug.LogWarning("dialogOtherInfo: # of sheet names != # of urls");
        }
        if (spanishTranslationInfo.Length != translationSheetNames.Length)
        {
            Debug.LogWarning("translationInfo: # of sheet names != # of urls");
        }
		// Sums URL counts, not name counts, because exactly one coroutine is started per URL.
		totalSheets = conversationInfo.Length + eventInfo.Length +
			personalityQuestionsInfo.Length + foodInfo.Length + scoringInfo.Length +
			kittySpeechInfo.Length + lettersInfo.Length + dialogOtherInfo.Length
            + spanishTranslationInfo.Length;
		// Reset before the coroutines start so downloaded counts only this run's successes. A
		// second call while an earlier run is still downloading lets the earlier coroutines add to
		// the fresh count as well.
		downloaded = 0;
		errorText = string.Empty;

		// Each StartCoroutine runs GetSpreadsheet at once up to its first yield, so folder
		// creation and the request start happen here; the downloads then complete in any order.
		for (int i = 0; i < conversationInfo.Length; i++)
			StartCoroutine(GetSpreadsheet(conversationInfo, conversationInfoSheetNames, conversationInfoFolder, i));
		for (int i = 0; i < eventInfo.Length; i++)
			StartCoroutine(GetSpreadsheet(eventInfo, eventInfoSheetNames, eventInfoFolder, i));
		for (int i = 0; i < personalityQuestionsInfo.Length; i++)
			StartCoroutine(GetSpreadsheet(personalityQuestionsInfo, personalityQuestionsInfoSheetNames, personalityQuestionsInfoFolder, i));
		for (int i = 0; i < foodInfo.Length; i++)
			StartCoroutine(GetSpreadsheet(foodInfo, foodInfoSheetNames, foodInfoFolder, i));
		for (int i = 0; i < scoringInfo.Length; i++)
			StartCoroutine(GetSpreadsheet(scoringInfo, scoringInfoSheetNames, scoringInfoFolder, i));
		for (int i = 0; i < kittySpeechInfo.Length; i++)
			StartCoroutine(GetSpreadsheet(kittySpeechInfo, kittySpeechInfoSheetNames, kittySpeechInfoFolder, i));
		for (int i = 0; i < lettersInfo.Length; i++)
			StartCoroutine(GetSpreadsheet(lettersInfo, lettersInfoSheetNames, lettersInfoFolder, i));
        for (int i = 0; i < dialogOtherInfo.Length; i++)
            StartCoroutine(GetSpreadsheet(dialogOtherInfo, dialogueOtherSheetNames, dialogueOtherFolder, i));
        // The folder here is translationFolder + spanishTranslationFolder, that is
        // /Resources/TextFiles/Translation/Spanish/.
        for (int i = 0; i < spanishTranslationInfo.Length; i++)
            StartCoroutine(GetSpreadsheet(spanishTranslationInfo, translationSheetNames, translationFolder + spanishTranslationFolder, i));
	}

	/// <summary>
	/// Fetches url[sheet] and stores it as sheetName[sheet] + ".txt" in folder, both under
	/// Application.dataPath. folder must start and end with "/" because the parts are joined by
	/// plain concatenation.
	/// </summary>
	private IEnumerator GetSpreadsheet(string[] url, string[] sheetName, string folder, int sheet)
	{
		string folderPath = Application.dataPath + folder;
		
		// Created before the download so the temp file can be written once data arrives;
		// CreateDirectory also builds any missing parent folders.
		if (!Directory.Exists (folderPath)) {
			Directory.CreateDirectory (folderPath);
		}
        
		var sheetUrl = new WWW(url[sheet]); // Start a download of the given URL
		yield return sheetUrl;          // Wait until the download is done
		
		// A null error means the request finished without failure; any failure goes to the else
		// branch and writes no file.
		if (sheetUrl.error == null)
		{
			
			// For example sheet 0 of the conversation group gives Application.dataPath +
			// "/Resources/TextFiles/Conversation_Data/introduction.txt".
			string path = Application.dataPath + folder + sheetName[sheet] + ".txt";
			// One temp.txt per folder is shared by every sheet of that group. Coroutines run on
			// the main thread and there is no yield between writing temp.txt and clearing it
			// again, so sheets in the same folder never interleave on it.
			string path2 = Application.dataPath + folder + "temp.txt";
			// Clear temp file
			File.WriteAllText(path2, string.Empty); 
	
		    // File.OpenWrite does not truncate, so the file is emptied just above first; otherwise
		    // a shorter sheet would leave the tail of a longer earlier one in temp.txt.
		    FileStream fs = File.OpenWrite(path2);
		    BufferedStream bs = new BufferedStream(fs);
			// Writes go writer to buffer to file stream; nothing is sure to reach disk until the
			// writer is flushed or closed.
			StreamWriter sw = new StreamWriter(bs);
			
			// Splits the body on '\n' only ("\n"[0] is that char); a '\r' left from CRLF row ends
			// is removed per row below. A body ending in '\n' yields a final empty element, which
			// is written as a blank last line.
			string[] bytes = sheetUrl.text.Split("\n"[0]);
			char hiddenChar = System.Convert.ToChar(System.Convert.ToInt32(160));
			
			for(int i=0; i < bytes.Length; i++)
			{
				// A row starting with two commas has empty first two cells and is taken as the end
				// of the data; it and every row after it are dropped. For rows "a,b", ",,x", "c,d"
				// only "a,b" is written.
				if (bytes[i].StartsWith(",,"))
					break;
				
				// Strips the '\r' of a CRLF row end so WriteLine does not produce a doubled line
				// break.
				if (bytes[i].EndsWith("\r"))
					bytes[i] = bytes[i].Substring(0, bytes[i].Length-1);

                string line = bytes[i];
                // Workaround for hidden "non-breaking space" character used on worksheets to force eclicp to put / in the correct colum.
                line = line.Replace(hiddenChar, ' '); 
                // WriteLine appends the platform's newline, so stored files use the local line
                // ending rather than the one in the download.
                sw.WriteLine(line);
	        }
			
		    // Closing the writer flushes the buffered rows into temp.txt, which has to happen
		    // before the comparison and copy below read the file; the writer's Close also closes
		    // the streams under it, so the next two calls find them already closed.
		    sw.Close();
		    bs.Close();
		    fs.Close();
			
			// Copies when the target does not exist yet or ToolBox.FileEquals reports the two
			// files unequal; a matching file is left as it is, so unchanged sheets are not
			// rewritten.
			if (!File.Exists(path) || !ToolBox.FileEquals(path2, path))
			{
		        // Overwrite is true so an existing sheet file is replaced in place.
		        File.Copy(path2, path, true);
				Debug.LogWarning(sheetName[sheet] + " updated!");
			}
			else
			{
				Debug.Log(sheetName[sheet] + " same");
			}
			
			// Clear temp file
	        File.WriteAllText(path2, string.Empty); 

			// Counted on success even when the content was unchanged; only the error branch skips
			// this.
			downloaded++;
		}
        else
        {
            // The number is the index within its group, not across all groups, so index 0 can mean
            // the first sheet of any group; the name tells which one failed.
            errorText = "Error with sheet " + sheet + ": " + sheetName[sheet];
            Debug.LogError(errorText);
            Debug.LogError(sheetUrl.error);
        }
    }
}
