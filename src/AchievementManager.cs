/*
 * Tracks which achievements the player has unlocked, mirrors each new unlock to the social service
 * and analytics, and works out progress toward each achievement. Unlocks live in a hashtable keyed
 * by achievement ID, which Save and Load turn into a versioned dictionary and back. Progress is
 * first taken from a list of stat comparisons, built on first use, that each tie an ID to a named
 * stat and a target. If no comparison matches, progress falls back to counting progression flags
 * for mini-games and restaurant dishes. Clear empties both the unlocks and the comparison list,
 * and marks the list to be rebuilt on the next progress query.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;

public class AchievementManager
{
	private static readonly int saveVersionNumber = 1;
	public static readonly int totalNumberOfAchievements = 30;
	
	/// <summary>
	/// Maps achievement ID to a bool. UnlockAchievement only ever stores true, while Load stores
	/// whatever bool each saved entry holds.
	/// </summary>
	private Hashtable hashtable = new Hashtable();
	
	/// <summary>
	/// Set by SetupAchievementStatComparisons and reset by Clear. GetAchievementProgress checks it
	/// so the list is built once after each reset.
	/// </summary>
	private bool comparisonsSetup = false;
	private List< AchievementStatComparison > comparisons = new List<AchievementStatComparison>();
	
	public AchievementManager() 
	{
	}

	/// <summary>
	/// Counts stored entries, not only the entries whose value is true.
	/// </summary>
	public int AmountUnlocked
	{
		get
		{
			return hashtable.Count;
		}
	}
	
	/// <summary>
	/// Returns true only for a first unlock. The ID is stored before the social and analytics
	/// calls, so a repeat call for the same ID returns false and reports nothing again.
	/// </summary>
	public bool UnlockAchievement( string achievementID )
	{
		if( IsUnlocked( achievementID ) )
		{
			return false;
		}
		hashtable.Add( achievementID, true );
		SocialStuff.UnlockAchievement( achievementID );
		Top.Instance.playerStats.Analytics.AchievementEarned( achievementID );
		return true;
	}
	
	public bool IsUnlocked( string achievementID )
	{
		return hashtable.ContainsKey( achievementID );  
	}
	
	/// <summary>
	/// Pushes each locally stored true entry that the social service does not already report as
	/// unlocked, so unlocks earned offline reach it later.
	/// </summary>
	public void SyncOfflineAchievements()
	{
		foreach( string achievementID in hashtable.Keys )
		{
			bool unlockedLocal = (bool)hashtable[ achievementID ];
			if( unlockedLocal )
			{
				if( !SocialStuff.IsAchievementUnlocked( achievementID ) )
				{
					SocialStuff.UnlockAchievement( achievementID );
				}
			}
		}
	}
	
	public List<string> GetUnlockList()
	{
		List<string> unlockList = new List<string>();
		foreach( string achievementID in hashtable.Keys )
		{
			unlockList.Add( achievementID );
		}
		return unlockList;
	}
	
	/// <summary>
	/// Produces {"version_number": 1, "data": {ID: bool, ...}}, which is the shape Load reads back.
	/// </summary>
	public Dictionary< string, object > Save()
	{
		Dictionary<string, object> savedDictionary = new Dictionary<string,object>();
		
		savedDictionary.Add( "version_number", saveVersionNumber );
		
		Dictionary<string, object> data = new Dictionary<string,object>();
		
		foreach( string achievementID in hashtable.Keys )
		{
			data.Add( achievementID, hashtable[ achievementID ] );
		}
		
		savedDictionary.Add( "data", data );
		
		return savedDictionary;
	}
	
	/// <summary>
	/// Replaces the current unlocks with the saved ones. A missing key or a non-bool value throws.
	/// The hashtable is already cleared by then, so only the entries read before the failure
	/// remain.
	/// </summary>
	public void Load( Dictionary< string, object > dict )
	{
		hashtable.Clear();
		int version = System.Convert.ToInt32( dict[ "version_number" ] );
		
		Dictionary<string, object> dataDict = dict[ "data" ] as Dictionary<string,object>;
		
		foreach( string achievementID in dataDict.Keys )
		{
			hashtable.Add( achievementID, (bool)dataDict[ achievementID ] );	
		}
	}
	
	public void Clear()
	{
		hashtable.Clear();
		comparisons.Clear();
		comparisonsSetup = false;
	}
	
	/// <summary>
	/// Walks each row of ConversationData.achievements, taking column 0 as the ID. Achievements
	/// with no known target (0) are skipped. Unlocked ones are reported as complete, so a stat of 7
	/// toward 10 on an unlocked achievement is sent as 10/10.
	/// </summary>
	public void UpdateSocialAchievementProgress()
	{
		for( int i = 0; i < ConversationData.achievements.Length; ++i )
		{
			string achievementID = ConversationData.achievements[ i ][ 0 ];

			int current, target;
			GetAchievementProgress( achievementID, out current, out target );

			if( current >= 0 && target > 0 )
			{
				if( IsUnlocked( achievementID ) )
				{
					current = target;
				}
				SocialStuff.UpdateAchievementProgress( achievementID, current, target );
			}
		}
	}
	
	public void GetAchievementProgress( string achievementID, out int current, out int target )
	{
		if( !comparisonsSetup )
		{
			SetupAchievementStatComparisons();
		}
		
		current = 0;
		target = 0;
		
		// Do the simple cases (character poking, dates completed, babies created, etc.)
		for( int i = 0; current == 0 && target == 0  && i < comparisons.Count; ++i )
		{
			// Every listed comparison target is above zero, so the loop condition ends the search
			// after the first matching comparison.
			if( comparisons[ i ].AchievementID == achievementID )
			{
				comparisons[ i ].GetProgressAsCurrentAndTarget( out current, out target );
			}
		}
		
		// If current and target are empty, then this is a special case
		if( current == 0 && target == 0 )
		{
			// Counts the set flags against the total number of flags, so 3 failed out of 10 gives
			// 3/10.
			if( achievementID == "#achievement16" )
			{
				for( int i = 0; i < Progression.miniGamesFailed.Length; ++i )
				{
					if( Progression.miniGamesFailed[ i ] )
					{
						current ++;
					}
				}
				target = Progression.miniGamesFailed.Length;
			}
			else if( achievementID == "#achievement17" )
			{
				current = 0;
				// Scans a 15 by 20 grid of restaurant dish flags, which is why the target is the
				// full 300.
				for( int r = 0; r < 15; ++r )
				{
					for( int f = 0; f < 20; ++f )
					{
						if( Progression.restaurantFoodCollected[ r, f ] )
						{
							current ++;
						}
					}			
				}
				target = 300;
			}
			else
			{
				// Stays 0 when the ID is absent from the table. That falls outside the 1 to 12
				// range below and leaves progress at 0/0, which UpdateSocialAchievementProgress
				// skips.
				int achievementIndex = 0;
				for( int i = 0; i < ConversationData.achievements.Length; ++i )
				{
					if( ConversationData.achievements[ i ][ 0 ] == achievementID )
					{
						achievementIndex = i;
						break;
					}
				}
					
				// Table rows 1 to 12 map to restaurants 0 to 11. For example, row 5 counts the 20
				// dish flags of restaurant 4.
				if( achievementIndex >= 1 && achievementIndex < 13 )
				{
					int restaurantNumber = achievementIndex - 1;
					for( int f = 0; f < 20; ++f )
					{
						if( Progression.restaurantFoodCollected[ restaurantNumber, f ] )
						{
							current ++;
						}
					}
					target = 20;
				}
			}
		}
	}

	/// <summary>
	/// Each entry ties an achievement ID to a stat name and to the stat value that completes it.
	/// </summary>
	private void SetupAchievementStatComparisons()
	{
		comparisons.Clear();
		
		comparisons.Add( new AchievementStatComparison( "#achievement13", "Abandonments", 10 ) );
		comparisons.Add( new AchievementStatComparison( "#achievement14", "Facebook Friends Matched", 3 ) );
		comparisons.Add( new AchievementStatComparison( "#achievement15", "Cat Bonus", 25 ) );
		comparisons.Add( new AchievementStatComparison( "#achievement23", "Same Sex Couples", 50 ) );
		comparisons.Add( new AchievementStatComparison( "#achievement25", "Characters Poked", 1000 ) );
		comparisons.Add( new AchievementStatComparison( "#achievement28", "Dates Completed", 100 ) );
		comparisons.Add( new AchievementStatComparison( "#achievement29", "Babies Made", 50 ) );
		
		comparisonsSetup = true;
	}
}

public class AchievementStatComparison
{
	private string achievementID;
	private string statName;
	
	private int targetValue;
	
	public AchievementStatComparison( string achID, string statName, int targetValue )
	{
		this.achievementID = achID;
		
		this.statName = statName;
		this.targetValue = targetValue;
	}
	
	public string AchievementID
	{
		get
		{
			return achievementID;
		}
	}
	
	public void GetProgressAsCurrentAndTarget( out int current, out int target )
	{
		// The cast truncates the stat to an int, so 9.9 becomes 9.
		current = (int)Top.Stats.GetStatValue( statName );
		target = targetValue;
	}
}
