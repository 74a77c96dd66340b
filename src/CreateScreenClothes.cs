/*
 * Lets the player step through inner and outer clothing items and their colours on the character
 * picked earlier in the creation flow, with one button handler per direction. Populate points
 * characterBody at createFlow.playerCharacter, a class reference, so every change made here edits
 * that same Character object rather than a copy. Each handler changes one index and wraps it
 * within the matching CharacterData table. Entries ruled out by the probability or material tables
 * are skipped by the handler calling itself again. The handler then rebuilds the mesh and resets
 * pose, expression and blinking, and Populate must run first because every handler reads
 * characterBody.character.
 */
using UnityEngine;

public class CreateScreenClothes : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	/// <summary>
	/// The on-screen model; its character field is replaced in Populate and then read and changed
	/// by every handler below.
	/// </summary>
	public CharacterBody characterBody;
	
	/// <summary>
	/// Called on entering the screen; it sets up the refresh sequence that each handler repeats
	/// after a change: GenerateCharacter, SnapPlayer, the default player expression and DontBlink.
	/// </summary>
	public void Populate()
	{
		// Show buttons
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		
		// Set character stats
		characterBody.character = createFlow.playerCharacter;
	
		// Fill character
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer ();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
	
	// Character inner point
	public void InnerUp()
	{
		// Stepping never lands on index 0, because the wrap below resets to 1, so items run from 1
		// to Length - 1; with a table of length 6, stepping up from 5 gives 6, which wraps to 1.
		characterBody.character.clothing_inner++;
		// Gender 0 reads the male item and probability tables, and any other value reads the
		// female ones.
		if(characterBody.character.genderNumber == 0)
		{
			// Check upper limit
			if(characterBody.character.clothing_inner >= CharacterData.clothing_inner_male.Length)
			{
				characterBody.character.clothing_inner = 1;
			}
			// Check probability, loops
			if(ProbabilityData.clothing_inner_male[characterBody.character.clothing_inner][characterBody.character.stereotypeNumber] < 1)
			{
				// An entry below 1 in the character's stereotype column is skipped by stepping
				// again, and the recursion ends only at an entry of at least 1, so each stereotype
				// needs one. Every unwound call still runs the colour randomising and refresh
				// below, so skipping two items rebuilds the mesh three times, while the sound
				// plays once, from the accepting call.
				InnerUp();
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		else
		{
			// Check upper limit
			if(characterBody.character.clothing_inner >= CharacterData.clothing_inner_female.Length)
			{
				characterBody.character.clothing_inner = 1;
			}
			// Check probability, loops
			if(ProbabilityData.clothing_inner_female[characterBody.character.clothing_inner][characterBody.character.stereotypeNumber] < 1)
			{
				InnerUp();
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		
		// Check assets not cool
		CharacterAssets.RandomiseCharacterAssets(19, characterBody.character); // inner clothes colour
		
		// Fill character
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer ();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}

	// Character inner point
	public void InnerDown()
	{
		// Mirror of InnerUp: going below 1 wraps to Length - 1, so stepping down from item 1
		// reaches the table's last item.
		characterBody.character.clothing_inner--;
		if(characterBody.character.genderNumber == 0)
		{
			// Check lower limit
			if(characterBody.character.clothing_inner < 1)
			{
				characterBody.character.clothing_inner = CharacterData.clothing_inner_male.Length - 1;
			}
			// Check probability, loops
			if(ProbabilityData.clothing_inner_male[characterBody.character.clothing_inner][characterBody.character.stereotypeNumber] < 1)
			{
				// Same skip rule as InnerUp, walking downward; the down sound, selectionAudio[0],
				// plays only in the call that accepts an item.
				InnerDown();
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		else
		{
			// Check lower limit
			if(characterBody.character.clothing_inner < 1)
			{
				characterBody.character.clothing_inner = CharacterData.clothing_inner_female.Length - 1;
			}
			// Check probability, loops
			if(ProbabilityData.clothing_inner_female[characterBody.character.clothing_inner][characterBody.character.stereotypeNumber] < 1)
			{
				InnerDown();
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		
		// Check assets not cool
		CharacterAssets.RandomiseCharacterAssets(19, characterBody.character); // inner clothes colour
		
		// Fill character
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer ();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
	
	// Character inner point colour
	public void InnerColourUp()
	{
		// Colour indices wrap against colour_clothes_male for both genders, so one colour table
		// serves male and female clothing.
		characterBody.character.colour_clothes_inner++;
		if(characterBody.character.colour_clothes_inner >= CharacterData.colour_clothes_male.Length)
		{
			characterBody.character.colour_clothes_inner = 1;
		}
		
		bool safe = false;
		string[] mats;
		if(characterBody.character.genderNumber == 0)
		{ // male
			// Column 2 of the current inner item holds its allowed materials as one '/'-separated
			// string, so a value like a/b yields two entries to match against.
			mats = CharacterData.clothing_inner_male[characterBody.character.clothing_inner][2].Split("/"[0]);
		}
		else
		{ // female
			mats = CharacterData.clothing_inner_female[characterBody.character.clothing_inner][2].Split("/"[0]);
		}
		foreach(string mat in mats)
		{
			
			// A colour fits only when its column 0 equals one of those entries exactly, case
			// included.
			if(CharacterData.colour_clothes_male[characterBody.character.colour_clothes_inner][0] == mat)
			{
				safe = true;
				break;
			}
		}
		if(safe)
		{
			// Fill character
			characterBody.GenerateCharacter();
			characterBody.charAnim.SnapPlayer ();
			characterBody.charAnim.ChangeExpression("default player");
			characterBody.charAnim.DontBlink();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
		else
		{
			// Rejected colours step on recursively until one fits, which needs the item to list at
			// least one material present in the colour table. Unlike InnerUp, refresh and sound
			// sit only in the accepting branch, so nothing repeats as the recursion unwinds.
			InnerColourUp();
		}
	}
	
	// Character inner point colour
	public void InnerColourDown()
	{
		characterBody.character.colour_clothes_inner--;
		if(characterBody.character.colour_clothes_inner < 1)
		{
			// Going below 1 wraps to the last colour in the shared table.
			characterBody.character.colour_clothes_inner = CharacterData.colour_clothes_male.Length - 1;
		}
		
		bool safe = false;
		string[] mats;
		if(characterBody.character.genderNumber == 0)
		{ // male
			mats = CharacterData.clothing_inner_male[characterBody.character.clothing_inner][2].Split("/"[0]);
		}
		else
		{ // female
			mats = CharacterData.clothing_inner_female[characterBody.character.clothing_inner][2].Split("/"[0]);
		}
		foreach(string mat in mats)
		{
			
			if(CharacterData.colour_clothes_male[characterBody.character.colour_clothes_inner][0] == mat)
			{
				safe = true;
				break;
			}
		}
		if(safe)
		{
			// Fill character
			characterBody.GenerateCharacter();
			characterBody.charAnim.SnapPlayer ();
			characterBody.charAnim.ChangeExpression("default player");
			characterBody.charAnim.DontBlink();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
		else
		{
			InnerColourDown();
		}
	}
	
	// Character outer point
	public void OuterUp()
	{
		// Works like InnerUp against the outer tables and re-rolls category 18 instead of 19.
		characterBody.character.clothing_outer++;
		if(characterBody.character.genderNumber == 0)
		{
			// Check upper limit
			if(characterBody.character.clothing_outer >= CharacterData.clothing_outer_male.Length)
			{
				characterBody.character.clothing_outer = 1;
			}
			// Check probability, loops
			if(ProbabilityData.clothing_outer_male[characterBody.character.clothing_outer][characterBody.character.stereotypeNumber] < 1)
			{
				OuterUp();
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		else
		{
			// Check upper limit
			if(characterBody.character.clothing_outer >= CharacterData.clothing_outer_female.Length)
			{
				characterBody.character.clothing_outer = 1;
			}
			// Check probability, loops
			if(ProbabilityData.clothing_outer_female[characterBody.character.clothing_outer][characterBody.character.stereotypeNumber] < 1)
			{
				OuterUp();
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		
		// Check assets not cool
		CharacterAssets.RandomiseCharacterAssets(18, characterBody.character); // outer clothes colour
		
		// Fill character
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer ();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
	
	// Character outer point
	public void OuterDown()
	{
		// Works like InnerDown against the outer tables.
		characterBody.character.clothing_outer--;
		if(characterBody.character.genderNumber == 0)
		{
			// Check lower limit
			if(characterBody.character.clothing_outer < 1)
			{
				characterBody.character.clothing_outer = CharacterData.clothing_outer_male.Length - 1;
			}
			// Check probability, loops
			if(ProbabilityData.clothing_outer_male[characterBody.character.clothing_outer][characterBody.character.stereotypeNumber] < 1)
			{
				OuterDown();
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		else
		{
			// Check lower limit
			if(characterBody.character.clothing_outer < 1)
			{
				characterBody.character.clothing_outer = CharacterData.clothing_outer_female.Length - 1;
			}
			// Check probability, loops
			if(ProbabilityData.clothing_outer_female[characterBody.character.clothing_outer][characterBody.character.stereotypeNumber] < 1)
			{
				OuterDown();
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		
		// Check assets not cool
		CharacterAssets.RandomiseCharacterAssets(18, characterBody.character); // outer clothes colour
		
		// Fill character
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer ();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
	
	// Remove Outer layer
	public void RemoveOuter()
	{
		// Sets the outer item to 1, the value OuterUp wraps to. No probability check or colour
		// re-roll is applied here, and it plays selectionAudio[6].
		characterBody.character.clothing_outer = 1;
		
		// Fill character
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer ();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[6]);
	}
	
	// Character outer point colour
	public void OuterColourUp()
	{
		// Same wrapping and material test as InnerColourUp, matched against the outer item's
		// column 2 list.
		characterBody.character.colour_clothes_outer++;
		if(characterBody.character.colour_clothes_outer >= CharacterData.colour_clothes_male.Length)
		{
			characterBody.character.colour_clothes_outer = 1;
		}
		
		bool safe = false;
		string[] mats;
		if(characterBody.character.genderNumber == 0)
		{ // male
			mats = CharacterData.clothing_outer_male[characterBody.character.clothing_outer][2].Split("/"[0]);
		}
		else
		{ // female
			mats = CharacterData.clothing_outer_female[characterBody.character.clothing_outer][2].Split("/"[0]);
		}
		foreach(string mat in mats)
		{
			
			if(CharacterData.colour_clothes_male[characterBody.character.colour_clothes_outer][0] == mat)
			{
				safe = true;
				break;
			}
		}
		if(safe)
		{
			// Fill character
			characterBody.GenerateCharacter();
			characterBody.charAnim.SnapPlayer ();
			characterBody.charAnim.ChangeExpression("default player");
			characterBody.charAnim.DontBlink();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
		else
		{
			OuterColourUp();
		}
	}
	
	// Character outer point colour
	public void OuterColourDown()
	{
		characterBody.character.colour_clothes_outer--;
		if(characterBody.character.colour_clothes_outer < 1)
		{
			characterBody.character.colour_clothes_outer = CharacterData.colour_clothes_male.Length - 1;
		}
		
		bool safe = false;
		string[] mats;
		if(characterBody.character.genderNumber == 0)
		{ // male
			mats = CharacterData.clothing_outer_male[characterBody.character.clothing_outer][2].Split("/"[0]);
		}
		else
		{ // female
			mats = CharacterData.clothing_outer_female[characterBody.character.clothing_outer][2].Split("/"[0]);
		}
		foreach(string mat in mats)
		{
			
			if(CharacterData.colour_clothes_male[characterBody.character.colour_clothes_outer][0] == mat)
			{
				safe = true;
				break;
			}
		}
		if(safe)
		{
			// Fill character
			characterBody.GenerateCharacter();
			characterBody.charAnim.SnapPlayer ();
			characterBody.charAnim.ChangeExpression("default player");
			characterBody.charAnim.DontBlink();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
		else
		{
			OuterColourDown();
		}
	}
	
	public void GenerateButton()
	{
		// Re-rolls categories 12 and 13 plus the outer and inner clothes colour categories 18 and
		// 19 on the same character, then refreshes once; the probability and material checks of
		// the stepping handlers are not applied here.
		CharacterAssets.RandomiseCharacterAssets(12, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(13, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(18, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(19, characterBody.character);
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer ();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
		createFlow.GenerateCharacterSFX();
	}
}
