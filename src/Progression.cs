/*
 * Holds the player's whole progression as static state: unlock lists and flags, collected food per
 * restaurant, gift counts, shop item states and the two mini-game rotations. NewGame or Load must
 * run before any other method, because both allocate the lists and arrays that the rest index
 * into. UnlockProgression and UnlockMiniGames grow the unlock lists, while GetMiniGame and
 * AdvanceMiniGame walk a cursor through each shuffled mini-game list. Save flattens everything
 * into a string-keyed dictionary of lists, nested dictionaries and primitives, and Load rebuilds
 * the fields from that same shape.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class Progression : MonoBehaviour
{
	/// <summary>
	/// Save writes this under "version_number" each time, and Load reads that key back before any
	/// other.
	/// </summary>
	private static readonly int saveVersionNumber = 1;
	public static List<int> stereotypesUnlocked;
	public static List<int> restaurantsUnlocked;
	public static List<int> conversationsUnlocked;
	/// <summary>
	/// Indexed [restaurant, food]: 15 restaurants by 20 foods, matching the fixed loop bounds in
	/// Save and Load.
	/// </summary>
	public static bool[,] restaurantFoodCollected;

	/// <summary>
	/// Save stores each entry as its int value. Load sizes this array from the saved list, so its
	/// length can differ from the 100 that NewGame allocates.
	/// </summary>
	public static ShopItemState[] shopItemState;
	/// <summary>
	/// One flag per ProgressionUnlock index. UnlockProgression sets it and refuses to apply the
	/// same index a second time.
	/// </summary>
	public static bool[] progressionUnlock;
	public static int[] giftsOwned;
	public static int houseLevel = 1;
	public static UsedAvatarInformation usedAvatarInfo;

	/// <summary>
	/// Mini-game ids in play order. middleGame and endGame are cursors into these two lists, read
	/// by GetMiniGame and moved by AdvanceMiniGame.
	/// </summary>
	public static List<int> middleMiniGamesUnlocked;
	public static List<int> endMiniGamesUnlocked;
	private static int middleGame;
	private static int endGame;
	
	/// <summary>
	/// Holds 18 entries, matching the 18 rows that UnlockMiniGames scans; the failure achievement
	/// needs all of them true.
	/// </summary>
	public static bool[] miniGamesFailed;

	public static int databaseSize;
	public static int maxJobStarRating;
	
	public static bool radioAdsUnlocked;
	public static bool canKickClients;
	public static bool salonUnlocked;
	public static bool salonColouristUnlocked;
	public static bool salonStylistUnlocked;
	public static bool salonHairStylistUnlocked;
	public static bool salonBarberUnlocked;
	public static bool salonMakeupArtistUnlocked;
	public static bool salonCheapGiftsUnlocked;
	public static bool salonExpensiveGiftsUnlocked;
	public static bool personalityConversationsUnlocked;
	public static bool characterSecretsUnlocked;
	public static bool guiltyPleasuresUnlocked;
	public static bool badHabitsUnlocked;

	/// <summary>
	/// Ten counters, saved and restored as a list; Load leaves them at zero when the key is
	/// missing.
	/// </summary>
	public static int[] clientsSinceStereotypeInLobby;

	/// <summary>
	/// Resets each progression field to a fresh-game state, allocating the lists and arrays with
	/// the same fixed sizes that Save and Load assume.
	/// </summary>
	public static void NewGame()
	{
		// stereotypes & restaurants
		stereotypesUnlocked = new List<int>();
		restaurantsUnlocked = new List<int>();
		conversationsUnlocked = new List<int>();
		middleMiniGamesUnlocked = new List<int>();
		endMiniGamesUnlocked = new List<int>();
		miniGamesFailed = new bool[18];
		usedAvatarInfo = new UsedAvatarInformation();

		restaurantFoodCollected = new bool[15, 20];
		shopItemState = new ShopItemState[100];
		progressionUnlock = new bool[20];
		giftsOwned = new int[40];
		clientsSinceStereotypeInLobby = new int[10];
	
		restaurantsUnlocked.Add(1);
		restaurantsUnlocked.Add(3);
		restaurantsUnlocked.Add(6);
		
		//Conversations
		conversationsUnlocked.Add(3);
		conversationsUnlocked.Add(4);
		conversationsUnlocked.Add(5);
		conversationsUnlocked.Add(13);
		conversationsUnlocked.Add(14);
		conversationsUnlocked.Add(15);
		conversationsUnlocked.Add(16);
		
		personalityConversationsUnlocked = false;
		characterSecretsUnlocked = false;
		guiltyPleasuresUnlocked  = false;
		badHabitsUnlocked = false;
		
		//minigames
		UnlockMiniGames(1);
		// UnlockMiniGames leaves each cursor on the last game it added. Resetting both to 0 means
		// the first games played are the ones forced to the front below.
		middleGame = 0;
		endGame = 0;
		// Reshuffles until Catcher sits at index 0. The loop only ends if UnlockMiniGames(1) put
		// Catcher in the middle list, and the next loop likewise relies on FoodBlast being in the
		// end list.
		while(middleMiniGamesUnlocked[0] != (int)MiniGameData.Catcher){
			ToolBox.Shuffle<int>(middleMiniGamesUnlocked);
		}
		while(endMiniGamesUnlocked[0] != (int)MiniGameData.FoodBlast){
			ToolBox.Shuffle<int>(endMiniGamesUnlocked);
		}
		
		databaseSize = 12;
		maxJobStarRating = 0;
		houseLevel = 1;
		radioAdsUnlocked = false;
		canKickClients = false;
		salonUnlocked = false;
		salonColouristUnlocked = false;
		salonStylistUnlocked = false;
		salonHairStylistUnlocked = false;
		salonBarberUnlocked = false;
		salonMakeupArtistUnlocked = false;
		salonCheapGiftsUnlocked = false;
		salonExpensiveGiftsUnlocked = false;
	}
	
	/// <summary>
	/// Calls UnlockProgression for every index, so entries already unlocked are skipped rather than
	/// added twice. It then replaces the shop state array with a fresh one of 100 default entries
	/// before calling ShopScreen.UnlockItem for each index.
	/// </summary>
	public static void UnlockEverything()
	{
		for (int i = 0; i < progressionUnlock.Length; ++i) {
			UnlockProgression(i);
		}
		shopItemState = new ShopItemState[100];
		for (int i = 0; i < shopItemState.Length; ++i) {
			ShopScreen.UnlockItem(i);
		}
		Debug.Log("Everything Unlocked!");
	}
	
	public static void UnlockProgression(int itemNumber)
	{
		// Indices at or past the array length, and ones already unlocked, return early; this keeps
		// repeat calls from adding duplicates to the lists below.
		if (itemNumber >= progressionUnlock.Length || progressionUnlock[itemNumber]) {
			return;
		}

		// The flag is set before the switch, so an index with no list to update (ClassifiedJobs,
		// or one with no case) is still recorded as unlocked and saved.
		progressionUnlock[itemNumber] = true;
		switch (itemNumber) 
		{
		//Stereotypes
		case (int)ProgressionUnlock.Edgy: 		stereotypesUnlocked.Add((int)StereoType.Edgy); print("edgy"); 		break;
		case (int)ProgressionUnlock.Vintage: 	stereotypesUnlocked.Add((int)StereoType.Vintage); print("vintage"); 	break;
		case (int)ProgressionUnlock.Hippy: 		stereotypesUnlocked.Add((int)StereoType.Hippy); print("hippy"); 		break;
		case (int)ProgressionUnlock.Chic: 		stereotypesUnlocked.Add((int)StereoType.Chic); print("chic"); 		break;
		case (int)ProgressionUnlock.Arty: 		stereotypesUnlocked.Add((int)StereoType.Arty); print("arty"); 		break;
		case (int)ProgressionUnlock.Practical: 	stereotypesUnlocked.Add((int)StereoType.Practical); print("practical"); break;
		case (int)ProgressionUnlock.Sporty: 	stereotypesUnlocked.Add((int)StereoType.Sporty); print("sporty"); 	break;
		case (int)ProgressionUnlock.Glam: 		stereotypesUnlocked.Add((int)StereoType.Glam); print("glam"); 		break;
		case (int)ProgressionUnlock.Geek: 		stereotypesUnlocked.Add((int)StereoType.Geeky); print("geek"); 		break;
		case (int)ProgressionUnlock.Hipster:	stereotypesUnlocked.Add((int)StereoType.Hipster); print("hipster"); 	break;

		//Personality Conversations
		case (int)ProgressionUnlock.Polite:			personalityConversationsUnlocked = true; conversationsUnlocked.Add((int)ConversationData.Polite); 			break;
		case (int)ProgressionUnlock.Rude:			personalityConversationsUnlocked = true; conversationsUnlocked.Add((int)ConversationData.Rude); 				break;
		case (int)ProgressionUnlock.Modest:			personalityConversationsUnlocked = true; conversationsUnlocked.Add((int)ConversationData.Modest); 			break;
		case (int)ProgressionUnlock.Snoring:		personalityConversationsUnlocked = true; conversationsUnlocked.Add((int)ConversationData.Snoring); 			break;
		case (int)ProgressionUnlock.Flirty:			personalityConversationsUnlocked = true; conversationsUnlocked.Add((int)ConversationData.Flirty);			break;

		//character secrets.
		case (int)ProgressionUnlock.GuiltyPleasures:	characterSecretsUnlocked = true; guiltyPleasuresUnlocked = true; conversationsUnlocked.Add((int)ConversationData.GuiltiPleasures);	break;
		case (int)ProgressionUnlock.BadHabits:			characterSecretsUnlocked = true; badHabitsUnlocked = true; conversationsUnlocked.Add((int)ConversationData.BadHabits);				break;

		//Misc.
		case (int)ProgressionUnlock.KickClients:	canKickClients = true;	break;
		case (int)ProgressionUnlock.RadioAds:		radioAdsUnlocked = true; break;
		case (int)ProgressionUnlock.ClassifiedJobs: break;
		}
	}

	/// <summary>
	/// Scans data rows 1 to 18 of ConversationData.type_progression (row 0 is skipped); column 6
	/// holds a restaurant number and column 8 a mini-game id. For each row matching
	/// restaurantNumber, column 2 of the id's row in minigame_names (id + 1) decides whether the id
	/// joins the middle or the end list. A newly added id moves that list's cursor onto itself, so
	/// it is the next game GetMiniGame returns. Example: middle list [2, 5] gains 7, giving [2, 5,
	/// 7] with middleGame = 2.
	/// </summary>
	public static void UnlockMiniGames(int restaurantNumber){
		for (int j = 0; j < 18; ++j) {
			
			// int.Parse throws if either cell is not a plain integer, so every scanned row must
			// have both cells filled.
			int checkIfRestaurantNumberIsSame = int.Parse(ConversationData.type_progression[j+1][6]);
			if(checkIfRestaurantNumberIsSame == restaurantNumber){
				int value = int.Parse(ConversationData.type_progression [j + 1] [8]);
				int realGame = value + 1;
				// Any value other than exactly "Mid" sends the game to the end list.
				if(ConversationData.minigame_names [realGame] [2] == "Mid")
				{
					// An id already present changes neither the list nor its cursor.
					if(!middleMiniGamesUnlocked.Contains(value)){
						middleMiniGamesUnlocked.Add(value);
						middleGame = middleMiniGamesUnlocked.Count -1;
					}
				}
				else
				{
					if(!endMiniGamesUnlocked.Contains(value)){
						endMiniGamesUnlocked.Add(value);
						endGame = endMiniGamesUnlocked.Count -1;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the game under the cursor without moving it; AdvanceMiniGame moves the cursor on
	/// afterwards.
	/// </summary>
	public static int GetMiniGame(bool middle){
		if(middle){
			return middleMiniGamesUnlocked[middleGame];
		} else {
			return endMiniGamesUnlocked[endGame];
		}
	}
	
	/// <summary>
	/// Both current games are read before branching, so both lists must be non-empty even when only
	/// one of them advances.
	/// </summary>
	public static void AdvanceMiniGame(bool middle){
		int oldMiddleGame = middleMiniGamesUnlocked[middleGame];
		int oldEndGame = endMiniGamesUnlocked[endGame];
		if(middle){
			++middleGame;
			// Past the end, the cursor wraps to 0 and the list is reshuffled. If the new first
			// game equals the one just played, one more shuffle lowers the chance of a repeat; it
			// is not retried beyond that. Example: list [4, 9] with cursor 1 on 9: advancing gives
			// 2 and wraps to 0; a shuffle to [9, 4] matches 9, so it shuffles once more.
			if(middleGame >= middleMiniGamesUnlocked.Count){
				middleGame = 0;
				ToolBox.Shuffle<int>(middleMiniGamesUnlocked);
				if(middleMiniGamesUnlocked[middleGame] == oldMiddleGame){
					ToolBox.Shuffle<int>(middleMiniGamesUnlocked);
				}
			}
		} else {
			++endGame;
			if(endGame >= endMiniGamesUnlocked.Count){
				endGame = 0;
				ToolBox.Shuffle<int>(endMiniGamesUnlocked);
				if(endMiniGamesUnlocked[endGame] == oldEndGame){
					ToolBox.Shuffle<int>(endMiniGamesUnlocked);
				}
			}
		}
	}
	
	/// <summary>
	/// Skips the scan once the achievement is already unlocked. Otherwise it unlocks the
	/// achievement only when every entry of miniGamesFailed is true, stopping at the first false.
	/// </summary>
	public static void CheckAndUnlockMiniGameFailedAchievement(){
		if(!Player.achievementManager.IsUnlocked("#achievement16")){
			bool achievementCondtion = true;
			for(int i = 0; i < miniGamesFailed.Length; ++i){
				if(!miniGamesFailed[i]){
					achievementCondtion = false;
					break;
				}
			}
			if(achievementCondtion){
				Top.UnlockAchievement("#achievement16");
			}
		}
	}
	
	/// <summary>
	/// Prunes only once more than 300 avatars are tracked. Walking from the end lets RemoveAt drop
	/// an entry without shifting any index still to be visited. An entry is removed when it was
	/// last used 10 or more days ago (UTC) and no character in Top.databaseList or Top.queueList
	/// has a matching onlineID; entries still referenced are kept however old.
	/// </summary>
	public static void RemoveOldUsedAvatars(){
		if(usedAvatarInfo.usedAvatars.Count > 300){
			for(int i = usedAvatarInfo.usedAvatars.Count - 1; i >= 0; --i){
				if((System.DateTime.UtcNow - usedAvatarInfo.usedAvatars[i].lastUsedDateTime).TotalDays >= 10.0){
					// The lambda reads i when Find invokes it, which happens before the loop moves
					// on, so it compares against the current entry.
					System.Predicate<Character> match = c => {return c.onlineID == usedAvatarInfo.usedAvatars[i].id; };
					Character x = Top.databaseList.Find(match);
					if(x == null){
						x = Top.queueList.Find(match);
					}
					if(x == null){
						usedAvatarInfo.usedAvatars.RemoveAt(i);
					}
				}
			}
		}
	}
	
	//-------------------------- Save & Load
	public static Dictionary<string, object> Save ()
	{
		// Builds the dictionary shape that Load expects: lists for unlock data and arrays, a
		// nested dictionary for food, ints and bools for scalars, and a string for the avatar
		// tracker.
		Dictionary<string, object> progressionDict = new Dictionary<string, object>();
		
		progressionDict.Add("version_number", saveVersionNumber);
		
		//list data
		progressionDict.Add("restaurants", restaurantsUnlocked);
		progressionDict.Add("stereotypes", stereotypesUnlocked);
		progressionDict.Add("conversations", conversationsUnlocked);

		progressionDict.Add("databaseSize", databaseSize);
		progressionDict.Add("maxJobStarRating", maxJobStarRating);
		progressionDict.Add("radioAdsUnlocked", radioAdsUnlocked);
		progressionDict.Add("canKickClients", canKickClients);
		progressionDict.Add("houseLevel", houseLevel);
		progressionDict.Add("salonUnlocked", salonUnlocked);
		progressionDict.Add("salonColouristUnlocked", salonColouristUnlocked);
		progressionDict.Add("salonStylistUnlocked", salonStylistUnlocked);
		progressionDict.Add("salonHairStylistUnlocked", salonHairStylistUnlocked);
		progressionDict.Add("salonBarberUnlocked", salonBarberUnlocked);
		progressionDict.Add("salonMakeupArtistUnlocked", salonMakeupArtistUnlocked);
		progressionDict.Add("salonCheapGiftsUnlocked", salonCheapGiftsUnlocked);
		progressionDict.Add("salonExpensiveGiftsUnlocked", salonExpensiveGiftsUnlocked);
		progressionDict.Add("personalityConversationsUnlocked", personalityConversationsUnlocked);
		progressionDict.Add("characterSecretsUnlocked", characterSecretsUnlocked);
		progressionDict.Add("guiltyPleasuresUnlocked", guiltyPleasuresUnlocked);
		progressionDict.Add("badHabitsUnlocked", badHabitsUnlocked);

		//food data 2D array
		Dictionary<string, object> foodDict = new Dictionary<string, object>();
		
		// Flattens the 2D food grid into keys "restaurant0" to "restaurant14", each holding a
		// 20-entry bool list in food order.
		for (int j = 0; j < 15; j++)
		{
			string key = string.Format("restaurant{0}",j);
			List<bool> restaurantFoodList = new List<bool>();
			for(int i = 0; i < 20; ++i){
				restaurantFoodList.Add(restaurantFoodCollected[j,i]);
			}
			foodDict.Add(key, restaurantFoodList);
		}
		
		progressionDict.Add("foodCollected", foodDict);
		
		//gifts
		List<int> giftList = new List<int>(giftsOwned);
		progressionDict.Add("giftsOwned", giftList);
		
		//shop items.
		List<int> shopList = new List<int>();
		// Enums are stored as ints and Load casts them back, so reordering ShopItemState would
		// change what older saved values load as.
		for(int i = 0; i < shopItemState.Length; ++i){
			shopList.Add((int)shopItemState[i]);
		}
		progressionDict.Add("shopItems", shopList);
		
		List<bool> progressionList = new List<bool>(progressionUnlock);
		progressionDict.Add("progressionUnlock", progressionList);
		
		//mini games.
		
		progressionDict.Add("middleMiniGames", middleMiniGamesUnlocked);
		progressionDict.Add("endMiniGames", endMiniGamesUnlocked);
		// The cursors are saved with their lists, so the rotation resumes at the same game after
		// Load.
		progressionDict.Add("middleGame", middleGame);
		progressionDict.Add("endGame", endGame);
		
		//avatar tracker
		progressionDict.Add("usedAvatarInfo", usedAvatarInfo.ExportToString());
		
		//minigames failed
		List<bool> miniGamesFailedList = new List<bool>(miniGamesFailed);
		progressionDict.Add("miniGamesFailed", miniGamesFailedList);
		
		//for lobby kitty commenting on clients
		List<int> clientsSinceStereotypeInLobbyList = new List<int>(clientsSinceStereotypeInLobby);
		progressionDict.Add("clientsSinceStereotypeInLobby", clientsSinceStereotypeInLobby);
		
		return progressionDict;

	}
	
	
	
	/// <summary>
	/// Rebuilds all state from a dictionary shaped like Save's output. Missing keys throw
	/// KeyNotFoundException, except food rows 12 to 14 and clientsSinceStereotypeInLobby, which
	/// fall back to false and zero. The allocations first give fixed sizes to the arrays whose
	/// saved values are copied in element by element; fields assigned whole later simply replace
	/// them.
	/// </summary>
	public static void Load (Dictionary<string, object> progressionDict)
	{
		stereotypesUnlocked = new List<int>();
		restaurantsUnlocked = new List<int>();
		conversationsUnlocked = new List<int>();
		middleMiniGamesUnlocked = new List<int>();
		endMiniGamesUnlocked = new List<int>();
		miniGamesFailed = new bool[18];
		restaurantFoodCollected = new bool[15, 20];
		shopItemState = new ShopItemState[100];
		progressionUnlock = new bool[20];
		giftsOwned = new int[40];
		clientsSinceStereotypeInLobby = new int[10];
		
		//first check the version number
		int version_number = System.Convert.ToInt32(progressionDict["version_number"]);
		restaurantsUnlocked = ToolBox.ConvertIListToIntList(progressionDict["restaurants"] as IList);
		stereotypesUnlocked = ToolBox.ConvertIListToIntList(progressionDict["stereotypes"] as IList);
		conversationsUnlocked = ToolBox.ConvertIListToIntList(progressionDict["conversations"] as IList);
		databaseSize = System.Convert.ToInt32(progressionDict["databaseSize"]);
		maxJobStarRating = System.Convert.ToInt32(progressionDict["maxJobStarRating"]);
		radioAdsUnlocked = (bool)progressionDict["radioAdsUnlocked"];
		canKickClients = (bool)progressionDict["canKickClients"];
		houseLevel = System.Convert.ToInt32(progressionDict["houseLevel"]);
		salonUnlocked = (bool)progressionDict["salonUnlocked"];
		salonColouristUnlocked = (bool)progressionDict["salonColouristUnlocked"];
		salonStylistUnlocked = (bool)progressionDict["salonStylistUnlocked"];
		salonHairStylistUnlocked = (bool)progressionDict["salonHairStylistUnlocked"];
		salonBarberUnlocked = (bool)progressionDict["salonBarberUnlocked"];
		salonMakeupArtistUnlocked = (bool)progressionDict["salonMakeupArtistUnlocked"];
		salonCheapGiftsUnlocked = (bool)progressionDict["salonCheapGiftsUnlocked"];
		salonExpensiveGiftsUnlocked = (bool)progressionDict["salonExpensiveGiftsUnlocked"];	
		personalityConversationsUnlocked = (bool)progressionDict["personalityConversationsUnlocked"];
		characterSecretsUnlocked = (bool)progressionDict["characterSecretsUnlocked"];
		guiltyPleasuresUnlocked = (bool)progressionDict["guiltyPleasuresUnlocked"];
		badHabitsUnlocked = (bool)progressionDict["badHabitsUnlocked"];
		
		Dictionary<string, object> dict = progressionDict["foodCollected"] as Dictionary<string, object>;
		// Rows 0 to 11 are required; a missing key or a list shorter than 20 throws.
		for (int j = 0; j < 12; j++)
		{
			string key = string.Format("restaurant{0}", j);
			List<bool> outputList = ToolBox.ConvertIListToBoolList(dict[key] as IList);
			
			for(int i = 0; i < 20; ++i){
				restaurantFoodCollected[j,i] = outputList[i];
			}
		}
		
		//there may not be progress for pizza bar, gym & library...
		try{
			// Rows 12 to 14 may be absent. Any failure while reading them clears all three rows,
			// including a row that loaded before the failure.
			for (int j = 12; j < 15; j++)
			{
				string key = string.Format("restaurant{0}", j);
				List<bool> outputList = ToolBox.ConvertIListToBoolList(dict[key] as IList);
				for(int i = 0; i < 20; ++i){
					restaurantFoodCollected[j,i] = outputList[i];
				}
			}
		} catch {
			for (int j = 12; j < 15; j++)
			{
				for(int i = 0; i < 20; ++i){
					restaurantFoodCollected[j,i] = false;
				}
			}
		}

		giftsOwned = ToolBox.ConvertIListToIntList(progressionDict["giftsOwned"] as IList).ToArray();
		
		List<int> shopItemIntList = ToolBox.ConvertIListToIntList(progressionDict["shopItems"] as IList);
		// Sized from the saved list rather than the 100 allocated above, so the array length
		// follows the save.
		shopItemState = new ShopItemState[shopItemIntList.Count];
		for(int i = 0; i < shopItemIntList.Count; ++i){
			shopItemState[i] = (ShopItemState)shopItemIntList[i];
		}
		
		// Also takes the saved length, so the bound that UnlockProgression checks follows the
		// save.
		progressionUnlock =  ToolBox.ConvertIListToBoolList(progressionDict["progressionUnlock"] as IList).ToArray();

		middleMiniGamesUnlocked = ToolBox.ConvertIListToIntList(progressionDict["middleMiniGames"] as IList);
		endMiniGamesUnlocked = ToolBox.ConvertIListToIntList(progressionDict["endMiniGames"] as IList);
		middleGame = System.Convert.ToInt32(progressionDict["middleGame"]);
		endGame = System.Convert.ToInt32(progressionDict["endGame"]);
		
		// usedAvatarInfo is created here only if it does not exist yet.
		if(usedAvatarInfo == null){
			usedAvatarInfo = new UsedAvatarInformation();
		}
		// Save wrote this value with ExportToString, and the cast requires it to be a string.
		usedAvatarInfo.Import((string)progressionDict["usedAvatarInfo"]);
		
		bool[] miniGamesFailedArray = ToolBox.ConvertIListToBoolList(progressionDict["miniGamesFailed"] as IList).ToArray();
		// Copies into the fixed 18-entry array. A shorter saved list leaves the remaining entries
		// false, and a longer one throws IndexOutOfRangeException.
		for(int i = 0; i < miniGamesFailedArray.Length; ++i){
			miniGamesFailed[i] = miniGamesFailedArray[i];
		}
		
		// Without this key the array stays at the zeros allocated above. When the key is present,
		// the saved list needs at least 10 entries.
		if(progressionDict.ContainsKey("clientsSinceStereotypeInLobby")){
			List<int> clientsList = ToolBox.ConvertIListToIntList(progressionDict["clientsSinceStereotypeInLobby"] as IList);
			for(int i = 0; i < clientsSinceStereotypeInLobby.Length; ++i){
				clientsSinceStereotypeInLobby[i] = clientsList[i];
			}
		}
	}
}
