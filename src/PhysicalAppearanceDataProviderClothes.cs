/// <summary>
/// This class extend PhysicalAppearanceDataProvider and contains the info relevant to the appearance of the candidate
/// </summary>
public class PhysicalAppearanceDataProviderClothes : PhysicalAppearanceDataProvider
{
	//The basic idea behind the inherited classes is that they are suppled a series of integers (ints) that indicate
	//the dialogue that they should play that reacts to a given choice

	int[] start = { 1 };
	/// <summary>
	/// Each array lists line indices into the conversation data. The opinion getters below pair the
	/// suffixes DR, R, Y, G and DG with scores -2, -1, 0, 1 and 2.
	/// </summary>
	int[] candidateOpinionDR = { 2, 3 };
	int[] candidateOpinionR = { 4, 5 };
	int[] candidateOpinionY = { 6, 7 };
	int[] candidateOpinionG = { 8, 9 };
	int[] candidateOpinionDG = { 10, 11 };
	int[] candidateQuestion = { 12 };
	/// <summary>
	/// choice is a single index returned by GetChoice, unlike the other entries, which are arrays.
	/// </summary>
	int choice = 13;
	int[] clientOpinionDR = { 14, 15 };
	int[] clientOpinionR = { 16, 17 };
	int[] clientOpinionY = { 18, 19 };
	int[] clientOpinionG = { 20, 21 };
	int[] clientOpinionDG = { 22, 23 };
	int[] alreadyAsked = { 24 };
	int[] caughtLying = { 25 };
	int[] sameClothesStyle = {26};
	int[] samePositive = {27, 28};
	int[] sameNegative = {29, 30};

	public override int[] GetDialogueStart()
	{
		return start;
	}
	
	public override int[] GetDialogueCandidateOpinion(int score)
	{
		// Maps a score from -2 to 2 to its pair of lines; for example, 1 returns {8, 9}. Any other
		// value logs a message and falls back to the start line {1}.
		switch(score)
		{
		case 2:
			return candidateOpinionDG;
		case 1:
			return candidateOpinionG;
		case 0:
			return candidateOpinionY;
		case -1:
			return candidateOpinionR;
		case -2:
			return candidateOpinionDR;
		default:
			UnityEngine.Debug.Log("error with candidate opinion");
			return start;
		}
	}
	
	public override int[] GetDialogueClientOpinion(int score)
	{
		// Same mapping for the client's lines; for example, -1 returns {16, 17}. Out-of-range
		// scores also fall back to start and log the candidate message.
		switch(score)
		{
		case 2:
			return clientOpinionDG;
		case 1:
			return clientOpinionG;
		case 0:
			return clientOpinionY;
		case -1:
			return clientOpinionR;
		case -2:
			return clientOpinionDR;
		default:
			UnityEngine.Debug.Log("error with candidate opinion");
			return start;
		}
	}
	
	public override int[] GetDialogueCandidateQuestion()
	{
		return candidateQuestion;
	}
	
	public override int[] GetDialogueAlreadyAsked()
	{
		return alreadyAsked;
	}
	
	public override int[] GetDialogueCaughtLying()
	{
		return caughtLying;
	}

	public override int GetScore( Character judge, Character subject)
	{
		return CharacterScoring.ScoreClothes(judge, subject);
	}

	public override int GetChoice()
	{
		return choice;
	}

	public override bool SameStyle()
	{
		// Styles match only when the genders are equal and all four clothing fields, outer, inner
		// and both colours, are identical; any mismatch returns false.
		if(Top.client.genderNumber ==  Top.candidate.genderNumber)
		{
			if(Top.client.clothing_outer == Top.candidate.clothing_outer && 
			   Top.client.clothing_inner == Top.candidate.clothing_inner && 
			   Top.client.colour_clothes_inner == Top.candidate.colour_clothes_inner &&
			   Top.client.colour_clothes_outer == Top.candidate.colour_clothes_outer)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}
	public override int[] GetSameStyle ()
	{
		return sameClothesStyle;
	}

	public override int[] GetSameStyleReaction (bool positive)
	{
		// A positive reaction selects {27, 28}; otherwise {29, 30} is returned.
		if(positive)
		{
			return samePositive;
		}
		else
		{
			return sameNegative;
		}
	}
}
