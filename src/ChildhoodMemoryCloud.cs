/*
 * Drives one tile of the memory game: NGUI calls OnClick, which reveals the icon and hands the
 * cloud to ChildhoodMemories.CloudPressed, where it is paired with the previous press by comparing
 * the topic field. SetTopic sets that topic and its icon sprite, Reset hides the icon and restores
 * full opacity, and UpdateDepth shifts the drawing order.
 */
using UnityEngine;

public class ChildhoodMemoryCloud : MonoBehaviour 
{
	//have to use OnClick for NGUI
	public ChildhoodMemories memories;
	public UISprite cloudSprite;
	public UISprite iconSprite;
	public ChildhoodMemoriesTopic topic;

	void OnClick()
	{
		SelectCloud();
	}

	public void Reset()
	{
		HideIcon();
		SetAlpha(1.0f);
	}

	public void SetTopic(ChildhoodMemoriesTopic memoryTopic)
	{
		topic = memoryTopic;

		//change sprite to synch with enum
		switch(memoryTopic)
		{
		case ChildhoodMemoriesTopic.Pets:
			iconSprite.spriteName = "memory_pets";
			break;
		case ChildhoodMemoriesTopic.Vehicles:
			iconSprite.spriteName = "memory_vehicle";
			break;
		case ChildhoodMemoriesTopic.Talent:
			iconSprite.spriteName = "memory_talent";
			break;
		case ChildhoodMemoriesTopic.Nature:
			iconSprite.spriteName = "memory_nature";
			break;
		case ChildhoodMemoriesTopic.Music:
			iconSprite.spriteName = "memory_music";
			break;
		case ChildhoodMemoriesTopic.Adventures:
			iconSprite.spriteName = "memory_adventure";
			break;
		case ChildhoodMemoriesTopic.School:
			iconSprite.spriteName = "memory_school";
			break;
		case ChildhoodMemoriesTopic.Sport:
			iconSprite.spriteName = "memory_sports";
			break;
		case ChildhoodMemoriesTopic.Spooky:
			iconSprite.spriteName = "memory_spooky";
			break;
		case ChildhoodMemoriesTopic.Holiday:
			iconSprite.spriteName = "memory_holidays";
			break;
		}
	}

	public void HideIcon()
	{
		NGUITools.SetActive(iconSprite.gameObject, false);
	}

	public void ShowIcon()
	{
		NGUITools.SetActive(iconSprite.gameObject, true);
	}

	public void SetAlpha(float alpha)
	{
		iconSprite.alpha = alpha;
		cloudSprite.alpha = alpha;
	}

	//increase or decrease the depth of each sprite
	public void UpdateDepth(int depthChange)
	{
		cloudSprite.depth += depthChange;
		iconSprite.depth += depthChange;
	}

	private void SelectCloud()
	{
		//show the icon
		ShowIcon();
		memories.CloudPressed(this);
	}
}
