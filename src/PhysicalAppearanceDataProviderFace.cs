/// <summary>
/// This class extend PhysicalAppearanceDataProvider and contains the info relevant to the appearance of the candidate
/// </summary>
public class PhysicalAppearanceDataProviderFace : PhysicalAppearanceDataProvider
{
	//The basic idea behind the inherited classes is that they are suppled a series of integers (ints) that indicate
	//the dialogue that they should play that reacts to a given choice

	//Male
	int[] startMale = { 1 };
	/// <summary>
	/// Each array lists the dialogue line ids played in order for one outcome. DR, R, Y, G and DG
	/// stand for scores -2, -1, 0, 1 and 2 in the opinion getters below.
	/// </summary>
	int[] candidateOpinionMaleDR = { 3, 5 };
	int[] candidateOpinionMaleR = { 7, 9 };
	int[] candidateOpinionMaleY = { 11, 13 };
	int[] candidateOpinionMaleG = { 15, 17 };
	int[] candidateOpinionMaleDG = { 19, 21 };
	int[] candidateQuestionMale = { 23 };
	/// <summary>
	/// This is a single id rather than an array, and GetChoice hands it out as the id of the player
	/// choice.
	/// </summary>
	int choice = 25;
	int[] clientOpinionMaleDR = { 27, 29 };
	int[] clientOpinionMaleR = { 31, 33 };
	int[] clientOpinionMaleY = { 35, 37 };
	int[] clientOpinionMaleG = { 39, 41 };
	int[] clientOpinionMaleDG = { 43, 45 };
	int[] alreadyAskedMale = { 47 };
	int[] caughtLying = { 49 };
	int[] sameFaceDecor = {50};
	int[] samePositive = {52, 54};
	int[] sameNegative = {56, 58};
	
	public override int[] GetDialogueStart()
	{
		return startMale;
	}
	
	/// <summary>
	/// Maps a score from -2 to 2 onto its line ids. Any other score logs and falls back to the
	/// start lines.
	/// </summary>
	public override int[] GetDialogueCandidateOpinion(int score)
	{
		switch(score)
		{
		case 2:
			return candidateOpinionMaleDG;
		case 1:
			return candidateOpinionMaleG;
		case 0:
			return candidateOpinionMaleY;
		case -1:
			return candidateOpinionMaleR;
		case -2:
			return candidateOpinionMaleDR;
		default:
			UnityEngine.Debug.Log("error with candidate opinion");
			return startMale;
		}
	}
	
	/// <summary>
	/// Uses the same -2 to 2 mapping for the client's side, with the same fallback to the start
	/// lines.
	/// </summary>
	public override int[] GetDialogueClientOpinion(int score)
	{
		switch(score)
		{
		case 2:
			return clientOpinionMaleDG;
		case 1:
			return clientOpinionMaleG;
		case 0:
			return clientOpinionMaleY;
		case -1:
			return clientOpinionMaleR;
		case -2:
			return clientOpinionMaleDR;
		default:
			UnityEngine.Debug.Log("error with candidate opinion");
			return startMale;
		}
	}
	
	public override int[] GetDialogueCandidateQuestion()
	{
		return candidateQuestionMale;
	}
	
	public override int[] GetDialogueAlreadyAsked()
	{
		return alreadyAskedMale;
	}
	
	public override int[] GetDialogueCaughtLying()
	{
		return caughtLying;
	}
	
	public override int GetScore( Character judge, Character subject)
	{
		return CharacterScoring.ScoreFace(judge, subject);
	}
	
	public override int GetChoice()
	{
		return choice;
	}

	/// <summary>
	/// Faces never count as a shared style, so this always answers false.
	/// </summary>
	public override bool SameStyle()
	{
		return false;
	}
	public override int[] GetSameStyle ()
	{
		return sameFaceDecor;
	}

	public override int[] GetSameStyleReaction (bool positive)
	{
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
