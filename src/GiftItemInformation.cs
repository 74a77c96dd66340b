using UnityEngine;

/// <summary>
/// Data holder for one gift item.
/// </summary>
public class GiftItemInformation {

	public int itemNumber;	// for selection
	public string name;		// to display in label
	public int cost;		// for shop and purchasing
	public int owned;	// for owning in game
	public string category;	// for icon and sorting


}
