/*
 * Debug panel that shows why a matched couple got its date outcome: a graded result, both names,
 * and rows of per-stat scores with their percentage contributions. Each row clones three template
 * labels, one for the stat name, one for the client value and one for the candidate value. The
 * clones are placed one line lower than the previous row. UpdateUI first destroys every cloned
 * label and resets the line position, so it can be called again without rows piling up. Update
 * shows the UI elements only while Top.isDebug or forceOn is set, and ToggleStats switches the
 * information panel on and off.
 */
using UnityEngine;

public class DebugLetterScoring : MonoBehaviour 
{
	/// <summary>
	/// The parent object whose labels ClearStats scans and destroys.
	/// </summary>
	public GameObject informationObject;
	public GameObject uiElementsObject;
	public UILabel dateOutcomeLabel;
	public UILabel categoryNameLabel;
	public UILabel clientNameLabel;
	public UILabel candidateNameLabel;
	
	/// <summary>
	/// Shows the UI elements even when Top.isDebug is off.
	/// </summary>
	public bool forceOn;
	
	/// <summary>
	/// Y position of the first row. Each later row drops by lineSpacing, so with the default
	/// spacing of 40 the rows sit at 120, 80, 40 and so on.
	/// </summary>
	private const float startLinePosY = 120;
	public float lineSpacing = 40;
	/// <summary>
	/// ClearStats sets this back to startLinePosY, and AddStatRow lowers it after each row.
	/// </summary>
	private float currentLinePosY = startLinePosY;
	
	private void Start()
	{
		// The category label serves only as a template for cloning, so it is hidden here;
		// AddStatRow activates each clone.
		NGUITools.SetActive(categoryNameLabel.gameObject, false);	
	}
	
	private void Update()
	{
		// Checked every frame, so a change to Top.isDebug or forceOn shows on the next frame.
		if( Top.isDebug || forceOn )
		{
			NGUITools.SetActive( uiElementsObject, true );
		}
		else
		{
			NGUITools.SetActive( uiElementsObject, false );
		}	
	}
	
	/// <summary>
	/// With no matcher, all matcher-based rows are skipped. Only the outcome, the names, the total
	/// match and the features are shown.
	/// </summary>
	public void UpdateUI( MatchedCoupleInformation coupleInfo )
	{
		UpdateUI( null, coupleInfo );
	}	
	
