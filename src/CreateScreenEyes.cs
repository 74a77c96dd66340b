/*
 * Lets the player step eyebrow shape, eye shape and eye colour on the flow's character, keeping a
 * colour swatch and label in step with the model. Populate binds characterBody to
 * createFlow.playerCharacter, and each handler changes one index, wraps it to 1..Length-1 and
 * rebuilds through FillCharacter. The colour handlers go through FillEyeColour instead, so the
 * swatch follows the model.
 */
using UnityEngine;

public class CreateScreenEyes : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	public CharacterBody characterBody;
	public UISprite eyeColourSprite;
	public UILabel eyeColourLabel;
	
	public void Populate()
	{
		// Show buttons
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		
		// Set character stats
		characterBody.character = createFlow.playerCharacter;
		
		// So value works on UI pick things
		FillEyeColour();
	}
	
	// Eyebrow point
	public void EyebrowsUp()
	{
		characterBody.character.eyebrows++;
		if(characterBody.character.eyebrows >= CharacterData.eyebrows.Length)
		{
			characterBody.character.eyebrows = 1;
		}
		// Shape entries are filtered by the gender column, not the stereotype; a value below 1
		// steps again, so each gender needs one entry of at least 1, and the refresh and sound run
		// only in the accepting call.
		if(ProbabilityData.eyebrows[characterBody.character.eyebrows][characterBody.character.genderNumber] < 1)
		{
			EyebrowsUp();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
	}
		
	// Eyebrow point
	public void EyebrowsDown()
	{
		characterBody.character.eyebrows--;
		if(characterBody.character.eyebrows < 1)
		{
			characterBody.character.eyebrows = CharacterData.eyebrows.Length - 1;
		}
		if(ProbabilityData.eyebrows[characterBody.character.eyebrows][characterBody.character.genderNumber] < 1)
		{
			EyebrowsDown();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
	}
	
	// Eye type
	public void EyeTypeUp()
	{
		characterBody.character.eyes++;
		if(characterBody.character.eyes >= CharacterData.eyes.Length)
		{
			characterBody.character.eyes = 1;
		}
		if(ProbabilityData.eyes[characterBody.character.eyes][characterBody.character.genderNumber] < 1)
		{
			EyeTypeUp();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
	}
		
	// Eye type
	public void EyeTypeDown()
	{
		characterBody.character.eyes--;
		if(characterBody.character.eyes < 1)
		{
			characterBody.character.eyes = CharacterData.eyes.Length - 1;
		}
		if(ProbabilityData.eyes[characterBody.character.eyes][characterBody.character.genderNumber] < 1)
		{
			EyeTypeDown();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
	}
	
	/// <summary>
	/// Eye colour has no probability check, so every index from 1 to Length - 1 can be chosen.
	/// </summary>
	public void EyeColourUp()
	{
		characterBody.character.colour_eyes++;
		if(characterBody.character.colour_eyes >= CharacterData.colour_eyes.Length)
		{
			characterBody.character.colour_eyes= 1;
		}
		FillEyeColour();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}
		
	public void EyeColourDown()
	{
		characterBody.character.colour_eyes--;
		if(characterBody.character.colour_eyes < 1)
		{
			characterBody.character.colour_eyes = CharacterData.colour_eyes.Length - 1;
		}
		FillEyeColour();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}
	
	void FillEyeColour()
	{
		// Eye color
		FillCharacter();
		// Read after FillCharacter has rebuilt the model, so the swatch shows the colour just
		// applied to characterBody.eyes[1].
		eyeColourSprite.color = characterBody.eyes[1].color;
		// The key is built from the index, so colour 3 looks up #eyeColour03.
		eyeColourLabel.text = ConversationData.gameText["#eyeColour0" + characterBody.character.colour_eyes] + " " + ConversationData.gameText["#eyeTypeText"]; // eye colour
	}
	
	public void GenerateButton()
	{
		// Re-rolls categories 7, 0 and 1, then refreshes through FillEyeColour so the swatch
		// matches the new roll.
		CharacterAssets.RandomiseCharacterAssets(7, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(0, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(1, characterBody.character);
		FillEyeColour();
		createFlow.GenerateCharacterSFX();
	}
	
	void FillCharacter()
	{
		characterBody.GenerateCharacter();
		// Naked follows GenerateCharacter here, a step the clothes screen's refresh does not take.
		characterBody.Naked();
		characterBody.charAnim.SnapPlayer ();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
}
