/*
 * Switches between the four pages of the bio panel. Populate decides which tab buttons show: the
 * first two always, the third and fourth only when their progression flags are set. Each Tab
 * method hides every page and shows its own. It then lifts its button sprite and icon above the
 * background, while DeactivateTabs pushes all the others behind it.
 */
using UnityEngine;

public class BioTabs : MonoBehaviour 
{

	public GameObject[] tabs;
	
	public UISprite[] buttonSprites;
	public UISprite[] buttonIcons;
	public UISprite backgroundSprite;
	public UIButton[] tabButtons;



	public void Populate () 
	{
		NGUITools.SetActive(tabButtons[0].gameObject, true);
		NGUITools.SetActive(tabButtons[1].gameObject, true);
		NGUITools.SetActive(tabButtons[2].gameObject, Progression.personalityConversationsUnlocked);
		NGUITools.SetActive(tabButtons[3].gameObject, Progression.characterSecretsUnlocked);
	}
	
	public void TabOne()
	{
		DeactivateTabs();
		
		NGUITools.SetActive(tabs[0].gameObject, true);		
		// Offsets +5 and +6 keep the icon drawn above its button sprite, and both above the
		// background.
		buttonSprites[0].depth = backgroundSprite.depth + 5;	
		buttonIcons[0].depth = backgroundSprite.depth + 6;	
	}
	
	public void TabTwo()
	{
		DeactivateTabs();
		
		NGUITools.SetActive(tabs[1].gameObject, true);		
		buttonSprites[1].depth = backgroundSprite.depth + 5;
		buttonIcons[1].depth = backgroundSprite.depth + 6;	
	}
	
	public void TabThree()
	{
		DeactivateTabs();
		
		NGUITools.SetActive(tabs[2].gameObject, true);		
		buttonSprites[2].depth = backgroundSprite.depth + 5;
		buttonIcons[2].depth = backgroundSprite.depth + 6;
	}
	
	public void TabFour()
	{
		DeactivateTabs();
		
		NGUITools.SetActive(tabs[3].gameObject, true);		
		buttonSprites[3].depth = backgroundSprite.depth + 5;
		buttonIcons[3].depth = backgroundSprite.depth + 6;
	}
	
	void DeactivateTabs()
	{
		// buttonSprites and buttonIcons need at least as many entries as tabs. Depths -2 and -1
		// place inactive buttons behind the background.
		for (int i = 0; i < tabs.Length; i++) 
		{
			NGUITools.SetActive(tabs[i].gameObject, false);
			buttonSprites[i].depth = backgroundSprite.depth - 2;
			buttonIcons[i].depth = backgroundSprite.depth - 1 ;	
		}
	}
}
