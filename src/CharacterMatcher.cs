using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scores two characters against each other. Character1 holds char1's judgements of char2, and
/// Character2 the reverse. PersonalityMatch and the bonus properties are shared by both.
/// </summary>
public class CharacterMatcher
	{

	Dictionary<string, PointsPercentagePair> tempDictionary;
	Dictionary<string, PointsPercentagePair> percentageDictionary;
	
	/// <summary>
	/// points is the largest weighted score a category can add, percentage is that category's share
	/// of all possible points, and positive records whether the scored value was above zero.
	/// </summary>
	public class PointsPercentagePair
	{
		public float points;
		public float percentage;
		public bool positive;
		
		public PointsPercentagePair(float points)
		{
			this.points = points;
		}
	}
	public CharacterMatcher ()
		{
			Character1=new CharacterMatcherCharInformation();
			Character2=new CharacterMatcherCharInformation();
		}

		
		public CharacterMatcherCharInformation Character1
		{
			get;
			private set;
		}
		
		public CharacterMatcherCharInformation Character2
		{
			get;
			private set;
		}
		
		public int PersonalityMatch
		{
			get;
			set;
		}
		
		public int HoroscopeBeliefBonus
		{
			get;
			set;
		}
		
	
		public int ImpressedByMoney
		{
			get;
			set;
		}
		
	
		public int InterestBonus
		{
			get;
			set;
		}

		public int GuiltyPleasureBonus
		{
			get;
			set;
		}
		
		public int JobBonus
		{
			get;
			set;
		}

		public Dictionary<string, PointsPercentagePair> PercentageDictionary
		{
			get{return percentageDictionary;}
		}
		
		public void MatchCharacters(Character char1, Character char2)
		{
		
		// Recreated on each call. ScoreCharacter adds keys ending in "_1" and "_2", so both
		// characters' entries sit here without clashing.
		percentageDictionary = new Dictionary<string, PointsPercentagePair>();
		//Scoring the personality match
		PersonalityMatch=ScorePersonalities(char1,char2);
			
		//Scoring the job match and matching with income
		Character1.JobScore=ScoreJob(char1,char2.occupation);
		Character2.JobScore=ScoreJob(char2,char1.occupation);			
		Character1.JobIncomeBonus=ScoreJobIncome(char1,char2.successLevel);
		Character2.JobIncomeBonus=ScoreJobIncome(char2,char1.successLevel);
			
		//Score the hobbies
		Character1.Hobby1=ScoreHobbyOrGuiltyPleasure(char1,char2.hobby1);
		Character1.Hobby2=ScoreHobbyOrGuiltyPleasure(char1,char2.hobby2);
		Character1.Hobby3=ScoreHobbyOrGuiltyPleasure(char1,char2.hobby3);
		Character2.Hobby1=ScoreHobbyOrGuiltyPleasure(char2,char1.hobby1);
		Character2.Hobby2=ScoreHobbyOrGuiltyPleasure(char2,char1.hobby2);
		Character2.Hobby3=ScoreHobbyOrGuiltyPleasure(char2,char1.hobby3);
			
		//Score guilty pleasures
		Character1.GuiltyPleasure=ScoreHobbyOrGuiltyPleasure(char1,char2.guiltyPleasure);
		Character2.GuiltyPleasure=ScoreHobbyOrGuiltyPleasure(char2,char1.guiltyPleasure);
			
		//Score Bad Habits
		Character1.BadHabit=ScoreBadHabit(char1,char2.badHabit);
		Character2.BadHabit=ScoreBadHabit(char2,char1.badHabit);

		//Score Horoscopes
		Character1.Horoscope=ScoreHoroscope(char1,char2.horoscopeNumber);
		Character2.Horoscope=ScoreHoroscope(char2,char1.horoscopeNumber);
		
		//Score Eye colour preferences
		Character1.EyeColourPreference=ScoreEyeColourPreference(char1,char2);
		Character2.EyeColourPreference=ScoreEyeColourPreference(char2,char1);
			
		//Score hair colour preferences
		Character1.HairColourPreference=ScoreHairColourPreference(char1,char2);
		Character2.HairColourPreference=ScoreHairColourPreference(char2,char1);

		//Score belief in horoscopes
		HoroscopeBeliefBonus = ScoreBooleansAsPercentage(char1.horoscopeBelief, char2.horoscopeBelief);
		
		//Score matches if both characters are impressed by money
		ImpressedByMoney = ScoreBooleansAsPercentage(char1.impressedByMoney, char2.impressedByMoney);

		InterestBonus = ScoreInterestBonus(char1,char2);
		GuiltyPleasureBonus = ScoreGuiltyPleasuresBonus(char1,char2);
		JobBonus = ScoreJobBonus(char1,char2);

		//calculate total points
		CalculateFinalScores(char1,char2);

		// tempDictionary is only needed while ScoreCharacter runs.
		tempDictionary = null;
		
		}
		
		//-----------------------------------------------------------------------------------------------
		//The methods breakdown here
		// -----------------------------------------------------------------------------------------------
		
		//Compares the personailties character pair to calc the match
		int ScorePersonalities(Character char1, Character char2)
		{
			int score = 0;
			//Compare the personality criteria
			if(char1.pActive == char2.pActive)
			{score++;}
			
			if(char1.pControl == char2.pControl)
			{score++;}
			
			if(char1.pIntro == char2.pIntro)
			{score++;}
			
			if(char1.pOld == char2.pOld)
			{score++;}
			
			if(char1.pRom == char2.pRom)
			{score++;}

			return score;
		}
		
		//Score how suitable the judge is for the candidates job
		int ScoreJob(Character judge, string jobTitle)
		{

			// In the occupations sheet, column 1 holds appeal and the stereotype columns start at
			// column 3. For example, stereotypeNumber 2 reads column 5.
			int StereoValIndex = judge.stereotypeNumber + 3;
			int appealIndex = 1;

			//Get the stereotype and appeal and calc the difference and see how big the disparity is
			int stereSympathy =  int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[jobTitle]][StereoValIndex]);
			int appeal = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[jobTitle]][appealIndex]);
			int difference = appeal - judge.successLevel;

			// For example, sympathy 1 and appeal 4 against successLevel 2 gives 1 + 2 = 3, which
			// is clamped to 2.
			int jobScore = stereSympathy + difference;

			if(jobScore > 2) jobScore = 2;
			if(jobScore < -2) jobScore = -2;

			return jobScore;
		}
		
		//Calculates the bonus that will be given to both player based on the judges personal taste on salaries
		int ScoreJobIncome(Character judge, int jobSuccessLevel)
		{
			// Gives 1 only when the judge is impressed by money and the other character's
			// successLevel is 3 or 4. Otherwise it gives 0.
			if (judge.impressedByMoney)
			{
				//If they are a high paying job give both characters 1 point
				if(jobSuccessLevel == 3 || jobSuccessLevel == 4)
				{return 1;}
			}
			
			return 0;
		}
		
		//Scores hobbies and guilty pleasures
		int ScoreHobbyOrGuiltyPleasure(Character judge, string hobbyTitle){
			// In the interests sheet, stereotype columns start at column 1, after the name column.
			int stereoTypeCol = judge.stereotypeNumber+1;
			
			//Get the preference from the judges stereotype column
			return int.Parse(CharacterData.interests[(int)CharacterData.interestsDictionary[hobbyTitle]][stereoTypeCol]);
			
		}
		
		int ScoreBadHabit(Character judge, string badHabitTitle){
			

			int badHabitScore = 0;
			// Each trait selects one of a pair of columns: even when the trait is true, odd when
			// it is false. The +1 below skips the name column, so a judge with all five traits
			// true sums columns 1, 3, 5, 7 and 9.
			int[] personalities = new int[5];
			//Assign the values for the columns holding the personality scores
			if(judge.pActive)
			{
				personalities[0] = 0;
			}else{
				personalities[0] = 1;
			}
			if(judge.pControl)
			{
				personalities[1] = 2;
			}else{
				personalities[1] = 3;
			}
			if(judge.pIntro)
			{
				personalities[2] = 4;}else{
				personalities[2] = 5;
			}
			if(judge.pOld)
			{
				personalities[3] = 6;
			}else{
				personalities[3] = 7;
			}
			if(judge.pRom)
			{
				personalities[4] = 8;
			}else{
				personalities[4] = 9;
			}
			
			for (int i=0;i<5;i++){
				badHabitScore += int.Parse(CharacterData.bad_habits[(int)CharacterData.badHabitDictionary[badHabitTitle]][personalities[i]+1]);
			}
		
			
			// The sum of five columns is clamped to the range -2 to 2.
			if(badHabitScore > 2){badHabitScore = 2;}
			if(badHabitScore < -2){badHabitScore = -2;}
			
			return badHabitScore;
			
		}
		
		//Compares whether one character is the others horoscope sun sign
		int ScoreHoroscope(Character judge,int horoscopeNumber)
		{
			if(judge.horoscopeBelief){
				// The +1 on both indices skips the heading row and column of horoscopeMatch.
				int myHor=judge.horoscopeNumber+1;
				int extHor=horoscopeNumber+1;
				return int.Parse(CharacterData.horoscopeMatch[myHor][extHor]);
			
			}
			return 0;
		}

		//Checks if the target's eye colour matches the judge's preference
		int ScoreEyeColourPreference(Character judge, Character target)
		{
			if(judge.eyeColourPreference == target.colour_eyes)
			{
				return 1;
			}
			return 0;
		}

		//Checks if the targe nd chara fit eachothers hair colour preferences
		int ScoreHairColourPreference (Character judge, Character target)
		{
			if(judge.hairColourPreference == target.colour_hair)
			{
				return 1;
			}
			return 0;
		}
		
		//Checking whether hobbies match or guilty pleasures with either others hobbies or guilty pleasures
		//Gives a bonus that both get of 1 point
		int ScoreInterestBonus(Character char1, Character char2)
		{
			// Checks all 16 pairings of hobbies and guilty pleasures. Any number of matches still
			// gives only 1.
			if(char1.hobby1 == char2.hobby1 || char1.hobby1 == char2.hobby2 || char1.hobby1 == char2.hobby3 || char1.hobby1 == char2.guiltyPleasure ||
			   char1.hobby2 == char2.hobby1 || char1.hobby2 == char2.hobby2 || char1.hobby2 == char2.hobby3 || char1.hobby2 == char2.guiltyPleasure ||
			   char1.hobby3 == char2.hobby1 || char1.hobby3 == char2.hobby2 || char1.hobby3 == char2.hobby3 || char1.hobby3 == char2.guiltyPleasure ||
			   char1.guiltyPleasure == char2.hobby1 || char1.guiltyPleasure == char2.hobby2 || char1.guiltyPleasure == char2.hobby3 || 
					char1.guiltyPleasure == char2.guiltyPleasure)
				{
				return 1;
			}
			return 0;
		}

		//If both cahracters share the same guilty pleasure then give a 1 point bonus to each player
		int ScoreGuiltyPleasuresBonus(Character char1, Character char2)
		{
			if(char1.guiltyPleasure == char2.guiltyPleasure)
			{
				return 1;
			}
			return 0;
		}

		//If the player and characters have the same job give a 1 point bonus to each player
		int ScoreJobBonus(Character char1, Character char2)
		{
			if(char1.occupation == char2.occupation)
			{
				return 1;
			}
			return 0;
		}

		//Used when the judge has a preference or sets of preferences based on bools - ie if both believe in horoscopes
		int ScoreBooleansAsPercentage(bool char1bool, bool char2bool)
		{
			// Returns 1 when both values agree and -1 when they differ. It never returns a
			// percentage.
			if(char1bool && char2bool)
			{
				return 1;
			}
			if(!char1bool && !char2bool)
			{
				return 1;
			}
			return -1;
		}

		void CalculateFinalScores(Character char1, Character char2)
		{
			// The suffixes keep the two characters' keys apart in percentageDictionary, whose Add
			// throws on a duplicate key.
			Character1.TotalMatchScore = (ScoreCharacter(Character1, "1"));
			Character2.TotalMatchScore = (ScoreCharacter(Character2, "2"));
		}

		//Returns a score that is a %
		int ScoreCharacter(CharacterMatcherCharInformation characterInformation, string dictNameSuffix)
		{
			tempDictionary = new Dictionary<string, PointsPercentagePair>();
			float finalPoints = 0;
			float valuesTotal = 0;

			//Personality scores
			for(int i=0;i<5;i++)
			{
				// PersonalityMatch (0 to 5) slots count as value 1 and the rest as value 0, all on
				// letter_scoring row 1. Each slot adds to the key it uses.
				if(i < PersonalityMatch)
				{
					UpdateValuesAndPointsForCategory(1, 1, ref valuesTotal, ref finalPoints,"personality_positive" + "_" + dictNameSuffix);
				}
				else{
					UpdateValuesAndPointsForCategory(0, 1, ref valuesTotal, ref finalPoints,"personality_negative" + "_" + dictNameSuffix);
				}
			}
			
			//Job score
			UpdateValuesAndPointsForCategory(characterInformation.JobScore, 2, ref valuesTotal, ref finalPoints, "job_score" + "_" + dictNameSuffix);

			//Standard Hobbys
			UpdateValuesAndPointsForCategory(characterInformation.Hobby1, 3, ref valuesTotal, ref finalPoints,"hobby_1" + "_" + dictNameSuffix);
			UpdateValuesAndPointsForCategory(characterInformation.Hobby2, 3, ref valuesTotal, ref finalPoints,"hobby_2" + "_" + dictNameSuffix);
			UpdateValuesAndPointsForCategory(characterInformation.Hobby3, 3, ref valuesTotal, ref finalPoints,"hobby_3" + "_" + dictNameSuffix);
			
			//Guilty pleasure
			UpdateValuesAndPointsForCategory(characterInformation.GuiltyPleasure, 4, ref valuesTotal, ref finalPoints,"guilty_pleasure" + "_" + dictNameSuffix);
			
			//Bad habit
			UpdateValuesAndPointsForCategory(characterInformation.BadHabit, 5, ref valuesTotal, ref finalPoints,"bad_habit" + "_" + dictNameSuffix);
	
			//Horoscopes
			UpdateValuesAndPointsForCategory(characterInformation.Horoscope, 6, ref valuesTotal, ref finalPoints,"horoscope" + "_" + dictNameSuffix);
			
			//Money preference bonus
			UpdateValuesAndPointsForCategory(ImpressedByMoney, 7, ref valuesTotal, ref finalPoints, "money" + "_" + dictNameSuffix);
			
			//Horoscope preference bonus
			UpdateValuesAndPointsForCategory(HoroscopeBeliefBonus, 8, ref valuesTotal, ref finalPoints, "horoscope_belief" + "_" + dictNameSuffix);
			
			//Check if the characters share an interest or a guilty pleasure as a bonus
			UpdateValuesAndPointsForCategory(InterestBonus, 9, ref valuesTotal, ref finalPoints, "interest_match" + "_" + dictNameSuffix);
			UpdateValuesAndPointsForCategory(GuiltyPleasureBonus, 10, ref valuesTotal, ref finalPoints, "guilty_pleasure_match" + "_" + dictNameSuffix);
			
			//Check if they have the same job and give both a bonus
			UpdateValuesAndPointsForCategory(JobBonus, 11, ref valuesTotal, ref finalPoints, "job_match" + "_" + dictNameSuffix);
			
			//Job income bonus
			UpdateValuesAndPointsForCategory(characterInformation.JobIncomeBonus, 12, ref valuesTotal, ref finalPoints, "job_income" + "_" + dictNameSuffix);
			
			//Eyecolour preference bonus
			UpdateValuesAndPointsForCategory(characterInformation.EyeColourPreference, 13, ref valuesTotal, ref finalPoints, "eye_colour_pref" + "_" + dictNameSuffix);
			
			//Haircolour preference bonu
			UpdateValuesAndPointsForCategory(characterInformation.HairColourPreference, 14, ref valuesTotal, ref finalPoints, "hair_colour_pref" + "_" + dictNameSuffix);

			foreach(KeyValuePair<string, PointsPercentagePair> entry in tempDictionary)
			   {
					// Each category's share of this character's total possible points.
					entry.Value.percentage = (entry.Value.points/finalPoints)*100;
					percentageDictionary.Add(entry.Key, entry.Value);
			    }

			// Sums weighted values over possible points. Negative values can pull the result below
			// zero. For example, a category with value 1, base 1 and weight 2 adds 2/2, and a
			// category with value -1, base 1 and negative weight 3 adds -3/3, so the total is
			// -1/5, giving -20.
			return Mathf.RoundToInt((valuesTotal/finalPoints)*100);
		}

		void UpdateValuesAndPointsForCategory(int val, int rowNumber,ref float valuesTotal, ref float pointsTotal, string dictName)
		{
			float tempPoints = 0;
			bool positive = true;
			// Zero counts as negative. It uses the negative weight and adds nothing to
			// valuesTotal, but it still adds base times weight to the possible points.
			if(val > 0)
			{
				// letter_scoring columns are: 1 base points, 2 negative weight, 3 positive weight.
				// The row number selects the category.
				float wl = ToolBox.ParseFloat(ConversationData.letter_scoring[rowNumber][3]);
				//Git the value of the score by multiplying the total number of things by its weight
				valuesTotal += val * wl;
				float pl = ToolBox.ParseFloat(ConversationData.letter_scoring[rowNumber][1]);
				tempPoints = pl * wl;
				positive = true;
			}else{
			
				//Get the weight of the negative points
				float wlNeg = ToolBox.ParseFloat(ConversationData.letter_scoring[rowNumber][2]);
				valuesTotal += val * wlNeg;
				//Get the base points
				float pl2 = ToolBox.ParseFloat(ConversationData.letter_scoring[rowNumber][1]);
				//Multiply the weight by the base points
				tempPoints = pl2 * wlNeg;
				positive = false;
			}
			//update the points total by the points we just got for each category
			pointsTotal += tempPoints;

			if(!tempDictionary.ContainsKey(dictName))
			{
				PointsPercentagePair ppPair = new PointsPercentagePair (tempPoints);
				ppPair.positive = positive;
				tempDictionary.Add(dictName, ppPair);
			}else{
				// A repeated key only adds points, and positive keeps the value set by the first
				// call.
				tempDictionary[dictName].points += tempPoints;
			}
		}

	}
