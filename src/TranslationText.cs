using UnityEngine;

public static class TranslationText
{
	/// <summary>
	/// Spanish specific. Replace parts of the text with subject words depending on gender.
	/// </summary>
	/// <returns>
	/// The spanish gender text.
	/// </returns>
	/// <param name='text'>
	/// Text.
	/// </param>
	/// <param name='subjectGender'>
	/// The subject's gender
	/// </param>
	public static string ReplaceSpanishGenderText( string text, Gender subjectGender )
	{
		// Any gender other than Male gets the feminine form. Tokens are replaced in turn, so a new
		// token that is a prefix of an existing one must come after it.
		text = text.Replace("@oa", subjectGender == Gender.Male ? "o" : "a");
		text = text.Replace("@lela", subjectGender == Gender.Male ? "le" : "la");
		// For Male the token is simply removed: "amig@a" gives "amig" or "amiga".
		text = text.Replace("@a", subjectGender == Gender.Male ? "" : "a");
		text = text.Replace("@élella", subjectGender == Gender.Male ? "él" : "ella");
		text = text.Replace("@ella", subjectGender == Gender.Male ? "el" : "la");
		text = text.Replace("@osas", subjectGender == Gender.Male ? "os" : "as");
		text = text.Replace("@ea", subjectGender == Gender.Male ? "e" : "a");
		text = text.Replace("@loslas", subjectGender == Gender.Male ? "los" : "las");
		text = text.Replace("@ínina", subjectGender == Gender.Male ? "ín" : "ina");
		return text;
	}

	/// <summary>
	/// Czech job titles: the male or female form of each marked word ending.
	/// "ředitel@ka" gives "ředitel" or "ředitelka", "úředn@íkice" gives "úředník" or "úřednice".
	/// </summary>
	public static string ReplaceCzechGenderOccupation( string text, Gender subjectGender )
	{
		text = text.Replace("@íkice", subjectGender == Gender.Male ? "ík" : "ice");
		text = text.Replace("@cekyně", subjectGender == Gender.Male ? "ce" : "kyně");
		text = text.Replace("@ýá", subjectGender == Gender.Male ? "ý" : "á");
		text = text.Replace("@ka", subjectGender == Gender.Male ? "" : "ka");
		return text;
	}

	/// <summary>
	/// Gets the personality string and applies spanish gender changes if needed.
	/// </summary>
	/// <returns>
	/// The personality string.
	/// </returns>
	/// <param name='personalityIndex'>
	/// Personality index.
	/// </param>
	/// <param name='subjectGender'>
	/// Subject gender.
	/// </param>
	public static string GetPersonalityString( int personalityIndex, Gender subjectGender )
	{
		string result = string.Empty;

		// Indexes 0-9 map to #perscat01-#perscat10; any other index yields an empty string.
		switch(personalityIndex)
		{
			case 0: 
			result = ConversationData.gameText["#perscat01"]; 
			break; 
			case 1: 
			result = ConversationData.gameText["#perscat02"]; 
			break; 
			case 2: 
			result = ConversationData.gameText["#perscat03"]; 
			break; 
			case 3: 
			result = ConversationData.gameText["#perscat04"]; 
			break; 
			case 4: 
			result = ConversationData.gameText["#perscat05"]; 
			break;
			case 5: 
			result = ConversationData.gameText["#perscat06"]; 
			break;
			case 6: 
			result = ConversationData.gameText["#perscat07"]; 
			break;
			case 7: 
			result = ConversationData.gameText["#perscat08"]; 
			break;
			case 8: 
			result = ConversationData.gameText["#perscat09"]; 
			break;
			case 9: 
			result = ConversationData.gameText["#perscat10"]; 
			break;
		}

		// Replace spanish gender words with male or female
		if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish)
		{
			result = result.Replace("@oa", subjectGender == Gender.Male ? "o" : "a");
		}

		return result;
	}
}