	public void UpdateUI( CharacterMatcher matcher, MatchedCoupleInformation coupleInfo )
	{
		ClearStats();
		
		// Outcome text is the status name followed by its letter grade, for example
		// "Positive (A)".
		dateOutcomeLabel.text = string.Format( "{0} ({1})" , coupleInfo.relationshipStatus.ToString(), GetGradeFromRelationshipLevel(coupleInfo) );
		// Only Positive shows green; every other status shows red.
		if( coupleInfo.relationshipStatus == CoupleRelationshipStatus.Positive )
		{
			dateOutcomeLabel.color = Color.green;
		}
		else
		{
			dateOutcomeLabel.color = Color.red;
		}
		
		clientNameLabel.text = coupleInfo.client.firstName + " " + coupleInfo.client.lastName;
		candidateNameLabel.text = coupleInfo.candidate.firstName + " " + coupleInfo.candidate.lastName;
		
		AddStatRow( "Total Match", coupleInfo.clientMatchScore.ToString() + "%", coupleInfo.candidateMatchScore.ToString() + "%" ); 
		// Rows made of empty strings act as blank spacer lines.
		AddStatRow( string.Empty, string.Empty, string.Empty );
		
		if( matcher != null )
		{
			int personalityMatch = matcher.PersonalityMatch;
			AddStatRow( "weights(pos,neg)", string.Empty, string.Empty );
			// The same personality score appears in both columns, each followed by its own side's
			// percentages. The weight suffixes read letter_scoring rows by number: 1 here, then 2
			// for job, 3 for hobbies, 4 for guilty pleasure, 5 for bad habit, 6 for horoscope, 9
			// to 11 for the shared rows and 12 for job income.
			AddStatRow( "Personality"+GetWeightValues(1), personalityMatch.ToString() + "/5" + PersonalityString(matcher,1), personalityMatch.ToString() + "/5" + PersonalityString(matcher,2) );
			AddStatRow( string.Empty, string.Empty, string.Empty );
			
			// Coloured rows pass each side's raw score to GetColorForRangeValue, so values from -2
			// to 2 run from red to green.
			AddStatRow( "Job"+GetWeightValues(2), matcher.Character1.JobScore.ToString() + GetPercString(matcher,"job_score_1"), matcher.Character2.JobScore.ToString() + GetPercString(matcher,"job_score_2"), GetColorForRangeValue( matcher.Character1.JobScore), GetColorForRangeValue( matcher.Character2.JobScore) );
			AddStatRow( "Hobby 1"+GetWeightValues(3), matcher.Character1.Hobby1.ToString() + GetPercString(matcher,"hobby_1_1"), matcher.Character2.Hobby1.ToString() + GetPercString(matcher,"hobby_1_2"), GetColorForRangeValue( matcher.Character1.Hobby1), GetColorForRangeValue( matcher.Character2.Hobby1) );
			AddStatRow( "Hobby 2"+GetWeightValues(3), matcher.Character1.Hobby2.ToString() + GetPercString(matcher,"hobby_2_1"), matcher.Character2.Hobby2.ToString() + GetPercString(matcher,"hobby_2_2"), GetColorForRangeValue( matcher.Character1.Hobby2), GetColorForRangeValue( matcher.Character2.Hobby2) );
			AddStatRow( "Hobby 3"+GetWeightValues(3), matcher.Character1.Hobby3.ToString() + GetPercString(matcher,"hobby_3_1"), matcher.Character2.Hobby3.ToString() + GetPercString(matcher,"hobby_3_2"), GetColorForRangeValue( matcher.Character1.Hobby3), GetColorForRangeValue( matcher.Character2.Hobby3) );
			AddStatRow( "Guilty Pleasure"+GetWeightValues(4), matcher.Character1.GuiltyPleasure.ToString() + GetPercString(matcher,"guilty_pleasure_1"), matcher.Character2.GuiltyPleasure.ToString() + GetPercString(matcher,"guilty_pleasure_2"), GetColorForRangeValue( matcher.Character1.GuiltyPleasure), GetColorForRangeValue( matcher.Character2.GuiltyPleasure) );
			AddStatRow( "Bad Habit"+GetWeightValues(5), matcher.Character1.BadHabit.ToString() + GetPercString(matcher,"bad_habit_1"), matcher.Character2.BadHabit.ToString() + GetPercString(matcher,"bad_habit_2"), GetColorForRangeValue( matcher.Character1.BadHabit), GetColorForRangeValue( matcher.Character2.BadHabit) );
			AddStatRow( string.Empty, string.Empty, string.Empty );
			AddStatRow( "Eye Colour Pref Match", matcher.Character1.EyeColourPreference.ToString() + GetPercString(matcher,"eye_colour_pref_1"), matcher.Character2.EyeColourPreference.ToString() + GetPercString(matcher,"eye_colour_pref_2"));
			AddStatRow( "Hair Colour Pref Match", matcher.Character1.HairColourPreference.ToString() + GetPercString(matcher,"hair_colour_pref_1"), matcher.Character2.HairColourPreference.ToString() + GetPercString(matcher,"hair_colour_pref_2"));
			AddStatRow( string.Empty, string.Empty, string.Empty );
			AddStatRow( "Horoscope"+GetWeightValues(6), matcher.Character1.Horoscope.ToString() + GetPercString(matcher,"horoscope_1"), matcher.Character2.Horoscope.ToString() + GetPercString(matcher,"horoscope_2"), GetColorForRangeValue( matcher.Character1.Horoscope), GetColorForRangeValue( matcher.Character2.Horoscope));
			AddStatRow( "Job Income"+GetWeightValues(12),  matcher.Character1.JobIncomeBonus.ToString() + GetPercString(matcher,"job_income_1"), matcher.Character2.JobIncomeBonus.ToString() + GetPercString(matcher,"job_income_2"));
			// These opinion and shared rows put the matcher's single value in the client column
			// and only the percentage in the candidate column.
			AddStatRow( "Horoscope Opinion", matcher.HoroscopeBeliefBonus.ToString() + GetPercString(matcher,"horoscope_belief_1"), GetPercString(matcher,"horoscope_belief_2"));
			AddStatRow( "Wealth Opinion", matcher.ImpressedByMoney.ToString() + GetPercString(matcher,"money_1"), GetPercString(matcher,"money_2") );
			AddStatRow( "Shared Interest"+GetWeightValues(9), matcher.InterestBonus.ToString() + GetPercString(matcher,"interest_match_1"), GetPercString(matcher,"interest_match_2"));
			AddStatRow( "Shared Guilty Pleasure"+GetWeightValues(10), matcher.GuiltyPleasureBonus.ToString() + GetPercString(matcher,"guilty_pleasure_match_1"), GetPercString(matcher,"guilty_pleasure_match_2") );
			AddStatRow( "Shared Job"+GetWeightValues(11), matcher.JobBonus.ToString() + GetPercString(matcher,"job_match_1"), GetPercString(matcher,"job_match_2") );
		}

		AddStatRow( string.Empty, string.Empty, string.Empty );
		AddStatRow( "Best Feature", coupleInfo.clientBestFeature, coupleInfo.candidateBestFeature );
		AddStatRow( "Worst Feature", coupleInfo.clientWorstFeature, coupleInfo.candidateWorstFeature );
	}
	
