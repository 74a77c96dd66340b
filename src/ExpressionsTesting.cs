/*
 * Drives a two-body face tester: both CharacterBody entries share one in-memory Character, so each
 * random character, animation or feature change is applied to both bodies in step. Start loads the
 * character, conversation and probability data, makes the shared character, and fills a grid with
 * one cloned list item per animation state of the first body. Up and down handlers step a counter
 * for eyes, eyebrows or mouth, wrap it into range, and a switch maps it to a sprite choice and a
 * label. Update copies the first body's current face parts into labels and polls the character
 * sheet download, reloading the data once it is complete.
 */
using System.Collections.Generic;

using UnityEngine;

public class ExpressionsTesting : MonoBehaviour
{
	public CharacterBody[] body;
	public GameObject listItemPrefab;
	public UIGrid grid;
	public UILabel lastAnimLabel;

	public GetCharacterData getCharData;
	public CharacterData charData;
	public ProbabilityData probData;
	
	/// <summary>
	/// Set by UpdateSpreadsheets and cleared in Update once the download finishes, so
	/// SpreadsheetsUpdated runs once per request.
	/// </summary>
	bool downloadData = false;
	public ConversationData convData;
	public GetConversationData getConvData;
	public UILabel updateSpreadsheetsLabel;
	
	#region Debug

	Character testCharacter;
	public bool debug = false;
	public bool enableAnimation = false;
	
	//Testing
	public UILabel characterName;
	public UILabel currentEyes;
	public UILabel currentEyebrows;
	public UILabel currentMouth;

	public UILabel changeExpressionLabel;
	public UILabel changeEyesLabel;
	public UILabel changeEyebrowsLabel;
	public UILabel changeMouthLabel;

	/// <summary>
	/// Feature counters kept in fixed ranges by the Change methods: eyes 0 to 5, eyebrows 1 to 6,
	/// mouth 1 to 12; Default resets them to 0, 1 and 1.
	/// </summary>
	public int eyeNumber = 0;
	public int eyebrowNumber = 1;
	public int mouthNumber = 0;
	string lastPlayedAnimation = string.Empty;

	#endregion
	
	void Start()
	{	
		charData.Initialize();
		convData.Initialize();
		probData.Initialize();
		
		updateSpreadsheetsLabel.text = "Update Spreadsheets";
		
		// One Character is shared by both bodies, so a single NewRandomCharacter call changes both
		// of them.
		testCharacter = ScriptableObject.CreateInstance<Character> ();
		
		body[0].character = testCharacter;
		body[1].character = testCharacter;
		
		// Must come after both bodies hold testCharacter, because it calls GenerateCharacter on
		// each body and reads the character's names.
		NewCharacter();
		
		//Print New List
		foreach(AnimationState state in body[0].charAnim.anim)
		{
			GameObject listItem = (GameObject)Instantiate(listItemPrefab);
			// The clone is parented beside the prefab so it lands under the same grid; the scale
			// is reset to 1 after reparenting.
			listItem.transform.parent = listItemPrefab.transform.parent;
			listItem.transform.localScale = new Vector3(1, 1, 1);
			listItem.GetComponent<AnimListItem>().animLabel.text = state.name;
			listItem.name = state.name;
			
			// Instantiate copies the prefab's active state, so each clone is switched on here.
			NGUITools.SetActive(listItem, true);
		}
	
		lastPlayedAnimation = string.Empty;
		lastAnimLabel.text = lastPlayedAnimation;
		
		// Runs once, after every item has been added, so the grid lays out the whole list.
		grid.Reposition();
		
		grid.transform.localPosition = new Vector3(0,0,0);
	}
	
	// Update is called once per frame
	void Update()
	{		
		// Only the first body is read; the second always gets the same changes, so its parts
		// match.
		currentEyebrows.text = body[0].charAnim.eyebrows.spriteName;
		currentEyes.text = body[0].charAnim.currentEyes;
		currentMouth.text = body[0].charAnim.mouth.spriteName;

		
		//Spreadsheets
		if(downloadData && getCharData.downloaded != 0 && getCharData.downloaded == getCharData.totalSheets)
		{
			// Cleared before reloading so the next frame does not reload again.
			downloadData = false;
			updateSpreadsheetsLabel.text = "updating spreadsheets";
			SpreadsheetsUpdated();
		}
	}
	
	public void NewCharacter()
	{
		testCharacter.NewRandomCharacter();

		body[0].GenerateCharacter();
		body[1].GenerateCharacter();

		// The animators are only switched on here, never off.
		if(enableAnimation) 
		{
			body[0].charAnim.animator.enabled = true;
			body[1].charAnim.animator.enabled = true;
		}
		
		characterName.text = testCharacter.firstName + " " + testCharacter.lastName;
		// Resets the face and the three counters, so every new character starts from default
		// features.
		Default();
	}

