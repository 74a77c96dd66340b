using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Editor screen for making, editing, saving, loading and downloading a test character.
/// </summary>
public class CharacterTesting : MonoBehaviour {

	//Reading and Writing
	private StreamWriter sw;
	private StreamReader sr;

	//Character Personality Script
	public CharacterTestingPersonality charTestPers;
	
	//The character to work with
	public Character testCharacter;

	//The character that will be downloaded
	public Character onlineCharacter;

	//The body that hold all of the little baby sprites
	public CharacterBody bigCharacter;

	//The bio that the new generated character change
	public Bio bio;

	//The input for the save file name
	public UIInput saveInput;

	//The name of the boss
	public UIInput bossNameInput;

	//The things to load in
	public UIPopupList loadList;

	//Debug label for when tings load and bleh
	public UILabel debugLabel;

	//Scripts
	public CharacterData charData;
	public ProbabilityData probData;
	public ConversationData convData;
	public GetCharacterData getCharData;
	public GetConversationData getConvData;
	private bool downloadData;

	//Reference to change the two different variables you can change when making a new character
	public UILabel genGender;
	public UILabel genStereo;
	private int generateGender;
	private int generateStereotype;

	// Use this for initialization
	void Start () {
		//Need to start off with these guys
		charData.Initialize();
		convData.Initialize();
		probData.Initialize();

		//Initialize progression -- Set all to 0 so don't have access to a ton
		Progression.NewGame();

		// Unlocks everything so every bio section and those conversations can be checked.
		Progression.personalityConversationsUnlocked = true;
		Progression.guiltyPleasuresUnlocked = true;
		Progression.badHabitsUnlocked = true;
		Progression.characterSecretsUnlocked = true;
		Progression.conversationsUnlocked.Add(8);
		Progression.conversationsUnlocked.Add(9);
		Progression.conversationsUnlocked.Add(10);
		Progression.conversationsUnlocked.Add(11);
		Progression.conversationsUnlocked.Add(12);

		//Make a new character
		bigCharacter.character = ScriptableObject.CreateInstance<Character>();
		testCharacter = ScriptableObject.CreateInstance<Character>();
		// Replaces the instance made just above; from here testCharacter and the body share one
		// object.
		bigCharacter.character = testCharacter;

		//Give the featureButtons and colourButtons the character test stuff --easy way to get things
		foreach(FeatureButton button in featureButton)
		{
			button.charTest = this;
		}
		foreach(FeatureButton cButton in colourButton)
		{
			cButton.charTest = this;
		}

		//Make the character
		charTestPers.characterTesting = this;
		charTestPers.Populate();
		// RandomCharacter then fills in the buttons, which index the data tables by the
		// character's feature ids.
		RandomCharacter();
		PopulateButtons();

		//Populate the bio
		bio.Populate(bigCharacter.character);
		FillBossName();

		//Start on the character creation page
		TabOne();

		//The list of things to save out 
		loadList.items = new List<string>();
		//Get all of the files in the folder
		DirectoryInfo dir = new DirectoryInfo(Application.dataPath + "/Resources/TextFiles/SavedCharacters/");
		FileInfo[] fileArray = dir.GetFiles("*.txt");
		
		for(int i = 0; i < fileArray.Length; i++)
		{
			//Add the different file names to the list
			loadList.items.Add(fileArray[i].Name);
		}
	}

	private bool randomize;
	private float randomizeTime;
	public float timePerRandomize = 1;
	public UILabel randomizeLabel;
	
	void Update()
	{
		// Waits until both character and conversation sheets are complete before reloading.
		if(downloadData && getCharData.downloaded != 0 && getCharData.downloaded == getCharData.totalSheets && getConvData.downloaded == getConvData.totalSheets)
		{
			downloadData = false;
			DebugPrint("updating character data");
			LoadSpreadsheets();
		}

		//Just a thing to constantly generate new characters
		if(randomize)
		{
			// smoothDeltaTime is used so one slow frame does not set off an extra randomize.
			randomizeTime += Time.smoothDeltaTime;
			if(randomizeTime > timePerRandomize)
			{
				RandomCharacter();
				randomizeTime = 0;	
			}
		}

		//Temp changing of shit
		if(Input.GetKeyUp("q"))
		{
			bigCharacter.charAnim.ExpressionDown();
		}
		if(Input.GetKeyUp("w"))
		{
			bigCharacter.charAnim.ExpressionUp();	
		}
	}

