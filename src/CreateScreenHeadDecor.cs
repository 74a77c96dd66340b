/*
 * Drives the head-decoration step of character creation: glasses, earrings, facial hair or
 * make-up, and the colours of glasses and earrings, each cycled by up/down handlers on the flow's
 * player character. Populate must run first, since it copies the flow's character into the body.
 * Item handlers skip entries whose probability weight for the character's stereotype is below 1.
 * Colour handlers skip colours whose name is not in the current item's allowed-colour column. Both
 * kinds of skip recurse, wrap past the table end to index 1 and finish by rebuilding the preview
 * in a still pose. Gender 0 uses the male tables and any other value uses the female tables.
 */
using UnityEngine;
 
public class CreateScreenHeadDecor : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	public CharacterBody characterBody;
	public UILabel facialLabel;
	
	public void Populate()
	{
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		
		characterBody.character = createFlow.playerCharacter;
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
		
		// The same facial slot means facial hair for gender 0 and make-up otherwise; FacialUp/Down
		// follow the same split.
		if(characterBody.character.genderNumber == 0)
		{
			facialLabel.text = ConversationData.gameText["#facialHairText"].ToString();	
		}
		else
		{
			facialLabel.text = ConversationData.gameText["#makeupText"].ToString();	
		}
	}

	public void GlassesUp()
	{
		// A weight below 1 in the column for the character's own stereotype number makes an entry
		// unselectable. Runs of such entries are skipped by recursion, so at least one entry from
		// 1 up must qualify or the recursion never stops.
		characterBody.character.glasses++;
	
		if(characterBody.character.genderNumber == 0)
		{
			if(characterBody.character.glasses >= CharacterData.glasses_male.Length)
			{
				characterBody.character.glasses = 1;	
			}
			
			if(ProbabilityData.glasses_male[characterBody.character.glasses][characterBody.character.stereotypeNumber] < 1)
			{
				GlassesUp();		
			}
			else
			{		
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		else
		{
			if(characterBody.character.glasses >= CharacterData.glasses_female.Length)
			{
				characterBody.character.glasses = 1;	
			}
			
			if(ProbabilityData.glasses_female[characterBody.character.glasses][characterBody.character.stereotypeNumber] < 1)
			{
				GlassesUp();		
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		
		// These lines sit after the branch, so they run once in every frame as a skip chain
		// unwinds. Skipping two entries runs RandomiseCharacterAssets(22) and the redraw three
		// times, while the sound plays once.
		CharacterAssets.RandomiseCharacterAssets(22, characterBody.character);
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
	
	public void GlassesDown()
	{
		// Mirror of GlassesUp: going below 1 wraps to the last entry of the gender's table.
		characterBody.character.glasses--;
	
		if(characterBody.character.genderNumber == 0)
		{
			if(characterBody.character.glasses < 1)
			{
				characterBody.character.glasses = CharacterData.glasses_male.Length - 1;	
			}
			
			if(ProbabilityData.glasses_male[characterBody.character.glasses][characterBody.character.stereotypeNumber] < 1)
			{
				GlassesDown();		
			}
			else
			{		
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		else
		{
			if(characterBody.character.glasses < 1)
			{
				characterBody.character.glasses = CharacterData.glasses_female.Length - 1;	
			}
			
			if(ProbabilityData.glasses_female[characterBody.character.glasses][characterBody.character.stereotypeNumber] < 1)
			{
				GlassesDown();		
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		
		// As in GlassesUp, this tail runs once per recursion frame.
		CharacterAssets.RandomiseCharacterAssets(22, characterBody.character);
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
	
	public void RemoveGlasses()
	{
		// Sets index 1 directly, with no probability check, then redraws.
		characterBody.character.glasses = 1;
		
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[6]);
	}
	
	public void GlassesColourUp()
	{
		characterBody.character.colour_glasses++;
	
		// Both genders wrap against colour_clothes_male and read colour names from its column 0,
		// so the glasses colour index always refers to that one table.
		if(characterBody.character.colour_glasses >= CharacterData.colour_clothes_male.Length)
		{
			characterBody.character.colour_glasses = 1;
		}

		bool match = false;
		
		// Column 2 of the glasses table for the character's gender holds allowed colour names, e.g. "red/blue" allows
		// only those two. An empty list gives no match and recurses forever.
		string[] cols = (characterBody.character.genderNumber == 0 ? CharacterData.glasses_male : CharacterData.glasses_female)[characterBody.character.glasses][2].Split('/');
		
		foreach(string col in cols)
		{
			// Plain string equality, so the match is exact and case-sensitive: "Red" would not
			// match "red".
			if(CharacterData.colour_clothes_male[characterBody.character.colour_glasses][0] == col)
			{
				match = true;
				break;
			}
		}
		
		if(match)
		{
			// Only the frame that finds a match redraws and plays the sound. Skipping frames do
			// nothing after their recursive call returns.
			characterBody.GenerateCharacter();
			characterBody.charAnim.SnapPlayer();
			characterBody.charAnim.ChangeExpression("default player");
			characterBody.charAnim.DontBlink();
			
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
		else
		{
			GlassesColourUp();	
		}
	}
	
	public void GlassesColourDown()
	{
		// Mirror of GlassesColourUp: going below 1 wraps to the last colour. The allowed list
		// depends on the glasses row currently chosen.
		characterBody.character.colour_glasses--;
	
		if(characterBody.character.colour_glasses < 1)
		{
			characterBody.character.colour_glasses = CharacterData.colour_clothes_male.Length - 1;
		}
		
		bool match = false;
		
		string[] cols = (characterBody.character.genderNumber == 0 ? CharacterData.glasses_male : CharacterData.glasses_female)[characterBody.character.glasses][2].Split('/');
		
		foreach(string col in cols)
		{
			if(CharacterData.colour_clothes_male[characterBody.character.colour_glasses][0] == col)
			{
				match = true;
				break;
			}
		}
		
		if(match)
		{
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			characterBody.GenerateCharacter();
			characterBody.charAnim.SnapPlayer();
			characterBody.charAnim.ChangeExpression("default player");
			characterBody.charAnim.DontBlink();
		}
		else
		{
			GlassesColourDown();	
		}
	}
	
	public void EarringUp()
	{
		// Same weight filter and per-frame tail as GlassesUp, but on the earring tables; the tail
		// calls RandomiseCharacterAssets(23).
		characterBody.character.earring++;
	
		if(characterBody.character.genderNumber == 0)
		{
			if(characterBody.character.earring >= CharacterData.earrings_male.Length)
			{
				characterBody.character.earring = 1;	
			}
			
			if(ProbabilityData.earrings_male[characterBody.character.earring][characterBody.character.stereotypeNumber] < 1)
			{
				EarringUp();		
			}
			else
			{		
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		else
		{
			if(characterBody.character.earring >= CharacterData.earrings_female.Length)
			{
				characterBody.character.earring = 1;	
			}
			
			if(ProbabilityData.earrings_female[characterBody.character.earring][characterBody.character.stereotypeNumber] < 1)
			{
				EarringUp();		
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		
		CharacterAssets.RandomiseCharacterAssets(23, characterBody.character);
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
	
	public void EarringDown()
	{
		// Mirror of EarringUp: going below 1 wraps to the last entry.
		characterBody.character.earring--;
	
		if(characterBody.character.genderNumber == 0)
		{
			if(characterBody.character.earring < 1)
			{
				characterBody.character.earring = CharacterData.earrings_male.Length - 1;	
			}
			
			if(ProbabilityData.earrings_male[characterBody.character.earring][characterBody.character.stereotypeNumber] < 1)
			{
				EarringDown();		
			}
			else
			{		
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		else
		{
			if(characterBody.character.earring < 1)
			{
				characterBody.character.earring = CharacterData.earrings_female.Length - 1;	
			}
			
			if(ProbabilityData.earrings_female[characterBody.character.earring][characterBody.character.stereotypeNumber] < 1)
			{
				EarringDown();		
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		
		CharacterAssets.RandomiseCharacterAssets(23, characterBody.character);
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
	
	public void RemoveEarrings()
	{
		// Like RemoveGlasses, sets index 1 without a probability check.
		characterBody.character.earring = 1;
		
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[6]);
	}
	
	/// <summary>
	/// Reads allowed colours from the earring table for the character's gender.
	/// </summary>
	public void EarringColourUp()
	{
		// Earring colour indices share colour_clothes_male with glasses. An earring row whose
		// column 2 names no colour in that table makes the recursion endless.
		characterBody.character.colour_earring++;
	
		if(characterBody.character.colour_earring >= CharacterData.colour_clothes_male.Length)
		{
			characterBody.character.colour_earring = 1;
		}

		bool match = false;
		
		string[] cols = (characterBody.character.genderNumber == 0 ? CharacterData.earrings_male : CharacterData.earrings_female)[characterBody.character.earring][2].Split('/');
		
		foreach(string col in cols)
		{
			if(CharacterData.colour_clothes_male[characterBody.character.colour_earring][0] == col)
			{
				match = true;
				break;
			}
		}
		
		if(match)
		{
			characterBody.GenerateCharacter();
			characterBody.charAnim.SnapPlayer();
			characterBody.charAnim.ChangeExpression("default player");
			characterBody.charAnim.DontBlink();
			
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
		else
		{
			EarringColourUp();	
		}
	}
	
	public void EarringColourDown()
	{
		// Mirror of EarringColourUp: going below 1 wraps to the last colour.
		characterBody.character.colour_earring--;
	
		if(characterBody.character.colour_earring < 1)
		{
			characterBody.character.colour_earring = CharacterData.colour_clothes_male.Length - 1;
		}
		
		bool match = false;
		
		string[] cols = (characterBody.character.genderNumber == 0 ? CharacterData.earrings_male : CharacterData.earrings_female)[characterBody.character.earring][2].Split('/');
		
		foreach(string col in cols)
		{
			if(CharacterData.colour_clothes_male[characterBody.character.colour_earring][0] == col)
			{
				match = true;
				break;
			}
		}
		
		if(match)
		{
			characterBody.GenerateCharacter();
			characterBody.charAnim.SnapPlayer();
			characterBody.charAnim.ChangeExpression("default player");
			characterBody.charAnim.DontBlink();
			
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
		else
		{
			EarringColourDown();	
		}
	}
	
	public void FacialUp()
	{
		// Gender picks which field moves: facial_hair for 0, make_up otherwise. The other field is
		// left untouched.
		if(characterBody.character.genderNumber == 0)
		{
			characterBody.character.facial_hair++;
		
			if(characterBody.character.facial_hair >= CharacterData.facial_hair.Length)
			{
				characterBody.character.facial_hair = 1;	
			}
				
			if(ProbabilityData.facial_hair[characterBody.character.facial_hair][characterBody.character.stereotypeNumber] < 1)
			{
				FacialUp();		
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		else
		{
			characterBody.character.make_up++;
		
			if(characterBody.character.make_up >= CharacterData.make_up.Length)
			{
				characterBody.character.make_up = 1;	
			}
				
			if(ProbabilityData.make_up[characterBody.character.make_up][characterBody.character.stereotypeNumber] < 1)
			{
				FacialUp();		
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
			}
		}
		
		// Runs once per recursion frame, as in GlassesUp; no asset randomising follows here.
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
	
	public void FacialDown()
	{
		if(characterBody.character.genderNumber == 0)
		{
			// Mirror of FacialUp with wrap from below 1 to the last entry.
			characterBody.character.facial_hair--;
		
			if(characterBody.character.facial_hair < 1)
			{
				characterBody.character.facial_hair = CharacterData.facial_hair.Length - 1;	
			}
			
			if(ProbabilityData.facial_hair[characterBody.character.facial_hair][characterBody.character.stereotypeNumber] < 1)
			{
				FacialDown();		
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		else
		{
			characterBody.character.make_up--;
		
			if(characterBody.character.make_up < 1)
			{
				characterBody.character.make_up = CharacterData.make_up.Length - 1;	
			}
			
			if(ProbabilityData.make_up[characterBody.character.make_up][characterBody.character.stereotypeNumber] < 1)
			{
				FacialDown();		
			}
			else
			{
				createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
			}
		}
		
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	}
	
	public void RemoveFacial()
	{
		// Both fields are reset whatever the gender, including the one this screen does not show.
		characterBody.character.facial_hair = 1;
		characterBody.character.make_up = 1;
		
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
	
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[6]);
	}
	
		
	public void GenerateButton()
	{
		// Re-rolls six asset groups on the character before a single redraw at the end.
		CharacterAssets.RandomiseCharacterAssets(10, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(11, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(16, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(17, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(22, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(23, characterBody.character);
		
		characterBody.GenerateCharacter();
		characterBody.charAnim.SnapPlayer();
		characterBody.charAnim.ChangeExpression("default player");
		characterBody.charAnim.DontBlink();
		
		createFlow.GenerateCharacterSFX();
	}
}
