/*
 * Gives a character randomised partner preferences and stores them as indices on the Character.
 * CreatePreferences runs the hair colour pick and then the eye colour pick. The hair colour pick
 * chooses the male or female hair colour table from the character's genderNumber and
 * sexualityNumber and leaves the weighted draw to CharacterAssets.RandomStereotypePreference. The
 * eye pick is a plain uniform draw.
 */
using UnityEngine;

public class LikesDislikes : MonoBehaviour {

	public static void CreatePreferences(Character character) {
		//from interviews:
		//what they like in a partner - hair colour, eye colour
		HairColourPreference(character);
		EyePreference(character);
	}
	
	//the hairstyle they find attractive
	private static string HairLengthPreference(Character character) {
        if (character.likesText == "Men") {
            int hairstylePreferenceIndex = CharacterAssets.RandomStereotypePreference(CharacterData.hairstyles_male, ProbabilityData.hairstyles_male, character);
            return CharacterData.hairstyles_male[hairstylePreferenceIndex][5];
        } else if (character.likesText == "Women") {
            int hairstylePreferenceIndex = CharacterAssets.RandomStereotypePreference(CharacterData.hairstyles_female, ProbabilityData.hairstyles_female, character);
            return CharacterData.hairstyles_female[hairstylePreferenceIndex][5];
        } else {
            //both - ensure it's even
            bool isMaleStyle = ToolBox.RandomBool();
            if (isMaleStyle) {
                int hairstylePreferenceIndex = CharacterAssets.RandomStereotypePreference(CharacterData.hairstyles_male, ProbabilityData.hairstyles_male, character);
                return CharacterData.hairstyles_male[hairstylePreferenceIndex][5];
            } else {
                int hairstylePreferenceIndex = CharacterAssets.RandomStereotypePreference(CharacterData.hairstyles_female, ProbabilityData.hairstyles_female, character);
                return CharacterData.hairstyles_female[hairstylePreferenceIndex][5];
            }
        }
    }

	public static void HairColourPreference(Character character) {
        // Because && binds tighter than ||, each line is one gender/sexuality pair. A genderNumber
        // of 0 with a sexualityNumber of 1, or 1 with 0, draws from the male hair colour table.
        // Pairs where the two numbers match draw from the female table, and any other value, such
        // as a sexualityNumber of 2, falls through to the coin flip.
        if (character.genderNumber == 0 && character.sexualityNumber == 1 || 
            character.genderNumber == 1 && character.sexualityNumber == 0) {
            character.hairColourPreference = CharacterAssets.RandomStereotypePreference(CharacterData.colour_hair_male, ProbabilityData.colour_hair_male, character);
		} else if (character.genderNumber == 1 && character.sexualityNumber == 1 ||
            character.genderNumber == 0 && character.sexualityNumber == 0) {
            character.hairColourPreference = CharacterAssets.RandomStereotypePreference(CharacterData.colour_hair_female, ProbabilityData.colour_hair_female, character);
		} else {
            // An even split between the two tables, so a character in this last branch favours
            // neither.
            bool isMaleColour = ToolBox.RandomBool();
            if (isMaleColour) {
                character.hairColourPreference = CharacterAssets.RandomStereotypePreference(CharacterData.colour_hair_male, ProbabilityData.colour_hair_male, character);
            } else {
                character.hairColourPreference = CharacterAssets.RandomStereotypePreference(CharacterData.colour_hair_female, ProbabilityData.colour_hair_female, character);
            }
		}
	}
	
	public static void EyePreference(Character character) {
        //this will always result in a random eye colour with the first one excluded
        character.eyeColourPreference = UnityEngine.Random.Range(1, CharacterData.colour_eyes.Length);
	}
	
}
