/*
 * Debug panel opened from the pause menu that edits player progress and forces which minigame
 * plays mid-date and at the end of a date. The chosen events live in static fields, so they
 * persist while this screen is closed. FillInMiniGameText turns them into labels and sets the
 * useDebug flags that other code reads. midDateEvent and endDateEvent hold one less than their row
 * index in ConversationData.minigame_names, with -1 meaning the normal flow.
 */
using UnityEngine;

public class DebugPauseScreen : MonoBehaviour
{
	public PauseMenu pauseMenu;
	public NameBadge namebadge;
	public UILabel middleMinigameLabel;
	public UILabel endMinigameLabel;
	public UISprite languageSprite;
	
	public static int midDateEvent = -1;
	public static int endDateEvent = -1;
	
	public static bool useDebugMidEvent;
	public static bool useDebugEndEvent;
	
	private static bool defaultLanguage = true;
	
	public void Populate ()
	{
		namebadge.Populate();
		FillInMiniGameText ();
	}
	
	private void FillInMiniGameText ()
	{
		if (midDateEvent == -1) {
			middleMinigameLabel.text = "(default flow)";
			useDebugMidEvent = false;
		}
		else {
			// Column 1 of the row one past the stored event supplies the label text.
			middleMinigameLabel.text = ConversationData.minigame_names[midDateEvent + 1][1];
			useDebugMidEvent = true;
		}
		
		if (endDateEvent == -1) {
			endMinigameLabel.text = "(default flow)";
			useDebugEndEvent = false;
		}
		else {
			endMinigameLabel.text = ConversationData.minigame_names[endDateEvent + 1][1];
			useDebugEndEvent = true;
		}
	}
	
	public void BackToPauseMenu ()
	{
		pauseMenu.MainScreen ();
	}
	
	private void ReturnToTitle ()
	{
		pauseMenu.UnPaused();
		pauseMenu.flowTop.BackToTitleScreen();
	}
	
	/// <summary>
	/// Acts only below level 19. It sets Top.levelUp, raises the level and returns to the title
	/// screen.
	/// </summary>
	public void LevelUpScreen ()
	{
		if (Player.level < 19) {
			Top.levelUp = true;
			LevelUp ();
			ReturnToTitle ();
		}
	}
	
	/// <summary>
	/// Resets to a fresh save named GameA with 200 coins and a queue of three. It applies set
	/// unlocks and shop items, marks tutorial messages as seen and records five completed dates in
	/// stats, then returns to the title screen.
	/// </summary>
	public void ExpoReset ()
	{
		Player.NewPlayer("GameA");
		Player.createdCharacter = true;
		Top.AddCoinsToPlayer(200);
		Top.queueSize = 3;
		
		Progression.UnlockProgression(0);
		Progression.UnlockProgression(1);
		Progression.UnlockProgression(2);
		Progression.UnlockProgression(17);	// spotlight
		Progression.UnlockProgression(18);	// gameshow
		
		ShopScreen.UnlockItem(11);
		ShopScreen.UnlockItem(12);
		ShopScreen.UnlockItem(13);
		ShopScreen.UnlockItem(31);
		ShopScreen.UnlockItem(32);
		
		Top.Instance.playerStats.UpdateStat("Dates Completed", 5);
		
		Top.levelUp = false;
		
		Player.tutorial.SetMessageSeen("#tutorial02");
		Player.tutorial.SetMessageSeen("#tutorial12a");
		Player.tutorial.SetMessageSeen("#tutorial15a");
		Player.tutorial.SetMessageSeen("#tutorial49b");
		
		ReturnToTitle ();
	}
	
	public void AddCoins ()
	{
		Top.AddCoinsToPlayer(100);
		Debug.Log ("+100 Coins");
	}
	
	private void LevelUp ()
	{
		if (Player.level < 20) {
			// Sets the XP total to column 2 of the row for level + 1, then calls UpdateLevel. Any
			// NameBadge found in the scene is refreshed.
			uint levelUpXP = uint.Parse(ConversationData.level_thresholds [Player.level + 1][2]);
			Player.xpTotal = levelUpXP;
			Player.UpdateLevel ();
			
			// update nameBadge
			NameBadge nameBadge = (NameBadge)FindObjectOfType (typeof(NameBadge));
			if (nameBadge != null) {
				nameBadge.FillScores (false, false);
			}
		}
	}
	
	public void ReputationUp ()
	{
		// Moves reputation by 15 and refreshes any NameBadge in the scene. ReputationDown mirrors
		// this.
		Player.reputationTotal += 15;
		Player.UpdateReputation ();
		
		// update nameBadge
		NameBadge nameBadge = (NameBadge)FindObjectOfType (typeof(NameBadge));
		if (nameBadge != null) {
			nameBadge.FillScores (true, false);
		}
	}
	
	public void ReputationDown ()
	{
		Player.reputationTotal -= 15;
		Player.UpdateReputation ();
		
		// update nameBadge
		NameBadge nameBadge = (NameBadge)FindObjectOfType (typeof(NameBadge));
		if (nameBadge != null) {
			nameBadge.FillScores (true, false);
		}
	}
	
	public void MidMinigameUp ()
	{
		bool search = false;
		// Scans forward from the row after the current one for the next row whose column 2 is
		// "Mid" and stores that index minus one. Past the last match it wraps to -1. For example,
		// from -1 the scan starts at row 1.
		for (int i = midDateEvent + 2; i < ConversationData.minigame_names.Length; i++) {
			if (ConversationData.minigame_names [i] [2] == "Mid") {
				midDateEvent = i - 1;
				search = true;
				break;
			}
		}
		if (!search) {
			midDateEvent = -1;
		}
		
		FillInMiniGameText ();
	}
	
	public void MidMinigameDown ()
	{
		bool search = false;
		// Starts at the row just before the current one (midDateEvent + 1) and scans back. From -1
		// the loop does not run, so the value stays -1.
		for (int i = midDateEvent; i >= 0; i--) {
			if (ConversationData.minigame_names [i] [2] == "Mid") {
				midDateEvent = i - 1;
				search = true;
				break;
			}
		}
		if (!search) {
			midDateEvent = -1;
		}
		
		FillInMiniGameText ();
	}
	
	public void EndMinigameUp ()
	{
		bool search = false;
		// Same stepping as the Mid pair, matching rows marked "End".
		for (int i = endDateEvent + 2; i < ConversationData.minigame_names.Length; i++) {
			if (ConversationData.minigame_names [i] [2] == "End") {
				endDateEvent = i - 1;
				search = true;
				break;
			}
		}
		if (!search) {
			endDateEvent = -1;
		}
		
		FillInMiniGameText ();
	}
	
	public void EndMinigameDown ()
	{
		bool search = false;
		for (int i = endDateEvent; i >= 0; i--) {
			if (ConversationData.minigame_names [i] [2] == "End") {
				endDateEvent = i - 1;
				search = true;
				break;
			}
		}
		if (!search) {
			endDateEvent = -1;
		}
		
		FillInMiniGameText ();
	}
	
	public void UploadSaveFile ()
	{
		// Uploads only once a character exists. The component is added to Top.go.
		if (Player.createdCharacter) {
			UploadSaveFile up = Top.go.AddComponent<UploadSaveFile>();
			up.UploadDebugMenu();
		}
	}
	
	public void QuitGame ()
	{
		Application.Quit();
	}
	
	public void RefreshDatabase ()
	{
		CreateCharacters.MakeDatabase(false);
	}
}