	/// <summary>
	/// Reads column 3 (positive) and column 2 (negative) of the given letter_scoring row and
	/// returns them as " (pos,neg) ", for example " (1.5,2) ".
	/// </summary>
	private string GetWeightValues( int rowNumber )
	{
		float positive = ToolBox.ParseFloat(ConversationData.letter_scoring[ rowNumber ][ 3 ]);
		float negative = ToolBox.ParseFloat(ConversationData.letter_scoring[ rowNumber ][ 2 ]);

		return " ("+positive+","+negative+") ";
	}
	
	/// <summary>
	/// Plain rows use white for both values.
	/// </summary>
	private void AddStatRow( string statName, string clientStatValue, string candidateStatValue )
	{
		AddStatRow( statName, clientStatValue, candidateStatValue, Color.white, Color.white );
	} 
	
	/// <summary>
	/// Clones each header label under that label's own parent, so the clone copies its styling;
	/// each clone is named after the stat. The row goes at currentLinePosY, keeping the category
	/// label's x and z for the name and using each header's x for its value. currentLinePosY then
	/// drops by lineSpacing for the next row.
	/// </summary>
	private void AddStatRow( string statName, string clientStatValue, string candidateStatValue, Color clientStatColor, Color candidateStatColor )
	{
		GameObject stat = NGUITools.AddChild( categoryNameLabel.transform.parent.gameObject, categoryNameLabel.gameObject );	
		NGUITools.SetActive( stat, true );
		UILabel label = stat.GetComponent<UILabel>();
		label.text = statName;
		label.transform.parent = categoryNameLabel.transform.parent;
		label.name = statName;
		
		GameObject clientStat = NGUITools.AddChild( clientNameLabel.transform.parent.gameObject, clientNameLabel.gameObject );
		UILabel clientStatLabel = clientStat.GetComponent<UILabel>();
		clientStatLabel.text = clientStatValue;
		clientStatLabel.color = clientStatColor;
		clientStatLabel.transform.parent = clientNameLabel.transform.parent;
		clientStatLabel.name = statName;
		
		GameObject candidateStat = NGUITools.AddChild( candidateNameLabel.transform.parent.gameObject, candidateNameLabel.gameObject );
		UILabel candidateStatLabel = candidateStat.GetComponent<UILabel>();
		candidateStatLabel.text = candidateStatValue;
		candidateStatLabel.color = candidateStatColor;
		candidateStatLabel.transform.parent = candidateNameLabel.transform.parent;
		candidateStatLabel.name = statName;
		
		Vector3 pos = categoryNameLabel.transform.localPosition;
		pos.y = currentLinePosY;
		label.transform.localPosition = pos;
		
		pos.x = clientNameLabel.transform.localPosition.x;
		clientStat.transform.localPosition = pos;
		
		pos.x = candidateNameLabel.transform.localPosition.x;
		candidateStat.transform.localPosition =  pos;
		
		currentLinePosY -= lineSpacing;
	}
	
