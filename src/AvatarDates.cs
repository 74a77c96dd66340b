/*
 * Keeps a list of date records for a character, read from and written to the JSON string in the
 * character's avatarDates field. The string wraps the list as {"version_number": 1, "data":
 * {"dates": [...]}}, and AvatarDateEntry serialises each entry. MergeCharacterDates combines an
 * online and a local character's records, dropping repeats with AvatarDateEntry.Compare, a
 * field-by-field equality check. It then writes the combined list back to the online character.
 * Parsing appends to the current list, so callers reset it first when they want a fresh load.
 */
using MiniJSON;
using System.Collections.Generic;

using UnityEngine;

public class AvatarDates
{
	private static readonly int saveVersionNumber = 1;
	
	public BetterList<AvatarDateEntry> dateEntries = new BetterList<AvatarDateEntry>();
	
	public AvatarDates()
	{
	}
	
	public void Reset()
	{
		dateEntries.Clear();
	}
	
	/// <summary>
	/// The result is the online entries followed by the local entries not among them, and it is
	/// written back onto the online character.
	/// </summary>
	public void MergeCharacterDates( Character onlineCharacter, Character localCharacter )
	{
		// We're going to merge the character's dates
		Reset();
		
		// Online entries go in first and are not filtered, so any duplicates already in the online
		// string stay.
		UpdateDates( onlineCharacter );
		
		// A separate instance parses the local string, so its entries can be tested one at a time
		// against the merged list.
		AvatarDates localDates = new AvatarDates();
		localDates.UpdateDates( localCharacter );
		for( int i = 0; i < localDates.dateEntries.size; ++i )
		{
			// Each local entry is checked against the list as it grows, so two identical local
			// entries are added only once.
			if( !HasEntry( localDates.dateEntries[ i ] ) )
			{
				dateEntries.Add( localDates.dateEntries[ i ] );
			}
		}
		
		onlineCharacter.avatarDates = WriteDatesToString();
	}
	
