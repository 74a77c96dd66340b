/*
 * Holds one character's side of a match as integer scores, one per category, plus a total; each is
 * an auto-property that stays zero until assigned.
 */
using UnityEngine;

public class CharacterMatcherCharInformation {

	public CharacterMatcherCharInformation ()
	{
	}
	
	public int JobScore 
	{
		get;
		set;
	}
	
	public int JobIncomeBonus
	{
		get;
		set;
	}

	public int Hobby1
	{
		get;
		set;
	}
	
	public int Hobby2{
		get;
		set;
	}
	
	public int Hobby3{
		get;
		set;
	}
	
	public int GuiltyPleasure
	{
		get;
		set;
	}

	public int BadHabit
	{
		get;
		set;
	}

	public int EyeColourPreference
	{
		get;
		set;
	}

	public int HairColourPreference
	{
		get;
		set;
	}

	public int Horoscope
	{
		get;
		set;
	}

	public int TotalMatchScore
	{
		get;
		set;
	}

}
