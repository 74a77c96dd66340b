using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Random looks. Asset numbers: 0 colour_eyes, 1 eyes, 2 colour_skin, 3 face, 4 body, 5 nose,
/// 6 mouth, 7 eyebrows, 8 colour_hair, 9 hairstyle, 10 facial_hair, 11 make_up, 12 clothing_inner,
/// 13 clothing_outer, 14 accessories_body, 15 accessories_hair, 16 glasses, 17 earring, then the
/// colours 18 outer, 19 inner, 20 body accessory, 21 hair accessory, 22 glasses, 23 earring.
/// Rows are drawn in proportion to their ProbabilityData weight for the character's gender (body
/// tables) or stereotype (everything else). Row 0 is the heading, so 0 is never drawn and a field
/// still holding 0 has not been set.
/// </summary>
public static class CharacterAssets
{
	const int NUMBER_OF_ASSETS = 24;
	// Row 1 of the accessory, facial hair and make-up tables is "none".
	const int NONE = 1;

	public static int RandomiseCharacterAssets(int assetNumber, Character character)
	{
		bool male = character.genderNumber == 0;
		int gender = character.genderNumber;
		int stereotype = character.stereotypeNumber;

		switch (assetNumber)
		{
		case 0: return character.colour_eyes = WeightedRow(ProbabilityData.colour_eyes, gender, null);
		case 1: return character.eyes = WeightedRow(ProbabilityData.eyes, gender, null);
		case 2: return character.colour_skin = WeightedRow(ProbabilityData.colour_skin, gender, null);
		case 3: return character.face = WeightedRow(ProbabilityData.faces, gender, null);
		case 4: return character.body = WeightedRow(ProbabilityData.body, gender, null);
		case 5: return character.nose = WeightedRow(ProbabilityData.noses, gender, null);
		case 6: return character.mouth = WeightedRow(ProbabilityData.mouths, gender, null);
		case 7: return character.eyebrows = WeightedRow(ProbabilityData.eyebrows, gender, null);
		case 8: return character.colour_hair = WeightedRow(male ? ProbabilityData.colour_hair_male : ProbabilityData.colour_hair_female, stereotype, null);
		case 9: return character.hairstyle = WeightedRow(male ? ProbabilityData.hairstyles_male : ProbabilityData.hairstyles_female, stereotype, null);
		// Only men are drawn with facial hair and only women with make-up.
		case 10: return character.facial_hair = male ? WeightedRow(ProbabilityData.facial_hair, stereotype, null) : NONE;
		case 11: return character.make_up = male ? NONE : WeightedRow(ProbabilityData.make_up, stereotype, null);
		case 12: return character.clothing_inner = WeightedRow(male ? ProbabilityData.clothing_inner_male : ProbabilityData.clothing_inner_female, stereotype, null);
		case 13: return character.clothing_outer = WeightedRow(male ? ProbabilityData.clothing_outer_male : ProbabilityData.clothing_outer_female, stereotype, null);
		case 14: return character.accessories_body = WeightedRow(male ? ProbabilityData.accessories_body_male : ProbabilityData.accessories_body_female, stereotype, null);
		case 15: return character.accessories_hair = WeightedRow(male ? ProbabilityData.accessories_hair_male : ProbabilityData.accessories_hair_female, stereotype, HairAccessoriesForHairstyle(character));
		case 16: return character.glasses = WeightedRow(male ? ProbabilityData.glasses_male : ProbabilityData.glasses_female, stereotype, null);
		case 17: return character.earring = WeightedRow(male ? ProbabilityData.earrings_male : ProbabilityData.earrings_female, stereotype, null);
		// Colours come after their items: each is one of the colours the worn item comes in.
		case 18: return character.colour_clothes_outer = RandomColour(assetNumber, character);
		case 19: return character.colour_clothes_inner = RandomColour(assetNumber, character);
		case 20: return character.colour_clothes_accessory = RandomColour(assetNumber, character);
		case 21: return character.colour_hair_accessory = RandomColour(assetNumber, character);
		case 22: return character.colour_glasses = RandomColour(assetNumber, character);
		case 23: return character.colour_earring = RandomColour(assetNumber, character);
		default:
			Debug.LogWarning("No such character asset: " + assetNumber);
			return -1;
		}
	}

	/// <summary>
	/// Fills every look still at 0, in asset order so items are set before their colours. Every
	/// context fills the same way; the looks a venue needs are set by the caller before this.
	/// </summary>
	public static void RandomiseCharacterAssets(context assetContext, Character character)
	{
		int[] assets = { character.colour_eyes, character.eyes, character.colour_skin, character.face, character.body,
			character.nose, character.mouth, character.eyebrows, character.colour_hair, character.hairstyle,
			character.facial_hair, character.make_up, character.clothing_inner, character.clothing_outer,
			character.accessories_body, character.accessories_hair, character.glasses, character.earring,
			character.colour_clothes_outer, character.colour_clothes_inner, character.colour_clothes_accessory,
			character.colour_hair_accessory, character.colour_glasses, character.colour_earring };

		for (int i = 0; i < NUMBER_OF_ASSETS; i++)
		{
			if (assets[i] == 0)
			{
				RandomiseCharacterAssets(i, character);
			}
		}
	}

