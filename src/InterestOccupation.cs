/*
 * Assigns a random occupation, bad habit, interests and guilty pleasure to a Character using the
 * parsed tables in CharacterData, and converts stored names into display text. Each picker skips
 * header row 0 and builds a BetterList in which an entry is added once per unit of weight. It then
 * draws a uniform index with Random.Range, so an entry's chance is its copy count divided by the
 * list size. Weights come from columns chosen by the character's stereotypeNumber, genderNumber or
 * personality flags. The Get...String methods find the row through the CharacterData dictionaries
 * and read a text key from it into ConversationData.gameText, applying Spanish gender text when
 * Spanish is active.
 */
using UnityEngine;

public class InterestOccupation : MonoBehaviour {
	
	///////////////////////////////////
	// Make new occupation
	// Rating based on what matches the super analyser stat 
	///////////////////////////////////
	
	public static void MakeOccupation (Character character, int starRating)
	{
		const int SUCCESS_RATE_COLUMN = 1;
		const int RARITY_COLUMN = 2;
		// Stereotype chance column; for example, stereotypeNumber 7 reads column 10.
		int columnCount = 3 + character.stereotypeNumber;
		// The value in this column multiplies the copy count, so 0 removes the row for this
		// gender.
		int genderColumn = 14 + character.genderNumber;
		int rowCount = 0;

		// Clamps starRating to 0..3, so only rows whose success rate is 1 to 4 (starRating + 1)
		// can match.
		if (starRating >= 4)
			starRating = 3;
		else if (starRating < 0)
			starRating = 0;

		BetterList<string> possibleOccupation = new BetterList<string>();

		for (int i = 1; i < CharacterData.occupations.Length; i++)
		{
			string theOccupation = CharacterData.occupations[i][0];

			int rarity = int.Parse(CharacterData.occupations[i][RARITY_COLUMN]);

			int theChance = int.Parse(CharacterData.occupations[i][columnCount]);
			int isFemaleOccupation = int.Parse(CharacterData.occupations[i][genderColumn]);

			int numberOfOccurrences = 0;

			// Rarity sets the base weight: 1 gives 10 copies, 2 gives 7, 3 gives 3, and any other
			// value gives 1.
			if (rarity == 1)
				numberOfOccurrences = 10;
			else if (rarity == 2)
				numberOfOccurrences = 7;
			else if (rarity == 3)
				numberOfOccurrences = 3;
			else
				numberOfOccurrences = 1;

			// For example, rarity 2 with a gender value of 1 adds 7 copies, while a gender value
			// of 0 adds none.
			numberOfOccurrences *= isFemaleOccupation;

			// The stereotype chance only acts as a filter here (negative excludes the row); it
			// does not change the weight.
			if (theChance >= 0 && (int.Parse(CharacterData.occupations[i][SUCCESS_RATE_COLUMN]) == starRating + 1))
			{
				for (int j = 0; j < numberOfOccurrences; j++)
				{
					possibleOccupation.Add(theOccupation);
				}
				rowCount++;
			}
		}

		// The integer Random.Range excludes its upper bound, so the index always falls within the
		// list.
		int randomNumber = Random.Range(0, possibleOccupation.size);
		
		character.occupation = possibleOccupation[randomNumber];
		// The row is looked up again by name through occupationDictionary, instead of being kept
		// from the loop.
		character.successLevel = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[character.occupation]][SUCCESS_RATE_COLUMN]);
		character.jobRarity = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[character.occupation]][RARITY_COLUMN]);

		possibleOccupation.Clear();
	}
	
	///////////////////////////////////
	// Make new bad habit
	// Rating based on personality traits
	///////////////////////////////////

	public static void MakeBadHabit (Character character)
	{
		BetterList<string> possibleBadHabits = new BetterList<string>();

		int rowCount = 0;

		int[] columnNumber = new int[5];
		
		// Fills columnNumber with one of a pair of indices for each of the five personality flags.
		PersonalityMetaColumns(character, ref columnNumber);

		for (int i = 1; i < CharacterData.bad_habits.Length; i++)
		{
			int totalOfBoth = 0;
			string theBadHabit = CharacterData.bad_habits[i][0];

			for (int j = 0; j < 5; j++)
			{
				// The +1 skips the name column. For example, pActive true, pControl false, pIntro
				// true, pOld false and pRom true read columns 1, 4, 5, 8 and 9.
				int columnToCheck = columnNumber[j] + 1;
				totalOfBoth += int.Parse(CharacterData.bad_habits[i][columnToCheck]);

			}
		
			if (totalOfBoth >= 0)
			{
				// Rows whose five values sum to zero or more get sum + 1 copies (a sum of 2 gives
				// 3 copies); negative sums are left out.
				int numberOfOccurrences = totalOfBoth + 1;
				for (int j = 0; j < numberOfOccurrences; j++)
				{
					possibleBadHabits.Add(theBadHabit);
				}
				rowCount++;
			}
		}

		int randomNumber = Random.Range(0, possibleBadHabits.size);
		
		character.badHabit = possibleBadHabits[randomNumber];

		possibleBadHabits.Clear();
	}
	
	///////////////////////////////////
	// Make new interest
	// Pick two interests based on possible interests
	///////////////////////////////////
	
	public static void MakeInterests (Character character)
	{
		BetterList<string> possibleInterests = new BetterList<string>();

		int rowCount = 0;

		// Chance column 1 + stereotypeNumber and gender column 12 + genderNumber use a different
		// layout from the occupation table.
		int columnNumberForChances = 1 + character.stereotypeNumber;
		int columnNumberForGender = 12 + character.genderNumber;

		for (int i = 1; i < CharacterData.interests.Length; i++)
		{
			string theInterest = CharacterData.interests[i][0];

			int theChance = int.Parse(CharacterData.interests[i][columnNumberForChances]);
			int isFemaleInterest = int.Parse(CharacterData.interests[i][columnNumberForGender]);
			
			if (theChance > 0)
			{
				// For example, a chance of 3 with a gender value of 1 adds 3 copies; a gender
				// value of 0 adds none.
				int numberOfOccurrences = theChance * isFemaleInterest;
				for (int j = 0; j < numberOfOccurrences; j++)
				{
					possibleInterests.Add(theInterest);
				}
				rowCount++;
			}
		}
		
		string[] hobbies = new string[3];

		// Draws three distinct hobbies from the weighted list and stores them in order as hobby1
		// to hobby3.
		NewHobby(ref hobbies, ref possibleInterests);

		character.hobby1 = hobbies[0];
		character.hobby2 = hobbies[1];
		character.hobby3 = hobbies[2];

		possibleInterests.Clear();
	}


	/// <summary>
	/// Builds the same weighted interest list as MakeInterests and returns one interest that is not
	/// among the character's current hobbies, without changing the character.
	/// </summary>
	public static string MakePossibleInterest (Character character)
	{
		BetterList<string> possibleInterests = new BetterList<string>();
		
		int rowCount = 0;
		
		int columnNumberForChances = 1 + character.stereotypeNumber;
		int columnNumberForGender = 12 + character.genderNumber;
		
		for (int i = 1; i < CharacterData.interests.Length; i++)
		{
			string theInterest = CharacterData.interests[i][0];
			
			int theChance = int.Parse(CharacterData.interests[i][columnNumberForChances]);
			int isFemaleInterest = int.Parse(CharacterData.interests[i][columnNumberForGender]);
			
			if (theChance > 0)
			{
				int numberOfOccurrences = theChance * isFemaleInterest;
				for (int j = 0; j < numberOfOccurrences; j++)
				{
					possibleInterests.Add(theInterest);
				}
				rowCount++;
			}
		}

		int pIndex = -1;
		string ret = string.Empty;
		// Draws again whenever the result matches hobby1, hobby2 or hobby3, so the loop ends only
		// after a different interest is drawn.
		while (pIndex < 0)
		{
			pIndex = Random.Range(0, possibleInterests.size);
			ret = possibleInterests[pIndex];

			if (ret == character.hobby1 || ret == character.hobby2 || ret == character.hobby3) pIndex = -1;
		}

		return ret;
	}
	
	///////////////////////////////////
	// Make new guilty pleasure
	// Based on stereotype
	///////////////////////////////////
	
	public static void MakeGuiltyPleasure (Character character)
	{
		BetterList<string> possibleInterests = new BetterList<string>();

		int rowCount = 0;

		int columnNumberForChances = 1 + character.stereotypeNumber;

		for (int i = 1; i < CharacterData.interests.Length; i++)
		{
			string theInterest = CharacterData.interests[i][0];

			int theChance = int.Parse(CharacterData.interests[i][columnNumberForChances]);
			
			// Interests with a negative chance for this stereotype are candidates, each added
			// once, so every candidate is equally likely.
			if (theChance < 0)
			{
				int numberOfOccurrences = 1;
				for (int j = 0; j < numberOfOccurrences; j++)
				{
					possibleInterests.Add(theInterest);
				}
				rowCount++;
			}
		}
		
		string guiltyPleasure = string.Empty;

		NewGuiltyPleasure(ref guiltyPleasure, ref possibleInterests);

		character.guiltyPleasure = guiltyPleasure;

		possibleInterests.Clear();
	}
	
	//Make sure the hobbies are not the same
	static bool NewHobby (ref string[] hobbies, ref BetterList<string> possibleHobbies)
	{
		int randomNumber1 = Random.Range(0, possibleHobbies.size);
		int randomNumber2 = Random.Range(0, possibleHobbies.size);
		int randomNumber3 = Random.Range(0, possibleHobbies.size);
		
		hobbies[0] = possibleHobbies[randomNumber1];
		hobbies[1] = possibleHobbies[randomNumber2];
		hobbies[2] = possibleHobbies[randomNumber3];

		if (hobbies[0] == hobbies[1] || hobbies[1] == hobbies[2] || hobbies[0] == hobbies[2])
		{
			return NewHobby(ref hobbies, ref possibleHobbies);
		}
		
		return true;
	}
	
	static bool NewGuiltyPleasure (ref string guiltyPleasure, ref BetterList<string> possibleGuiltyPleasures)
	{
		int randomNumber = Random.Range(0, possibleGuiltyPleasures.size);
		
		guiltyPleasure = possibleGuiltyPleasures[randomNumber];

		return true;
	}
	
	/// <summary>
	/// Each flag picks the even column 2k when true and 2k + 1 when false, for flag k from 0 to 4.
	/// The return value is always true.
	/// </summary>
	static bool PersonalityMetaColumns (Character character, ref int[] columnNumber)
	{
		if (character.pActive)
			columnNumber[0] = 0;
		else
			columnNumber[0] = 1;

		if (character.pControl)
			columnNumber[1] = 2;
		else
			columnNumber[1] = 3;

		if (character.pIntro)
			columnNumber[2] = 4;
		else
			columnNumber[2] = 5;
		
		if (character.pOld)
			columnNumber[3] = 6;
		else
			columnNumber[3] = 7;

		if (character.pRom)
			columnNumber[4] = 8;
		else
			columnNumber[4] = 9;

		return true;
	}


	public static string GetInterestString (string interest, Gender subjectGender)
	{
        int row = (int)CharacterData.interestsDictionary[interest];
        // Column 15 of an interest row holds a key into gameText, not the display text itself.
        string interestString = ConversationData.gameText[CharacterData.interests[row][15]];
        if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish) interestString = TranslationText.ReplaceSpanishGenderText(interestString, subjectGender);
		
		return interestString;
	}
	
	public static string GetOccupationString (string occupation, Gender subjectGender, bool includeArticle)
	{
		string occupationString = string.Empty;

        int row = (int)CharacterData.occupationDictionary[occupation];
        if (includeArticle)
        {
            string article = CharacterData.occupations[row][16];
            // An article column value of "a" selects the #article01 text; any other value selects
            // #article02. A space follows either one.
            occupationString += article == "a" ? ConversationData.gameText["#article01"] : ConversationData.gameText["#article02"];
            occupationString += " ";
        }
        occupationString += ConversationData.gameText[CharacterData.occupations[row][17]];
		
        if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish) occupationString = TranslationText.ReplaceSpanishGenderText(occupationString, subjectGender);
		
		return occupationString;
	}
	
	public static string GetBadHabitString (string badHabit, Gender subjectGender)
	{
        int row = (int)CharacterData.badHabitDictionary[badHabit];
        // Bad habit rows keep their gameText key in column 14.
        string badHabitString = ConversationData.gameText[CharacterData.bad_habits[row][14]];
        if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish) badHabitString = TranslationText.ReplaceSpanishGenderText(badHabitString, subjectGender);
		
		return badHabitString;
	}
}
