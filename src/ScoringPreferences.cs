using UnityEngine;

/// <summary>
/// Class to hold preferences references to display preferences
/// </summary>
public class ScoringPreferences : MonoBehaviour
{
    // Two preferences per person "Big Like" & "Small Like"
	public UISprite[] likeIcon; 
	/// <summary>
	/// Two labels per person, in the same index order as likeIcon.
	/// </summary>
	public UILabel[] preference;
}
