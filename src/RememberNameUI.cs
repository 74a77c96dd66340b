/*
 * Shows a paid button for removing a name. Populate reads the price, hides the button, and shows
 * it with a bounce after 0.6 seconds. A click with enough coins charges them, hides the button,
 * calls rememberName.RemoveName and records cheat stats; otherwise a not-enough-coins message
 * appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RememberNameUI : MonoBehaviour
{
	public RememberName rememberName;

	public UIButton removeNameButton;

	public UILabel removeNameCostLabel;

	/// <summary>
	/// The 5 is replaced by the price lookup in Populate.
	/// </summary>
	private uint removeNameCost = 5u;

	public AudioClip managerEnterAudio;

	public void Populate()
	{
		NGUITools.SetActive(base.gameObject, true);
		this.removeNameCost = PriceHelper.GetPriceFromHash("#price_remember_name_remove");
		this.HideButton();
		base.StartCoroutine(this.ShowButtonAfterDelay());
		this.SetCost(this.removeNameCost);
	}

	public void RemoveNameButtonClicked()
	{
		if (Player.HasEnoughCoins((int)this.removeNameCost))
		{
			Top.RemoveCoinsFromPlayer(this.removeNameCost);
			this.HideButton();
			this.rememberName.RemoveName();
			this.rememberName.restaurantFlow.PlayMoneySoundEffect();
			Top.Stats.Analytics.CheatUsed("Remember Name");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", (float)this.removeNameCost);
		}
		else
		{
			KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
			kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageUI);
		}
	}

	public void ShowButton()
	{
		NGUITools.SetActive(this.removeNameButton.gameObject, true);
		this.removeNameButton.GetComponent<Animation>().Play("generalBounceIn");
	}

	public void HideButton()
	{
		// Stopping the coroutines cancels any pending delayed show, so a button hidden within 0.6
		// seconds of Populate stays hidden.
		base.StopAllCoroutines();
		NGUITools.SetActive(this.removeNameButton.gameObject, false);
	}

	public void SetCost(uint cost)
	{
		this.removeNameCostLabel.text = cost.ToString();
	}

	private IEnumerator ShowButtonAfterDelay()
	{
		yield return new WaitForSeconds(0.6f);
		this.ShowButton();
		yield break;
	}
}