	/// <summary>
	/// Places the two stereotype texts in cyan at a fixed y of 180 under the client and candidate
	/// columns. Unlike AddStatRow, it does not move currentLinePosY.
	/// </summary>
	private void AddStereotypes( string clientStereotype, string candidateStereotype ) 
	{
		GameObject clientStat = NGUITools.AddChild( clientNameLabel.transform.parent.gameObject, clientNameLabel.gameObject );
		UILabel clientStatLabel = clientStat.GetComponent<UILabel>();
		clientStatLabel.text = clientStereotype;
		clientStatLabel.color = Color.cyan;
		clientStatLabel.transform.parent = clientNameLabel.transform.parent;
		clientStatLabel.name = clientStereotype;
		
		GameObject candidateStat = NGUITools.AddChild( candidateNameLabel.transform.parent.gameObject, candidateNameLabel.gameObject );
		UILabel candidateStatLabel = candidateStat.GetComponent<UILabel>();
		candidateStatLabel.text = candidateStereotype;
		candidateStatLabel.color = Color.cyan;
		candidateStatLabel.transform.parent = candidateNameLabel.transform.parent;
		candidateStatLabel.name = candidateStereotype;
		
		Vector3 pos = clientNameLabel.transform.localPosition;
		pos.y = 180;
		clientStat.transform.localPosition = pos;
		
		pos.x = candidateNameLabel.transform.localPosition.x;
		candidateStat.transform.localPosition = pos;
	}
	
	/// <summary>
	/// Shows each level minus one as stars, so a level of 4 reads "3 Stars", at a fixed y of 150 in
	/// both columns.
	/// </summary>
	private void AddSuccessLevel( int clientSuccessLevel, int candidateSuccessLevel )
	{
		GameObject clientStat = NGUITools.AddChild( clientNameLabel.transform.parent.gameObject, clientNameLabel.gameObject );
		UILabel clientStatLabel = clientStat.GetComponent<UILabel>();
		clientStatLabel.text = ( clientSuccessLevel - 1 ).ToString() + " Stars";
		clientStatLabel.color = Color.yellow;
		clientStatLabel.transform.parent = clientNameLabel.transform.parent;
		clientStatLabel.name = clientStatLabel.text;
		
		GameObject candidateStat = NGUITools.AddChild( candidateNameLabel.transform.parent.gameObject, candidateNameLabel.gameObject );
		UILabel candidateStatLabel = candidateStat.GetComponent<UILabel>();
		candidateStatLabel.text = ( candidateSuccessLevel - 1 ).ToString() + " Stars";
		candidateStatLabel.color = Color.yellow;
		candidateStatLabel.transform.parent = candidateNameLabel.transform.parent;
		candidateStatLabel.name = candidateStatLabel.text;
		
		Vector3 pos = clientNameLabel.transform.localPosition;
		pos.y = 150;
		clientStat.transform.localPosition = pos;
		
		pos.x = candidateNameLabel.transform.localPosition.x;
		candidateStat.transform.localPosition = pos;
	}
	
	/// <summary>
	/// Flips the information panel's active state each call.
	/// </summary>
	public void ToggleStats()
	{
		bool isActive = informationObject.activeSelf;
		NGUITools.SetActive( informationObject, !isActive );
	}
	
