/*
 * Three xUnit tests drive game components through EngineLoop, which each test resets first so no
 * objects or frames carry over from an earlier test. They cover the salon clock's price label, the
 * mini-games a new game opens with, and a round of HigherOrLower played through StifleAFart.
 */
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MiscRulesTests
{
	[Fact]
	public void SalonClockShowsTheExtraTimePriceFromThePricesSheet()
	{
		EngineLoop.Reset();
		// The first row is a header; clock.Reset should pick the extra-time row by its hash, so
		// the label reads 25 and not the hairstyle price 7.
		ConversationData.prices = new string[][] {
			new string[] { "hash", "price" },
			new string[] { "#price_salon_time_hairstyle", "7" },
			new string[] { "#price_salon_extra_time", "25" },
		};
		// Both labels are attached before Reset, because Reset writes the cost label's text, which
		// the test then reads.
		SalonClock clock = new GameObject("clock").AddComponent<SalonClock>();
		clock.clockLabel = new GameObject("time").AddComponent<UILabel>();
		clock.extraTimeCostLabel = new GameObject("cost").AddComponent<UILabel>();

		clock.Reset();

		Assert.Equal("25", clock.extraTimeCostLabel.text);
		// The same sheet serves another hash, and its text "7" comes back as the unsigned number
		// 7.
		Assert.Equal(7u, PriceHelper.GetPriceFromHash("#price_salon_time_hairstyle"));
	}

	[Fact]
	public async Task NewGameOpensWithTheMiddleAndEndGamesOfRestaurantOne()
	{
		// The shipped type_progression and minigame_names, read by the game's loaders.
		EngineLoop.Reset();
		new GameObject("charData").AddComponent<CharacterData>().Initialize();
		new GameObject("convData").AddComponent<ConversationData>().Initialize();

		// A wrong opening game makes NewGame shuffle forever.
		Task newGame = Task.Run(() => Progression.NewGame());
		// NewGame runs on a worker thread with 5 seconds to finish, so a NewGame that never
		// returns fails the test instead of hanging it; the await afterwards rethrows any
		// exception it raised.
		Assert.True(await Task.WhenAny(newGame, Task.Delay(5000)) == newGame, "NewGame did not finish");
		await newGame;

		Assert.Equal((int)MiniGame.ExPartner, Progression.GetMiniGame(true));
		Assert.Equal((int)MiniGame.GetTheBill, Progression.GetMiniGame(false));
	}

	[Fact]
	public void HigherOrLowerReportsEachGuessToStifleAFart()
	{
		EngineLoop.Reset();
		HigherOrLower game = new GameObject("higherOrLower").AddComponent<HigherOrLower>();
		StifleAFart stifleAFart = new GameObject("stifleAFart").AddComponent<StifleAFart>();
		// The two components point at each other, because the guess is reported to stifleAFart and
		// the next round is started from it.
		stifleAFart.higherOrLower = game;
		game.stifleAFart = stifleAFart;
		game.card1 = MakeCard(game);
		game.card2 = MakeCard(game);
		// Only card2 gets an Animation, as it is the card turned over after a guess.
		game.card2.gameObject.AddComponent<Animation>();
		game.buttonParent = new GameObject("buttons");
		game.correctKitty = new GameObject("correctKitty");
		game.wrongKitty = new GameObject("wrongKitty");

		game.Populate();
		EngineLoop.Frames(20);
		Assert.True(game.buttonParent.activeSelf);

		int shown = game.card1.cardNumber;
		game.Higher();
		// What the card's flip animation calls halfway through.
		game.card2.FillCard2();
		int turned = game.card2.cardNumber;
		// The turned card never equals the shown one, so every guess is either right or wrong.
		Assert.NotEqual(shown, turned);
		bool expected = turned > shown;
		// chosenCorrectly is preset to the wrong value, so the assertion below proves the game
		// wrote it rather than it keeping its old value.
		stifleAFart.chosenCorrectly = !expected;

		EngineLoop.Frames(20);

		Assert.Equal(expected, stifleAFart.chosenCorrectly);
		Assert.True((expected ? game.correctKitty : game.wrongKitty).activeSelf);

		// The next round, as StifleAFart deals it: the turned card becomes the shown one.
		stifleAFart.StartCoroutine(game.Next(true));
		EngineLoop.Frames(20);
		Assert.Equal(turned, game.card1.cardNumber);
		Assert.True(game.card2.back.gameObject.activeSelf);
	}

	static PlayingCard MakeCard(HigherOrLower game)
	{
		// Gives the card a link to the game and fresh sprites and labels for its background,
		// center, back, two suit symbols and two letters.
		PlayingCard card = new GameObject("card").AddComponent<PlayingCard>();
		card.higherOrLower = game;
		card.background = new GameObject("background").AddComponent<UISprite>();
		card.center = new GameObject("center").AddComponent<UISprite>();
		card.back = new GameObject("back").AddComponent<UISprite>();
		card.suitSymbol = new UISprite[] { new GameObject("suit0").AddComponent<UISprite>(), new GameObject("suit1").AddComponent<UISprite>() };
		card.cardLetter = new UILabel[] { new GameObject("letter0").AddComponent<UILabel>(), new GameObject("letter1").AddComponent<UILabel>() };
		return card;
	}
}
