using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// How much a judge likes something about another character, from -2 (hates it) to 2 (loves it),
/// the range the conversations have reaction lines for.
/// </summary>
public static class CharacterScoring
{
	/// <summary>
	/// The stereotypes (0 to 9) the last scored look belongs to: those with the look's highest
	/// ProbabilityData weight. ScoreHairstyle, ScoreFace and ScoreClothes refill it.
	/// </summary>
	public static List<int> stereotypeList = new List<int>();

	/// <summary>
	/// The same cell CharacterMatcher scores hobbies and guilty pleasures with: column 1 + the
	/// judge's stereotype of the interests sheet.
	/// </summary>
	public static int ScoreHobby(string hobby, Character judge)
	{
		int row = (int)CharacterData.interestsDictionary[hobby];
		return Clamp(int.Parse(CharacterData.interests[row][judge.stereotypeNumber + 1]));
	}

	/// <summary>
	/// As CharacterMatcher: the judge's stereotype sympathy for the job (column 3 + stereotype) plus
	/// how far its success level (column 1) is above the judge's own.
	/// </summary>
	public static int ScoreJob(string occupation, Character judge)
	{
		string[] job = CharacterData.occupations[(int)CharacterData.occupationDictionary[occupation]];
		return Clamp(int.Parse(job[judge.stereotypeNumber + 3]) + int.Parse(job[1]) - judge.successLevel);
	}

	public static int ScoreHairstyle(Character judge, Character character)
	{
		int[][] weights = character.genderNumber == 0 ? ProbabilityData.hairstyles_male : ProbabilityData.hairstyles_female;
		return ScoreLook(judge, Weights(weights, character.hairstyle));
	}

	/// <summary>
	/// Men are judged on their facial hair, women on their make-up.
	/// </summary>
	public static int ScoreFace(Character judge, Character character)
	{
		if (character.genderNumber == 0)
		{
			return ScoreLook(judge, Weights(ProbabilityData.facial_hair, character.facial_hair));
		}
		return ScoreLook(judge, Weights(ProbabilityData.make_up, character.make_up));
	}

	/// <summary>
	/// Inner and outer layers are judged as one outfit, their weights added. An outer layer whose
	/// sprite is "null" is not worn and does not count.
	/// </summary>
	public static int ScoreClothes(Character judge, Character character)
	{
		bool male = character.genderNumber == 0;
		int[] outfit = Weights(male ? ProbabilityData.clothing_inner_male : ProbabilityData.clothing_inner_female, character.clothing_inner);

		string[][] outerTable = male ? CharacterData.clothing_outer_male : CharacterData.clothing_outer_female;
		if (character.clothing_outer > 0 && character.clothing_outer < outerTable.Length && outerTable[character.clothing_outer][1] != "null")
		{
			int[] outer = Weights(male ? ProbabilityData.clothing_outer_male : ProbabilityData.clothing_outer_female, character.clothing_outer);
			for (int i = 0; i < outfit.Length; i++)
			{
				outfit[i] += outer[i];
			}
		}
		return ScoreLook(judge, outfit);
	}

	/// <summary>
	/// Lists the stereotypes that wear the look most, and returns the best the judge thinks of any of
	/// them: stereotype_preferences row 1 + the judge's stereotype, column 1 + the look's stereotype.
	/// A look nobody wears scores 0.
	/// </summary>
	static int ScoreLook(Character judge, int[] weights)
	{
		stereotypeList.Clear();

		int most = 0;
		for (int i = 0; i < weights.Length; i++)
		{
			most = Mathf.Max(most, weights[i]);
		}
		if (most == 0)
		{
			return 0;
		}

		int score = -2;
		string[] preferences = ConversationData.stereotype_preferences[judge.stereotypeNumber + 1];
		for (int i = 0; i < weights.Length; i++)
		{
			if (weights[i] == most)
			{
				stereotypeList.Add(i);
				score = Mathf.Max(score, int.Parse(preferences[i + 1]));
			}
		}
		return Clamp(score);
	}

	/// <summary>
	/// A copy of the row's ten stereotype weights; all zero for a row outside the table (e.g. -1).
	/// </summary>
	static int[] Weights(int[][] table, int row)
	{
		int[] weights = new int[10];
		if (row > 0 && row < table.Length)
		{
			table[row].CopyTo(weights, 0);
		}
		return weights;
	}

	static int Clamp(int score)
	{
		return Mathf.Clamp(score, -2, 2);
	}
}
