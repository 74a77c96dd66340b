/*
 * Drives the hair step of character creation: handlers cycle hair length, hairstyle and hair
 * colour on the flow's player character and redraw the preview after each change. Populate copies
 * the flow's character into the body and reads column 5 of its current hairstyle row to seed the
 * short/long state. The hairstyle handlers then use that state as a filter, so Populate must run
 * before them. Every change ends in FillCharacter, which rebuilds the body and resets its pose.
 * Colour changes go through FillHairColour, which also updates the colour swatch and label.
 * Cycling never lands on index 0 of a table, since wraps go to 1.
 */
using UnityEngine;
 
public class CreateScreenHair : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	public CharacterBody characterBody;
	public UISprite hairColourSprite;
	public UILabel hairColourLabel;
	public UILabel hairLengthLabel;
	/// <summary>
	/// Set together with shortOrLong in every handler that changes length, and passed to
	/// RandomizeCharacterHairLength.
	/// </summary>
	private bool shortHair;
	
	/// <summary>
	/// Compared against column 5 of the hairstyle rows to decide which styles HairStyleUp/Down may
	/// settle on. Holds "short" or "long" once Populate has run.
	/// </summary>
	private string shortOrLong = string.Empty;
	
	public void Populate()
	{
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		
		characterBody.character = createFlow.playerCharacter;
		
		// Gender 0 reads the male hairstyle table and any other value reads the female one. Any
		// column-5 value other than "short" counts as long.
		if(characterBody.character.genderNumber == 0)
		{
			if(CharacterData.hairstyles_male[characterBody.character.hairstyle][5] == "short")
			{
				hairLengthLabel.text = ConversationData.gameText["#hairLengthText1"].ToString();
				shortOrLong = "short";
				shortHair = true;
			}
			else
			{
				hairLengthLabel.text = ConversationData.gameText["#hairLengthText2"].ToString();
				shortOrLong = "long";
				shortHair = false;
			}
		}
		else
		{
			if(CharacterData.hairstyles_female[characterBody.character.hairstyle][5] == "short")
			{
				hairLengthLabel.text = ConversationData.gameText["#hairLengthText1"].ToString();
				shortOrLong = "short";
				shortHair = true;
			}
			else
			{
				hairLengthLabel.text = ConversationData.gameText["#hairLengthText2"].ToString();
				shortOrLong = "long";
				shortHair = false;
			}
		}
		
		// FillHairColour also rebuilds the body, so preview, swatch and label all match the
		// character after Populate.
		FillHairColour();
	}
	
	public void ChangeHairLengthUp()
	{
		// Length has only two states, so flipping it serves both arrows. Up and Down differ only
		// in the sound played.
		shortHair = !shortHair;
		
		if(shortHair)
		{
			hairLengthLabel.text = ConversationData.gameText["#hairLengthText1"].ToString();
			shortOrLong = "short";
		}
		else
		{
			hairLengthLabel.text = ConversationData.gameText["#hairLengthText2"].ToString();	
			shortOrLong = "long";
		}
		
		// Called with the new flag before FillCharacter so the rebuilt preview shows the changed
		// length.
		CharacterAssets.RandomizeCharacterHairLength(characterBody.character, shortHair);
		
		FillCharacter();
		
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}
	
	public void ChangeHairLengthDown()
	{
		shortHair = !shortHair;
	
		if(shortHair)
		{
			hairLengthLabel.text = ConversationData.gameText["#hairLengthText1"].ToString();
			shortOrLong = "short";
		}
		else
		{
			hairLengthLabel.text = ConversationData.gameText["#hairLengthText2"].ToString();	
			shortOrLong = "long";
		}
		
		CharacterAssets.RandomizeCharacterHairLength(characterBody.character, shortHair);
		
		FillCharacter();
		
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}

	public void HairStyleUp()
	{
		// Steps forward and wraps from the table end to 1. Rows whose column 5 differs from
		// shortOrLong are skipped by recursing, so at least one row from 1 up must match or the
		// recursion never stops. Example: on "short" with row 4 long and row 5 short, a press at 3
		// recurses once and settles on 5.
		characterBody.character.hairstyle++;
	
		if(characterBody.character.genderNumber == 0)
		{
			if(characterBody.character.hairstyle >= CharacterData.hairstyles_male.Length)
			{
				characterBody.character.hairstyle = 1;	
			}
			
			if(CharacterData.hairstyles_male[characterBody.character.hairstyle][5] != shortOrLong)
			{
				HairStyleUp();		
			}
			else
			{
				FillCharacter();
			
				// Only the call that lands on a matching row redraws and plays the sound, so a
				// chain of skips still gives one sound.
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		else
		{
			if(characterBody.character.hairstyle >= CharacterData.hairstyles_female.Length)
			{
				characterBody.character.hairstyle = 1;	
			}
			
			// Female row 227 is always skipped, in both directions, before its length is checked.
			if(characterBody.character.hairstyle == 227)
			{
				HairStyleUp();
			}
			else
			{
				if(CharacterData.hairstyles_female[characterBody.character.hairstyle][5] != shortOrLong)
				{
					HairStyleUp();	
				}
				else
				{
					FillCharacter();
			
					createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
				}
			}
		}
	}
	
	public void HairStyleDown()
	{
		// Mirror of HairStyleUp: going below 1 wraps to the last row, and the same length filter
		// and row-227 skip apply.
		characterBody.character.hairstyle--;
	
		if(characterBody.character.genderNumber == 0)
		{
			if(characterBody.character.hairstyle < 1)
			{
				characterBody.character.hairstyle = CharacterData.hairstyles_male.Length - 1;	
			}
			
			if(CharacterData.hairstyles_male[characterBody.character.hairstyle][5] != shortOrLong)
			{
				HairStyleDown();		
			}
			else
			{
				FillCharacter();
			
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		else
		{
			if(characterBody.character.hairstyle < 1)
			{
				characterBody.character.hairstyle = CharacterData.hairstyles_female.Length - 1;	
			}
			
			if(characterBody.character.hairstyle == 227)
			{
				HairStyleDown();
			}
			else
			{
				if(CharacterData.hairstyles_female[characterBody.character.hairstyle][5] != shortOrLong)
				{
					HairStyleDown();	
				}
				else
				{
					FillCharacter();
			
					createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
				}
			}
		}
	}
				
	public void HairColourUp()
	{
		// The wrap bound comes from the female colour table for both genders. The skip test reads
		// the gender's probability table at the stereotype chosen on the flow's stereotype screen,
		// and a weight below 1 makes that colour unselectable. Example: weight 0 for colour 2
		// sends a press from 1 on to 3.
		characterBody.character.colour_hair++;
	
		if(characterBody.character.colour_hair >= CharacterData.colour_hair_female.Length)
		{
			characterBody.character.colour_hair = 1;
		}
		
		if(characterBody.character.genderNumber == 0)
		{
			if(ProbabilityData.colour_hair_male[characterBody.character.colour_hair][createFlow.screenStereotype.stereotypeNumber] < 1)
			{
				HairColourUp();		
			}
			else
			{
				FillHairColour();
			
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		else
		{
			if(ProbabilityData.colour_hair_female[characterBody.character.colour_hair][createFlow.screenStereotype.stereotypeNumber] < 1)
			{
				HairColourUp();		
			}
			else
			{
				FillHairColour();
			
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
	}
	
	public void HairColourDown()
	{
		// Same wrap and skip as HairColourUp, in reverse.
		characterBody.character.colour_hair--;
		
		if(characterBody.character.colour_hair < 1)
		{
			characterBody.character.colour_hair = CharacterData.colour_hair_female.Length - 1;
		}
		
		if(characterBody.character.genderNumber == 0)
		{
			if(ProbabilityData.colour_hair_male[characterBody.character.colour_hair][createFlow.screenStereotype.stereotypeNumber] < 1)
			{
				HairColourDown();		
			}
			else
			{
				FillHairColour();
			
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		else
		{
			if(ProbabilityData.colour_hair_female[characterBody.character.colour_hair][createFlow.screenStereotype.stereotypeNumber] < 1)
			{
				HairColourDown();		
			}
			else
			{
				FillHairColour();
			
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		
		// Runs in every frame as the recursion unwinds, after the settling frame's own
		// FillHairColour, so each press rebuilds the preview at least twice.
		FillHairColour();
	}
	
	private void FillHairColour()
	{
		// The body is rebuilt first so hair[0] already carries the new colour when the swatch
		// copies it.
		FillCharacter();
		
		hairColourSprite.color = characterBody.hair[0].color;		
		// The text key is built from the colour index, e.g. index 3 reads "#hairColour3". A space
		// and the hair-type text follow.
		hairColourLabel.text = ConversationData.gameText["#hairColour" + characterBody.character.colour_hair] + " " + ConversationData.gameText["#hairTypeText"].ToString();
	}
 	
	public void GenerateButton()
	{
		// Length is rolled first and applied with RandomizeCharacterHairLength.
		// RandomiseCharacterAssets(8) runs afterwards, and FillHairColour refreshes the preview,
		// swatch and label.
		shortHair = ToolBox.RandomBool();
	
		if(shortHair)
		{
			hairLengthLabel.text = ConversationData.gameText["#hairLengthText1"].ToString();
			shortOrLong = "short";
		}
		else
		{
			hairLengthLabel.text = ConversationData.gameText["#hairLengthText2"].ToString();	
			shortOrLong = "long";
		}
		
		CharacterAssets.RandomizeCharacterHairLength(characterBody.character, shortHair);
		
		FillCharacter();
		
		CharacterAssets.RandomiseCharacterAssets(8, characterBody.character);
		FillHairColour();
		
		createFlow.GenerateCharacterSFX();
	}
	
	private void FillCharacter()
	{
		// Shared redraw: rebuild from the character data, then Naked, then snap the animator and
		// set a fixed expression with blinking off. Every hair change ends in this same still
		// pose.
		characterBody.GenerateCharacter();
		characterBody.Naked();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
}
