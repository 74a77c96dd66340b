/*
 * Rerolls two characters' traits until each scores well with the other, pairing a client with a
 * candidate. MakeMatch runs the per-judge routine both ways, client judged by candidate and then
 * candidate by client, and then aligns horoscopes. The routine assigns only to the character
 * passed first, retrying each hobby, the occupation, hairstyle, face and clothes until its score
 * against the judge reaches 2.
 */
using UnityEngine;

public class MakePerfectMatch {

	public static void MakeMatch(Character client, Character candidate)
	{
		MakeCharacterPerfectForJudge(client, candidate);
		MakeCharacterPerfectForJudge(candidate, client);

		// Only the client's sign is rerolled; the candidate's stays fixed. The table is indexed
		// with both horoscope numbers shifted up by one, and the loop repeats until the pair
		// scores at least 2.
		if (candidate.horoscopeBelief)
		{
			client.horoscopeBelief = true;
			int horoscopePoints = int.Parse(ConversationData.horoscopes_scoring[client.horoscopeNumber+1][candidate.horoscopeNumber+1]);

			while (horoscopePoints < 2)
			{

				CharacterPersonality.MakeBirthdayHoroscope(client);
				horoscopePoints = int.Parse(ConversationData.horoscopes_scoring[client.horoscopeNumber+1][candidate.horoscopeNumber+1]);
			}
		}
		else
			client.horoscopeBelief = false;

	}

	static void MakeCharacterPerfectForJudge (Character character, Character judge) {
		character.accessories_body = 1;
		character.accessories_hair = 1;

		// A coin flip sets one preference, eyes or hair, to the judge's own colour and leaves the
		// other unchanged.
		bool e_or_c = ToolBox.RandomBool();

		if (e_or_c)
			character.eyeColourPreference = judge.colour_eyes;
		else
			character.hairColourPreference = judge.colour_hair;
		
		int points = CharacterScoring.ScoreHobby(character.hobby1, judge);
		while (points < 2)
		{
			character.hobby1 = InterestOccupation.MakePossibleInterest(character);
			points = CharacterScoring.ScoreHobby(character.hobby1, judge);
		}

		points = CharacterScoring.ScoreHobby(character.hobby2, judge);
		while (points < 2)
		{
			character.hobby2 = InterestOccupation.MakePossibleInterest(character);
			points = CharacterScoring.ScoreHobby(character.hobby2, judge);
		}

		
		points = CharacterScoring.ScoreHobby(character.hobby3, judge);
		while (points < 2)
		{
			character.hobby3 = InterestOccupation.MakePossibleInterest(character);
			points = CharacterScoring.ScoreHobby(character.hobby3, judge);
		}

		// Unlike the hobby loops, the loops from here on give up after a set number of tries (20
		// here, 100 below) while the score is still under 2, but keep going while it is negative.
		// A score of 1 after 20 tries ends the loop, and a score of -1 does not.
		int safety = 0;
		int scoreJob = CharacterScoring.ScoreJob(character.occupation, judge);
		while ((scoreJob < 2 && safety < 20) || scoreJob < 0)
		{
			InterestOccupation.MakeOccupation(character, character.successLevel-1);//Make occupation, one success level lower than you
			scoreJob = CharacterScoring.ScoreJob(character.occupation, judge);
			safety ++;
		}


		safety = 0;
		int scoreHair = CharacterScoring.ScoreHairstyle(judge, character);
		while ((scoreHair < 2 && safety < 100) || scoreHair < 0)

		{
			CharacterAssets.RandomiseCharacterAssets(9, character);
			scoreHair = CharacterScoring.ScoreHairstyle(judge, character);
			safety++;
		}
		
		safety = 0;
		int scoreFace = CharacterScoring.ScoreFace(judge, character);
		while ((scoreFace < 2 && safety < 100) || scoreFace < 0)
		{
			// Face assets are rerolled from category 10 when genderNumber is 0 and from 11
			// otherwise.
			if (character.genderNumber == 0)
			{
				CharacterAssets.RandomiseCharacterAssets(10, character);
			}
			else
			{
				CharacterAssets.RandomiseCharacterAssets(11, character);
			}
			
			scoreFace = CharacterScoring.ScoreFace(judge, character);
			safety++;
		}



		safety = 0;
		int scoreClothes = CharacterScoring.ScoreClothes(judge, character);
		while ( (scoreClothes < 2 && safety < 100)  || scoreClothes <0)
		{
			// Both categories are rerolled on every pass before the clothes are scored again.
			CharacterAssets.RandomiseCharacterAssets(12, character);
			CharacterAssets.RandomiseCharacterAssets(13, character);
			scoreClothes = CharacterScoring.ScoreClothes(judge, character);
			safety++;
		}
		
	}
}
