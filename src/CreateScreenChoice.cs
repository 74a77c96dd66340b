using UnityEngine;

/// <summary>
/// Screen where the player picks one of three generated characters; characterBody and
/// characterButton are matched by index, and every slot is filled on each Populate.
/// </summary>
public class CreateScreenChoice : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	public CharacterBody[] characterBody;
	public UIButton[] characterButton;
	public UIButton editButton;
	public UISprite editButtonSprite;
	
	public void Populate()
	{
		// Show buttons
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		
		// Set up characters so if they are debug characters they will make sense
		characterBody[0].character =  ScriptableObject.CreateInstance<Character>();
		// Each slot gets a fresh Character before Generate, which writes into whatever character
		// each body holds.
		characterBody[1].character = ScriptableObject.CreateInstance<Character>();
		characterBody[2].character = ScriptableObject.CreateInstance<Character>();
		
		// Generates random characters
		Generate ();
		
		// If this is NOT the first character created, the player will already have
		// a character on record that will make sense with this creation
		if (Player.createdCharacter && createFlow.playerGender == Player.character.genderNumber 
			&& createFlow.playerStereotype == Player.character.stereotypeNumber)
		{
			// Slot 0 is replaced with the existing player only when gender and stereotype both
			// match, so the imported character fits the choices just made.
			characterBody[0].character.CharacterImport(Player.character.CharacterExport());
			
			// Importing character doesn't bring in actual custom details so need to do it again
			characterBody[0].character.customFirstName = createFlow.playerFirstName;
			characterBody[0].character.customLastName = createFlow.playerSurname;
			characterBody[0].character.birthdayMonth = createFlow.playerBirthdayMonth;
			characterBody[0].character.birthdayDay = createFlow.playerBirthdayDay;
			characterBody[0].character.horoscopeNumber = createFlow.horoscopeNumber;
			characterBody[0].character.eyeColourPreference = createFlow.playerLikesEyes;
			characterBody[0].character.hairColourPreference = createFlow.playerLikesHair;
			characterBody[0].character.sexualityNumber = createFlow.playerSexuality;
			// FillDetails runs after the custom fields are copied back in, so any details it
			// derives see this creation's values rather than the imported ones.
			characterBody[0].character.FillDetails();
			
			// Generates mesh
			characterBody[0].GenerateCharacter();
			characterBody[0].charAnim.SnapPlayer ();
			
			// Block blinking
			characterBody[0].charAnim.DontBlink();
			
			// Set Flow information
			createFlow.playerCharacter = characterBody[0].character;
			
			// Select character
			characterButton[0].GetComponent<UISprite>().spriteName = "button_green";
			// Slot 0 starts selected here, so Next and Edit are enabled without a click; Generate
			// has already cleared the selection before this runs.
			NGUITools.SetActive(characterButton[0].transform.FindChild("tick").gameObject, true);
			
			// Select edit character
			NGUITools.SetActive(createFlow.nextButton.gameObject, true);
			editButtonSprite.spriteName = "button_red";
			editButton.GetComponent<Collider>().enabled = true;
			NGUITools.SetActive(editButton.gameObject, true);
		}
	}
	
	/// <summary>
	/// Rebuilds all three characters from the flow's choices, keeping only the fourth argument
	/// random (0 to 3, since the upper bound of Random.Range on ints is exclusive).
	/// </summary>
	void Generate()
	{
		// Loop through characters and ensures they all fit
		foreach(CharacterBody character in characterBody)
		{
			// Generate new non random traits
			character.character.NewSpecificCharacter(createFlow.playerGender, createFlow.playerStereotype, createFlow.playerSexuality, Random.Range(0, 4));
			character.character.customFirstName = createFlow.playerFirstName;
			character.character.customLastName = createFlow.playerSurname;
			character.character.birthdayMonth = createFlow.playerBirthdayMonth;
			character.character.birthdayDay = createFlow.playerBirthdayDay;
			character.character.horoscopeNumber = createFlow.horoscopeNumber;
			// Accessories are forced to index 1 for every generated character, which the existing
			// comments mark as no accessory.
			character.character.accessories_hair = 1; // no accessory
			character.character.accessories_body = 1; // no accessory
			character.character.eyeColourPreference = createFlow.playerLikesEyes;
			character.character.hairColourPreference = createFlow.playerLikesHair;
			
			// Generates stats
			character.character.FillDetails();
			
			// Generates mesh
			character.GenerateCharacter();
			character.charAnim.SnapPlayer ();
			
			// Block blinking
			character.charAnim.DontBlink();
		}
		
		// Characters unselected
		UnselectCharacters();
		
		// Sound
		createFlow.GenerateCharacterSFX();
	}
	
	/// <summary>
	/// Generate already plays the generate sound, so this button plays it twice.
	/// </summary>
	public void GenerateButton()
	{
		Generate ();
		createFlow.GenerateCharacterSFX();
	}
	
	public void EditCharacter()
	{
		createFlow.JumpToEditCharacterScreen();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[10]);
	}
	
	public void UnselectCharacters()
	{
		foreach(UIButton button in characterButton)
		{	
			// reset button colour
			button.gameObject.GetComponent<UISprite>().spriteName = "button_pink";
			
			// untick box
			NGUITools.SetActive(button.gameObject.transform.FindChild("tick").gameObject, false);
		}
		// With nothing selected, Next is hidden and Edit stays visible but greyed, with its
		// collider off so it cannot be clicked.
		NGUITools.SetActive(createFlow.nextButton.gameObject, false);
		editButtonSprite.spriteName = "button_grey";
		editButton.GetComponent<Collider>().enabled = false;
		NGUITools.SetActive(editButton.gameObject, true);
	}
	
	public void SelectCharacter(GameObject go)
	{
		UnselectCharacters();
		
		// Pick this character (get character number from number in game object name)
		int num = int.Parse(go.transform.parent.gameObject.name) - 1;
		createFlow.playerCharacter = characterBody[num].character;
		
		// choose button going in that direction to selct
		go.GetComponent<UISprite>().spriteName = "button_green";
		
		// tick box
		NGUITools.SetActive(go.transform.FindChild("tick").gameObject, true);
		
		// Switch on next button
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		
		// Switch on edit button
		editButtonSprite.spriteName = "button_red";
		editButton.GetComponent<Collider>().enabled = true;
		NGUITools.SetActive(editButton.gameObject, true);

		// Play sound
		createFlow.MakeSelectionSFX();
	}
}