	/// <summary>
	/// A linear scan using Compare, so a merge costs roughly the product of the two list sizes.
	/// </summary>
	private bool HasEntry( AvatarDateEntry entry )
	{
		for( int i = 0; i < dateEntries.size; ++i )
		{
			if( dateEntries[ i ].Compare( entry ) )
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A null or empty string adds nothing and leaves the list as it was.
	/// </summary>
	public void UpdateDates( Character character )
	{
		if( !string.IsNullOrEmpty( character.avatarDates ) )
		{
			UpdateDatesFromString( character.avatarDates );
		}
	}
	
	public string WriteDatesToString()
	{
		Dictionary<string, object> root = new Dictionary<string, object>();

		List<object> datesList = new List<object>();
		for( int i = 0; i < dateEntries.size; ++i )
		{
			datesList.Add( dateEntries[ i ].Serialise() );
		}
		root.Add( "dates", datesList );
		
		Dictionary<string,object> saveDict = new Dictionary<string, object>();
		saveDict.Add( "version_number", saveVersionNumber );
		saveDict.Add( "data", root );
		
		return Json.Serialize( saveDict );
	}
	
	/// <summary>
	/// Any failure is logged and swallowed, whether malformed JSON, a missing key or a wrong type.
	/// Entries parsed before the failure stay in the list; the failing entry is not added.
	/// </summary>
	private void UpdateDatesFromString( string datesString )
	{
		try
		{
			Dictionary<string, object> loadDict = Json.Deserialize(datesString) as Dictionary<string, object>;
			Dictionary<string, object> root = loadDict[ "data" ] as Dictionary<string, object>;

			List<object> datesList = root[ "dates" ] as List<object>;
			for( int i = 0; i < datesList.Count; ++i )
			{
				AvatarDateEntry newEntry = new AvatarDateEntry();
				newEntry.Deserialise( datesList[ i ] as Dictionary<string, object> );
				dateEntries.Add( newEntry );
			}
		}
		catch
		{
			Debug.LogError( "Failed to deserialize avatar date information" );
		}
	}
}

/// <summary>
/// One date's record. Several JSON keys in Serialise differ from the field names (gift, restaurant,
/// character, candCompatibility, showCompatibility), and Deserialise must read the same keys.
/// </summary>
public class AvatarDateEntry
{
	public string playerID;
	
	public bool wasClient;
	public int dateNumber = 1;
	public int liesTold;
	public int giftNumber = -1;
	
	public int restaurantNumber;
	public string dishKeyStr = string.Empty;
	public bool likedDish;
	
	public int middleMiniGameNumber = -1;
	public bool middleMiniGameSuccess;
	
	public int endMiniGameNumber = -1;
	public bool endMiniGameSuccess;
	
	public bool walkout;
	public DateType dateResult;
	
	public string otherCharacterDataStr;

	// Compatibility
	public int clientCompatibility = -1; // Haven't set this yet
	public int candidateCompatibility = -1; // Haven't set this yet
	public bool showFinalCompatibility = true;
	
	/// <summary>
	/// dateResult is written as its integer value, and Deserialise converts it back to the enum.
	/// </summary>
	public Dictionary<string, object> Serialise()
	{
		Dictionary<string, object> data = new Dictionary<string,object>();
		
		data.Add( "playerID", playerID );
		data.Add( "character", otherCharacterDataStr );
		data.Add( "wasClient", wasClient );
		data.Add( "dateNumber", dateNumber );
		data.Add( "liesTold", liesTold );
		data.Add( "gift", giftNumber );
		data.Add( "restaurant", restaurantNumber );
		data.Add( "dishKey", dishKeyStr );
		data.Add( "likedDish", likedDish );
		data.Add( "middleMiniGame", middleMiniGameNumber );
		data.Add( "endMiniGame", endMiniGameNumber );
		data.Add( "middleMiniGameSuccess", middleMiniGameSuccess );
		data.Add( "endMiniGameSuccess", endMiniGameSuccess );
		data.Add( "walkout", walkout );
		data.Add( "dateResult", (int)dateResult );
		
		data.Add( "clientCompatibility", clientCompatibility );
		data.Add( "candCompatibility", candidateCompatibility );
		data.Add( "showCompatibility", showFinalCompatibility );
		
		return data;
	}
	
	/// <summary>
	/// Numbers go through Convert.ToInt32 because the parsed JSON can return them as a wider
	/// numeric type, where a direct int cast would fail. Strings and bools are cast directly. Every
	/// key must be present, or a KeyNotFoundException is thrown.
	/// </summary>
	public void Deserialise( Dictionary<string, object> dataDict )
	{
		playerID = (string)dataDict[ "playerID" ];
		otherCharacterDataStr = (string)dataDict[ "character" ];
		wasClient = (bool)dataDict[ "wasClient" ];
		dateNumber = System.Convert.ToInt32(dataDict[ "dateNumber" ]);
		liesTold = System.Convert.ToInt32(dataDict[ "liesTold" ]);
		giftNumber = System.Convert.ToInt32(dataDict[ "gift" ]);
		restaurantNumber = System.Convert.ToInt32(dataDict[ "restaurant" ]);
		dishKeyStr = (string)dataDict[ "dishKey" ];
		likedDish = (bool)dataDict[ "likedDish" ];
		middleMiniGameNumber = System.Convert.ToInt32(dataDict[ "middleMiniGame" ]);
		endMiniGameNumber = System.Convert.ToInt32(dataDict[ "endMiniGame" ]);
		middleMiniGameSuccess = (bool)dataDict[ "middleMiniGameSuccess" ];
		endMiniGameSuccess = (bool)dataDict[ "endMiniGameSuccess" ];
		walkout = (bool)dataDict[ "walkout" ];
		dateResult = (DateType)System.Convert.ToInt32(dataDict[ "dateResult" ]);
		
		clientCompatibility = System.Convert.ToInt32(dataDict[ "clientCompatibility" ]);
		candidateCompatibility = System.Convert.ToInt32(dataDict[ "candCompatibility" ]);
		showFinalCompatibility = (bool)dataDict[ "showCompatibility" ];
	}
	
	/// <summary>
	/// True only when every field matches. Strings compare by value, so two separately parsed
	/// copies of the same record count as equal.
	/// </summary>
	public bool Compare( AvatarDateEntry entry )
	{
		return
			playerID == entry.playerID &&
			wasClient == entry.wasClient &&
			dateNumber == entry.dateNumber &&
			liesTold == entry.liesTold &&
			giftNumber == entry.giftNumber &&
			restaurantNumber == entry.restaurantNumber &&
			dishKeyStr == entry.dishKeyStr &&
			likedDish == entry.likedDish &&
			middleMiniGameNumber == entry.middleMiniGameNumber &&
			middleMiniGameSuccess == entry.middleMiniGameSuccess &&
			endMiniGameNumber == entry.endMiniGameNumber &&
			endMiniGameSuccess == entry.endMiniGameSuccess &&
			walkout == entry.walkout &&
			dateResult == entry.dateResult &&
			clientCompatibility == entry.clientCompatibility &&
			candidateCompatibility == entry.candidateCompatibility &&
			showFinalCompatibility == entry.showFinalCompatibility &&
			otherCharacterDataStr == entry.otherCharacterDataStr;
	}
}
