using UnityEngine;
using System;

/// <summary>
/// Personality, the preferences that follow from it, and birthday with star sign.
/// </summary>
public static class CharacterPersonality
{
	/// <summary>
	/// First day of the sign that begins in each month, January first (the same days as the create
	/// screen's star sign).
	/// </summary>
	static readonly int[] signStartDay = { 21, 19, 21, 21, 21, 22, 23, 24, 24, 24, 23, 22 };

	/// <summary>
	/// Each trait is one side of a pair, at even odds: active or relaxed, controlled or carefree,
	/// introvert or extrovert, old school or new school, romantic or spicy.
	/// </summary>
	public static void CreatePersonality(Character character)
	{
		character.pActive = ToolBox.RandomBool();
		character.pControl = ToolBox.RandomBool();
		character.pIntro = ToolBox.RandomBool();
		character.pOld = ToolBox.RandomBool();
		character.pRom = ToolBox.RandomBool();
	}

	/// <summary>
	/// The same five traits always give the same preferences, so this is rerun after any trait
	/// changes.
	/// </summary>
	public static void MakePersonalityPreferences(Character character)
	{
		// controlled and old school: sticks to the food they know
		character.fussyEater = character.pControl && character.pOld;
		// active and new school
		character.vegetarian = character.pActive && !character.pOld;
		// romantic and carefree
		character.horoscopeBelief = character.pRom && !character.pControl;
		// spicy and extrovert
		character.impressedByMoney = !character.pRom && !character.pIntro;
		// romantic and introvert
		character.likesSameOutfit = character.pRom && character.pIntro;
	}

	/// <summary>
	/// Any day of a leap year (29 February included, as on the create screen) and its star sign:
	/// 0 Aries, 1 Taurus ... 11 Pisces, the rows and columns of horoscopes_scoring less one.
	/// </summary>
	public static void MakeBirthdayHoroscope(Character character)
	{
		DateTime birthday = new DateTime(2000, 1, 1).AddDays(UnityEngine.Random.Range(0, 366));
		character.birthdayDay = birthday.Day;
		character.birthdayMonth = birthday.Month;

		// Before the start day a month belongs to the sign that began the month before: January
		// starts in Capricorn (9).
		int sign = (birthday.Month + 8) % 12;
		if (birthday.Day >= signStartDay[birthday.Month - 1])
		{
			sign = (sign + 1) % 12;
		}
		character.horoscopeNumber = sign;
	}
}
