/*
 * One feature's up, down and random buttons: feature steps through 1 to dataLength - 1, skipping
 * entry 0, and after each change charTest rebuilds its characters.
 */
using UnityEngine;

public class FeatureButton : MonoBehaviour
{
	public CharacterTesting charTest;
	public UIButton up;
	public UIButton down;
	public UIButton random;
	public UILabel label;

	public int feature = 0;

	int featureIndex;
	int dataLength;

	/// <summary>
	/// Must run before the buttons are used, since dataLength starts at 0; only the array's length
	/// is read.
	/// </summary>
	public void Populate(int featureValue, ref string[][] characterData, string labelName, int characterFeatureIndex)
	{
		featureIndex = characterFeatureIndex;
		feature = featureValue;
		dataLength = characterData.Length;
		label.text = labelName;
	}

	public void UpButton()
	{
		feature++;
		// With 5 entries the range is 1 to 4, so UpButton from 4 wraps to 1.
		if(feature > dataLength - 1)
		{
			feature = 1;//ignore default
		}

		charTest.GenerateCharacters();
	}

	public void DownButton()
	{
		feature--;
		if(feature < 1)//ignore default
		{
			feature = dataLength - 1;
		}

		charTest.GenerateCharacters();
	}

	public void RandomButton()
	{
		// The random value comes from CharacterAssets for this featureIndex and charTest's test
		// character.
		feature = CharacterAssets.RandomiseCharacterAssets (featureIndex, charTest.testCharacter);

		charTest.GenerateCharacters();
	}
}
