using UnityEngine;

/// <summary>
/// Shows the matcher's scores and personality matches for two characters side by side.
/// </summary>
public class CharacterMatch : MonoBehaviour {

	//The amount of similarity and difference between the two personalities
	
	//The bio with personality and interests for the two personalities
	public Bio leftBio, rightBio;

	//The match value between one personality and another
	public UILabel[] bioMatch;

	//The difference value between one personality and another
	public UILabel[] bioDifference;
	private float[] bioDiff;

	//Totals for character 1 and 2 match
	public UILabel totalPersonalityMatch;
	public UILabel totalPersonalityDifference;

	//scores for personality -- match when it matters

	//My dude scores
	public UILabel[] myLeftScores;
	public UILabel[] leftScores;

	//Other guy scores
	public UILabel[] myRightScores;
	public UILabel[] rightScores;

	//middle scores
	public UILabel[] centerScores;

	//Total left and right scores -- left + right / 2 = total scores
	public UILabel totalLeftScores;
	public UILabel totalRightScores;
	public UILabel totalScore;

	//scores for prefrences -- match all the same
	
	//My dude scores
	public UILabel[] leftPrefScores;

	//Other guy scores
	public UILabel[] rightPrefScores;

	//Middle scores
	public UILabel[] centerPrefScores;

	public void MatchPersonalities(Character left, Character right)
	{
		CharacterMatcher matcher = new CharacterMatcher();
		matcher.MatchCharacters(left, right);

		//JOB
		leftScores[0].text = matcher.Character1.JobScore + "";
		leftScores[0].color = ColorHobbyScore(leftScores[0].text);

		rightScores[0].text = matcher.Character2.JobScore + "";
		rightScores[0].color = ColorHobbyScore(rightScores[0].text);

		//HOBBIES
		leftScores[1].text = matcher.Character1.Hobby1 + "";
		leftScores[1].color = ColorHobbyScore(leftScores[1].text);

		leftScores[2].text = matcher.Character1.Hobby2 + "";
		leftScores[2].color = ColorHobbyScore(leftScores[2].text);

		leftScores[3].text = matcher.Character1.Hobby3 + "";
		leftScores[3].color = ColorHobbyScore(leftScores[3].text);

		rightScores[1].text = matcher.Character2.Hobby1 + "";
		rightScores[1].color = ColorHobbyScore(rightScores[1].text);

		rightScores[2].text = matcher.Character2.Hobby2 + "";
		rightScores[2].color = ColorHobbyScore(rightScores[2].text);

		rightScores[3].text = matcher.Character2.Hobby3 + "";
		rightScores[3].color = ColorHobbyScore(rightScores[3].text);

		//GUILTY PLEASURE
		leftScores[4].text = matcher.Character1.GuiltyPleasure + "";
		leftScores[4].color = ColorHobbyScore(leftScores[4].text);

		rightScores[4].text = matcher.Character2.GuiltyPleasure + "";
		rightScores[4].color = ColorHobbyScore(rightScores[4].text);

		//BAD HABIT
		leftScores[5].text = matcher.Character1.BadHabit + "";
		leftScores[5].color = ColorHobbyScore(leftScores[5].text);
		
		rightScores[5].text = matcher.Character2.BadHabit + "";
		rightScores[5].color = ColorHobbyScore(rightScores[5].text);

		//Personality Match
		leftBio.Populate(left);
		rightBio.Populate(right);
		for(int i = 0; i < 5; i++)
		{
			// Traits count as matching when both bios show the same sprite in that slot.
			if(leftBio.personality[i].spriteName == rightBio.personality[i].spriteName)
				bioMatch[i].text = ConversationData.gameText["#matchtext"].ToString();
			else
				bioMatch[i].text = ConversationData.gameText["#nomatchtext"].ToString();
		}

		totalPersonalityMatch.text = matcher.PersonalityMatch + ConversationData.gameText["#percentmatchtext"].ToString() ;

		// The array is new each call, so every entry is 0 and each difference shows "0%".
		bioDiff = new float[5];
		bioDifference[0].text = ConversationData.gameText["#differencetext"].ToString() + bioDiff[0].ToString ("F0") + "%";

		bioDifference[1].text = ConversationData.gameText["#differencetext"].ToString() + bioDiff[1].ToString ("F0") + "%";

		bioDifference[2].text = ConversationData.gameText["#differencetext"].ToString() + bioDiff[2].ToString ("F0") + "%";

		bioDifference[3].text = ConversationData.gameText["#differencetext"].ToString() + bioDiff[3].ToString ("F0") + "%";

		bioDifference[4].text = ConversationData.gameText["#differencetext"].ToString() + bioDiff[4].ToString ("F0") + "%";

		// The interest bonus label (centerScores[4]) is shown only when the bonus is positive.
		if(matcher.InterestBonus > 0)
		{
			NGUITools.SetActive(centerScores[4].gameObject, true);
		}
		else
		{
			NGUITools.SetActive(centerScores[4].gameObject, false);	
		}

		if(matcher.GuiltyPleasureBonus > 0)
		{
			NGUITools.SetActive(centerScores[2].gameObject, true);
			centerScores[2].text = ConversationData.gameText["#matchtext"].ToString();
			centerScores[2].color = UnityEngine.Color.white;
		}
		else
		{
			NGUITools.SetActive(centerScores[2].gameObject, false);	
		}

		// Average of the five differences; while they are all zero this shows 0%.
		totalPersonalityDifference.text = "avg. difference " + ((bioDiff[0] + bioDiff[1] + bioDiff[2] + bioDiff[3] + bioDiff[4])/5F).ToString("F0") + "%";


		//total scores
		totalLeftScores.text = matcher.Character1.TotalMatchScore + "pts";
		totalRightScores.text = matcher.Character2.TotalMatchScore + "pts";

		// The overall score is the mean of both totals. For example, 7 and 4 give 5.5, and "F0"
		// shows 6.
		float fTotalScore = (matcher.Character1.TotalMatchScore + matcher.Character2.TotalMatchScore)/2F;
		totalScore.text = fTotalScore.ToString("F0") + "pts";
	}

	//Colour dependant on the score
	private Color ColorHobbyScore(string score)
	{
		// Scores above 1 are dark green, above 0 up to 1 light green, below -1 dark red, below 0
		// down to -1 pale red, and exactly 0 yellow.
		float fScore = ToolBox.ParseFloat(score);

		//DED
		if(fScore > 1)
			return new Color(0, 0.5882353f, 0);
		//GOOD
		if(fScore > 0)
			return new Color(0.19607843f, 1, 0.19607843f);
		//BAD
		if(fScore < -1)
			return new Color(0.5019608f, 0, 0);
		// A value of 1.02 is above the 0 to 1 colour range; Unity does not clamp Color components
		// here.
		if(fScore < 0)
			//OK
			return new Color(1.02f, 0.5019608f, 0.5019608f);

		return Color.yellow;
	}

	private Color ColorBadHabitScore(string score)
	{
		// Any positive score is green, any negative score dark red, and zero yellow.
		float fScore = ToolBox.ParseFloat(score);

		//DED
		if(fScore > 0)
			return new Color(0, 0.5882353f, 0);
		//GOOD
		if(fScore < 0)
			return new Color(0.5019608f, 0, 0);
		
		return Color.yellow;
	}
}
