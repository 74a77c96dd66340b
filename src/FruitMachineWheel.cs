/*
 * Drives one reel of a topic fruit machine. Twelve pooled item objects are cloned once, and each
 * frame any item marked off gets the next shuffled topic icon and is stacked one cellHeight above
 * the previous one. Populate resets the reel by clearing positions and flags so that Update
 * rebuilds it, and it restores the allowance of three paid nudges. A nudge charges coins and sets
 * a target one cell up or down for the parent transform. Update eases toward that target, then
 * activates the neighbouring item's button and asks the fruit machine to check for a jackpot.
 * FirstRun must run before the other public methods, because it allocates the item arrays they
 * index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FruitMachineWheel : MonoBehaviour
{
	/// <summary>
	/// Size of the item pool. Both arrays and the Update scan use it, and AddItem rejects indices
	/// outside 0 to 11.
	/// </summary>
	private const int maxItems = 12;
	
	public FruitMachine fruitMachine;
	public Transform parentObject;
	public GameObject itemPrefab;
	public float posY = 0;
	public UIPanel panel;
    public UIButton upButton;
    public UIButton downButton;
    public UILabel upButtonCostLabel;
    public UILabel downButtonCostLabel;
	
	public int total = 100;
	/// <summary>
	/// Multiplied by cellHeight to give each item's min and max, which are -306 and 306 with the
	/// defaults.
	/// </summary>
	public int bundle = 3;

	public float cellWidth = 102;
	public float cellHeight = 102;

	GameObject[] itemList;
	FruitMachineItem[] itemsInList;
	/// <summary>
	/// Lerp factor per second. At 60 fps the parent closes about 15 × 0.0167 ≈ 25% of the remaining
	/// gap each frame.
	/// </summary>
	float shiftSpeed = 15;
	Vector3 targetShiftPosition = Vector3.zero;
	public int selectedItem = 0;
	public string buttonSubject = string.Empty;
	/// <summary>
	/// Running slot counter. Each placed item takes this value as its button number and as its
	/// height in cells, then the counter is incremented. Populate resets it to 0.
	/// </summary>
	int sequenceNumber = 0;
	int[] iconArray;
	/// <summary>
	/// Read position in iconArray. Populate does not reset it, and AssignData wraps it to 0, so
	/// with 14 icons a second fill starts at index 12.
	/// </summary>
	int iconNumber = 0;
	bool firstRun = false;
    /// <summary>
    /// Replaced in FirstRun by the price looked up for the nudge key.
    /// </summary>
    uint nudgeCost = 5;
    int nudges = 3;

	ShiftDirection shiftDirection = ShiftDirection.None;
	
	public enum ShiftDirection
	{
		None,
		Up,
		Down
	}
	
    public bool HasNudges
    {
        get { return nudges > 0; }
    }

	public void FirstRun()
	{
		if (firstRun == false)
		{
			firstRun = true;

            TurnOffButtons();
			itemList = new GameObject[maxItems];
			itemsInList = new FruitMachineItem[maxItems];
			
			iconArray = FruitMachineTopicSetup.GetIconArray();
			ToolBox.ShuffleThisArray(ref iconArray);

			// Deactivated before cloning so that each pooled copy starts hidden until AddItem
			// activates it.
			NGUITools.SetActive(itemPrefab, false);
			// Needs itemList and itemsInList to be allocated first, as done just above.
			CreateReusableItems();

            nudgeCost = PriceHelper.GetPriceFromHash("#price_fruit_machine_nudge");
            
            upButtonCostLabel.text = nudgeCost.ToString();
            downButtonCostLabel.text = nudgeCost.ToString();
		}
	}
	
	public void Populate()
	{
        if (!firstRun)
            FirstRun();

        TurnOffButtons();

        // New icons are not assigned here. Clearing the on flags below lets the next Update place
        // all twelve items again, starting from slot 0.
        nudges = 3;
		ToolBox.ShuffleThisArray(ref iconArray);
        DeactivateAllButtons();

		for (int i = 0; i < itemsInList.Length; i ++)
		{
			itemsInList[i].transform.localPosition = Vector3.zero;
			itemsInList[i].on = false;
		}
		
		sequenceNumber = 0;
		selectedItem = 0;
	}
	
	void CreateReusableItems()
	{
		for (int i = 0; i < maxItems; i++)
		{
			GameObject mainObject = NGUITools.AddChild(gameObject, itemPrefab);
			FruitMachineItem item = mainObject.GetComponent<FruitMachineItem>();
			NGUITools.SetActive(item.background, false);
			// Clicks on the item are sent as messages to the fruit machine object.
			mainObject.GetComponent<UIButtonMessage>().target = fruitMachine.gameObject;
			
			item.min = -(bundle * cellHeight);
			item.max = (bundle * cellHeight);
			
			itemList[i] = mainObject;
			itemsInList[i] = item; 
		}
	}
	
	/// <summary>
	/// Places one pooled item: activates it, fills it from the next icon, puts it seq cells above
	/// the parent origin and marks it on. Update passes sequenceNumber by ref, so the increment at
	/// the end also advances seq. After a Populate, the twelve items land at y = 0, 102, … 1122
	/// with button numbers 0 to 11.
	/// </summary>
	void AddItem(ref int seq,int arrayItemIndexToUse)
	{
		if (arrayItemIndexToUse < 0 || arrayItemIndexToUse >= maxItems)
			return;
		
		// With no topics to show the item stays inactive and unplaced.
		if (iconArray.Length == 0)
			return;
		
		GameObject mainObject = itemList[arrayItemIndexToUse];
		FruitMachineItem item = itemsInList[arrayItemIndexToUse];

		NGUITools.SetActive(mainObject, true);
		
		AssignData(item);
		mainObject.transform.localPosition = (Vector3.up * seq * cellHeight);
		mainObject.name = "Item_" + seq;
		item.on = true;
		sequenceNumber++;
	}
	
	void Update()
	{
		// Refills any item whose on flag is cleared. Populate clears all twelve at once, so the
		// whole reel is rebuilt in a single frame.
		for (int i = 0; i < maxItems; i++)
		{
			if (itemsInList[i] != null)
			{
				if(itemsInList[i].on == false)
				{
					AddItem(ref sequenceNumber,i);
				}
			}
		}
		
		if (shiftDirection != ShiftDirection.None)
		{
			parentObject.localPosition	= Vector3.Lerp(parentObject.localPosition, targetShiftPosition, shiftSpeed * Time.deltaTime);

			// stop shift when close enough
			if (Vector3.Distance (parentObject.localPosition,targetShiftPosition) < 10)
			{
				// snap if within a small range
				parentObject.localPosition = targetShiftPosition;

				// MoveDown sets Up and lowers the reel, so the next button number becomes
				// selected. MoveUp does the reverse.
				if(shiftDirection == ShiftDirection.Up)
				{
					ActivateButton(selectedItem + 1);
				}
				else if(shiftDirection == ShiftDirection.Down)
				{
					ActivateButton(selectedItem - 1);
				}

                if (fruitMachine.CheckJackpot())
                    fruitMachine.MatchAfterNudge();
					
				// Cleared last so that the snap, the button activation and the jackpot check
				// happen once per nudge.
				shiftDirection = ShiftDirection.None;
			}
		}
	}

	public void TurnOffButtons()
	{
		NGUITools.SetActive(upButton.gameObject, false);
		NGUITools.SetActive(downButton.gameObject, false);
	}
	
	public void TurnOnButtons()
	{
		NGUITools.SetActive(upButton.gameObject, true);
		NGUITools.SetActive(downButton.gameObject, true);
	}

	/// <summary>
	/// GetItemIndex falls back to index 0 when no item carries this button number.
	/// </summary>
	public void SetSelectedItem(int buttonNumber)
	{
		selectedItem = buttonNumber;
		int itemIndex = GetItemIndex(selectedItem);
		buttonSubject = itemsInList[itemIndex].buttonTopic;
	}
	
	
	/// <summary>
	/// Highlights the selected item's button and records its topic. The nudge buttons reappear
	/// after a quarter second only while nudges remain, so after the third nudge they stay hidden.
	/// </summary>
	public void ActivateButton()
	{
		int itemIndex = GetItemIndex(selectedItem);
		itemsInList[itemIndex].ActivateButton(true);
		buttonSubject = itemsInList[itemIndex].buttonTopic;

        if (nudges > 0)
            StartCoroutine(NudgeButtonsOn(0.25f));
	}

    IEnumerator NudgeButtonsOn(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        TurnOnButtons();
    }
	
	public void ActivateButton(int buttonNumber)
	{
		selectedItem = buttonNumber;
		ActivateButton();
	}
	
	public void DeactivateAllButtons()
	{
		foreach(var item in itemsInList)
		{
			item.DeactivateButton();
		}
	}
	
	
	/// <summary>
	/// Costs nudgeCost coins. On success it lowers the reel by one cell, uses up a nudge, and hides
	/// and clears all buttons until Update finishes the shift. Without enough coins it shows a
	/// message instead, and OnMessageFinished runs when that message ends.
	/// </summary>
	public void MoveDown()
	{
        if (Player.HasEnoughCoins((int)nudgeCost))
        {
            shiftDirection = ShiftDirection.Up;
            targetShiftPosition = new Vector3(parentObject.localPosition.x, parentObject.localPosition.y - cellHeight, parentObject.localPosition.z);

            --nudges;
            TurnOffButtons();
            DeactivateAllButtons();

            Top.RemoveCoinsFromPlayer(nudgeCost);
            fruitMachine.restaurantFlow.PlayMoneySoundEffect();
            Top.Stats.UpdateStat("Nudges used in Fruit Machine");
        }
        else
        {
            KittyMessageUI commentSettings = KittyMessageUI.MakeDefault();
            commentSettings.position = KittyMessageScreenPosition.MiddleCenter;
            Top.Kitty.MessageFinished = OnMessageFinished;
            Top.Kitty.ShowComment("#kitty_not_enough_coins", commentSettings);
        }
	}
	
	
	/// <summary>
	/// Mirror of MoveDown: raises the reel by one cell, and Update then selects the previous button
	/// number.
	/// </summary>
	public void MoveUp()
	{
        if (Player.HasEnoughCoins((int)nudgeCost))
        {
            shiftDirection = ShiftDirection.Down;
            targetShiftPosition = new Vector3(parentObject.localPosition.x, parentObject.localPosition.y + cellHeight, parentObject.localPosition.z);

            --nudges;
            TurnOffButtons();
            DeactivateAllButtons();

            Top.RemoveCoinsFromPlayer(nudgeCost);
            fruitMachine.restaurantFlow.PlayMoneySoundEffect();
            Top.Stats.UpdateStat("Nudges used in Fruit Machine");
        }
        else
        {
            KittyMessageUI commentSettings = KittyMessageUI.MakeDefault();
            commentSettings.position = KittyMessageScreenPosition.MiddleCenter;
            Top.Kitty.MessageFinished = OnMessageFinished;
            Top.Kitty.ShowComment("#kitty_not_enough_coins", commentSettings);
        }
	}
	
	/// <summary>
	/// Compares the world-space height of every item with the panel's height and returns the button
	/// number of the closest one. When distances are equal the earlier pool index wins, because the
	/// comparison is strict.
	/// </summary>
	public int GetSelectedButtonOnWheelStop()
	{
        Vector3 position = new Vector3(parentObject.transform.position.x, panel.transform.position.y, 0);
        float minDistance = float.MaxValue;
        int nearestItem = -1;

        // find which item is the closest to the middle of the panel
        for (int i = 0; i < itemList.Length; i++)
        {
            float distance = Mathf.Abs(position.y - itemList[i].transform.position.y);
            
            if (distance < minDistance)
            {
                minDistance = distance;
                nearestItem = i;
            }
        }

		return itemsInList[nearestItem].buttonNumber;
	}
	
	/// <summary>
	/// Linear search of the pool by button number.
	/// </summary>
	int GetItemIndex(int buttonNumber)
	{
		for(int i = 0; i < itemList.Length; i++)
		{
			if(itemsInList[i].buttonNumber == buttonNumber)
				return i;
		}
        return 0;
	}

	/// <summary>
	/// Copies the topic at iconNumber into the item and gives it the current sequenceNumber as its
	/// button number. The switch maps topic numbers 3 to 16 to a sprite, a localized label and a
	/// topic string. Any other value only logs a warning and leaves those fields unchanged.
	/// </summary>
	void AssignData(FruitMachineItem item)
	{
		// Wraps so the icon sequence repeats when there are fewer icons than slots. For example, 5
		// icons over 12 items gives indices 0–4, 0–4, 0–1.
		if(iconNumber >= iconArray.Length)
		{
			iconNumber = 0;
		}
		
		item.topicNumber = iconArray[iconNumber];
		item.buttonNumber = sequenceNumber;

		switch(iconArray[iconNumber])
		{
			case 3:
				item.sprite.spriteName = "Icons/interest";
				item.label.text = ConversationData.gameText["#convname04"];
				item.buttonTopic = "Interest";

				break;

			case 4:
				item.sprite.spriteName = "Icons/occupation";
				item.label.text = ConversationData.gameText["#convname05"];
				item.buttonTopic = "Occupation";

				break;

			case 5:
				item.sprite.spriteName = "Icons/horoscope";
				item.label.text = ConversationData.gameText["#convname06"];
				item.buttonTopic = "Horoscope";

				break;

			case 6:
				item.sprite.spriteName = "Icons/pleasure";
				item.label.text = ConversationData.gameText["#convname07"];
				item.buttonTopic = "Guilty Pleasure";

				break;

			case 7:
				item.sprite.spriteName = "Icons/bad_habits";
				item.label.text = ConversationData.gameText["#convname08"];
				item.buttonTopic = "Bad Habit";

				break;

			case 8:
				item.sprite.spriteName = "Icons/activity";
				item.label.text = ConversationData.gameText["#convname09"];
				item.buttonTopic = "Active/Relaxed";

				break;

			case 9:
				item.sprite.spriteName = "Icons/controlled";
				item.label.text = ConversationData.gameText["#convname10"];
				item.buttonTopic = "Controlling/CareFree";

				break;
			
			case 10:
				item.sprite.spriteName = "Icons/extrovert";
				item.label.text = ConversationData.gameText["#convname11"];
				item.buttonTopic = "Introvert/Extrovert";

				break;

			case 11:
				item.sprite.spriteName = "Icons/experimental";
				item.label.text = ConversationData.gameText["#convname12"];
				item.buttonTopic = "OldSchool/NewSchool";

				break;

			case 12:
				item.sprite.spriteName = "Icons/spicy";
				item.label.text = ConversationData.gameText["#convname13"];
				item.buttonTopic = "Romantic/Spicy";

				break;

			case 13:
				item.sprite.spriteName = "Icons/facial_hair";
				item.label.text = ConversationData.gameText["#convname01"];
				item.buttonTopic = "Face";

				break;

			case 14:
				item.sprite.spriteName = "Icons/hair_style";
				item.label.text = ConversationData.gameText["#convname02"];
				item.buttonTopic = "Hairstyle";

				break;

			case 15:
				item.sprite.spriteName = "Icons/clothing";
				item.label.text = ConversationData.gameText["#convname03"];
				item.buttonTopic = "Clothes";

				break;

			case 16:
				item.sprite.spriteName = "Icons/weather";
				item.label.text = ConversationData.gameText["#convname14"];
				item.buttonTopic = "Weather";

				break;

			default:
				Debug.LogWarning("Error with number");
				break;
		}
		
		// Marks the sprite as changed so that NGUI redraws it with the new sprite name.
		item.sprite.MarkAsChanged();
		iconNumber++;
	}

    void OnMessageFinished(string hash)
    {
        // Unhooked first so that the callback fires only for this message.
        Top.Kitty.MessageFinished = null;

        if (hash == "#kitty_not_enough_coins")
            fruitMachine.ShowPostGameKitty();
    }
}
