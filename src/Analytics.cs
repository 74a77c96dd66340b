/*
 * Sends the game's analytics events to two providers. Each public method builds its parameters and
 * logs them through the Flurry wrapper as a string-to-string map, then sends the same keys and
 * values to Unity Analytics as a string-to-object map. Most events build fresh maps on every call.
 * Date-completion parameters are different: they build up in two long-lived fields through
 * AddDateCompleteParameter and are sent and cleared only by DateComplete. LevelUp reads the
 * completed-date count through the playerStats field, which PlayerStats.Awake assigns right after
 * constructing this class.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

#region Analytics
/// <summary>
/// This is a plain class, not a component, so it receives no Unity callbacks. Its owner must
/// construct it and set playerStats.
/// </summary>
public class Analytics {

	//Script to store all the analytics events - split by function and as a seperate class for portability - needs to be written for each game's format
	//All the calls go to the relevant provider function and also to Unity analytics
	//for full details see https://unity3d.com/learn/tutorials/topics/analytics/analytics-getting-started

	public PlayerStats playerStats;
	
	#region Date 
	//use date complete
	Dictionary<string, string> dateCompleteParameters = new Dictionary<string, string>();
	/// <summary>
	/// This mirrors dateCompleteParameters with object values for Unity Analytics. Both maps are
	/// filled in AddDateCompleteParameter and cleared in DateComplete, so they keep the same keys.
	/// </summary>
	Dictionary<string, object> dateCompleteParameters2 = new Dictionary<string, object>();


	/// <summary>
	/// This starts a Flurry timed event, and only Flurry receives it. EndDateLength closes the
	/// timing under the same event name.
	/// </summary>
	public void StartDateLength () { 
		FlurryAnalytics.Instance().LogTimedEvent("Date Length");
	}

	public void EndDateLength () {
		FlurryAnalytics.Instance().EndTimedEvent("Date Length");
	}
	
	public void DateComplete () { 
		// This sends every parameter added since the previous DateComplete. If none were added,
		// both providers get the event with an empty map.
		FlurryAnalytics.Instance().LogEvent("Date Stats", dateCompleteParameters, false);
		//   Sends a custom event with a string and an arbitrary dictionary.		
		UnityEngine.Analytics.Analytics.CustomEvent("Date Stats", dateCompleteParameters2);

		//clear out parameters
		dateCompleteParameters.Clear();
		// Clearing after sending means the next date starts with no parameters left over from this
		// one.
		dateCompleteParameters2.Clear();
	}


	public void AddDateCompleteParameter (string parameter, string value) {  
		// The first value for a key wins, and a repeated name before DateComplete is ignored. This
		// check also keeps Dictionary.Add from throwing on a duplicate key.
		if (!dateCompleteParameters.ContainsKey(parameter)) {
			dateCompleteParameters.Add(parameter, value);
			dateCompleteParameters2.Add(parameter, value);
		}
	}
	
	public void DateStarted () {
		
		// The current pairing comes from the static Top class. Star ratings are turned into text,
		// so both providers get the same string value.
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		eventParams.Add("Client Stereotype",Top.client.stereotypeText);
		eventParams.Add("Candidate Stereotype",Top.candidate.stereotypeText);
		eventParams.Add("Client Star Rating", Top.client.successLevel.ToString());
		eventParams.Add("Candidate Star Rating", Top.candidate.successLevel.ToString());
		FlurryAnalytics.Instance().LogEvent("Date Started", eventParams, false);

		Dictionary<string, object> eventParams2 = new Dictionary<string, object>();
		eventParams2.Add("Client Stereotype",Top.client.stereotypeText);
		eventParams2.Add("Candidate Stereotype",Top.candidate.stereotypeText);
		eventParams2.Add("Client Star Rating", Top.client.successLevel.ToString());
		eventParams2.Add("Candidate Star Rating", Top.candidate.successLevel.ToString());
		//   Sends a custom event with a string and an arbitrary dictionary.		
		UnityEngine.Analytics.Analytics.CustomEvent("Date Started", eventParams2);
	}
	
	#endregion Date
	
	#region Pirate 
	/// <summary>
	/// This shared map is never written to by this class, so every event that reuses it goes out
	/// with no parameters.
	/// </summary>
	Dictionary<string, object> blankEventData = new Dictionary<string, object>();

	/// <summary>
	/// PlayerStats.Awake calls this when Application.genuine is false.
	/// </summary>
	public void PiratedGame () {
		FlurryAnalytics.Instance().LogEvent("Pirate Played Game");
		//   Sends a custom event with a string and an arbitrary dictionary.		
		UnityEngine.Analytics.Analytics.CustomEvent("Pirate Played Game", blankEventData);
	}
	
	#endregion Pirate
	
	#region Avatar Letter  
	public void AvatarLetter () {
		FlurryAnalytics.Instance().LogEvent("Avatar Letter Recieved");
		//   Sends a custom event with a string and an arbitrary dictionary.		
		UnityEngine.Analytics.Analytics.CustomEvent("Avatar Letter Recieved", blankEventData);
	}
	
	#endregion Avatar Letter 
	
	#region AchievementEarned 
	public void AchievementEarned (string achievementID) {
		// The achievement ID is joined into the event name, so each achievement becomes its own
		// event rather than a parameter. For example, ID "a1" logs "Achievement Earned: a1".
		FlurryAnalytics.Instance().LogEvent("Achievement Earned: " + achievementID);
		//   Sends a custom event with a string and an arbitrary dictionary.		
		UnityEngine.Analytics.Analytics.CustomEvent("Achievement Earned: " + achievementID, blankEventData);
	}
	
	#endregion AchievementEarned
	
	#region AchievementEarned
	/// <summary>
	/// This uses the same naming as AchievementEarned with the "Achievement Error: " prefix, so
	/// each ID is again a separate event.
	/// </summary>
	public void AchievementError (string achievementID) {
		FlurryAnalytics.Instance().LogEvent("Achievement Error: " + achievementID);
		//   Sends a custom event with a string and an arbitrary dictionary.		
		UnityEngine.Analytics.Analytics.CustomEvent("Achievement Error: " + achievementID, blankEventData);
	}
	
	#endregion AchievementEarned
	
	#region Date Failed 
	/// <summary>
	/// The failing section is sent as text under the single key Fail Point.
	/// </summary>
	public void DateFailed (string dateFailedSection) {
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		eventParams.Add("Fail Point",dateFailedSection);
		FlurryAnalytics.Instance().LogEvent("Date Failed", eventParams, false);

		Dictionary<string, object> eventParams2 = new Dictionary<string, object>();
		eventParams2.Add("Fail Point",dateFailedSection);
		UnityEngine.Analytics.Analytics.CustomEvent("Date Failed", eventParams2);
	}
	
	#endregion Date Failed
	
	#region Cheat
	/// <summary>
	/// The cheat's name is sent as the only parameter, under Cheat Event.
	/// </summary>
	public void CheatUsed (string cheatEventName) {
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		eventParams.Add("Cheat Event",cheatEventName);
		FlurryAnalytics.Instance().LogEvent("Cheat Used", eventParams, false);
		
		Dictionary<string, object> eventParams2 = new Dictionary<string, object>();
		eventParams2.Add("Cheat Event",cheatEventName);
		UnityEngine.Analytics.Analytics.CustomEvent("Cheat Used", eventParams2);
	}
	
	#endregion Cheat
	
	#region Shop 
	/// <summary>
	/// The player level is turned into text for both providers, so level 12 is sent as "12".
	/// </summary>
	public void ShopItemPurchased (string itemName, int playerLevel) {
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		eventParams.Add("Item",itemName);
		eventParams.Add("Player Level",playerLevel.ToString());
		FlurryAnalytics.Instance().LogEvent("Shop Item Bought", eventParams, false);
		
		Dictionary<string, object> eventParams2 = new Dictionary<string, object>();
		eventParams2.Add("Item",itemName);
		eventParams2.Add("Player Level",playerLevel.ToString());
		UnityEngine.Analytics.Analytics.CustomEvent("Shop Item Bought", eventParams2);
	}
	
	#endregion Shop
	
	#region LevelUp 
	public void LevelUp (int playerLevel) {
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		eventParams.Add("Level",playerLevel.ToString());
		// This reads the lifetime total, not the weekly value. A stat that was never updated gives
		// 0, and the cast drops any fraction, so 4.9 is sent as "4". The read also runs
		// PlayerStats' weekly-reset check.
		int statValue = (int)playerStats.GetStatValue("Dates Completed");
		eventParams.Add("Dates Completed",statValue.ToString());
		FlurryAnalytics.Instance().LogEvent("Level Up", eventParams, false);
		
		Dictionary<string, object> eventParams2 = new Dictionary<string, object>();
		eventParams2.Add("Level",playerLevel.ToString());
		int statValue2 = (int)playerStats.GetStatValue("Dates Completed");
		eventParams2.Add("Dates Completed",statValue2.ToString());
		UnityEngine.Analytics.Analytics.CustomEvent("Level Up", eventParams2);
	}
	
	#endregion LevelUp
	
	#region Avatar Created 
	/// <summary>
	/// Each personality slider is a bool sent as one of two labels. For example, pActive true gives
	/// Act/Rel = Active and false gives Relaxed.
	/// </summary>
	public void AvatarCreated (Character avatarCharacter) {
		
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		
		//gender
		eventParams.Add("Gender",avatarCharacter.genderText);
		//sexuality
		eventParams.Add("Sexuality",GetSexualityString(avatarCharacter));
		//stereotype
		eventParams.Add("Stereotype",avatarCharacter.stereotypeText);
		//personality sliders
		eventParams.Add("Act/Rel",avatarCharacter.pActive?"Active":"Relaxed");
		eventParams.Add("Con/Care",avatarCharacter.pControl?"Controlling":"Carefree");
		eventParams.Add("Int/Ext",avatarCharacter.pIntro?"Introvert":"Extrovert");
		eventParams.Add("Old/New",avatarCharacter.pOld?"Old":"New");
		eventParams.Add("Rom/Spi",avatarCharacter.pRom?"Romantic":"Spicy");

		FlurryAnalytics.Instance().LogEvent("Avatar Created", eventParams, false);

		Dictionary<string, object> eventParams2 = new Dictionary<string, object>();
		
		//gender
		eventParams2.Add("Gender",avatarCharacter.genderText);
		//sexuality

		eventParams2.Add("Sexuality",GetSexualityString(avatarCharacter));
		//stereotype

		eventParams2.Add("Stereotype",avatarCharacter.stereotypeText);
		//personality sliders

		eventParams2.Add("Act/Rel",avatarCharacter.pActive?"Active":"Relaxed");
		eventParams2.Add("Con/Care",avatarCharacter.pControl?"Controlling":"Carefree");
		eventParams2.Add("Int/Ext",avatarCharacter.pIntro?"Introvert":"Extrovert");
		eventParams2.Add("Old/New",avatarCharacter.pOld?"Old":"New");
		eventParams2.Add("Rom/Spi",avatarCharacter.pRom?"Romantic":"Spicy");
		
		UnityEngine.Analytics.Analytics.CustomEvent("Avatar Created", eventParams2);
	}
	
	#endregion Avatar Created
	
	#region Salon 

	/// <summary>
	/// The salon type is passed through unchanged as the only parameter.
	/// </summary>
	public void SalonUsed (string salonType) {
		
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		
		eventParams.Add("Salon Type", salonType);

		FlurryAnalytics.Instance().LogEvent("Salon Used", eventParams, false);

		Dictionary<string, object> eventParams2 = new Dictionary<string, object>();
		eventParams2.Add("Salon Type", salonType);
		
		UnityEngine.Analytics.Analytics.CustomEvent("Salon Used", eventParams2);
	}
	#endregion Salon
	
	#region Minigame Played
	//only used for mini games - dev start/date start can be reported manually, as only difficulty stats will be reported currently
	public void MiniGamePlayed (string miniGameName, bool success) {
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		Dictionary<string, object> eventParams2 = new Dictionary<string, object>();
		
		// Only difficulties 1, 2 and 3 add a success key, and the key is named after the level so
		// each difficulty gets its own field. For example, difficulty 2 with success true adds
		// "Success Level 2" = "True". Any other difficulty sends only the game name.
		if (Top.dateVenueDifficulty == 1) {
			eventParams.Add("Success Level 1", success.ToString());
			eventParams2.Add("Success Level 1", success.ToString());
		} else if (Top.dateVenueDifficulty == 2) {
			eventParams.Add("Success Level 2", success.ToString());
			eventParams2.Add("Success Level 2", success.ToString());		
		} else if (Top.dateVenueDifficulty == 3) {
			eventParams.Add("Success Level 3", success.ToString());
			eventParams2.Add("Success Level 3", success.ToString());
		}
		
		eventParams.Add("Game Name",miniGameName);
		eventParams2.Add("Game Name",miniGameName);
		
		FlurryAnalytics.Instance().LogEvent("Mini Game Played", eventParams, false);
		
		UnityEngine.Analytics.Analytics.CustomEvent("Mini Game Played", eventParams2);
	}
	#endregion Minigame Played
	
	#region Prestiged
	//(logs level user has PRESTIGE not prestiged to)
	public void Prestiged (int prestigeLevel) {
		// The prestige level is sent as text under Level, the same key LevelUp uses.
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		eventParams.Add("Level", prestigeLevel.ToString());
		FlurryAnalytics.Instance().LogEvent("Prestiged", eventParams, false);
		
		Dictionary<string, object> eventParams2 = new Dictionary<string, object>();
		eventParams2.Add("Level", prestigeLevel.ToString());
		UnityEngine.Analytics.Analytics.CustomEvent("Prestiged", eventParams2);
	}
	#endregion Prestiged
	
	#region Utility
	/// <summary>
	/// Gender number 0 or 1 and sexuality number 0, 1 or 2 map to a label; genderNumber 1 with
	/// sexualityNumber 2 gives "Female_Bi". Any other combination falls through to "Unknown",
	/// including a known gender with an out-of-range sexuality.
	/// </summary>
	string GetSexualityString (Character character) {
		
		if (character.genderNumber == 0) {			// Male
			if (character.sexualityNumber == 0) {	// Straight
				return "Male_Straight";
			} else if (character.sexualityNumber == 1) {// Gay	
				return "Male_Gay";
			} else if (character.sexualityNumber == 2) {// Bi
				return "Male_Bi";
			}
		} else if (character.genderNumber == 1) {			// Female
			if (character.sexualityNumber == 0) {	// Straight
				return "Female_Straight";
			} else if (character.sexualityNumber == 1) {// Gay	
				return "Female_Gay";
			} else if (character.sexualityNumber == 2) {// Bi
				return "Female_Bi";
			}
		}
		
		return "Unknown";
	}
	#endregion Utility
	
	
}
#endregion Analytics
