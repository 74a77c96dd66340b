/*
 * Fills one candidate row in the database list from a Character: portrait, shown name, online
 * icon, occupation, gender and orientation icons, heart rating, and a background colour for how
 * well the candidate suits the client. Populate runs these steps in order and records the list
 * position on the character. FillCandidate later passes that position to the HotSeatScreen when
 * the row is chosen.
 */
using UnityEngine;

public class DatabaseButton : MonoBehaviour {
	

public HotSeatScreen hotSeatScreen;

public Character character; // populates database button

public UISprite background;


public UISprite[] heartIcons; // hearts
	
public UILabel characterName;

public UILabel occupation;

public UISprite genderSprite;
public UISprite avatarSprite;
public UISprite sexualitySprite;
	
public UISprite faceSprite;


	
/// <summary>
/// faceSprite is optional; when it is present, the sprite name is built as firstName_lastName and
/// also stored on the character. sortNumber is written to candidateListOrder and used as the
/// GameObject name's prefix, e.g. 3, then " - ", then the shown name.
/// </summary>
public void Populate(Character newCharacter, int sortNumber) {
		
	
	character = newCharacter;
		
	
	if (faceSprite !=null) {
		string portraitName = string.Format("{0}_{1}", newCharacter.firstName, newCharacter.lastName);		
		newCharacter.databasePortraitName = portraitName; // characters store the name of the texture from the atlas for their face that corresponds to the database
		faceSprite.spriteName = portraitName;
		faceSprite.MakePixelPerfect();
	}
	
	// Characters with facebookFriend set show their custom names instead of the generated ones.
	if (character.facebookFriend) {
		characterName.text = character.customFirstName + " " + character.customLastName;
		
	}
	else {
		characterName.text = character.firstName + " " + character.lastName;
	}
	
	if (character.realAvatar) {
		// show online icon
		
		if (character.facebookFriend) {
			
			avatarSprite.spriteName = "facebook";
			avatarSprite.MakePixelPerfect();
			avatarSprite.transform.localScale = new Vector3(0.6f,0.6f,1);
		}
		else {
			
		avatarSprite.spriteName = "online";
		avatarSprite.MakePixelPerfect();
		
		}
		
		NGUITools.SetActive(avatarSprite.gameObject, true);
		
	}
	else {
		// hide online icon
		NGUITools.SetActive(avatarSprite.gameObject, false);

	}
	
	occupation.text = InterestOccupation.GetOccupationString(character.occupation, (Gender)(character.genderNumber), false); 
	// true = to avatar, don't use custom venue names, false for db button
		
		
		
	if (character.genderNumber == 0) {
		genderSprite.spriteName = "male";
	}
	else {
		genderSprite.spriteName = "female";
	}
		
	// likesNumber 0 shows the male icon, 1 the female icon, and any other value the both-genders
	// icon.
	if (character.likesNumber == 0) {
		sexualitySprite.spriteName = "male";
	}
	else if (character.likesNumber == 1) {
		sexualitySprite.spriteName = "female";
	}
	else {
		sexualitySprite.spriteName = "both_gender";
	}

	FillHearts(newCharacter);
	MatchCheck(newCharacter);
		
		character.candidateListOrder = sortNumber;
		
		name = character.candidateListOrder + " - " + characterName.text;
		
	}
	

