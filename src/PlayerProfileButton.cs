/*
 * Shows one save profile as a button. Populate loads the profile's save file into the global
 * Player state, reads the level, reputation, date and character from it, and picks a new-game or
 * existing-game layout. ChooseProfileButton hands the result to swapProfileScreen and turns the
 * button green.
 */
using UnityEngine;
using System;
using System.IO;

public class PlayerProfileButton: MonoBehaviour
{
	public SwapProfileScreen swapProfileScreen;
	
	public UILabel profileNameLabel;
	public UILabel profileDateLabel;
	public UILabel profileLevelLabel;
	public UISprite profileButtonBackground;
	public GameObject profileRepArrow;
	
	bool newGame;
	
	string profileSaveName = string.Empty;
	int profileLevel;
	int profileReputation;
	DateTime playerDateTime;
	
	Character profileCharacter;
	
	public void Populate(string playerName)
	{
		newGame = true;
		NGUITools.SetActive(this.gameObject, true);
		
		profileSaveName = playerName;
		
		// A missing file, a load that throws, or a save without a created character all count as a
		// new game.
		string path = Application.persistentDataPath + "/" + profileSaveName + ".txt";
		if (File.Exists(path))
		{
			try
			{
				Player.LoadGame(path);
				if (Player.createdCharacter)
				{
					newGame = false;
				}
				else
				{
					newGame = true;
				}
			}
			catch
			{
				Debug.LogWarning("Save file incompatible2: " + profileSaveName);
				newGame = true;
			}
		}
		else
		{
			newGame = true; //there is no save for this profile name
		}
		
		if(newGame)
		{
			profileNameLabel.text = "New Game";
			profileButtonBackground.spriteName = "button_yellow";
			NGUITools.SetActive(profileDateLabel.gameObject, false);
			NGUITools.SetActive(profileLevelLabel.transform.parent.gameObject, false);
			NGUITools.SetActive(profileRepArrow.transform.parent.gameObject, false);
		}
		else
		{
			profileLevel = Player.level;
			profileReputation = Player.reputationTotal;
			playerDateTime = Player.dateTime;
			
			// The character is copied through export and import, so this button holds its own
			// instance rather than a reference to Player.character.
			profileCharacter = ScriptableObject.CreateInstance<Character>();
			profileCharacter.CharacterImport(Player.character.CharacterExport());
			
			profileNameLabel.text = profileCharacter.customFirstName + " " + profileCharacter.customLastName;
			profileDateLabel.text = playerDateTime.ToString("f");
			profileLevelLabel.text = profileLevel + string.Empty;
			// Reputation is scaled by -1.8 degrees; for example, 50 turns the arrow -90 degrees
			// about Z.
			profileRepArrow.transform.localEulerAngles = new Vector3(0f, 0f, (profileReputation * -1.8f));
			profileButtonBackground.spriteName = "button_pink";
			
			NGUITools.SetActive(profileDateLabel.gameObject, true);
			NGUITools.SetActive(profileLevelLabel.transform.parent.gameObject, true);
			NGUITools.SetActive(profileRepArrow.transform.parent.gameObject, true);
		}
	}
	
	public void ChooseProfileButton()
	{
		// For a new game, profileCharacter is whatever was last set, which is null if this button
		// has never shown a save.
		swapProfileScreen.FillPlayerProfile(profileCharacter, newGame, profileSaveName);
		profileButtonBackground.spriteName = "button_green";
	}
}
