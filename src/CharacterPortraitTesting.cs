/*
 * Creates 30 random characters at start and adds them to a portrait atlas on request. It then lays
 * out one copy of a template sprite per atlas entry in overlapping rows. FillScreen destroys the
 * copies from its previous call, tracked in spriteArray, before rebuilding.
 */
using UnityEngine;
using System.Collections;

public class CharacterPortraitTesting : MonoBehaviour {
	
	public CharacterPortraitMaker characterPortraitMaker;
	
	public UISprite testSprite;
	public Character[] characterArray;
	public ArrayList spriteArray;
	
	public int startXPos;
	public int startYPos;
	
	private int xPos;
	private int yPos;
	
	// Use this for initialization
	void Start () {
		characterPortraitMaker.Reset();
		
		characterArray = new Character[30];
		
		for(int i = 0; i < characterArray.Length; i++)
		{
			characterArray[i] = ScriptableObject.CreateInstance<Character>();
			characterArray[i].NewRandomCharacter();
		}
		
		spriteArray = new ArrayList();
	}
	
	public void AddCharacter()
	{
		characterPortraitMaker.characterScale = 0.35f;
		characterPortraitMaker.SetPanelClip(new Vector2(0,42), new Vector2(500,170));
		characterPortraitMaker.AddCharactersToAtlas(characterArray, true);
	}
	
	public void FillScreen()
	{
		if(spriteArray.Count != 0)
		{
			foreach(GameObject oSpriteToKill in spriteArray)
			{
				DestroyImmediate(oSpriteToKill);
			}
			spriteArray.Clear();
		}
		
		xPos = startXPos;
		yPos = startYPos;
		
		for(int i = 0; i < testSprite.atlas.spriteList.Count; i++)
		{
			GameObject oNewSprite = Instantiate( testSprite.gameObject ) as GameObject;
			oNewSprite.transform.parent = testSprite.transform.parent;
			UISprite oNewUISprite = oNewSprite.GetComponent<UISprite>();
			oNewUISprite.spriteName = testSprite.atlas.spriteList[i].name;
			// A negative depth puts each later sprite behind the earlier ones.
			oNewUISprite.depth = -i;
			oNewUISprite.MakePixelPerfect();
			
			oNewSprite.name = oNewUISprite.spriteName;
			
			spriteArray.Add(oNewSprite);
			
			// Stepping by two thirds of the width makes neighbours overlap. With startXPos -400
			// and width 100, a row wraps once x exceeds 300 and restarts at -300, with y shifted
			// by 60% of the height.
			xPos += (oNewUISprite.width * 2/3);
			if(xPos > (-(startXPos - oNewUISprite.width)))
			{
				yPos += (int)(oNewUISprite.height * 0.6f);
				xPos = startXPos + oNewUISprite.width;
			}
			
			oNewSprite.transform.localPosition = new Vector3(xPos,yPos,0f);
			NGUITools.SetActive(oNewSprite,true);
		}
	}
	
	/// <summary>
	/// When we're done adding a character, this method gets called.
	/// </summary>
	
	void HandleCharacterAdded (string characterName, bool success)
	{
		if (success)
		   UnityEngine.Debug.Log("Added character " + characterName);
		else UnityEngine.Debug.Log("Could not add character " + characterName +
			". The texture is probably full.");
	}
}