	/// <summary>
	/// All three hearts are reactivated first. A bad date shows three cancel icons at full opacity;
	/// otherwise candidateHearts 0 hides all three, 1 lights the first and 2 lights the first two,
	/// with unlit hearts at 0.25 alpha. Any other count logs a warning and keeps the previous
	/// colours.
	/// </summary>
	public void FillHearts(Character newCharacter) {
		
		// full function resets graphics in case this object is reused
		
		NGUITools.SetActive(heartIcons[0].gameObject, true);
		NGUITools.SetActive(heartIcons[1].gameObject, true);
		NGUITools.SetActive(heartIcons[2].gameObject, true);

		if (newCharacter.candidateBadDate) {
			// red X

			heartIcons[0].spriteName = "cancel";
			heartIcons[1].spriteName = "cancel";
			heartIcons[2].spriteName = "cancel";
			
			heartIcons[0].color=new Color(1f, 1f, 1f, 1);
			heartIcons[1].color=new Color(1f, 1f, 1f, 1);
			heartIcons[2].color=new Color(1f, 1f, 1f, 1);
		}
		else {

			heartIcons[0].spriteName = "best_match";
			heartIcons[1].spriteName = "best_match";
			heartIcons[2].spriteName = "best_match";
		
		
		
		
		switch (newCharacter.candidateHearts) {

			case 0:
				heartIcons[0].color=new Color(1f, 1f, 1f, 0.25f);
				heartIcons[1].color=new Color(1f, 1f, 1f, 0.25f);
				heartIcons[2].color=new Color(1f, 1f, 1f, 0.25f);
				NGUITools.SetActive(heartIcons[0].gameObject, false);
				NGUITools.SetActive(heartIcons[1].gameObject, false);
				NGUITools.SetActive(heartIcons[2].gameObject, false);
				break;
			
			case 1:
				heartIcons[0].color=new Color(1f, 1f, 1f, 1);
				heartIcons[1].color=new Color(1f, 1f, 1f, 0.25f);
				heartIcons[2].color=new Color(1f, 1f, 1f, 0.25f);
				break;

			case 2:
				heartIcons[0].color=new Color(1f, 1f, 1f, 1);
				heartIcons[1].color=new Color(1f, 1f, 1f, 1);
				heartIcons[2].color=new Color(1f, 1f, 1f, 0.25f);
				break;
				
			default:
				Debug.LogWarning("Error with number of hearts");
			break;
		}
		}
		
		
	}

	/// <summary>
	/// Makes this row's character the current candidate and gives the hot seat its list position
	/// before refreshing it and playing a browse sound picked by ChooseSFX.
	/// </summary>
	public void FillCandidate() {
		
		Top.candidate = character;
		
		hotSeatScreen.candidateSortNumber = character.candidateListOrder;
		hotSeatScreen.FillCandidate();
		
		hotSeatScreen.audioSource.PlayOneShot(hotSeatScreen.browseAudio[hotSeatScreen.ChooseSFX()]);
		
	}
	

	public void MatchCheck(Character newCharacter) {
	//match status - green indicates a match on orientation, pink if not. red if overwritten by bad date

		if(newCharacter.candidateBadDate) {
			background.spriteName = "button_red";
		} else {
				
			// Compares the text fields in both directions: there is a mismatch if either side
			// likes only the gender the other is not. A likesText other than "Men" or "Women"
			// never causes a mismatch from that side.
			bool orientationMismatch = (Top.client.likesText == "Men" && newCharacter.genderText == "Female")
				|| (Top.client.likesText == "Women" && newCharacter.genderText == "Male")
				|| (newCharacter.likesText == "Men" && Top.client.genderText == "Female")
				|| (newCharacter.likesText == "Women" && Top.client.genderText == "Male");
			
			// The grey colour is skipped when the client's IsKittyPowers returns true; the
			// candidate then gets green with at least one heart, and pink otherwise.
			if (orientationMismatch && !Top.client.IsKittyPowers()) {
				background.spriteName = "button_grey";
			}
			else if (newCharacter.candidateHearts > 0) {
				background.spriteName = "button_green";
				
			}
			else {
				background.spriteName = "button_pink";
				
			}
		}
		
		background.MakePixelPerfect();
	}

	/// <summary>
	/// Sets the background to pink, sets the list score to 0 and flags the character as a suitable
	/// match.
	/// </summary>
	public void NoClient(Character newCharacter) {
		
		background.spriteName = "button_pink";
		newCharacter.candidateListScore = 0;
		// this is to indicate a suitable match from the void during character creation
		newCharacter.candidateSuitableMatch = true;
		
	}
	
	
	
}
