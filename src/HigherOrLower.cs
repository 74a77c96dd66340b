using UnityEngine;
using System.Collections;

/// <summary>
/// The card game of the fart mini-game: one card is shown face up and the next lies face down, and
/// the player guesses whether the hidden one is higher or lower (ace low, king high). The hidden
/// card never has the shown card's number, so every guess is either right or wrong. Each guess is
/// reported to StifleAFart.Chosen, which decides when the next round is dealt.
/// </summary>
public class HigherOrLower : MonoBehaviour
{
	public StifleAFart stifleAFart;
	public PlayingCard card1;
	public PlayingCard card2;
	public GameObject buttonParent;
	public GameObject correctKitty;
	public GameObject wrongKitty;

	public AudioClip failedAudio;
	public AudioClip bellyRumblingAudio;
	public AudioClip somethingHappeningAudio;
	public AudioClip andClenchAudio;
	public AudioClip[] generalRumbleAudio;

	private CardSuits hiddenSuit;
	private int hiddenNumber;
	private bool guessedHigher;

	public void Populate()
	{
		NGUITools.SetActive(gameObject, true);
		HideKittys();
		StartCoroutine(Next(false));
	}

	/// <summary>
	/// Deals a round. With keepLastCard the card just turned over becomes the shown card, otherwise
	/// a new one is shown. The buttons come back after a short pause.
	/// </summary>
	public IEnumerator Next(bool keepLastCard)
	{
		NGUITools.SetActive(buttonParent, false);

		if (keepLastCard)
		{
			card1.FillCard(card2.cardSuit, card2.cardNumber);
		}
		else
		{
			card1.FillCard(RandomSuit(), Random.Range(1, 14));
		}

		// 1 to 12, shifted past the shown number, gives any number but that one.
		hiddenSuit = RandomSuit();
		hiddenNumber = Random.Range(1, 13);
		if (hiddenNumber >= card1.cardNumber)
		{
			hiddenNumber++;
		}
		card2.BackOfCard();

		yield return new WaitForSeconds(0.5f);

		NGUITools.SetActive(buttonParent, true);
	}

	public void Higher()
	{
		Guess(true);
	}

	public void Lower()
	{
		Guess(false);
	}

	/// <summary>
	/// Turns the hidden card over; halfway through, the flip animation calls PlayingCard.FillCard2.
	/// </summary>
	void Guess(bool higher)
	{
		guessedHigher = higher;
		NGUITools.SetActive(buttonParent, false);
		card2.GetComponent<Animation>().Play("cardFlip");
	}

	/// <summary>
	/// Shows the hidden card's face, then the kitty that answers the guess, and reports it.
	/// </summary>
	public IEnumerator FillCard2()
	{
		card2.FillCard(hiddenSuit, hiddenNumber);
		bool isCorrect = (hiddenNumber > card1.cardNumber) == guessedHigher;

		yield return new WaitForSeconds(0.5f);

		NGUITools.SetActive(isCorrect ? correctKitty : wrongKitty, true);
		stifleAFart.Chosen(isCorrect);
	}

	public void HideKittys()
	{
		NGUITools.SetActive(correctKitty, false);
		NGUITools.SetActive(wrongKitty, false);
	}

	CardSuits RandomSuit()
	{
		return (CardSuits)Random.Range(0, 4);
	}
}