	public void PlayAnimation(string animName)
	{
		body[0].charAnim.anim.Play(animName);
		body[1].charAnim.anim.Play(animName);

		lastPlayedAnimation = animName;
		lastAnimLabel.text = lastPlayedAnimation;
	}

	public void PlayLastAnimation()
	{
		// lastPlayedAnimation is empty after Start until PlayAnimation has run once.
		body[0].charAnim.anim.Play(lastPlayedAnimation);
		body[1].charAnim.anim.Play(lastPlayedAnimation);
	}
	
	public void UpdateSpreadsheets()
	{
		downloadData = true;
		updateSpreadsheetsLabel.text = "updating spreadsheets";
		// The downloads only start here; completion is detected by polling in Update.
		getCharData.UpdateSpreadsheets();
		getConvData.UpdateSpreadsheets();
	}
	
	public void SpreadsheetsUpdated()
	{
		charData.LoadSpreadsheets();
		probData.GetProbabilities();
		convData.LoadSpreadsheets();
		updateSpreadsheetsLabel.text = "Spreadsheets Updated!";
	}

	#region Expressions

	public void Default()
	{
		// The label texts and counter values set below must agree, or the next up or down step
		// starts from a value that no longer matches the face shown.
		body[0].charAnim.characterAnimation.Default();
		body[1].charAnim.characterAnimation.Default();

		changeExpressionLabel.text = ("Expression: default");
		changeEyesLabel.text = ("Eyes: default");
		changeEyebrowsLabel.text = ("Eyebrows: 01 (default)");
		changeMouthLabel.text = ("Mouth: 01 (default)");
		eyeNumber = 0;
		eyebrowNumber = 1;
		// With mouthNumber at 1 the first MouthUp gives 2 and the first MouthDown wraps to 12.
		mouthNumber = 1;
	}

	public void ExpressionUp()
	{
		body[0].charAnim.ExpressionUp();
		body[1].charAnim.ExpressionUp();

		changeExpressionLabel.text = "Expression: " + body[0].charAnim.expressionName;
	}

	public void ExpressionDown()
	{
		body[0].charAnim.ExpressionDown();
		body[1].charAnim.ExpressionDown();

		changeExpressionLabel.text = "Expression: " + body[0].charAnim.expressionName;
	}

	public void EyesUp()
	{
		eyeNumber++;
		// ChangeEyes wraps the counter before using it, so the increment may leave it out of range
		// for a moment.
		ChangeEyes();
	}

	public void EyesDown()
	{
		eyeNumber--;
		ChangeEyes();
	}

	void ChangeEyes()
	{
		// Wrap example: at 5, EyesUp gives 6, which becomes 0 (default); at 0, EyesDown gives -1,
		// which becomes 5.
		if(eyeNumber > 5)
		{
			eyeNumber = 0;
		}
		else if(eyeNumber < 0)
		{
			eyeNumber = 5;
		}
		
		switch(eyeNumber)
		{
		// After wrapping, 0 is the only value with no case of its own, so the default case is the
		// path for default eyes.
		default:
			body[0].charAnim.characterAnimation.EyesDefault();
			body[1].charAnim.characterAnimation.EyesDefault();

			changeEyesLabel.text = ("Eyes: default");
			break;
		case 1:
			// Counter n selects eye sprite n + 8: 1 gives 9, up to 5 giving 13.
			body[0].charAnim.characterAnimation.EyesChange(9);
			body[1].charAnim.characterAnimation.EyesChange(9);

			changeEyesLabel.text = ("Eyes: 9");
			break;
		case 2:
			body[0].charAnim.characterAnimation.EyesChange(10);
			body[1].charAnim.characterAnimation.EyesChange(10);

			changeEyesLabel.text = ("Eyes: 10");
			break;
		case 3:
			body[0].charAnim.characterAnimation.EyesChange(11);
			body[1].charAnim.characterAnimation.EyesChange(11);

			changeEyesLabel.text = ("Eyes: 11");
			break;
		case 4:
			body[0].charAnim.characterAnimation.EyesChange(12);
			body[1].charAnim.characterAnimation.EyesChange(12);

			changeEyesLabel.text = ("Eyes: 12");
			break;
		case 5:
			body[0].charAnim.characterAnimation.EyesChange(13);
			body[1].charAnim.characterAnimation.EyesChange(13);

			changeEyesLabel.text = ("Eyes: 13");
			break;
		}
	}


	public void EyebrowUp()
	{
		eyebrowNumber++;
		ChangeEyebrows();
	}

	public void EyebrowDown()
	{
		eyebrowNumber--;
		ChangeEyebrows();
	}

