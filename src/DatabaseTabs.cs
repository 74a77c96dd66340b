/*
 * Pages the candidate database in tabs of six. HideEmptyTabs shows only as many of the eight tab
 * buttons as Progression.databaseSize needs. Each Tab method highlights its tab and asks
 * CandidateDatabase to fill the buttons for that page, and GoToTab maps a candidate's list
 * position to the tab holding it.
 */
using UnityEngine;


public class DatabaseTabs : MonoBehaviour {

public CandidateDatabase database;
	
public UIButton[] tabButtons;
public UISprite[] buttonSprites;
public UILabel[] tabLabel;
public UISprite backgroundSprite;

	/// <summary>
	/// The tab at index k, counting from 0, is shown only when databaseSize is greater than 6 × k,
	/// so a size of 13 shows the first three tabs and a size of 12 shows two.
	/// </summary>
	public void HideEmptyTabs() {
		
		// activate first tab
		NGUITools.SetActive(tabButtons[0].gameObject, true);
		
		
		if (Progression.databaseSize > 6) {
			NGUITools.SetActive(tabButtons[1].gameObject, true);
		}
		else {
			NGUITools.SetActive(tabButtons[1].gameObject, false);
		}

		if (Progression.databaseSize > 12) {
			NGUITools.SetActive(tabButtons[2].gameObject, true);
		}
		else {
			NGUITools.SetActive(tabButtons[2].gameObject, false);
		}
		
		if (Progression.databaseSize > 18) {
			NGUITools.SetActive(tabButtons[3].gameObject, true);
		}
		else {
			NGUITools.SetActive(tabButtons[3].gameObject, false);
		}

		if (Progression.databaseSize > 24) {
			NGUITools.SetActive(tabButtons[4].gameObject, true);
		}
		else {
			NGUITools.SetActive(tabButtons[4].gameObject, false);
		}
		
		if (Progression.databaseSize > 30) {
			NGUITools.SetActive(tabButtons[5].gameObject, true);
		}
		else {
			NGUITools.SetActive(tabButtons[5].gameObject, false);
		}

		if (Progression.databaseSize > 36) {
			NGUITools.SetActive(tabButtons[6].gameObject, true);
		}
		else {
			NGUITools.SetActive(tabButtons[6].gameObject, false);
		}
		
		if (Progression.databaseSize > 42) {
			NGUITools.SetActive(tabButtons[7].gameObject, true);
		}
		else {
			NGUITools.SetActive(tabButtons[7].gameObject, false);
		}
		
	}

	
	/// <summary>
	/// sortNumber counts from 0 here: 0 to 5 open TabOne, 6 to 11 open TabTwo, and so on, and 42 or
	/// more opens TabEight.
	/// </summary>
	public void GoToTab(int sortNumber) {
		// this is designed to return the correct tab for each input
		
		//tab 1 goes 1-6
		//tab 2 goes 7-12
		//tab 3 goes 13-18
		//tab 4 goes 19-24
		//tab 5 goes 25-30
		//tab 6 goes 31-36
		//tab 7 goes 37-42
		//tab 8 goes 43-48
		
			
		if (sortNumber >= 42) { TabEight(); }
		else if (sortNumber >=36) { TabSeven(); }
		else if (sortNumber >= 30) { TabSix(); }
		else if (sortNumber >= 24) { TabFive(); }
		else if (sortNumber >= 18) { TabFour(); }
		else if (sortNumber >= 12) { TabThree(); }
		else if (sortNumber >= 6) { TabTwo(); }
		else TabOne();


	}
	
public void TabAudio() {
	// Plays a random clip from the hot seat's genderAudio, indexed by ChooseSFX2.
	database.hotSeatScreen.audioSource.PlayOneShot(database.hotSeatScreen.genderAudio[database.hotSeatScreen.ChooseSFX2()]);
	
}
	
/// <summary>
/// Each Tab method follows the same pattern: reset all tabs, lift the chosen sprite one depth above
/// the background, mark it selected with a larger label, then pass its 1-based page number to
/// FillButtons.
/// </summary>
public void TabOne() {
	DeactivateTabs();
	buttonSprites[0].depth = backgroundSprite.depth+1;
	buttonSprites[0].spriteName = "HotSeatGUI/tab_selected";
	tabLabel[0].fontSize = 60;
	
	database.FillButtons(1);
}

public void TabTwo() {
	DeactivateTabs();
	buttonSprites[1].depth = backgroundSprite.depth+1;
	buttonSprites[1].spriteName = "HotSeatGUI/tab_selected";
	tabLabel[1].fontSize = 60;
	
	database.FillButtons(2);
}
	
public void TabThree() {
	
	
	DeactivateTabs();
	buttonSprites[2].depth = backgroundSprite.depth+1;
	buttonSprites[2].spriteName = "HotSeatGUI/tab_selected";
	tabLabel[2].fontSize = 60;
	
	database.FillButtons(3);
}
	
public void TabFour() {
	DeactivateTabs();
	buttonSprites[3].depth = backgroundSprite.depth+1;
	buttonSprites[3].spriteName = "HotSeatGUI/tab_selected";
	tabLabel[3].fontSize = 60;
	
	database.FillButtons(4);
}
	
public void TabFive() {
	DeactivateTabs();
	buttonSprites[4].depth = backgroundSprite.depth+1;
	buttonSprites[4].spriteName = "HotSeatGUI/tab_selected";
	tabLabel[4].fontSize = 60;
	
	database.FillButtons(5);
}
	
public void TabSix() {
	DeactivateTabs();
	buttonSprites[5].depth = backgroundSprite.depth+1;
	buttonSprites[5].spriteName = "HotSeatGUI/tab_selected";
	tabLabel[5].fontSize = 60;
	
	database.FillButtons(6);
}
	
public void TabSeven() {
	DeactivateTabs();
	buttonSprites[6].depth = backgroundSprite.depth+1;
	buttonSprites[6].spriteName = "HotSeatGUI/tab_selected";
	tabLabel[6].fontSize = 60;
	
	
	database.FillButtons(7);
}
	
public void TabEight() {
	DeactivateTabs();
	buttonSprites[7].depth = backgroundSprite.depth+1;
	buttonSprites[7].spriteName = "HotSeatGUI/tab_selected";
	tabLabel[7].fontSize = 60;
	
	
	database.FillButtons(8);
}
	
/// <summary>
/// Puts every tab one depth behind the background with the plain sprite and a size 36 label;
/// tabLabel is indexed with the same i, so it needs at least as many entries as buttonSprites.
/// </summary>
private void DeactivateTabs() {
	
	// separate everything into a private void so i can reorder tabs later
	for (int i=0; i < buttonSprites.Length; i++) {
		
		buttonSprites[i].spriteName = "HotSeatGUI/tab";
		buttonSprites[i].depth = backgroundSprite.depth-1;

		tabLabel[i].fontSize=36;

	}
	
	
}
	
	


	

}