	//Start or stop the fun factory
	public void Randomize()
	{
		randomize = !randomize;

		if(randomize)
			randomizeLabel.text = "Stop";
		else
			randomizeLabel.text = "Randomize";
		randomizeTime = 0;
	}

	//Change the debug Label
	public void DebugPrint(string text)
	{
		debugLabel.text = text;
	}
	
	//Change the gender value up and set the debug label
	public void GenderUp()
	{
		generateGender++;
		// Wraps around through the 2 gender values, 0 and 1.
		if(generateGender > 1)
			generateGender = 0;
		
		genGender.text = ((Gender)generateGender).ToString("F");
	}
	//Change the gender value down and set the debug label
	public void GenderDown()
	{
		generateGender--;
		if(generateGender < 0)
			generateGender = 1;
		
		genGender.text = ((Gender)generateGender).ToString("F");
	}
	//Change the stereotype value up and set the debug label
	public void StereotypeUp()
	{
		generateStereotype++;
		// Wraps around through stereotype values 0 to 9.
		if(generateStereotype > 9)
			generateStereotype = 0;
		
		genStereo.text = ((StereoType)generateStereotype).ToString("F");
	}
	//Change the stereotype value down and set the debug label
	public void StereotypeDown()
	{
		generateStereotype--;
		if(generateStereotype < 0)
			generateStereotype = 9;
		
		genStereo.text = ((StereoType)generateStereotype).ToString("F");
	}

	public void UpdateSpreadsheets()
	{
		// Both downloads are started, and Update waits for both to finish.
		downloadData = true;
		DebugPrint("downloading character data");
		getCharData.UpdateSpreadsheets();
		getConvData.UpdateSpreadsheets();
	}
	
	public void LoadSpreadsheets()
	{
		charData.LoadSpreadsheets();
		probData.GetProbabilities();
		convData.LoadSpreadsheets();
		// Rebuilds from the current button ids so the shown character picks up the reloaded
		// tables.
		GenerateCharacters();
		PopulateButtons();
		DebugPrint("character data Updated!");
	}

	//Make new character and populate
	public void NewCharacter()
	{
		// Also picks random values in 0 to 2 and 0 to 3 for the last two arguments.
		testCharacter.NewSpecificCharacter(generateGender, generateStereotype, Random.Range(0,3), Random.Range(0,4));
		bigCharacter.character = testCharacter;
		// Client data is reset before and after generating, so nothing made during generation
		// stays behind.
		bigCharacter.character.ResetClientData();
		bigCharacter.GenerateCharacter();
		bigCharacter.charAnim.SnapPlayer();
		bigCharacter.character.ResetClientData();
		bio.Populate(testCharacter);
		FillBossName();
		PopulateButtons();
	}

	//Make new character and populate
	public void RandomCharacter()
	{
		testCharacter.NewRandomCharacter();
		bigCharacter.character = testCharacter;
		bigCharacter.character.ResetClientData();
		bigCharacter.GenerateCharacter();
		bigCharacter.charAnim.SnapPlayer();
		bigCharacter.character.ResetClientData();
		bio.Populate(testCharacter);
		FillBossName();
		PopulateButtons();
	}
	