	void ChangeEyebrows()
	{
		// Range 1 to 6: at 6, EyebrowUp gives 7, which wraps to 1; at 1, EyebrowDown gives 0,
		// which wraps to 6.
		if(eyebrowNumber > 6)
		{
			eyebrowNumber = 1;
		}
		else if(eyebrowNumber < 1)
		{
			eyebrowNumber = 6;
		}
		
		switch(eyebrowNumber)
		{
		// Only 1 reaches the default case after wrapping; it restores the default eyebrows.
		default:
			body[0].charAnim.characterAnimation.EyebrowsDefault();
			body[1].charAnim.characterAnimation.EyebrowsDefault();

			changeEyebrowsLabel.text = ("Eyebrows: 01 (default)");
			break;
		case 2:
			// Here the counter is passed straight through as the eyebrow number.
			body[0].charAnim.characterAnimation.EyebrowsChange(2);
			body[1].charAnim.characterAnimation.EyebrowsChange(2);

			changeEyebrowsLabel.text = ("Eyebrows: 02");
			break;
		case 3:
			body[0].charAnim.characterAnimation.EyebrowsChange(3);
			body[1].charAnim.characterAnimation.EyebrowsChange(3);

			changeEyebrowsLabel.text = ("Eyebrows: 03");
			break;
		case 4:
			body[0].charAnim.characterAnimation.EyebrowsChange(4);
			body[1].charAnim.characterAnimation.EyebrowsChange(4);

			changeEyebrowsLabel.text = ("Eyebrows: 04");
			break;
		case 5:
			body[0].charAnim.characterAnimation.EyebrowsChange(5);
			body[1].charAnim.characterAnimation.EyebrowsChange(5);

			changeEyebrowsLabel.text = ("Eyebrows: 05");
			break;
		case 6:
			body[0].charAnim.characterAnimation.EyebrowsChange(6);
			body[1].charAnim.characterAnimation.EyebrowsChange(6);

			changeEyebrowsLabel.text = ("Eyebrows: 06");
			break;
		}
	}

	public void MouthUp()
	{
		mouthNumber++;
		ChangeMouth();
	}

	public void MouthDown()
	{
		mouthNumber--;
		ChangeMouth();
	}

	void ChangeMouth()
	{
		// Range 1 to 12: MouthUp from 12 wraps to 1 (default), and MouthDown from 1 wraps to 12.
		if(mouthNumber > 12)
		{
			mouthNumber = 1;
		}
		else if(mouthNumber < 1)
		{
			mouthNumber = 12;
		}
		
		switch(mouthNumber)
		{
		// Value 1 falls to the default case and restores the default mouth; cases 2 to 12 pass the
		// counter through unchanged.
		default:
			body[0].charAnim.characterAnimation.MouthDefault();
			body[1].charAnim.characterAnimation.MouthDefault();

			changeMouthLabel.text = ("Mouth: 01 (default)");
			break;
		case 2:
			body[0].charAnim.characterAnimation.MouthChange(2);
			body[1].charAnim.characterAnimation.MouthChange(2);

			changeMouthLabel.text = ("Mouth: 02");
			break;
		case 3:
			body[0].charAnim.characterAnimation.MouthChange(3);
			body[1].charAnim.characterAnimation.MouthChange(3);

			changeMouthLabel.text = ("Mouth: 03");
			break;
		case 4:
			body[0].charAnim.characterAnimation.MouthChange(4);
			body[1].charAnim.characterAnimation.MouthChange(4);

			changeMouthLabel.text = ("Mouth: 04");
			break;
		case 5:
			body[0].charAnim.characterAnimation.MouthChange(5);
			body[1].charAnim.characterAnimation.MouthChange(5);

			changeMouthLabel.text = ("Mouth: 05");
			break;
		case 6:
			body[0].charAnim.characterAnimation.MouthChange(6);
			body[1].charAnim.characterAnimation.MouthChange(6);

			changeMouthLabel.text = ("Mouth: 06");
			break;
		case 7:
			body[0].charAnim.characterAnimation.MouthChange(7);
			body[1].charAnim.characterAnimation.MouthChange(7);

			changeMouthLabel.text = ("Mouth: 07");
			break;
		case 8:
			body[0].charAnim.characterAnimation.MouthChange(8);
			body[1].charAnim.characterAnimation.MouthChange(8);

			changeMouthLabel.text = ("Mouth: 08");
			break;
		case 9:
			body[0].charAnim.characterAnimation.MouthChange(9);
			body[1].charAnim.characterAnimation.MouthChange(9);

			changeMouthLabel.text = ("Mouth: 09");
			break;
		case 10:
			body[0].charAnim.characterAnimation.MouthChange(10);
			body[1].charAnim.characterAnimation.MouthChange(10);

			changeMouthLabel.text = ("Mouth: 10");
			break;
		case 11:
			body[0].charAnim.characterAnimation.MouthChange(11);
			body[1].charAnim.characterAnimation.MouthChange(11);

			changeMouthLabel.text = ("Mouth: 11");
			break;
		case 12:
			body[0].charAnim.characterAnimation.MouthChange(12);
			body[1].charAnim.characterAnimation.MouthChange(12);

			changeMouthLabel.text = ("Mouth: 12");
			break;
		}
	}

	#endregion
	
}
