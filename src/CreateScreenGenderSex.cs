/*
 * Lets the player choose which gender the character is attracted to and a preferred eye and hair
 * colour, each shown as an icon or coloured swatch with a localised label. Populate turns
 * createFlow.playerSexuality into a likes value, and the handlers step likes or a colour index.
 * FillSprites then redraws everything and derives sexuality back from likes and
 * createFlow.playerGender. The results stay in this component's public fields, and nothing in this
 * class writes them back to createFlow.
 */
using UnityEngine;

public class CreateScreenGenderSex : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	public UISprite likesSprite;
	public UILabel likesLabel;
	public UISprite hairColourSprite;
	public UISprite eyeColourSprite;
	public UILabel eyeColourLabel;
	public UILabel hairColourLabel;
	/// <summary>
	/// 0 means men, 1 women and 2 both; LikesUp and LikesDown keep it within 0..2 by wrapping.
	/// </summary>
	private int likes;
	public int sexuality;
	/// <summary>
	/// Both start at 1, the first selectable colour index, and Populate does not reset them, so
	/// they keep their last values between visits.
	/// </summary>
	public int likeEyeColour = 1;
	public int likeHairColour = 1;
	
	public void Populate()
	{
		// Show buttons
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		
		sexuality = createFlow.playerSexuality;
		
		// Fill based on character genderNumber
		if(createFlow.playerGender == 0)
		{ // male
			// Sexuality 0 maps to the opposite gender and 1 to the same gender; any other value,
			// not only 2, falls through to both.
			if(sexuality == 0) 
			{ // streight
				likes = 1; // women
			}
			else if(sexuality == 1) 
			{ // gay
				likes = 0; // men
			}
			else 
			{ // bi
				likes = 2; // both
			}
		}
		else
		{ // female
			if(sexuality == 0) 
			{ // streight
				likes = 0; // men
			}
			else if(sexuality == 1) 
			{ // gay
				likes = 1; // women
			}
			else 
			{ // bi
				likes = 2; // both
			}
		}
		FillSprites();
	}

	public void LikesUp()
	{
		likes++;
		if(likes > 2)
		{
			likes = 0;
		}
		FillSprites();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}
	public void LikesDown()
	{
		likes--;
		if(likes < 0)
		{
			likes = 2;
		}
		FillSprites();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}
	
	public void EyeColourUp()
	{
		likeEyeColour++;
		if(likeEyeColour >= CharacterData.colour_eyes.Length)
		{
			likeEyeColour = 1;
		}
		FillSprites();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}
	public void EyeColourDown()
	{
		likeEyeColour--;
		if(likeEyeColour < 1)
		{
			likeEyeColour = CharacterData.colour_eyes.Length - 1;
		}
		FillSprites();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}
	
	public void HairColourUp()
	{
		likeHairColour++;
		// Hair colours wrap against the female hair table for both genders, and FillSprites reads
		// the swatch RGB from that same table.
		if(likeHairColour >= CharacterData.colour_hair_female.Length)
		{
			likeHairColour = 1;
		}
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		FillSprites();
	}
	public void HairColourDown()
	{
		likeHairColour--;
		if(likeHairColour < 1)
		{
			likeHairColour = CharacterData.colour_hair_female.Length - 1;
		}
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		FillSprites();
	}
	
	void FillSprites()
	{
		if(likes == 0)
		{
			likesSprite.spriteName = "male";
			likesLabel.text = ConversationData.gameText["#likesMen"].ToString();
		}
		else if(likes == 1)
		{
			likesSprite.spriteName = "female";
			likesLabel.text = ConversationData.gameText["#likesWomen"].ToString();
		}
		else
		{
			likesSprite.spriteName = "both_gender";
			likesLabel.text = ConversationData.gameText["#likesBoth"].ToString();
		}
		
		// Now calculate sexuality based on likes and gender
		if(createFlow.playerGender == 0)
		{ // male
			// Reverse of the mapping in Populate, so a sexuality of 0, 1 or 2 survives the round
			// trip unchanged, while an out-of-range value from the flow comes back as 2.
			if(likes == 0) 
			{ // male
				sexuality = 1; // gay
			}
			else if(likes == 1) 
			{ // female
				sexuality = 0; // streight
			}
			else 
			{ // bi
				sexuality = 2; // bi
			}
		}
		else
		{ // female
			if(likes == 0) 
			{ // male
				sexuality = 0; // streight
			}
			else if(likes == 1) 
			{ // female
				sexuality = 1; // gay
			}
			else 
			{ // bi
				sexuality = 2; // bi
			}
		}
		
		// Eye colour
		if(ConversationData.currentTranslationLanguage == GameLanguage.English)
		{ // English
			// English puts the colour word before the type text; other languages put it after.
			eyeColourLabel.text = ConversationData.gameText["#eyeColour0" + likeEyeColour] + " " + ConversationData.gameText["#eyeTypeText"].ToString(); // eye colour
		}
		else
		{ // Other languages
			eyeColourLabel.text = ConversationData.gameText["#eyeTypeText"].ToString() + " " + ConversationData.gameText["#eyeColour0" + likeEyeColour]; // eye colour
		}
		// Column 1 holds red, green and blue as '/'-separated numbers, and dividing each by 255
		// maps them into Color's 0..1 range, so 255/128/0 becomes about (1, 0.5, 0).
		string[] rgb1 = CharacterData.colour_eyes[likeEyeColour][1].Split("/"[0]);
		float red1 = ToolBox.ParseFloat(rgb1[0]) / 255f;
		float green1 = ToolBox.ParseFloat(rgb1[1]) / 255f;
		float blue1 = ToolBox.ParseFloat(rgb1[2]) / 255f;
		eyeColourSprite.color = new Color(red1, green1, blue1);
		
		// Hair colour
		if(ConversationData.currentTranslationLanguage == GameLanguage.English)
		{ // English
			hairColourLabel.text = ConversationData.gameText["#hairColour" + likeHairColour] + " " + ConversationData.gameText["#hairTypeText"].ToString(); // hair colour
		}
		else
		{ // Other languages
			hairColourLabel.text = ConversationData.gameText["#hairTypeText"].ToString() + " " + ConversationData.gameText["#hairColour" + likeHairColour]; // hair colour
		}
		string[] rgb = CharacterData.colour_hair_female[likeHairColour][1].Split("/"[0]);
		float red = ToolBox.ParseFloat(rgb[0]) / 255f;
		float green = ToolBox.ParseFloat(rgb[1]) / 255f;
		float blue = ToolBox.ParseFloat(rgb[2]) / 255f;
		hairColourSprite.color = new Color(red, green, blue);
	}
}