	/// <summary>
	/// Values outside -2 to 2 fall back to white, the same as 0.
	/// </summary>
	private Color GetColorForRangeValue( int val )
	{
		switch( val )
		{
		case 2: 	return Color.green;
		case 1:		return new Color( 0, 1, 0.42f );
		case 0:		return Color.white;
		case -1:	return new Color( 1, 0.43f, 0 );
		case -2:	return Color.red;
		default:	return Color.white;
		}	
	}
	
	/// <summary>
	/// GetComponentsInChildren only finds active components, so the panel is switched on for the
	/// scan and then returned to its earlier state. The four header and template labels are kept,
	/// every other label is destroyed, and the row position is reset.
	/// </summary>
	private void ClearStats()
	{
		bool wasActive = informationObject.activeSelf;
		if( !wasActive )
		{
			NGUITools.SetActive( informationObject, true );
		}
		UILabel[] labels = informationObject.GetComponentsInChildren<UILabel>();
		for( int i = labels.Length-1; i >= 0; i-- )
		{
			if( labels[i] != categoryNameLabel
				&& labels[i] != clientNameLabel
				&& labels[i] != candidateNameLabel
				&& labels[i] != dateOutcomeLabel
				)
			{
				Destroy( labels[i].gameObject );
			}
		}
		
		currentLinePosY = startLinePosY;
		if( !wasActive )
		{
			NGUITools.SetActive( informationObject, false );
		}
	}
	
	/// <summary>
	/// Maps the couple's relationship level from -5 to 5 to a letter grade. Both 1 and 0 give C,
	/// and any value outside the range gives U.
	/// </summary>
	private string GetGradeFromRelationshipLevel( MatchedCoupleInformation coupleInfo )
	{
		int relationshipLevel = coupleInfo.GetRelationshipLevelForCouple();
		switch( relationshipLevel )
		{
		case 5: // A+
			return "A+";
		case 4: // "A"
			return "A";
		case 3: // "B+"
			return "B+";
		case 2: // "B"
			return "B";
		case 1:
		case 0:
			return "C";
		case -5: // "F"
			return "F";
		case -4: // "E-"
			return "E-";
		case -3: // "E"
			return "E";
		case -2: // "D-"
			return "D-";
		case -1: // "D"
			return "D";
		default:
			return "U";
		}
	}
	/// <summary>
	/// Returns " : 12.34%" for a positive entry and " : -12.34%" for a negative one. It returns "
	/// (?)" when the key is missing from the matcher's percentage dictionary.
	/// </summary>
	private string GetPercString( CharacterMatcher matcher, string key )
	{
		if( matcher.PercentageDictionary.ContainsKey( key ) )
		{
			if( matcher.PercentageDictionary[key].positive )
			{
				return " : " + matcher.PercentageDictionary[key].percentage.ToString("F2") + "%";
			}
			else
			{
				return " : -" + matcher.PercentageDictionary[key].percentage.ToString("F2") + "%";
			}
		}
		return " (?)";
	}
	
	/// <summary>
	/// Builds " : pos,neg" from the personality_positive_ and personality_negative_ entries for the
	/// given side, 1 for the client and 2 for the candidate. For example, it can return " :
	/// 12.50%,-3.00%". A missing entry shows " (?)" in its place.
	/// </summary>
	private string PersonalityString( CharacterMatcher matcher, int index ) 
	{
		string pos = string.Empty;
		string neg = string.Empty;
		if( matcher.PercentageDictionary.ContainsKey( "personality_positive_"+index ) )
		{
			pos = matcher.PercentageDictionary[ "personality_positive_"+index ].percentage.ToString("F2") + "%";
		}
		else
		{
			pos = " (?)";
		}
		if( matcher.PercentageDictionary.ContainsKey( "personality_negative_"+index ) ) 
		{
			neg = "-" + matcher.PercentageDictionary[ "personality_negative_"+index ].percentage.ToString("F2") + "%";
		}
		else
		{
			neg = " (?)";
		}
		return " : " + pos + "," + neg + string.Empty;
	}
}
