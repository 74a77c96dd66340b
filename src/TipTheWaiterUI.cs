/*
 * Drives the tip-choice panel. Populate resets the cheat count, fills the food label and the
 * dessert label (shown only if a dessert was eaten), re-enables every answer button and plays the
 * intro animation and sound. The owning TipTheWaiter supplies the figures and the right answer
 * through SetPercentage, SetBillTotal, SetButtonTotal and SetCorrectButton, and each button press
 * returns a zero-based choice to its Choice method. The cheat spends coins to grey out one wrong
 * answer, at most twice per Populate.
 */
using UnityEngine;

public class TipTheWaiterUI : MonoBehaviour {

	public TipTheWaiter tipTheWaiter;
	public Animation tipGuiAnim;

	public UILabel percentageLabel;
	public UILabel billTotalLabel;
	public UILabel button1Label;
	public UILabel button2Label;
	public UILabel button3Label;
	public UILabel button4Label;
	public UILabel foodLabel;
	public UILabel dessertLabel;
	public UILabel cheatCostLabel;

	public UIButton[] buttons;
	public UIButton cheatButton;

	/// <summary>
	/// Re-read from the price table on every Populate, and used both to check and to deduct the
	/// player's coins.
	/// </summary>
	uint cheatCost;
	/// <summary>
	/// Zero-based index into buttons, the one the cheat must never disable; it is 0 until
	/// SetCorrectButton is called.
	/// </summary>
	int correctButtonIndex;
	int cheatsUsed;

	public void Populate () {
		Top.ShowTutorialMessage("#tutorial58");
		// Resetting here is what lets the cheat button, re-shown below, be used twice again in
		// each new round.
		cheatsUsed = 0;

		foodLabel.text = ConversationTools.selectedFood;
		if (tipTheWaiter.restaurantFlow.trolleyGame.ateDessert) {
			dessertLabel.text = ToolBox.UpperCaseFirst(tipTheWaiter.restaurantFlow.trolleyGame.dessertName);
			NGUITools.SetActive(dessertLabel.gameObject, true);
		} else {
			NGUITools.SetActive(dessertLabel.gameObject, false);
		}

		NGUITools.SetActive(this.gameObject, true);
		NGUITools.SetActive(cheatButton.gameObject, true);

		cheatCost = PriceHelper.GetPriceFromHash("#price_tip_waiter_cheat");
		cheatCostLabel.text = cheatCost.ToString();

		for (int i = 0; i < buttons.Length; i += 1) {
			EnableButton(i);
		}

		tipGuiAnim.Play();
		tipTheWaiter.restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}

	public void SetPercentage (int percentage, float total) {
		percentageLabel.text = percentage + ConversationData.gameText["#tipWaiterPercent"].ToString();
	}

	public void SetBillTotal (float total) {
		billTotalLabel.text = "£" + total.ToString("F2");
	}

	/// <summary>
	/// Button numbers here are one-based (1 to 4 map to button1Label to button4Label) and any other
	/// value is ignored, while the press handlers send zero-based choices 0 to 3.
	/// </summary>
	public void SetButtonTotal (int button, float total) {
		string labelText = "£" + total.ToString("F2");
		switch (button) {
		case 1:
			button1Label.text = labelText;
			break;
		case 2:
			button2Label.text = labelText;
			break;
		case 3:
			button3Label.text = labelText;
			break;
		case 4:
			button4Label.text = labelText;
			break;
		default:
			break;
		}
	}

	public void SetCorrectButton (int index) {
		correctButtonIndex = index;
	}

	public void Button1Press () {
		if (tipTheWaiter != null) {
			tipTheWaiter.Choice(0);
			tipTheWaiter.restaurantFlow.PlayGenericSelectSoundEffect();
			tipTheWaiter.restaurantFlow.earpiece.Play();
		}
	}

	public void Button2Press () {
		if (tipTheWaiter != null) {
			tipTheWaiter.Choice(1);
			tipTheWaiter.restaurantFlow.PlayGenericSelectSoundEffect();
			tipTheWaiter.restaurantFlow.earpiece.Play();
		}
	}

	public void Button3Press () {
		if (tipTheWaiter != null) {
			tipTheWaiter.Choice(2);
			tipTheWaiter.restaurantFlow.PlayGenericSelectSoundEffect();
			tipTheWaiter.restaurantFlow.earpiece.Play();
		}
	}

	public void Button4Press () {
		if (tipTheWaiter != null) {
			tipTheWaiter.Choice(3);
			tipTheWaiter.restaurantFlow.PlayGenericSelectSoundEffect();
			tipTheWaiter.restaurantFlow.earpiece.Play();
		}
	}

	public void CheatButtonClicked () {
		if (Player.HasEnoughCoins((int)cheatCost)) {
			Top.RemoveCoinsFromPlayer(cheatCost);
			tipTheWaiter.restaurantFlow.PlayMoneySoundEffect();
			Top.Stats.Analytics.CheatUsed("Tip the Waiter");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", cheatCost);

			// Starting at the correct index forces at least one draw. A draw that hits the correct
			// button or a button whose collider is already off is reset to correctButtonIndex, so
			// the loop repeats until it lands on an enabled wrong button. With four buttons, after
			// two cheats one wrong and the right answer remain.
			int index = correctButtonIndex; // Stops it returning the correct button
			while (index == correctButtonIndex) {
				index = Random.Range(0, buttons.Length);
				if (!buttons[index].GetComponent<Collider>().enabled) { // Can't be a button already disabled
					index = correctButtonIndex;
				}
			}
			DisableButton(index);
			cheatsUsed += 1;
			if (cheatsUsed == 2) { // Can't use his again
				NGUITools.SetActive(cheatButton.gameObject, false);
			}
		} else {
			KittyMessageUI kittyUI = KittyMessageUI.MakeDefault();
			kittyUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyUI);
		}
	}

	/// <summary>
	/// Sprite and collider are changed together because the cheat loop reads the collider's enabled
	/// flag to tell which buttons are already greyed out.
	/// </summary>
	void EnableButton (int index) {
		buttons[index].normalSprite = "button_pink";
		buttons[index].GetComponent<Collider>().enabled = true;
	}

	void DisableButton (int index) {
		buttons[index].normalSprite = "button_grey";
		buttons[index].GetComponent<Collider>().enabled = false;
	}

}
