/*
 * Test harness that builds random characters, shows them through CharacterBody and Bio, and pushes
 * characters to the online database. Start begins an unlocked new game and creates and displays
 * playerCharacter. Update maps Q to a timed re-display loop and Y to FillDatabase. The other
 * public methods are entry points for generating, dating, uploading and seeding. The gender,
 * sexuality and stereotype selectors only update their labels in this class; AddCharacterToDB
 * takes its own parameters with the same names.
 */
using UnityEngine;

public class DatabaseTesting : MonoBehaviour {

	public string token = string.Empty;


	public CharacterBody body;
	public Bio bio;
	public Character playerCharacter;
	public Character playerCharacter2;
	public OnlineAvatarGUI avatarGUI;
	private OnlineCharacter onlineCharacter;

	public UILabel genderLabel;
	public UILabel sexualityLabel;
	public UILabel stereotypeLabel;


	/// <summary>
	/// Public so the last simulated outcome and couple can be inspected; SendOnADate and
	/// FillCharacterWithDates overwrite both.
	/// </summary>
	public DateType datetype = DateType.PairedOff;
	public MatchedCoupleInformation coupleInfo;

	int genderNumber;
	int sexualityNumber;
	int stereotypeNumber;
	

	float generateTimer;
	bool generateCharacters;
	/// <summary>
	/// Seconds between re-displays while Q generation is on; the timer must exceed this value and
	/// is reset after each run.
	/// </summary>
	public  float timeBetweenGeneration = 1.0f;

	/// <summary>
	/// Holds the displayed character's _rev value, refreshed by each PopulateCharacter call.
	/// </summary>
	public string rev = string.Empty;


	public int starRating;

	void Start () 
	{
		Progression.NewGame();
		playerCharacter = ScriptableObject.CreateInstance<Character>();
		// The body gets the character before the labels and the first random character are set up.
		body.character = playerCharacter;
		Progression.characterSecretsUnlocked = true;
		Progression.badHabitsUnlocked = true;
		Progression.guiltyPleasuresUnlocked = true;
		Progression.personalityConversationsUnlocked = true;
		// The selector fields start at 0, so the labels show the first value of each enum.
		genderLabel.text = ((Gender)genderNumber).ToString();
		stereotypeLabel.text = ((StereoType)stereotypeNumber).ToString();
		sexualityLabel.text = ((Sexuality)sexualityNumber).ToString();

		NewCharacter();
		PopulateCharacter();

		bio.bioTabs.TabOne();
	}

	void Update()
	{
		if (Input.GetKeyUp("q"))
		{
			generateCharacters = !generateCharacters;
		}

		if (Input.GetKeyUp("y"))
		{
			FillDatabase();
		}

		if (generateCharacters)
		{
			generateTimer += Time.deltaTime;

			if (generateTimer > timeBetweenGeneration)
			{
				// Re-displays the current playerCharacter without making a new one.
				PopulateCharacter();
				generateTimer = 0f;
				Download();
			}
		}
	}

	public void GenerateCharacter()
	{
		NewCharacter();
		PopulateCharacter();
	}

	public void SendOnADate()
	{
		// The outcome pick is a uniform 0 to 3 draw, as in the checker scene. The couple is stored
		// in coupleInfo, and playerCharacter is re-displayed afterwards.
		Character candidate = ScriptableObject.CreateInstance<Character>();
		candidate.NewRandomCharacter();
		datetype = DateType.Failed;

		int randomNum = UnityEngine.Random.Range(0, 4);
		if (randomNum == 0)
		{
			datetype = DateType.Failed;
			candidate.candidateBadDate = ToolBox.RandomBool();
		}
		else if (randomNum == 1)
		{
			datetype = DateType.Rejected;
		}
		else if (randomNum == 2)
		{
			datetype = DateType.Sucessful;
		}
		else if (randomNum == 3)
		{
			datetype = DateType.PairedOff;
		}

		coupleInfo = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		coupleInfo.client = playerCharacter;
		coupleInfo.candidate = candidate;
		coupleInfo.coupleStartDateTime = System.DateTime.UtcNow;
		coupleInfo.letterSendDateTime = System.DateTime.UtcNow;
		CharacterMatcher matcher = new CharacterMatcher();
		matcher.MatchCharacters(playerCharacter, candidate);
		coupleInfo.PopulateFromMatcher(matcher);
		coupleInfo.UpdateRelationshipStatus();
		PopulateCharacter();
	}

	public void PopulateCharacter()
	{
		Debug.Log("Player character: " + playerCharacter.firstName + " " + playerCharacter.lastName);
		body.character = playerCharacter;
		body.GenerateCharacter();
		bio.Populate(body.character);
		rev = body.character._rev;
	}

	public void NewCharacter()
	{
		playerCharacter.NewRandomCharacter();
		print("New Characteer: " + playerCharacter.firstName + " " + playerCharacter.lastName);
	}

