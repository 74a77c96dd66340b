/*
 * Shows a grid of random characters for screen captures. Every change of count or scale destroys
 * and rebuilds all of them, each with its own new random Character. Keys or buttons change the
 * count, scale, visibility of the buttons and a shared animation.
 */
using System;
using System.Collections;

using UnityEngine;

public class Promo : MonoBehaviour
{
	public CharacterBody[] characters;
	public CharacterBody prefabBody;
	public UILabel numberLabel;
	public UILabel scaleLabel;
	public GameObject buttons;
	
	/// <summary>
	/// Base size of one character; the spacing is this times characterScale.
	/// </summary>
	public float characterWidth = 250.0f;
	public float characterHeight = 400.0f;
	public float screenWidth = 1080.0f;
	public float screenHeight = 720.0f;

	public int noOfCharacters = 5;
	/// <summary>
	/// noOfCharacters is kept between 1 and this limit.
	/// </summary>
	public int characterLimit = 500;
	public float characterScale = 0.5f;

	// Use this for initialization
	void Start () 
	{
		numberLabel.text = noOfCharacters + string.Empty;
		scaleLabel.text = characterScale + string.Empty;
		
		// The prefab is hidden and only its clones are switched on.
		NGUITools.SetActive(prefabBody.gameObject, false);
		
		GenerateCharacters();
	}
	
	public void Update()
	{
		if(Input.GetKeyUp("q"))
		{
			// Q toggles the button panel, so the buttons can be hidden for captures.
			NGUITools.SetActive(buttons.gameObject, !NGUITools.GetActive(buttons.gameObject));
		}
		
		if(Input.GetKeyUp("w"))
		{
			GenerateCharacters();
		}
		
		if(Input.GetKeyUp("e"))
		{
			AnimateCharacters();
		}
		
		if(Input.GetKeyUp("r"))
		{
			Reset();
		}
		
		if(Input.GetKeyUp("right") || Input.GetKeyUp(KeyCode.KeypadPlus))
		{
			ScaleUp();
		}
		
		if(Input.GetKeyUp("left") || Input.GetKeyUp(KeyCode.KeypadMinus))
		{
			ScaleDown();
		}
		
		if(Input.GetKeyUp("up"))
		{
			NumberUp();
		}
		
		if(Input.GetKeyUp("down"))
		{
			NumberDown();
		}
	}
	
	//GenerateCharacters----------------------------------------------------------------------------------------------------------------------------------
	public void GenerateCharacters()
	{
		float width = characterWidth * characterScale;
		float height = characterHeight * characterScale;
		int step = 0;
		int row = 0;
		float placeX = 0.0f;
		float placeY = 0.0f;
		float scale = characterScale;
		
		//Clear previous characters
		foreach(var character in characters)
		{
			// Destroys the current set first; characters must already hold an array, because a
			// null one makes this loop throw.
			DestroyImmediate(character.gameObject);
		}
		characters = new CharacterBody[noOfCharacters];

		//For each chracter that is needed, setup, position & create a new one.
		for(int i = 0; i < noOfCharacters; i++)
		{			
			// step counts left-right pairs. With the defaults, 540 / 125 = 4.32, so a row holds 10
			// characters: x = 0, -125, 125, -250, ... -625. The next character starts row 1.
			if(step >= (screenWidth * 0.5) / (characterWidth * characterScale))
			{
				step = 0;
				row++;
			}

			if(row == 0)
			{	
				placeY = 0.0f;
			}
			else
			{
				// Rows alternate around the centre with integer division: with height 200, row 1
				// is at -200, row 2 at 200, row 3 at -400, and row 4 at 400.
				if(row % 2 != 0)
				{
					placeY = -(height * ((row + 1) / 2));
				}
				else
				{
					placeY = height * (row / 2);
				}
			}
			
			// Even indices go right of centre and odd ones go left, after advancing step, so the
			// row grows outward from the middle.
			if(i % 2 == 0)
			{
				placeX = width * step;
			}
			else
			{
				step++;
				placeX = -(width * step);
			}
			
			characters[i] = Instantiate(prefabBody) as CharacterBody;
			characters[i].gameObject.transform.parent = prefabBody.gameObject.transform.parent;
			characters[i].gameObject.transform.localScale = new Vector3(scale, scale, 1.0f);
			characters[i].gameObject.transform.localPosition = new Vector3(placeX, placeY, 0.0f);
			// Names are 1-based, so the first clone is "1".
			characters[i].gameObject.name = i+1 + string.Empty;
			
			characters[i].character = ScriptableObject.CreateInstance<Character> ();
			characters[i].character.NewRandomCharacter();
			
			characters[i].GenerateCharacter();
			
			NGUITools.SetActive(characters[i].gameObject, true);
		}
	}
	//----------------------------------------------------------------------------------------------------------------------------------
	public void NumberUp()
	{
		noOfCharacters++;
		
		if(noOfCharacters > characterLimit)
		{
			noOfCharacters = characterLimit;
		}
		
		numberLabel.text = noOfCharacters + string.Empty;
		
		GenerateCharacters();
	}
	
	public void NumberDown()
	{
		noOfCharacters--;
		
		if(noOfCharacters < 1)
		{
			noOfCharacters = 1;
		}
		
		numberLabel.text = noOfCharacters + string.Empty;
		
		GenerateCharacters();
	}
	
	public void ScaleUp()
	{
		// Scale moves in steps of 0.05 within 0.05 to 1.0; F2 keeps the float sum tidy on the
		// label.
		characterScale += 0.05f;
		
		if(characterScale > 1.00f)
		{
			characterScale = 1.0f;
		}
		
		scaleLabel.text = characterScale.ToString("F2") + string.Empty;
		
		GenerateCharacters();
	}
	
	public void ScaleDown()
	{
		characterScale -= 0.05f;
		
		if(characterScale < 0.05f)
		{
			characterScale = 0.05f;
		}
		
		scaleLabel.text = characterScale.ToString("F2") + string.Empty;
		
		GenerateCharacters();
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------
	public void AnimateCharacters()
	{
		// The integer Random.Range excludes its maximum, so the index is 0 to clip count - 1.
		// Names are taken from the first character in enumeration order, and every character plays
		// the same clip.
		int animNumber = UnityEngine.Random.Range(0, characters[0].charAnim.anim.GetClipCount());
		
		ArrayList animNames = new ArrayList();
		foreach(AnimationState anim in characters[0].charAnim.anim)
		{
			animNames.Add(anim.name);
		}
		
		foreach(CharacterBody character in characters)
		{
			character.charAnim.anim.Play((string)animNames[animNumber]);
		}
	}
	//----------------------------------------------------------------------------------------------------------------------------------
	public void Reset()
	{
		// Restores the field defaults of scale 0.5 and 5 characters, then rebuilds.
		characterScale = 0.50f;
		noOfCharacters = 5;
		
		numberLabel.text = noOfCharacters + string.Empty;
		scaleLabel.text = characterScale.ToString("F2") + string.Empty;
		
		GenerateCharacters();
	}
	//----------------------------------------------------------------------------------------------------------------------------------
}