	//Export out the Sprites in the Character
	public void SaveCharacter()
	{
		//Export the export code
		string exportCode = testCharacter.CharacterExport();
		// The save name comes from the input label text; a file with the same name is overwritten.
		sw = new StreamWriter(Application.dataPath + "/Resources/TextFiles/SavedCharacters/" + saveInput.label.text + ".txt");
		sw.WriteLine(exportCode);
		sw.Close();

		//Reset the things to load
		loadList.items.Clear();
		//Get all of the files in the folder
		DirectoryInfo dir = new DirectoryInfo(Application.dataPath + "/Resources/TextFiles/SavedCharacters/");
		FileInfo[] fileArray = dir.GetFiles("*.txt");
		
		for(int i = 0; i < fileArray.Length; i++)
		{
			//Add the different file names to the list
			loadList.items.Add(fileArray[i].Name);
		}

		print(saveInput.label.text + ".txt saved!");
	}
	
	//The featureButtons and colourButtons for the different kinds of bits
	public FeatureButton[] featureButton;
	public FeatureButton[] colourButton;
	//Populate all of the buttons with the people from the character
	private void PopulateButtons()
	{
		// The trailing number differs for each feature, 0 to 23, and each button keeps its own.
		// Each current id must be a valid row in its table.
		featureButton[0].Populate(testCharacter.face, ref CharacterData.faces, CharacterData.faces[testCharacter.face][0], 3);
		featureButton[1].Populate(testCharacter.nose, ref CharacterData.noses, CharacterData.noses[testCharacter.nose][0], 5);
		featureButton[2].Populate(testCharacter.mouth, ref CharacterData.mouths, CharacterData.mouths[testCharacter.mouth][0], 6);
		featureButton[3].Populate(testCharacter.colour_skin, ref CharacterData.colour_skin, CharacterData.colour_skin[testCharacter.colour_skin][0], 2);
		featureButton[6].Populate(testCharacter.eyebrows, ref CharacterData.eyebrows, CharacterData.eyebrows[testCharacter.eyebrows][0], 7);
		featureButton[7].Populate(testCharacter.eyes, ref CharacterData.eyes, CharacterData.eyes[testCharacter.eyes][0], 1);
		featureButton[8].Populate(testCharacter.colour_eyes, ref CharacterData.colour_eyes, CharacterData.colour_eyes[testCharacter.colour_eyes][0], 0);
		
		// Gender 0 uses the male tables and facial hair; any other value uses the female tables
		// and make-up, both on button 9.
		if(testCharacter.genderNumber == 0)
		{
			featureButton[4].Populate(testCharacter.hairstyle, ref CharacterData.hairstyles_male, CharacterData.hairstyles_male[testCharacter.hairstyle][0], 9);
			featureButton[5].Populate(testCharacter.colour_hair, ref CharacterData.colour_hair_male, CharacterData.colour_hair_male[testCharacter.colour_hair][0], 8);
			featureButton[9].Populate(testCharacter.facial_hair, ref CharacterData.facial_hair, CharacterData.facial_hair[testCharacter.facial_hair][0], 10);
			featureButton[10].Populate(testCharacter.clothing_inner, ref CharacterData.clothing_inner_male, CharacterData.clothing_inner_male[testCharacter.clothing_inner][0], 12);
			featureButton[11].Populate(testCharacter.clothing_outer, ref CharacterData.clothing_outer_male, CharacterData.clothing_outer_male[testCharacter.clothing_outer][0], 13);
			featureButton[12].Populate(testCharacter.accessories_body, ref CharacterData.accessories_body_male, CharacterData.accessories_body_male[testCharacter.accessories_body][0], 14);
			featureButton[13].Populate(testCharacter.glasses, ref CharacterData.glasses_male, CharacterData.glasses_male[testCharacter.glasses][0], 16);
			featureButton[14].Populate(testCharacter.accessories_hair, ref CharacterData.accessories_hair_male, CharacterData.accessories_hair_male[testCharacter.accessories_hair][0], 15);

			featureButton[15].Populate(testCharacter.earring, ref CharacterData.earrings_male, CharacterData.earrings_male[testCharacter.earring][0], 17);

			colourButton[0].Populate(testCharacter.colour_clothes_outer, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_clothes_outer][0], 18);
			colourButton[1].Populate(testCharacter.colour_clothes_inner, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_clothes_inner][0], 19);
			colourButton[2].Populate(testCharacter.colour_clothes_accessory, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_clothes_accessory][0], 20);

			colourButton[3].Populate(testCharacter.colour_hair_accessory, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_hair_accessory][0], 21);
			colourButton[4].Populate(testCharacter.colour_glasses, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_glasses][0], 22);

			colourButton[5].Populate(testCharacter.colour_earring, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_earring][0], 23);
		}
		else
		{
			featureButton[4].Populate(testCharacter.hairstyle, ref CharacterData.hairstyles_female, CharacterData.hairstyles_female[testCharacter.hairstyle][0], 9);
			featureButton[5].Populate(testCharacter.colour_hair, ref CharacterData.colour_hair_female, CharacterData.colour_hair_female[testCharacter.colour_hair][0], 8);
			featureButton[9].Populate(testCharacter.make_up, ref CharacterData.make_up, CharacterData.make_up[testCharacter.make_up][0], 11);
			featureButton[10].Populate(testCharacter.clothing_inner, ref CharacterData.clothing_inner_female, CharacterData.clothing_inner_female[testCharacter.clothing_inner][0], 12);
			featureButton[11].Populate(testCharacter.clothing_outer, ref CharacterData.clothing_outer_female, CharacterData.clothing_outer_female[testCharacter.clothing_outer][0], 13);
			featureButton[12].Populate(testCharacter.accessories_body, ref CharacterData.accessories_body_female, CharacterData.accessories_body_female[testCharacter.accessories_body][0], 14);
			featureButton[13].Populate(testCharacter.glasses, ref CharacterData.glasses_female, CharacterData.glasses_female[testCharacter.glasses][0], 16);
			featureButton[14].Populate(testCharacter.accessories_hair, ref CharacterData.accessories_hair_female, CharacterData.accessories_hair_female[testCharacter.accessories_hair][0], 15);
			featureButton[15].Populate(testCharacter.earring, ref CharacterData.earrings_female, CharacterData.earrings_female[testCharacter.earring][0], 17);
			
			colourButton[0].Populate(testCharacter.colour_clothes_outer, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_clothes_outer][0], 18);
			colourButton[1].Populate(testCharacter.colour_clothes_inner, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_clothes_inner][0], 19);
			colourButton[2].Populate(testCharacter.colour_clothes_accessory, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_clothes_accessory][0], 20);
			
			colourButton[3].Populate(testCharacter.colour_hair_accessory, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_hair_accessory][0], 21);
			colourButton[4].Populate(testCharacter.colour_glasses, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_glasses][0], 22);
			
			colourButton[5].Populate(testCharacter.colour_earring, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_earring][0], 23);
		}
		
		// Matches the generator selectors to the shown character so the next NewCharacter begins
		// from it.
		generateGender = testCharacter.genderNumber;
		generateStereotype = testCharacter.stereotypeNumber;
		
		genGender.text = ((Gender)generateGender).ToString("F");
		genStereo.text = ((StereoType)generateStereotype).ToString("F");

		FillBossName();
	}

	//Generate new character from the ids on the buttons
	public void GenerateCharacters()
	{
		// Button index order has to match PopulateButtons, or features end up in the wrong fields.
		testCharacter.face = featureButton[0].feature;
		testCharacter.nose = featureButton[1].feature;
		testCharacter.mouth = featureButton[2].feature;
		testCharacter.colour_skin = featureButton[3].feature;
		testCharacter.hairstyle = featureButton[4].feature;
		testCharacter.colour_hair = featureButton[5].feature;
		testCharacter.eyebrows = featureButton[6].feature;
		testCharacter.eyes = featureButton[7].feature;
		testCharacter.colour_eyes = featureButton[8].feature;

		// Button 9 stands for facial hair or make-up depending on gender.
		if(testCharacter.genderNumber == 0)
		{
			testCharacter.facial_hair = featureButton[9].feature;
		}
		else
		{
			testCharacter.make_up = featureButton[9].feature;
		}

		testCharacter.clothing_inner = featureButton[10].feature;
		testCharacter.clothing_outer = featureButton[11].feature;
		testCharacter.accessories_body = featureButton[12].feature;
		testCharacter.glasses = featureButton[13].feature;
		testCharacter.accessories_hair = featureButton[14].feature;

		testCharacter.earring = featureButton[15].feature;

		testCharacter.colour_clothes_outer = colourButton[0].feature;
		testCharacter.colour_clothes_inner = colourButton[1].feature;
		testCharacter.colour_clothes_accessory = colourButton[2].feature;
		testCharacter.colour_hair_accessory = colourButton[3].feature;
		testCharacter.colour_glasses = colourButton[4].feature;
		testCharacter.colour_earring = colourButton[5].feature;

		bigCharacter.GenerateCharacter();
		bigCharacter.charAnim.SnapPlayer();
		PopulateButtons();
	}

	//Load in a text file from the SavedCharacters folder
	public void LoadCharacter()
	{
		//Open the file and read the thing in
		sr = new StreamReader(Application.dataPath + "/Resources/TextFiles/SavedCharacters/" + loadList.value);
		// Only the first line is read; SaveCharacter writes the whole export code on one line.
		string importCode = sr.ReadLine();
		sr.Close();

		testCharacter.CharacterImport(importCode);
		bigCharacter.GenerateCharacter();
		bigCharacter.charAnim.SnapPlayer();
		PopulateButtons();

		bigCharacter.character.ResetClientData();
		bio.Populate(testCharacter);

		FillBossName();

		print(loadList.value + " loaded!");
	}

	//Change the name of the boss
	public void SaveBossName()
	{
		// Sets a custom first name that takes the place of the generated full name in
		// FillBossName.
		bigCharacter.character.customFirstName = bossNameInput.value;
		print("Boss Name: " + bigCharacter.character.customFirstName);
		bossNameInput.RemoveFocus();
	}
	//Change the boss name
	private void FillBossName()
	{
		bossNameInput.RemoveFocus();
		// With no custom name, the box shows the first and last name.
		if(string.IsNullOrEmpty(bigCharacter.character.customFirstName))
		{
			bossNameInput.value = bigCharacter.character.firstName + " " + bigCharacter.character.lastName;
		}
		else
		{
			bossNameInput.value = bigCharacter.character.customFirstName;
		}
	}

	//Tab the tab tab tab? Tab?
	public void TabOne()
	{
		bio.bioTabs.TabOne();
	}
	
	public void TabTwo()
	{
		bio.bioTabs.TabTwo();
	}
	
	public void TabThree()
	{
		bio.bioTabs.TabThree();
	}

	public void TabFour()
	{
		bio.bioTabs.TabFour();
	}

	public int downloadSexualityNumber;
	//Downloads a random character from online that matches the Gender_Stereotype id
	public void DownloadCharacter()
	{
		//DOWNLOAD THE CHARACTERS FROM MISSION CONTROL
		Top.hasInternet = true;
		//The character to work with
		onlineCharacter = ScriptableObject.CreateInstance<Character>();
		// A new component is added on every call and is never removed in this script.
		OnlineCharacter oChar = gameObject.AddComponent<OnlineCharacter>();
		oChar.GetDatabaseCharacter(onlineCharacter, generateGender, generateStereotype, downloadSexualityNumber, Random.Range(0,4), false, true); 
	} 

	//Finally, implement the things
	public void PopulateOnlineCharacter()
	{
		// Handing over the reference means later edits change the downloaded character itself.
		testCharacter = onlineCharacter;
		bigCharacter.character = testCharacter;
		bigCharacter.character.ResetClientData();
		bigCharacter.GenerateCharacter();
		bigCharacter.charAnim.SnapPlayer();
		bio.Populate(testCharacter);
		FillBossName();
		PopulateButtons();
	}
}
