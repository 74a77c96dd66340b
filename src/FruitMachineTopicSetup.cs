/*
 * Builds the list of topic numbers that the fruit machine wheels can show.
 */
using System.Collections.Generic;

public static class FruitMachineTopicSetup
{
	public static int[] GetIconArray()
	{
		int[] array = null;
		// With no unlocked list, a fixed set of 3 to 16 is used; on the first date only topics
		// both characters can talk about are kept, and afterwards every unlocked topic is copied
		// in order.
		if (Progression.conversationsUnlocked != null) {
			if (Player.DatesCompleted() == 0) {
				array = ValidStartTopics().ToArray();
			}
			else {
				array = new int[Progression.conversationsUnlocked.Count];
				for (int i = 0; i < array.Length; i++) {
					array[i] = Progression.conversationsUnlocked[i];
				}
			}
		}
		else {
			array = new int[] {3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16};
		}
		return array;
	}

	private static List<int> ValidStartTopics()
	{
		List<int> temp = new List<int>();

		for (int i = 0; i < Progression.conversationsUnlocked.Count; i++) {
			if (IsValidStartTopic(Progression.conversationsUnlocked[i]) == true) {
				temp.Add(Progression.conversationsUnlocked[i]);
			}
			
		}
		return temp;
	}

	private static bool IsValidStartTopic(int conversationID)
	{
		// Topic 5 is always allowed, while 3, 16 and any number not listed are not; for 4, 13, 14
		// and 15, both directions of the match must score above zero.
		switch (conversationID) {
		case 3:
			return false;
		case 4:		// Jobs
			return CharacterScoring.ScoreJob(Top.client.occupation, Top.candidate) > 0 && CharacterScoring.ScoreJob(Top.candidate.occupation, Top.client) > 0;
		case 5:
			return true;
		case 13:	// Faces
			return CharacterScoring.ScoreFace(Top.candidate, Top.client) > 0 && CharacterScoring.ScoreFace(Top.client, Top.candidate) > 0;
		case 14:	// Haircut
			return CharacterScoring.ScoreHairstyle(Top.candidate, Top.client) > 0 && CharacterScoring.ScoreHairstyle(Top.client, Top.candidate) > 0;
		case 15:	// Clothes
			return CharacterScoring.ScoreClothes(Top.candidate, Top.client) > 0 && CharacterScoring.ScoreClothes(Top.client, Top.candidate) > 0;
		case 16:
			return false;
		}
		return false;
	}
}
