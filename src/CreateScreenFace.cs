/*
 * Lets the player step face shape, nose, mouth and skin colour on the flow's character, rebuilding
 * the model after each change through FillCharacter. Populate binds characterBody to
 * createFlow.playerCharacter, so edits land on that shared object. Each index wraps within
 * 1..Length-1 of its CharacterData table. Face and mouth also skip entries whose probability value
 * for the character's gender is below 1.
 */
using UnityEngine;

public class CreateScreenFace : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	public CharacterBody characterBody;
	
	public void Populate()
	{
		// Show buttons
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		
		// Set character stats
		characterBody.character = createFlow.playerCharacter;

		// Fill character
		FillCharacter();
	}
	
	// Face point
	public void FaceUp()
	{
		characterBody.character.face++;
		if(characterBody.character.face >= CharacterData.faces.Length)
		{
			characterBody.character.face = 1;
		}
		// Skipping recurses until an entry of at least 1 is found, and refresh and sound happen
		// once, in the accepting call. With faces.Length of 5, stepping up from 4 gives 5, which
		// wraps to 1; if entry 1 is below 1 for this gender, the index moves on to 2.
		if(ProbabilityData.faces[characterBody.character.face][characterBody.character.genderNumber] < 1)
		{
			FaceUp();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
	}
	
	// Face point
	public void FaceDown()
	{
		characterBody.character.face--;
		if(characterBody.character.face < 1)
		{
			characterBody.character.face = CharacterData.faces.Length - 1;
		}
		if(ProbabilityData.faces[characterBody.character.face][characterBody.character.genderNumber] < 1)
		{
			FaceDown();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
	}
	
	// Nose point
	public void NoseUp()
	{
		// Noses have no probability check, so every index is selectable.
		characterBody.character.nose++;
		if(characterBody.character.nose >= CharacterData.noses.Length)
		{
			characterBody.character.nose = 1;
		}
		FillCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}
	
	// Nose point
	public void NoseDown()
	{
		characterBody.character.nose--;
		if(characterBody.character.nose < 1)
		{
			characterBody.character.nose = CharacterData.noses.Length - 1;
		}
		FillCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}
	
	// Mouth point
	public void MouthUp()
	{
		characterBody.character.mouth++;
		if(characterBody.character.mouth >= CharacterData.mouths.Length)
		{
			characterBody.character.mouth = 1;
		}
		if(ProbabilityData.mouths[characterBody.character.mouth][characterBody.character.genderNumber] < 1)
		{
			MouthUp();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
	}
	
	// Mouth point
	public void MouthDown()
	{
		characterBody.character.mouth--;
		if(characterBody.character.mouth < 1)
		{
			characterBody.character.mouth = CharacterData.mouths.Length - 1;
		}
		if(ProbabilityData.mouths[characterBody.character.mouth][characterBody.character.genderNumber] < 1)
		{
			MouthDown();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
	}
	
	/// <summary>
	/// Skin colour likewise wraps without any filtering.
	/// </summary>
	public void SkinColourUp()
	{
		characterBody.character.colour_skin++;
		if(characterBody.character.colour_skin >= CharacterData.colour_skin.Length)
		{
			characterBody.character.colour_skin = 1;
		}
		FillCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}
	
	public void SkinColourDown()
	{
		characterBody.character.colour_skin--;
		if(characterBody.character.colour_skin < 1)
		{
			characterBody.character.colour_skin = CharacterData.colour_skin.Length - 1;
		}
		FillCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}
	
	public void GenerateButton()
	{
		// Re-rolls categories 3, 5, 6 and 2 and refreshes once, playing the generate sound rather
		// than a step sound.
		CharacterAssets.RandomiseCharacterAssets(3, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(5, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(6, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(2, characterBody.character);
		FillCharacter();
		createFlow.GenerateCharacterSFX();
	}
	
	void FillCharacter()
	{
		characterBody.GenerateCharacter();
		// Naked runs after GenerateCharacter, as on the eyes screen.
		characterBody.Naked();
		characterBody.charAnim.SnapPlayer ();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
}
