/*
 * Renders one playing card face from a suit and a rank of 1 to 13. FillCard records both values,
 * derives sprite names from the suit prefix, picks the corner letter and centre sprite from the
 * rank, colours the letters and turns the face up. BackOfCard flips the card face down again.
 * FillCard2 runs the HigherOrLower FillCard2 coroutine on this card's object.
 */
using UnityEngine;

public class PlayingCard : MonoBehaviour
{
	public HigherOrLower higherOrLower;

	public UISprite background;

	public UILabel[] cardLetter;

	public UISprite[] suitSymbol;

	public UISprite center;

	public UISprite back;

	public int cardNumber;

	public CardSuits cardSuit;

	public Color redColour = Color.red;

	public Color blackColor = Color.black;

	private string letterText = string.Empty;

	private string suitSpriteName = string.Empty;

	private string jackSpriteName = string.Empty;

	private string queenSpriteName = string.Empty;

	private string kingSpriteName = string.Empty;

	private Color suitColor = Color.white;

	public void BackOfCard()
	{
		this.ShowFace(false);
	}

	public void FillCard2()
	{
		// The coroutine belongs to this card, so it stops if the card's GameObject is deactivated
		// or destroyed.
		base.StartCoroutine(this.higherOrLower.FillCard2());
	}

	public void FillCard(CardSuits suit, int number)
	{
		this.cardNumber = number;
		this.cardSuit = suit;
		switch (suit)
		{
		case CardSuits.Hearts:
			this.SetSuitSprites("hearts");
			this.suitColor = this.redColour;
			break;
		case CardSuits.Diamonds:
			this.SetSuitSprites("diamonds");
			this.suitColor = this.redColour;
			break;
		case CardSuits.Clubs:
			this.SetSuitSprites("clubs");
			this.suitColor = this.blackColor;
			break;
		case CardSuits.Spades:
			this.SetSuitSprites("spades");
			this.suitColor = this.blackColor;
			break;
		}
		// Ranks 1 to 10 use the suit symbol in the centre, and 11, 12 and 13 use the suit's jack,
		// queen or king sprite. An out-of-range rank logs a warning and keeps the previous letter
		// and centre sprite.
		if (number == 1)
		{
			this.letterText = "A";
			this.center.spriteName = this.suitSpriteName;
		}
		else if (number >= 2 && number <= 10)
		{
			this.letterText = number.ToString();
			this.center.spriteName = this.suitSpriteName;
		}
		else if (number == 11)
		{
			this.letterText = "J";
			this.center.spriteName = this.jackSpriteName;
		}
		else if (number == 12)
		{
			this.letterText = "Q";
			this.center.spriteName = this.queenSpriteName;
		}
		else if (number == 13)
		{
			this.letterText = "K";
			this.center.spriteName = this.kingSpriteName;
		}
		else
		{
			Debug.LogWarning("error with card number: " + number);
		}
		// Only the first two corner symbols and letters are set, so both arrays need at least two
		// entries.
		for (int i = 0; i < 2; i++)
		{
			this.suitSymbol[i].spriteName = this.suitSpriteName;
		}
		for (int i = 0; i < 2; i++)
		{
			this.cardLetter[i].text = this.letterText;
		}
		for (int i = 0; i < 2; i++)
		{
			this.cardLetter[i].color = this.suitColor;
		}
		this.suitSymbol[0].MakePixelPerfect();
		this.suitSymbol[1].MakePixelPerfect();
		this.center.MakePixelPerfect();
		this.ShowFace(true);
	}

	/// <summary>
	/// For example, "hearts" yields hearts_symbol, hearts_jack, hearts_queen and hearts_king.
	/// </summary>
	private void SetSuitSprites(string suitName)
	{
		this.suitSpriteName = suitName + "_symbol";
		this.jackSpriteName = suitName + "_jack";
		this.queenSpriteName = suitName + "_queen";
		this.kingSpriteName = suitName + "_king";
	}

	private void ShowFace(bool faceUp)
	{
		NGUITools.SetActive(this.back.gameObject, !faceUp);
		NGUITools.SetActive(this.center.gameObject, faceUp);
		NGUITools.SetActive(this.background.gameObject, faceUp);
		NGUITools.SetActive(this.suitSymbol[0].gameObject, faceUp);
		NGUITools.SetActive(this.suitSymbol[1].gameObject, faceUp);
		NGUITools.SetActive(this.cardLetter[0].gameObject, faceUp);
		NGUITools.SetActive(this.cardLetter[1].gameObject, faceUp);
	}
}
