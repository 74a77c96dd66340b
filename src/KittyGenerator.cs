/*
 * Builds one fixed Character instead of a random one. Every attribute is a constant, and
 * occupation, hobbies, guilty pleasure and bad habit are read by fixed row index from the
 * CharacterData tables, so those tables must already be loaded with at least those rows.
 * FillDetails and ResetClientData run only after every field is set.
 */
using UnityEngine;

public class KittyGenerator {

	public KittyGenerator()
	{
	}

	public Character GenerateKittyCharacter()
	{
		// Character is created through ScriptableObject.CreateInstance, as the Unity API requires
		// for ScriptableObject types.
		Character _character = ScriptableObject.CreateInstance<Character>();

		_character.genderNumber = 1;
		_character.sexualityNumber = 2;
		_character.stereotypeNumber = 7;
		_character.likesNumber = 2;
		
		_character.firstName = "Kitty";
		_character.lastName = "Powers";
		_character.birthdayMonth = 6;
		_character.birthdayDay = 6;
		_character.horoscopeNumber = 2;
		
		_character.face = 8;
		_character.body = 2;
		_character.nose = 5;
		_character.colour_skin = 2;
		
		_character.hairstyle = 227;
		_character.accessories_hair = 27;
		_character.colour_hair = 1;
		
		_character.make_up = 4;
		_character.eyebrows = 3;
		_character.eyes = 13;
		_character.colour_eyes = 2;
		_character.mouth = 3;
		
		_character.colour_clothes_inner = 24;
		_character.clothing_inner = 26;
		_character.clothing_outer = 36;
		_character.colour_clothes_outer = 1;
		_character.accessories_body = 35;
		_character.colour_clothes_accessory = 24;
		_character.earring = 17;
		_character.colour_earring = 24;
		_character.accessories_hair = 27;
		_character.colour_hair_accessory = 1;		
		_character.glasses = 10;
		_character.colour_glasses = 3;
		
		// Column 0 holds the name, the same value MakeOccupation stores, so the Get...String
		// lookups by name work on it.
		_character.occupation = CharacterData.occupations[458][0];
		// Set directly instead of being read from row 458's success and rarity columns.
		_character.successLevel = 4;
		_character.jobRarity = 3;
		_character.hobby1 = CharacterData.interests[439][0];
		_character.hobby2 = CharacterData.interests[475][0];
		_character.hobby3 = CharacterData.interests[436][0];
		_character.hairColourPreference = 2;
		_character.eyeColourPreference = 3;
		
		_character.pActive = false;
		_character.pControl = true;
		_character.pIntro = false;
		_character.pRom = false;
		_character.pOld = false;
		
		_character.horoscopeBelief = true;
		_character.vegetarian = false;
		_character.fussyEater = true;
		_character.impressedByMoney = true;
		_character.likesSameOutfit = false;
		
		// Row 528's name is stored as-is; MakeGuiltyPleasure's requirement of a negative
		// stereotype chance is not checked here.
		_character.guiltyPleasure = CharacterData.interests[528][0];
		_character.badHabit = CharacterData.bad_habits[7][0];
		
		_character.speechVoice = 1;
		
		// Runs after every field above is assigned.
		_character.FillDetails();
		_character.ResetClientData();

		return _character;
	}
}