	public void Download()
	{
	}
	public void Upload()
	{
		// Each call adds another OnlineCharacter component to this object.
		OnlineCharacter onlineCharacter = gameObject.AddComponent<OnlineCharacter>();
		onlineCharacter.UploadDatabaseCharacter(playerCharacter);
	}

	public void SwapGender()
	{
		// Gender has only two values, so this single button cycles 0, 1, 0.
		genderNumber++;
		if (genderNumber > 1)
		{
			genderNumber = 0;
		}
		genderLabel.text = ((Gender)genderNumber).ToString();
	}

	public void SexualityUp()
	{
		sexualityNumber++;
		if (sexualityNumber > 2)
		{
			sexualityNumber = 0;
		}
		sexualityLabel.text = ((Sexuality)sexualityNumber).ToString();
	}

	public void SexualityDown()
	{
		sexualityNumber--;
		if (sexualityNumber < 0)
		{
			sexualityNumber = 2;
		}
		sexualityLabel.text = ((Sexuality)sexualityNumber).ToString();
	}

	public void StereotypeUp()
	{
		stereotypeNumber++;
		if (stereotypeNumber > 9)
		{
			stereotypeNumber = 0;
		}
		stereotypeLabel.text = ((StereoType)stereotypeNumber).ToString();
	}

	public void StereotypeDown()
	{
		stereotypeNumber--;
		if (stereotypeNumber < 0)
		{
			stereotypeNumber = 9;
		}
		stereotypeLabel.text = ((StereoType)stereotypeNumber).ToString();
	}

	public void FillDatabase()
	{
		int testNo = 0;
		// Seeds 10 stereotypes × 2 genders × 3 sexualities = 60 characters. testNo is stereotype·6
		// + gender·3 + sexuality, so stereotype 1, gender 0, sexuality 2 gives Johnson 8.
		for (int stereotype = 0; stereotype < 10; stereotype ++)
		{
			for (int gender = 0; gender < 2; gender ++)
			{
				for (int sexuality = 0; sexuality < 3; sexuality ++)
				{
					AddCharacterToDB(stereotype, gender, sexuality, testNo);
					testNo ++;
				}
			}
		}
	}

	public void AddCharacterToDB(int stereotypeNumber, int genderNumber, int sexualityNumber, int testNo )
	{
		Character newCharacter = ScriptableObject.CreateInstance<Character>();
		// The fourth argument is drawn from 0 to 3 because the integer Random.Range excludes 4;
		// the custom names make seeded records easy to spot.
		newCharacter.NewSpecificCharacter(genderNumber, stereotypeNumber, sexualityNumber, UnityEngine.Random.Range(0,4));
		newCharacter.realAvatar = true;
		newCharacter.customFirstName = "Test";
		newCharacter.customLastName = "Johnson " + testNo;
		// Each seeded character gets its own OnlineCharacter component on this object, and its
		// send runs as a coroutine started here.
		OnlineCharacter onlineCharacter = gameObject.AddComponent<OnlineCharacter>();
		StartCoroutine(onlineCharacter.SendAvatarCharacter(newCharacter));
	}

	public void FillCharacterWithDates()
	{
		Character newCharacter = ScriptableObject.CreateInstance<Character>();
		newCharacter.NewRandomCharacter();
		newCharacter.realAvatar = true;
		newCharacter.customFirstName = "Dated";
		newCharacter.customLastName = "LOADS";
		// Uses a fixed online id and builds 1000 simulated couples with this client, each
		// candidate having 1 to 3 dates. Only the client is sent once the loop finishes.
		newCharacter.onlineID = "datedLOADS";
		for (int i = 0; i < 1000; i ++)
		{
			Character candidate = ScriptableObject.CreateInstance<Character>();
			candidate.NewRandomCharacter();
			candidate.candidateNoOfDates = UnityEngine.Random.Range(1,4);
			candidate.candidateReallyGoodDate = ToolBox.RandomBool();
			datetype = DateType.Failed;
			
			int randomNum = UnityEngine.Random.Range(0, 4);
			if (randomNum == 0)
			{
				datetype = DateType.Failed;
				candidate.candidateBadDate = ToolBox.RandomBool();
			}
			else if (randomNum == 1)
			{
				datetype = DateType.Rejected;
			}
			else if (randomNum == 2)
			{
				datetype = DateType.Sucessful;
			}
			else if (randomNum == 3)
			{
				datetype = DateType.PairedOff;
			}
			
			coupleInfo = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
			coupleInfo.client = newCharacter;
			coupleInfo.candidate = candidate;
			coupleInfo.coupleStartDateTime = System.DateTime.UtcNow;
			coupleInfo.letterSendDateTime = System.DateTime.UtcNow;
			CharacterMatcher matcher = new CharacterMatcher();
			matcher.MatchCharacters(newCharacter, candidate);
			coupleInfo.PopulateFromMatcher(matcher);
			coupleInfo.UpdateRelationshipStatus();
		}
		OnlineCharacter onlineCharacter = gameObject.AddComponent<OnlineCharacter>();
		StartCoroutine(onlineCharacter.SendAvatarCharacter(newCharacter));
	}
}
