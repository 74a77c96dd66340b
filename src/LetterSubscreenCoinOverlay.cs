/*
 * Runs the coin reward for a letter. Populate shows the amount and starts the coin clip and
 * delayed result sound, CoinReachedTally credits the coins and plays the main menu's money sound,
 * and AnimationEnded shows the letter's close button.
 */
using UnityEngine;

public class LetterSubscreenCoinOverlay : MonoBehaviour
{
	public GameObject coinParentObject;
	public UILabel coinLabel;

	private LetterSubscreen letterSubscreen;

	private int coins;

	private void Start()
	{
		// Populate and the other methods use this reference, so Start must have run first.
		letterSubscreen = GetComponent<LetterSubscreen>();
	}

	public void Populate(int coinAmount)
	{
		NGUITools.SetActive(coinParentObject, true);
		coins = coinAmount;
		coinLabel.text = coins.ToString();

		GetComponent<Animation>().Play("letterAnimateCoins");
		letterSubscreen.GetComponent<AudioSource>().loop = false;
		letterSubscreen.GetComponent<AudioSource>().clip = letterSubscreen.resultItem2AudioClip;
		letterSubscreen.GetComponent<AudioSource>().PlayDelayed(0.5f);
	}

	public void CoinReachedTally()
	{
		NGUITools.SetActiveSelf(coinParentObject, false);
		// The amount is cast to uint before it is credited.
		Top.AddCoinsToPlayer((uint)coins);
		letterSubscreen.mailSubscreen.mainMenuScreen.GetComponent<AudioSource>().PlayOneShot(letterSubscreen.mailSubscreen.mainMenuScreen.moneyAudio);
	}

	public void AnimationEnded()
	{
		letterSubscreen.ShowCloseButton();
	}
}
