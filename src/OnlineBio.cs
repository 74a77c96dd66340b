/*
 * Fills a profile card for another player from a Character and an OnlinePlayer. The name comes
 * from the online player, the birthday and stereotype text come from localised game text, and the
 * gender, preference, stereotype and horoscope icons are chosen by sprite name from the
 * character's numeric fields. The eye and hair colour preference sprites are tinted from RGB
 * strings held in CharacterData tables. Populate does all the work and ends by calling
 * FillHoroscope.
 */
using UnityEngine;

public class OnlineBio : MonoBehaviour {

	public UILabel nameLabel;
	public UILabel birthdayLabel;
	public UILabel stereotypeLabel;

	public UISprite genderSprite;
	public UISprite horoscopeSprite;
	public UISprite stereotypeSprite;
	public UISprite sexualitySprite;
	public UISprite eyeColourPrefSprite;
	public UISprite hairColourPrefSprite;

	public void Populate(Character character, OnlinePlayer onlinePlayer)
	{
		nameLabel.text = onlinePlayer.onlineName;
		// Localisation keys are built by appending the number, so birthdayMonth 4 and
		// horoscopeNumber 0 look up "#months4" and "#horoscope0".
		birthdayLabel.text = ConversationData.gameText["#months"+character.birthdayMonth] + " " + character.birthdayDay + " - " + ConversationData.gameText["#horoscope"+character.horoscopeNumber]; //"April 14 - Aries";
		// The key always has a literal 0 before the number, so stereotypeNumber 3 reads
		// "#stereo03".
		stereotypeLabel.text = ConversationData.gameText["#stereo0"+character.stereotypeNumber] + ""; //"The Edgy/Spunky Type";
		// Any gender number other than 0 shows the female icon.
		if(character.genderNumber == 0)
		{
			genderSprite.spriteName = "male";
		}
		else
		{
			genderSprite.spriteName = "female";
		}

		// Only 0 and 1 pick a single icon; every other value, negatives included, shows both.
		if(character.likesNumber == 0)
		{
			sexualitySprite.spriteName = "male";
		}
		else if(character.likesNumber == 1)
		{
			sexualitySprite.spriteName = "female";
		}
		else
		{
			sexualitySprite.spriteName = "both_gender";
		}

		//fill eye and hair colour pref.
		if(character.eyeColourPreference != 0)
		{
			// A preference of 0 skips this block and leaves the sprite's current colour. Column 1
			// of the table row holds "R/G/B" in the range 0 to 255, so "255/128/0" gives r 1, g
			// about 0.502 and b 0.
			string[] rgb = CharacterData.colour_eyes[character.eyeColourPreference][1].Split ("/"[0]);
			float r = (float)ToolBox.ParseFloat(rgb[0])/255.0f;
			float g = (float)ToolBox.ParseFloat(rgb[1])/255.0f;
			float b = (float)ToolBox.ParseFloat(rgb[2])/255.0f;
			Color color = new Color(r,g,b);
			eyeColourPrefSprite.color = color;
		}

		// As with eyes, a preference of 0 leaves the hair sprite's colour as it was.
		if(character.hairColourPreference != 0)
		{
			string[] rgb = CharacterData.colour_hair_female[character.hairColourPreference][1].Split ("/"[0]);
			float r = (float)ToolBox.ParseFloat(rgb[0])/255.0f;
			float g = (float)ToolBox.ParseFloat(rgb[1])/255.0f;
			float b = (float)ToolBox.ParseFloat(rgb[2])/255.0f;
			Color color = new Color(r,g,b);
			hairColourPrefSprite.color = color;
		}

		// Values outside 0 to 9 leave the stereotype sprite as it was.
		switch(character.stereotypeNumber)
		{
			case 0:
				stereotypeSprite.spriteName = "shop_edgy";
				break;
			case 1:
				stereotypeSprite.spriteName = "shop_vintage";
				break;
			case 2:
				stereotypeSprite.spriteName = "shop_hippy";
				break;
			case 3:
				stereotypeSprite.spriteName = "shop_chic";
				break;
			case 4:
				stereotypeSprite.spriteName = "shop_arty";
				break;
			case 5:
				stereotypeSprite.spriteName = "shop_practical";
				break;
			case 6:
				stereotypeSprite.spriteName = "shop_sporty";
				break;
			case 7:
				stereotypeSprite.spriteName = "shop_glam";
				break;
			case 8:
				stereotypeSprite.spriteName = "shop_geeky";
				break;
			case 9:
				stereotypeSprite.spriteName = "shop_hipster";
				break;
		}

		FillHoroscope(character);
	}


	void FillHoroscope(Character character)
	{
		// Numbers 0 to 11 map to the signs in order starting at Aries; any other value keeps the
		// previous sprite and only logs a warning.
		switch(character.horoscopeNumber)
		{
		case 0:
			horoscopeSprite.spriteName = "Horoscope 1/Aries";
			break;
		case 1:
			horoscopeSprite.spriteName = "Horoscope 1/Taurus";
			break;
		case 2:
			horoscopeSprite.spriteName = "Horoscope 1/Gemini";
			break;
		case 3:
			horoscopeSprite.spriteName = "Horoscope 1/Cancer";
			break;
		case 4:
			horoscopeSprite.spriteName = "Horoscope 1/Leo";
			break;
		case 5:
			horoscopeSprite.spriteName = "Horoscope 1/Virgo";
			break;
		case 6:
			horoscopeSprite.spriteName = "Horoscope 1/Libra";
			break;
		case 7:
			horoscopeSprite.spriteName = "Horoscope 1/Scorpio";
			break;
		case 8:
			horoscopeSprite.spriteName = "Horoscope 1/Sagittarius";
			break;
		case 9:
			horoscopeSprite.spriteName = "Horoscope 1/Capricorn";
			break;
		case 10:
			horoscopeSprite.spriteName = "Horoscope 1/Aquarius";
			break;
		case 11:
			horoscopeSprite.spriteName = "Horoscope 1/Pisces";
			break;
		default:
			Debug.LogWarning("error with horoscope number");
			break;
		}
	}

}
