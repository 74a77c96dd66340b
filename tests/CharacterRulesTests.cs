/*
 * Builds a small world of sheet tables in memory and checks the character rules against it:
 * generation and restaurant fill-in of looks, hair length, accessory colour counts, judges'
 * scores, the perfect-match maker, birthday star signs and personality preferences. Each
 * looks-related test first calls BuildWorld, which seeds the random generator with 7 and
 * overwrites the shared static CharacterData and ConversationData tables, so these tests depend on
 * that static state. Row and Sheet produce the column layout the sheets use. Row 0 of every sheet
 * is a header, so real rows start at 1, and row 1 is the plain or "none" item in most tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Character generation, looks, personality, star sign and scoring (CharacterAssets, CharacterScoring,
// CharacterPersonality) on a small world of tables built here, in the sheets' column layout.
public class CharacterRulesTests
{
	// Stereotype tables: row 1 worn by everyone alike, row 2 only by Edgy (0), row 3 only by Vintage (1).
	static readonly int[][] stereotypeWeights = {
		new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
		new[] { 5, 0, 0, 0, 0, 0, 0, 0, 0, 0 },
		new[] { 0, 5, 0, 0, 0, 0, 0, 0, 0, 0 },
	};
	// Gender tables: row 1 for both, row 2 for women only.
	static readonly int[][] genderWeights = { new[] { 1, 1 }, new[] { 0, 3 } };

	[Fact]
	public void GeneratedCharacterGetsLooksItsGenderAndStereotypeWearInColoursItsItemsComeIn()
	{
		BuildWorld();
		// The first argument is 0 in every run and 1 for the woman below, and the second
		// alternates 0 and 1. The assertions read the stereotype from c.stereotypeNumber, whose
		// own row in the stereotype tables is 2 + stereotypeNumber.
		for (int n = 0; n < 40; n++)
		{
			Character c = ScriptableObject.CreateInstance<Character>();
			c.NewSpecificCharacter(0, n % 2, 0, 1);

			Assert.Equal(1, c.face);                // row 2 is for women only
			Assert.Equal(1, c.make_up);             // men wear no make-up
			// Row 1 has weight 1 for everyone and the own-stereotype row has weight 5, while every
			// other row has weight 0 for that stereotype, so these two rows are the only possible
			// results.
			Assert.Contains(c.facial_hair, new[] { 1, 2 + c.stereotypeNumber });
			Assert.Contains(c.hairstyle, new[] { 1, 2 + c.stereotypeNumber });
			Assert.Contains(c.clothing_inner, new[] { 1, 2 + c.stereotypeNumber });
			// Column 2 of the item row lists its allowed colours. For example, clothing_inner 2
			// ("vest") allows only "green", so the colour row has to be 3.
			Assert.Contains(ColourName(c.colour_clothes_inner), CharacterData.clothing_inner_male[c.clothing_inner][2].Split('/'));
			Assert.Contains(ColourName(c.colour_glasses), CharacterData.glasses_male[c.glasses][2].Split('/'));
			// Hair accessories: none, or one the hairstyle lists in column 6.
			string accessory = CharacterData.accessories_hair_male[c.accessories_hair][0];
			// Hairstyle 3 ("mane") lists only "null", so with that hairstyle only accessories_hair
			// 1 passes. With hairstyle 2 ("crop"), rows 2 ("hat") and 3 ("cap") also pass.
			Assert.True(c.accessories_hair == 1 || CharacterData.hairstyles_male[c.hairstyle][6].Split('/').Contains(accessory), accessory);
		}

		// facial_hair is built from stereotype weights only, with no gender column, so the woman's
		// 1 cannot come from the gender tables.
		Character woman = ScriptableObject.CreateInstance<Character>();
		woman.NewSpecificCharacter(1, 0, 0, 1);
		Assert.Equal(1, woman.facial_hair);
	}

	[Fact]
	public void RestaurantContextFillsOnlyTheLooksStillUnset()
	{
		BuildWorld();
		Character manager = ScriptableObject.CreateInstance<Character>();
		manager.clothing_outer = 3;
		manager.colour_clothes_outer = 2;
		// The test expects this -1 to survive the call, so -1 counts as already set and not as a
		// value to fill.
		manager.accessories_body = -1;

		CharacterAssets.RandomiseCharacterAssets(context.RESTAURANT, manager);

		Assert.Equal(3, manager.clothing_outer);
		Assert.Equal(2, manager.colour_clothes_outer);
		Assert.Equal(-1, manager.accessories_body);
		// Each of these is expected to be a real row, at least 1, because row 0 of every sheet is
		// the header.
		Assert.All(new[] { manager.colour_eyes, manager.eyes, manager.body, manager.hairstyle, manager.clothing_inner,
			manager.glasses, manager.colour_clothes_inner, manager.colour_earring }, v => Assert.True(v >= 1));
	}

	[Fact]
	public void HairLengthAndAccessoryColoursFollowTheirColumns()
	{
		BuildWorld();
		Character c = ScriptableObject.CreateInstance<Character>();
		c.stereotypeNumber = 1;
		for (int n = 0; n < 20; n++)
		{
			// Stereotype 1 has weight 1 for "bob" (short), 0 for "crop" (short) and 5 for "mane"
			// (long). A short pick can therefore only be bob and a long pick only mane, whatever
			// the random draw.
			CharacterAssets.RandomizeCharacterHairLength(c, true);
			Assert.Equal("short", CharacterData.hairstyles_male[c.hairstyle][5]);
			CharacterAssets.RandomizeCharacterHairLength(c, false);
			Assert.Equal("long", CharacterData.hairstyles_male[c.hairstyle][5]);
		}

		c.glasses = 2;
		c.earring = 3;
		// The expected counts match column 2 of the item rows: glasses row 2 "red/blue/green"
		// gives 3, and earrings row 3, taken from the same sheet, is "green" and gives 1.
		Assert.Equal(3, CharacterAssets.GetNumberOfColoursForAccessory(22, c));
		Assert.Equal(1, CharacterAssets.GetNumberOfColoursForAccessory(23, c));
	}

	[Fact]
	public void JudgesLikeTheirOwnStereotypesLooksHobbiesAndJobsAndDislikeOthers()
	{
		BuildWorld();
		Character judge = ScriptableObject.CreateInstance<Character>();
		judge.stereotypeNumber = 0;
		judge.successLevel = 2;
		Character man = ScriptableObject.CreateInstance<Character>();
		man.hairstyle = 2;

		// Hairstyle 2 has weight only for Edgy (0), and the Edgy judge's preference row rates type
		// 0 as 2 and type 1 as -2. After each call, stereotypeList is expected to hold the
		// stereotypes that the scored item belongs to.
		Assert.Equal(2, CharacterScoring.ScoreHairstyle(judge, man));
		Assert.Equal(new List<int> { 0 }, CharacterScoring.stereotypeList);
		man.hairstyle = 3;
		Assert.Equal(-2, CharacterScoring.ScoreHairstyle(judge, man));
		Assert.Equal(new List<int> { 1 }, CharacterScoring.stereotypeList);

		// Women are judged on make-up; inner and outer layers together, an outer "null" not counting.
		Character woman = ScriptableObject.CreateInstance<Character>();
		woman.genderNumber = 1;
		woman.make_up = 3;
		woman.facial_hair = 2;
		// A facial_hair of 2 would be an Edgy look, yet the expected -2 is the Vintage make-up
		// alone.
		Assert.Equal(-2, CharacterScoring.ScoreFace(judge, woman));
		woman.clothing_inner = 3;
		woman.clothing_outer = 1;
		// Outer row 1 has "null" in column 1, so only the Vintage shirt (inner row 3) counts here.
		Assert.Equal(-2, CharacterScoring.ScoreClothes(judge, woman));
		woman.clothing_outer = 2;
		Assert.Equal(2, CharacterScoring.ScoreClothes(judge, woman));
		Assert.Equal(new List<int> { 0, 1 }, CharacterScoring.stereotypeList);

		Assert.Equal(2, CharacterScoring.ScoreHobby("chess", judge));   // 3, clamped
		Assert.Equal(-1, CharacterScoring.ScoreHobby("darts", judge));
		// The expected scores equal the Edgy sympathy column: 2 for surgeon and -2 for poet,
		// whatever the job levels.
		Assert.Equal(2, CharacterScoring.ScoreJob("surgeon", judge));
		Assert.Equal(-2, CharacterScoring.ScoreJob("poet", judge));
	}

	[Fact]
	public void PerfectMatchLeavesEachLikingTheOthersHobbiesLooksAndStarSign()
	{
		BuildWorld();
		Character client = ScriptableObject.CreateInstance<Character>();
		Character candidate = ScriptableObject.CreateInstance<Character>();
		client.NewSpecificCharacter(0, 1, 0, 1);
		candidate.NewSpecificCharacter(0, 0, 0, 1);
		candidate.horoscopeBelief = true;

		// Running MakeMatch on a task with a ten-second wait makes a match that never settles fail
		// the test instead of hanging it.
		Assert.True(Task.Run(() => MakePerfectMatch.MakeMatch(client, candidate)).Wait(10000), "MakeMatch did not finish");

		// Each side is checked as judged by the other. Knitting, opera, karaoke and baking rate 2
		// for every stereotype, so three liked hobbies always exist, while gaming rates below 2
		// for all and can never qualify.
		foreach (var pair in new[] { (client, candidate), (candidate, client) })
		{
			Character c = pair.Item1, judge = pair.Item2;
			Assert.All(new[] { c.hobby1, c.hobby2, c.hobby3 }, h => Assert.True(CharacterScoring.ScoreHobby(h, judge) >= 2, h));
			Assert.True(CharacterScoring.ScoreJob(c.occupation, judge) >= 0);
			Assert.True(CharacterScoring.ScoreHairstyle(judge, c) >= 0);
			Assert.True(CharacterScoring.ScoreFace(judge, c) >= 0);
			Assert.True(CharacterScoring.ScoreClothes(judge, c) >= 0);
		}
		Assert.True(client.horoscopeBelief);
		Assert.Equal(candidate.horoscopeNumber, client.horoscopeNumber);   // only the same sign scores 2 here
	}

	[Fact]
	public void BirthdaysGetTheStarSignOfTheCreateScreen()
	{
		// First day of each sign, Aries (0) to Pisces (11).
		int[,] starts = { { 3, 21 }, { 4, 21 }, { 5, 21 }, { 6, 22 }, { 7, 23 }, { 8, 24 }, { 9, 24 }, { 10, 24 }, { 11, 23 }, { 12, 22 }, { 1, 21 }, { 2, 19 } };
		Character c = ScriptableObject.CreateInstance<Character>();
		HashSet<int> seen = new HashSet<int>();
		// This test does not call BuildWorld, so the draws are unseeded. Three thousand of them
		// make it all but certain that all 12 signs appear, which the final count requires.
		for (int n = 0; n < 3000; n++)
		{
			CharacterPersonality.MakeBirthdayHoroscope(c);
			// The year 2000 is a leap year, so a 29 February birthday still forms a valid date.
			DateTime birthday = new DateTime(2000, c.birthdayMonth, c.birthdayDay);
			// The sign whose first day is the latest one on or before the birthday; none before 21 January: Capricorn.
			int expected = 9;
			DateTime latest = DateTime.MinValue;
			// Example: for 15 March, the starts on or before it are 21 January (10) and 19
			// February (11). The later of the two wins, so the expected sign is 11.
			for (int sign = 0; sign < 12; sign++)
			{
				// All starts share the birthday's year, so the comparison uses month and day only.
				DateTime start = new DateTime(2000, starts[sign, 0], starts[sign, 1]);
				if (start <= birthday && start > latest)
				{
					latest = start;
					expected = sign;
				}
			}
			Assert.Equal(expected, c.horoscopeNumber);
			seen.Add(c.horoscopeNumber);
		}
		Assert.Equal(12, seen.Count);
	}

	[Fact]
	public void PreferencesFollowTheTraitsAndChangeWithThem()
	{
		Character c = ScriptableObject.CreateInstance<Character>();
		CharacterPersonality.CreatePersonality(c);
		// With pRom set and pControl clear, the test expects horoscope belief. Flipping only
		// pControl below must remove it.
		c.pRom = true;
		c.pControl = false;
		CharacterPersonality.MakePersonalityPreferences(c);
		Assert.True(c.horoscopeBelief);

		// As CharacterTestingPersonality's trait buttons do: toggle, then rebuild the preferences.
		c.pControl = !c.pControl;
		CharacterPersonality.MakePersonalityPreferences(c);
		Assert.False(c.horoscopeBelief);

		// The twin is built fresh with only the five traits copied. Its four preferences must
		// equal the original's, so they must follow from the traits alone, not from earlier state
		// or from chance.
		Character twin = ScriptableObject.CreateInstance<Character>();
		twin.pActive = c.pActive; twin.pControl = c.pControl; twin.pIntro = c.pIntro; twin.pOld = c.pOld; twin.pRom = c.pRom;
		CharacterPersonality.MakePersonalityPreferences(twin);
		Assert.Equal(new[] { c.fussyEater, c.vegetarian, c.impressedByMoney, c.likesSameOutfit },
			new[] { twin.fussyEater, twin.vegetarian, twin.impressedByMoney, twin.likesSameOutfit });
	}

	static string ColourName(int row)
	{
		// The male and female colour tables are the same sheet, so the male one serves both.
		return CharacterData.colour_clothes_male[row][0];
	}

	// One sheet row: the given cells, "0" up to the weight column, then the weights.
	static string[] Row(int weightColumn, int[] weights, params string[] cells)
	{
		// Example: Row(3, {1, 1}, "a") has length max(1, 5) = 5 and gives "a", "0", "0", "1", "1".
		// Any cells at or past weightColumn are overwritten by the weights.
		string[] row = new string[Math.Max(cells.Length, weightColumn + weights.Length)];
		for (int i = 0; i < row.Length; i++)
		{
			row[i] = i < cells.Length ? cells[i] : "0";
		}
		for (int i = 0; i < weights.Length; i++)
		{
			row[weightColumn + i] = weights[i].ToString();
		}
		return row;
	}

	static string[][] Sheet(int weightColumn, int[][] weights, params string[][] cells)
	{
		// Weight row i becomes sheet row i + 1 under a one-cell "name" header. A row with no cells
		// given is named "item1", "item2" and so on, and cell arrays beyond the weight count are
		// ignored.
		string[][] sheet = new string[weights.Length + 1][];
		sheet[0] = new[] { "name" };
		for (int i = 0; i < weights.Length; i++)
		{
			sheet[i + 1] = Row(weightColumn, weights[i], i < cells.Length ? cells[i] : new[] { "item" + (i + 1) });
		}
		return sheet;
	}

	static Hashtable RowsByName(string[][] sheet)
	{
		// Maps column 0 of each row to its index, including the header "name" as 0. If a name
		// appears twice, the later row wins.
		Hashtable rows = new Hashtable();
		for (int i = 0; i < sheet.Length; i++)
		{
			rows[sheet[i][0]] = i;
		}
		return rows;
	}

	static void BuildWorld()
	{
		// Seed 7 makes every test that calls this draw the same sequence each run.
		UnityEngine.Random.InitState(7);
		ConversationData.currentTranslationLanguage = GameLanguage.English;
		ConversationData.gameText = new Dictionary<string, string>();
		// The texts "sign" + i and "type" + i are the row names given to horoscopes_scoring and
		// stereotype_preferences below, which ties each sign and stereotype to its scoring row.
		for (int i = 0; i < 12; i++) ConversationData.gameText["#horoscope" + i] = "sign" + i;
		for (int i = 0; i < 10; i++) ConversationData.gameText["#stereo0" + i] = "type" + i;

		CharacterData.first_names = new[] { new[] { "male", "female" }, new[] { "Adam", "Eve" } };
		CharacterData.surnames = new[] { new[] { "first", "second" }, new[] { "Stone", "Field" } };

		string[][] g3 = Sheet(3, genderWeights);
		// One sheet serves all five tables, with weights from column 3. Row 2 has weight 0 for
		// men, which the face assertion relies on.
		CharacterData.faces = g3; CharacterData.body = g3; CharacterData.noses = g3; CharacterData.mouths = g3; CharacterData.eyes = g3;
		CharacterData.colour_skin = Sheet(2, genderWeights);
		CharacterData.eyebrows = Sheet(5, genderWeights);
		CharacterData.colour_eyes = Sheet(4, genderWeights);

		string[][] colours = Sheet(4, stereotypeWeights, new[] { "red" }, new[] { "blue" }, new[] { "green" });
		CharacterData.colour_clothes_male = colours; CharacterData.colour_clothes_female = colours;
		CharacterData.colourDictionaryMale = RowsByName(colours); CharacterData.colourDictionaryFemale = RowsByName(colours);
		// Hair colour rows have no cells given, so they are named "item1" to "item3".
		CharacterData.colour_hair_male = Sheet(4, stereotypeWeights); CharacterData.colour_hair_female = Sheet(4, stereotypeWeights);

		// hairstyles: col 5 length, col 6 the hair accessories that fit; accessories_hair: col 2 colours.
		string[][] hair = Sheet(8, stereotypeWeights,
			new[] { "bob", "", "", "", "", "short", "hat" }, new[] { "crop", "", "", "", "", "short", "hat/cap" }, new[] { "mane", "", "", "", "", "long", "null" });
		CharacterData.hairstyles_male = hair; CharacterData.hairstyles_female = hair;
		// Column 1 holds "null" for the "none" row, and column 2 holds the slash-separated colours
		// that the colour-count test reads.
		string[][] hats = Sheet(7, stereotypeWeights, new[] { "none", "null", "red" }, new[] { "hat", "hat", "red/blue" }, new[] { "cap", "cap", "blue" });
		CharacterData.accessories_hair_male = hats; CharacterData.accessories_hair_female = hats;
		CharacterData.hairAccDictionaryMale = RowsByName(hats); CharacterData.hairAccDictionaryFemale = RowsByName(hats);

		CharacterData.facial_hair = Sheet(7, stereotypeWeights);
		CharacterData.make_up = Sheet(7, stereotypeWeights);
		string[][] inner = Sheet(8, stereotypeWeights, new[] { "tee", "tee", "red/green" }, new[] { "vest", "vest", "green" }, new[] { "shirt", "shirt", "red" });
		string[][] outer = Sheet(7, stereotypeWeights, new[] { "none", "null", "red" }, new[] { "jacket", "jacket", "blue" }, new[] { "coat", "coat", "green/blue" });
		string[][] bodyAccessories = Sheet(8, stereotypeWeights, new[] { "none", "null", "skin", "red" }, new[] { "tie", "tie", "inner", "blue" });
		string[][] glasses = Sheet(7, stereotypeWeights, new[] { "none", "null", "red" }, new[] { "specs", "specs", "red/blue/green" }, new[] { "shades", "shades", "green" });
		CharacterData.clothing_inner_male = inner; CharacterData.clothing_inner_female = inner;
		CharacterData.clothing_outer_male = outer; CharacterData.clothing_outer_female = outer;
		CharacterData.accessories_body_male = bodyAccessories; CharacterData.accessories_body_female = bodyAccessories;
		CharacterData.glasses_male = glasses; CharacterData.glasses_female = glasses;
		// Earrings reuse the glasses sheet, so earring row 3 has the single colour "green".
		CharacterData.earrings_male = glasses; CharacterData.earrings_female = glasses;
		// A fresh ProbabilityData GameObject is made on each BuildWorld call, after every looks
		// table has been assigned.
		new GameObject("probData").AddComponent<ProbabilityData>().GetProbabilities();

		// interests: col 1 + stereotype the rating, cols 12/13 the gender multipliers.
		CharacterData.interests = new[] {
			new[] { "name" },
			Interest("chess", 3, 1), Interest("darts", -1, 3), Interest("knitting", 2, 2), Interest("opera", 2, 2),
			Interest("karaoke", 2, 2), Interest("baking", 2, 2), Interest("gaming", -2, -2, -1) };
		// The header row also gets an entry, "name" mapped to 0.
		CharacterData.interestsDictionary = RowsByName(CharacterData.interests);
		// occupations: col 1 success level, col 2 rarity, col 3 + stereotype sympathy, cols 14/15 gender.
		CharacterData.occupations = new[] {
			new[] { "name" }, Job("poet", 1, -2), Job("clerk", 1, 2), Job("chef", 2, 1), Job("pilot", 3, 2), Job("surgeon", 4, 2) };
		CharacterData.occupationDictionary = RowsByName(CharacterData.occupations);
		// Ten zero weights give "snoring" a row of 11 cells.
		CharacterData.bad_habits = new[] { new[] { "name" }, Row(1, new int[10], "snoring") };
		CharacterData.badHabitDictionary = RowsByName(CharacterData.bad_habits);

		// Everyone loves their own stereotype's looks; Edgy (0) hates Vintage (1) looks.
		ConversationData.stereotype_preferences = new string[11][];
		ConversationData.stereotype_preferences[0] = new[] { "judge" };
		for (int s = 0; s < 10; s++)
		{
			// Example for s = 0: row "type0" scores 2, -2, 0, 0, and so on. Every other stereotype
			// s scores 2 only for itself.
			int[] scores = Enumerable.Range(0, 10).Select(k => k == s ? 2 : (s == 0 && k == 1 ? -2 : 0)).ToArray();
			ConversationData.stereotype_preferences[s + 1] = Row(1, scores, "type" + s);
		}
		// Only the same sign scores 2.
		ConversationData.horoscopes_scoring = new string[13][];
		ConversationData.horoscopes_scoring[0] = new[] { "sign" };
		for (int i = 0; i < 12; i++)
		{
			// Each sign's row scores 2 for its own column and -1 for the other eleven.
			ConversationData.horoscopes_scoring[i + 1] = Row(1, Enumerable.Range(0, 12).Select(j => j == i ? 2 : -1).ToArray(), "sign" + i);
		}
	}

	static string[] Interest(string name, int edgy, int vintage, int others = 1)
	{
		// Example: Interest("gaming", -2, -2, -1) gives "gaming", -2, -2, then eight -1s, then
		// "0", "1", "1" at columns 11 to 13.
		int[] ratings = Enumerable.Repeat(others, 10).ToArray();
		ratings[0] = edgy;
		ratings[1] = vintage;
		string[] row = Row(1, ratings, name);
		return row.Concat(new[] { "0", "1", "1" }).ToArray();
	}

	static string[] Job(string name, int level, int edgySympathy)
	{
		int[] sympathy = Enumerable.Repeat(2, 10).ToArray();
		sympathy[0] = edgySympathy;
		// Example: Job("surgeon", 4, 2) gives "surgeon", "4", "1", then ten 2s in columns 3 to 12,
		// then "0", "1", "1" in columns 13 to 15.
		return Row(3, sympathy, name, level.ToString(), "1").Concat(new[] { "0", "1", "1" }).ToArray();
	}
}