	/// <summary>
	/// A row of table drawn by its weight for the character's stereotype, e.g. a hair colour the
	/// character would like on a partner.
	/// </summary>
	public static int RandomStereotypePreference(string[][] table, int[][] probabilities, Character character)
	{
		return WeightedRow(probabilities, character.stereotypeNumber, AllRows(table.Length));
	}

	/// <summary>
	/// How many colours the item behind a colour asset (18 to 23) comes in; 0 for other numbers.
	/// </summary>
	public static int GetNumberOfColoursForAccessory(int colourNumber, Character character)
	{
		return ColoursForItem(colourNumber, character).Count;
	}

	/// <summary>
	/// A new hairstyle of the given length, column 5 of the hairstyle tables ("short" or "long").
	/// </summary>
	public static void RandomizeCharacterHairLength(Character character, bool shortHair)
	{
		bool male = character.genderNumber == 0;
		string[][] hairstyles = male ? CharacterData.hairstyles_male : CharacterData.hairstyles_female;
		string length = shortHair ? "short" : "long";

		List<int> rows = new List<int>();
		for (int i = 1; i < hairstyles.Length; i++)
		{
			if (hairstyles[i][5] == length)
			{
				rows.Add(i);
			}
		}

		character.hairstyle = WeightedRow(male ? ProbabilityData.hairstyles_male : ProbabilityData.hairstyles_female, character.stereotypeNumber, rows.Count > 0 ? rows : null);
	}

	/// <summary>
	/// Draws one of rows (all data rows when null) in proportion to weights[row][column]. When none
	/// of them has any weight, each is equally likely.
	/// </summary>
	static int WeightedRow(int[][] weights, int column, List<int> rows)
	{
		if (rows == null)
		{
			rows = AllRows(weights.Length);
		}

		int total = 0;
		foreach (int row in rows)
		{
			total += Mathf.Max(0, weights[row][column]);
		}

		if (total == 0)
		{
			return rows[Random.Range(0, rows.Count)];
		}

		int pick = Random.Range(0, total);
		foreach (int row in rows)
		{
			pick -= Mathf.Max(0, weights[row][column]);
			if (pick < 0)
			{
				return row;
			}
		}
		return rows[rows.Count - 1];
	}

	static List<int> AllRows(int length)
	{
		List<int> rows = new List<int>();
		for (int i = 1; i < length; i++)
		{
			rows.Add(i);
		}
		return rows;
	}

	static int RandomColour(int colourNumber, Character character)
	{
		List<int> colours = ColoursForItem(colourNumber, character);
		int[][] weights = character.genderNumber == 0 ? ProbabilityData.colour_clothes_male : ProbabilityData.colour_clothes_female;
		return WeightedRow(weights, character.stereotypeNumber, colours.Count > 0 ? colours : null);
	}

	/// <summary>
	/// Rows of the clothes colour table named in the worn item's '/'-separated colour list: column
	/// 2 of the clothing, hair accessory, glasses and earring tables, column 3 of the body accessory
	/// tables (column 2 there is the layer).
	/// </summary>
	static List<int> ColoursForItem(int colourNumber, Character character)
	{
		bool male = character.genderNumber == 0;
		string[][] items = null;
		int item = 0;
		int listColumn = 2;

		switch (colourNumber)
		{
		case 18: items = male ? CharacterData.clothing_outer_male : CharacterData.clothing_outer_female; item = character.clothing_outer; break;
		case 19: items = male ? CharacterData.clothing_inner_male : CharacterData.clothing_inner_female; item = character.clothing_inner; break;
		case 20: items = male ? CharacterData.accessories_body_male : CharacterData.accessories_body_female; item = character.accessories_body; listColumn = 3; break;
		case 21: items = male ? CharacterData.accessories_hair_male : CharacterData.accessories_hair_female; item = character.accessories_hair; break;
		case 22: items = male ? CharacterData.glasses_male : CharacterData.glasses_female; item = character.glasses; break;
		case 23: items = male ? CharacterData.earrings_male : CharacterData.earrings_female; item = character.earring; break;
		}

		List<int> rows = new List<int>();
		if (items == null || item < 1 || item >= items.Length || items[item].Length <= listColumn)
		{
			return rows;
		}
		return RowsForNames(items[item][listColumn], male ? CharacterData.colourDictionaryMale : CharacterData.colourDictionaryFemale);
	}

	/// <summary>
	/// "none" plus the hair accessories named in column 6 of the hairstyle, the ones that fit it.
	/// </summary>
	static List<int> HairAccessoriesForHairstyle(Character character)
	{
		bool male = character.genderNumber == 0;
		string[][] hairstyles = male ? CharacterData.hairstyles_male : CharacterData.hairstyles_female;

		List<int> rows = new List<int>();
		if (character.hairstyle > 0 && character.hairstyle < hairstyles.Length && hairstyles[character.hairstyle].Length > 6)
		{
			rows = RowsForNames(hairstyles[character.hairstyle][6], male ? CharacterData.hairAccDictionaryMale : CharacterData.hairAccDictionaryFemale);
		}
		if (!rows.Contains(NONE))
		{
			rows.Insert(0, NONE);
		}
		return rows;
	}

	static List<int> RowsForNames(string names, Hashtable rowOfName)
	{
		List<int> rows = new List<int>();
		foreach (string name in names.Split('/'))
		{
			if (rowOfName.ContainsKey(name) && (int)rowOfName[name] > 0 && !rows.Contains((int)rowOfName[name]))
			{
				rows.Add((int)rowOfName[name]);
			}
		}
		return rows;
	}
}
