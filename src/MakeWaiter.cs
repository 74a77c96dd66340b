/*
 * Builds a waiter character and controls how it appears on the restaurant screen. A waiter is made
 * fresh, made with a given gender, or copied from another character. The first two kinds are then
 * fitted to the current venue's look, and GenerateWaiter draws the head above a uniform that
 * matches the gender. Enter, Exit and the other show and hide methods hide the speech bubble and
 * either toggle the object or play its animations. The arm poses swap sprites on both uniforms at
 * once.
 */
using UnityEngine;

public class MakeWaiter : MonoBehaviour {

	public RestaurantFlow restaurantFlow;
	public CharAnim charAnim;
	public CharacterBody characterBody;
	public SpeechBubble bubble;
	public Animation anim;

	public GameObject maleUniform;
	public GameObject femaleUniform;

	public UISprite bodyMale;
	public UISprite bodyFemale;

	public UISprite neckMale;
	public UISprite neckFemale;

	public UISprite leftArmMale;
	public UISprite leftArmFemale;
	public UISprite rightArmMale;
	public UISprite rightArmFemale;

	/// <summary>
	/// The character is randomised first, so VenueSpecificWaiter overwrites only the fields a venue
	/// sets. GenerateWaiter comes last so it draws the final values.
	/// </summary>
	public void NewWaiter()
	{
		characterBody.character = ScriptableObject.CreateInstance<Character>();
		characterBody.character.NewRandomCharacter();
		VenueSpecificWaiter(Top.dateVenue);
		GenerateWaiter();
	}
	public void NewWaiterOfGender(Gender gender)
	{
		characterBody.character = ScriptableObject.CreateInstance<Character>();
		characterBody.character.NewGenderCharacter(gender);
		VenueSpecificWaiter(Top.dateVenue);
		GenerateWaiter();
	}
	/// <summary>
	/// This path skips the venue overrides. It clones the given character, gives the clone a new
	/// name and details, and rerolls the listed asset categories.
	/// </summary>
	public void NewWaiterBasedOn(Character character)
	{
		characterBody.character = (Character)Instantiate(character);
		characterBody.character.MakeName();
		characterBody.character.FillDetails();


		CharacterAssets.RandomiseCharacterAssets(0, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(1, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(5, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(6, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(7, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(9, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(10, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(11, characterBody.character);

		GenerateWaiter();

	}
	/// <summary>
	/// charAnim is read only after GenerateCharacter has run, and Exit relies on it when it calls
	/// LookForwards. Both necks take the colour of the first skin sprite, so whichever uniform
	/// shows matches the head. A genderNumber of 0 shows the male uniform and any other value shows
	/// the female one.
	/// </summary>
	public void GenerateWaiter ()
	{
		characterBody.GenerateCharacter();
		charAnim = characterBody.charAnim;
		characterBody.Naked();
		characterBody.HeadOnly();

		neckMale.color = characterBody.skin[0].color;
		neckFemale.color = characterBody.skin[0].color;


		if (characterBody.character.genderNumber == 0)
		{
			NGUITools.SetActive(maleUniform, true);
			NGUITools.SetActive(femaleUniform, false);
		}
		else
		{
			NGUITools.SetActive(maleUniform, false);
			NGUITools.SetActive(femaleUniform, true);
		}
	}
	public void Enter()
	{
		bubble.Hide();
		NGUITools.SetActive(this.gameObject, true);
		anim.Stop();
		anim.Play("enter");
		restaurantFlow.PlayWaiterEnterSoundEffect();
	}
	/// <summary>
	/// Exit leaves the object active and resets the arms to neutral before the exit animation
	/// plays. Only Hide and ExitDown deactivate the waiter.
	/// </summary>
	public void Exit()
	{


		bubble.Hide();
		charAnim.LookForwards();
		
		Neutral();
		anim.Stop();
		anim.Play("exit");
	}
	public void ExitDown()
	{
		bubble.Hide();

		NGUITools.SetActive(this.gameObject, false);
	}
	public void EnterUp()
	{
		bubble.Hide();
		NGUITools.SetActive(this.gameObject, true);
	}
	public void Hide()
	{
		bubble.Hide();
		// Moving the waiter to x = -850 before deactivating it means a later EnterUp shows it at
		// that spot.
		transform.localPosition = new Vector3 (-850, 0, 0);
		NGUITools.SetActive(this.gameObject, false);
	}
	public void Note()
	{
		// Every pose sets the male and female arm sprites alike, so it holds for whichever uniform
		// GenerateWaiter activated.
		leftArmMale.spriteName = "left_arm_note";
		rightArmMale.spriteName = "right_arm_pen";
		leftArmFemale.spriteName = "left_arm_note";
		rightArmFemale.spriteName = "right_arm_pen";
	}
	public void Bill()
	{
		leftArmMale.spriteName = "left_arm_bill";
		rightArmMale.spriteName = "right_arm_neutral";

		leftArmFemale.spriteName = "left_arm_bill";
		rightArmFemale.spriteName = "right_arm_neutral";
	}
	public void Cloche()
	{
		leftArmMale.spriteName = "left_arm_cloche";
		rightArmMale.spriteName = "right_arm_neutral";

		leftArmFemale.spriteName = "left_arm_cloche";
		rightArmFemale.spriteName = "right_arm_neutral";
	}
	public void Neutral()
	{
		leftArmMale.spriteName = "left_arm_neutral";
		rightArmMale.spriteName = "right_arm_neutral";
		
		leftArmFemale.spriteName = "left_arm_neutral";
		rightArmFemale.spriteName = "right_arm_neutral";
	}

	/// <summary>
	/// Random.Range with int arguments excludes its upper bound, so Random.Range(4, 6) yields 4 or
	/// 5. Venues 1, 2, 3 and 13 keep the random look, and any number outside 1 to 15 only logs a
	/// warning.
	/// </summary>
	private void VenueSpecificWaiter(int restaurantNumber)
	{
		//Eyes
		int[] male_eyes = new int[2]
		{
			3,5 
		};
		// Both eye lists are shuffled up front, and element 0 is taken later as the random pick.
		// Only venues 5, 10 and 15 use them.
		ToolBox.ShuffleThisArray(ref male_eyes);

		int[] female_eyes = new int[2]
		{
			11,13
		};
		ToolBox.ShuffleThisArray(ref female_eyes);

		switch (restaurantNumber)
		{
		case 1:
			//Natural
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			//Chic
			characterBody.character.colour_skin = Random.Range(4, 6);
			characterBody.character.colour_hair = Random.Range(1, 4);
			// Starting at 2 keeps make_up off 0 and 1, and every later index in the table can
			// appear.
			characterBody.character.make_up = Random.Range(2, CharacterData.make_up.Length);
			characterBody.character.colour_eyes = Random.Range(1, 4);
			break;
		case 5:
			//Japanese
			
			int[] skinColours = new int[3]
			{1,3,4};
			// Shuffling and then taking element 0 picks one of 1, 3 or 4, a set with a gap that
			// one Random.Range call cannot give.
			ToolBox.ShuffleThisArray(ref skinColours);
			characterBody.character.colour_skin = skinColours[0];
			characterBody.character.colour_hair = Random.Range(1, 3);
			characterBody.character.facial_hair = 1;
			characterBody.character.make_up = 1;
			characterBody.character.colour_eyes = 1;

			if (characterBody.character.genderNumber == 0)
			{
				characterBody.character.eyes = male_eyes[0];
			}
			else
			{
				characterBody.character.eyes = female_eyes[0];
			}
			
			break;
		case 6:
			//Food
			characterBody.character.colour_skin = Random.Range(5, 7);
			characterBody.character.colour_hair = Random.Range(1, 3);
			characterBody.character.colour_eyes = 1;
			break;
		case 7:
			//Barista
			characterBody.character.colour_skin = Random.Range(4, 6);
			characterBody.character.colour_hair = Random.Range(1, 4);
			characterBody.character.colour_eyes = Random.Range(1, 3);
			break;
		case 8:
			//Fairground
			characterBody.character.colour_skin = Random.Range(4, 6);
			characterBody.character.colour_hair = Random.Range(1, 3);
			characterBody.character.facial_hair = Random.Range(2, 11);
			characterBody.character.make_up = 1;
			characterBody.character.colour_eyes = Random.Range(1, 3);
			break;
		case 9:
			//Vegetarian
			characterBody.character.colour_skin = Random.Range(1, 3);
			characterBody.character.colour_hair = Random.Range(2, 5);
			break;
		case 10:
			//Chinese
			int[] skin = new int[2]{1,3};
			ToolBox.ShuffleThisArray(ref skin);
			characterBody.character.colour_skin = skin[0];
			characterBody.character.colour_hair = Random.Range(1, 3);
			characterBody.character.facial_hair = 1;
			characterBody.character.make_up = 1;
			characterBody.character.colour_eyes = 1;

			if (characterBody.character.genderNumber == 0)
			{
				characterBody.character.eyes = male_eyes[0];
			}
			else
			{
				characterBody.character.eyes = female_eyes[0];
			}
			break;
		case 11:
			//Italian
			characterBody.character.colour_skin = Random.Range (4, 6);
			characterBody.character.colour_hair = Random.Range(1, 4);
			characterBody.character.facial_hair = Random.Range(2, CharacterData.facial_hair.Length);
			characterBody.character.make_up = Random.Range(2, CharacterData.make_up.Length);
			break;
		case 12:
			//Indian
			characterBody.character.colour_skin = Random.Range(1, 3);
			characterBody.character.colour_hair = Random.Range(3, 5);
			characterBody.character.make_up = 1;
			characterBody.character.colour_eyes = Random.Range(3, 6);
			break;
		case 13:
			//Cake
			break;
		case 14:
			//Milkshake
			bool is_first_look = ToolBox.RandomBool();
			if (is_first_look)
			{
				characterBody.character.colour_eyes = 1;
				characterBody.character.colour_skin = Random.Range(1, 3);
				characterBody.character.colour_hair = Random.Range(1,5);

			}
			else
			{
				characterBody.character.make_up = 1;
				characterBody.character.colour_eyes = Random.Range(3, 6);
				characterBody.character.colour_skin = Random.Range(5, 7);
				characterBody.character.colour_hair = Random.Range(1, 3);
			}
			break;
		case 15:
			//Cafe
			int[] cafeSkin = new int[2]
			{3,4};
			ToolBox.ShuffleThisArray(ref cafeSkin);
			characterBody.character.colour_skin = cafeSkin[0];
			characterBody.character.colour_hair = Random.Range(1, 3);
			characterBody.character.facial_hair = 1;
			characterBody.character.make_up = 1;
			characterBody.character.colour_eyes = 1;
			
			if (characterBody.character.genderNumber == 0)
			{
				characterBody.character.eyes = male_eyes[0];
			}
			else
			{
				characterBody.character.eyes = female_eyes[0];
			}
			
			break;

		default:
			Debug.LogWarning ("Wrong Venue Number");
			break;
		}
	}



}
