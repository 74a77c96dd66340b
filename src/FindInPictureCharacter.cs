/*
 * Pairs a chair sprite with a character sprite; "none" means empty.
 */
using UnityEngine;

public class FindInPictureCharacter : MonoBehaviour {

	public UISprite characterSprite;
	public UISprite chairSprite;
	
	public bool HasCharacter {
		get { return characterSprite.spriteName != "none"; }
	}
	
}
