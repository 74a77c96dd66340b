/*
 * Manages the three save slots on the profile screen. Populate resets the panel to an empty
 * selection and fills the slot buttons. FillPlayerProfile then shows either a blank new game, or
 * the slot's character with Load and Delete. LoadPlayer starts the game from the save file,
 * falling back to a backup and then to a new player; DeletePlayer removes a slot's file and saves
 * a new player under that name.
 */
using UnityEngine;
using System;
using System.IO;

public class SwapProfileScreen : MonoBehaviour {
	public MainMenu1 mainMenu;
	public PlayerProfileScreen playerProfileScreen;
	
	public GameObject deleteGui;

    public PlayerProfileButton[] profileButton;
    public UIButton continueButton;
    public UILabel continueButtonLabel;
    
	public UILabel profileNameLabel;
   	public UILabel deleteProfileName;
	public UIButton deleteButton;

    bool selectedNewGame;

    /// <summary>
    /// Slot names, also used as file names under persistentDataPath with a .txt extension; Populate
    /// and ShowDeleteGUI expect profileButton to hold at least three entries.
    /// </summary>
    string[] saveGameNames = { "GameA", "GameB", "GameC" };
    string selectedSaveName = "GameA";
    string profileName = string.Empty;

    // Initializes the screen
    public void Populate() {
        NGUITools.SetActive (gameObject, true);
        NGUITools.SetActive (deleteGui, false);
        NGUITools.SetActive (playerProfileScreen.characterBody.gameObject, false);
        NGUITools.SetActive (playerProfileScreen.questionMark.gameObject, true);
        NGUITools.SetActive (profileNameLabel.gameObject, false);
        NGUITools.SetActive (continueButton.gameObject, false);
        NGUITools.SetActive (deleteButton.gameObject, false);
		
 		for (int i = 0; i < 3; ++i) {			
            profileButton[i].Populate(saveGameNames[i]);
		}
	}

    // Fills the player profile with the relevant character informaiton
    public void FillPlayerProfile(Character character, bool newGame, string saveName) {
		selectedNewGame = newGame;
        selectedSaveName = saveName;
 
        // Populate runs first to reset every control, and then only the parts for this slot are
        // shown.
        Populate();

        NGUITools.SetActive (continueButton.gameObject, true);
		NGUITools.SetActive (profileNameLabel.gameObject, true);
		
        if (newGame) {
			NGUITools.SetActive (playerProfileScreen.characterBody.gameObject, false);
			NGUITools.SetActive (playerProfileScreen.questionMark.gameObject, true);
			NGUITools.SetActive (deleteButton.gameObject, false);
            continueButtonLabel.text = "Start";
            profileName = "New Game";
        } else {
            playerProfileScreen.characterBody.character = character;
            playerProfileScreen.characterBody.GenerateCharacter();
            
			NGUITools.SetActive (playerProfileScreen.characterBody.gameObject, true);
			NGUITools.SetActive (playerProfileScreen.questionMark.gameObject, false);
			NGUITools.SetActive (deleteButton.gameObject, true);
            continueButtonLabel.text = "Load";
            // The name kept here is shown again by ShowDeleteGUI.
            profileName = character.customFirstName + " " + character.customLastName;
        }

        profileNameLabel.text = profileName;
    }

    public void LoadPlayer() {
        // Each outcome ends by starting MenuFirstLoadCoroutine, so the menu loads whether the save
        // was read, replaced by the backup or started fresh.
        string filename = Application.persistentDataPath + "/GameA.txt";
        if (File.Exists(filename)) {
            try {
                Player.LoadGame(filename);
                mainMenu.StartCoroutine(mainMenu.MenuFirstLoadCoroutine());
            }
            catch {
                Debug.LogWarning("Save file incompatible3: " + selectedSaveName);

                // Copy file to a backup Name
                if (File.Exists(filename)) {
                    // The unreadable file is kept under a name suffixed with the current UTC time
                    // in binary form, then removed so the next load does not hit it again.
                    File.Copy(filename, Application.persistentDataPath + "/GameA.corrupt." + DateTime.UtcNow.ToBinary());
                    File.Delete(filename);
                }

                // Load Backupsave
                if (!SaveHelper.LoadBackupSaveFile()) {
                    // Reached only when the backup load reports failure.
                    Player.NewPlayer("GameA");
                }

                mainMenu.StartCoroutine(mainMenu.MenuFirstLoadCoroutine());
            }
        }
        else {
            Debug.LogWarning("No Local Save File present - new game");
            Player.NewPlayer("GameA");
            mainMenu.StartCoroutine(mainMenu.MenuFirstLoadCoroutine());
        }
    }
	
    public void LoadPlayerExternal(int fileSlot) {
        selectedSaveName = saveGameNames[fileSlot];
        // A slot counts as a new game when its file does not exist.
        selectedNewGame = !File.Exists(Application.persistentDataPath + "/" + selectedSaveName + ".txt");

        LoadPlayer();
    }

    /// <summary>
    /// Swaps the panel to the delete confirmation, hiding the load and delete controls and every
    /// slot button.
    /// </summary>
    public void ShowDeleteGUI() {
        deleteProfileName.text = profileName;
        NGUITools.SetActive (deleteGui, true);
        NGUITools.SetActive (continueButton.gameObject, false);		
		NGUITools.SetActive (deleteButton.gameObject, false);
		NGUITools.SetActive (profileNameLabel.gameObject, false);		

        for (int i = 0; i < 3; ++i) {
			NGUITools.SetActive (profileButton[i].gameObject, false);
		}
    }
	
	/// <summary>
	/// Static, so it works on any slot name. The file is removed if present, then a new player is
	/// created under that name and SaveGame is called.
	/// </summary>
	public static void DeletePlayer (string saveName) {
        // Delete save game
        if (File.Exists(Application.persistentDataPath + "/" + saveName + ".txt")) {
            File.Delete(Application.persistentDataPath + "/" + saveName + ".txt");
        }

        // Change save name and save
        Player.NewPlayer(saveName);
        Player.SaveGame();
	}
}
