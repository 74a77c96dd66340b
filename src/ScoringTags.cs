using UnityEngine;

/// <summary>
/// Class to hold references to display tags for a person
/// </summary>
public class ScoringTags : MonoBehaviour
{
	public UILabel occupationLevel; // Level
	public UILabel[] personalityPercent; // Personality Percentages
	
	/// <summary>
	/// Only the level label is set; personalityPercent is untouched here.
	/// </summary>
	public void FillHobbyTags( Character character )
	{
        occupationLevel.text = "L:" + character.successLevel;
	}
}
