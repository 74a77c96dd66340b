using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 45–62: the date mini-games, each started by RestaurantFlow.Flow(10) (middle) or Flow(13) (end) with the
// debug menu's choice of game, played through the methods its buttons and animation events call, and reporting
// success or failure back to the flow.
public class JobsMiniGameTests : IDisposable
{
	TestGame game;
	RestaurantFlow flow;
	int startClient, startCandidate;

	/// <summary>The game at the restaurant of a date, then the given mini-game started by the flow's stage.</summary>
	void StartMiniGame(int id, Action<Character> candidate = null)
	{
		game = TestGame.AtMainMenu();
		// The agency leaves for the date through the loading screen.
		Top.Instance.topStage = 2;
		Top.Instance.NextArea();
		game.RunUntil(() => LoadingScreen.lastScreen == 3, 600);
		FlowDate flowDate = Object.FindObjectOfType<FlowDate>();
		flowDate.NextScreen();	// the taxi's next button
		flow = flowDate.restaurantFlow;
		bool middle = id < 9 || id == 15 || id == 17;
		if (middle) { DebugPauseScreen.midDateEvent = id; DebugPauseScreen.useDebugMidEvent = true; }
		else { DebugPauseScreen.endDateEvent = id; DebugPauseScreen.useDebugEndEvent = true; }
		candidate?.Invoke(Top.candidate);
		startClient = flow.dateScoring.clientScore;
		startCandidate = flow.dateScoring.candidateScore;
		flow.Flow(middle ? 10 : 13);
		game.Run(10);
	}

	/// <summary>The result on the love bars: the candidate's rises when the game went well and falls when not.</summary>
	void Scored(bool success)
	{
		int candidate = flow.dateScoring.candidateScore - startCandidate;
		Assert.True(success ? candidate > 0 : candidate < 0, "candidate score moved by " + candidate);
		Assert.True(flow.dateScoring.clientScore >= startClient);
		Assert.Equal(flow.dateScoring.candidateScore + "%", flow.dateScoring.candidateTotalBar.percentLabel.text);
	}

	/// <summary>Presses the date's next button whenever it shows, until done.</summary>
	void Talk(Func<bool> done, int presses = 40)
	{
		for (int i = 0; i < presses && !done(); i++)
		{
			game.Run(90);
			if (flow.nextButton.gameObject.activeInHierarchy) flow.conversationTools.NextButton();
		}
		Assert.True(done(), "the mini-game did not get there");
	}

	bool Choosing() { return flow.choiceBubble.buttonLabel[0].text != ""; }
	bool MiddleOver() { return flow.stageNumber > 10; }
	bool EndOver() { return flow.stageNumber > 13; }

	/// <summary>Taps the kitty's tutorial away once it has come in, as the player does.</summary>
	void TapKitty()
	{
		for (int i = 0; i < 5 && Top.IsKittyMessageOpen(); i++) { game.Run(30); Top.Kitty.HideMessage(); }
	}

	public void Dispose()
	{
		DebugPauseScreen.midDateEvent = DebugPauseScreen.endDateEvent = -1;
		DebugPauseScreen.useDebugMidEvent = DebugPauseScreen.useDebugEndEvent = false;
		game?.Dispose();
	}

	[Fact]
	public void ExPartnerLieCaughtByTheWheelReportsWhetherTheCandidateTookTheExsSide()
	{
		StartMiniGame(0);
		ExPartner ex = flow.exPartner;
		Talk(Choosing);
		flow.choiceBubble.Button2();	// lie
		Assert.False(ex.toldTheTruth);
		ex.BadLie();	// the wheel's callback
		Talk(MiddleOver);
		// A caught lie is a success only with a candidate who takes the ex's side (no romantic trait).
		Assert.Equal(0, flow.avatarDateMiddleMiniGame);
		Assert.Equal(!Top.candidate.pRom, flow.avatarDateMiddleMiniGameSuccess);
		// found out: the candidate's love bar falls and a strike is shown
		Assert.Equal(startCandidate - 20, flow.dateScoring.candidateScore);
		Assert.Equal(1, flow.dateScoring.candidateStrikes);
	}

	[Fact]
	public void SpiderSquashedReportsSuccessWhenTheCandidateHatesSpiders()
	{
		StartMiniGame(1);
		Spider spider = flow.spiderGame.spider;
		Talk(() => spider.spiderButton.gameObject.activeInHierarchy && !flow.nextButton.gameObject.activeInHierarchy, 3);
		// The first spider game: the drop clip pauses for the host cat's tutorial, which the player taps away;
		// then the player's tap on the web (its full-screen button) knocks the spider down onto the table.
		spider.TutorialPause();
		Assert.True(Top.IsKittyMessageOpen());
		TapKitty();
		spider.DropSpiderOffWeb();
		game.RunUntil(() => spider.spiderButton.GetComponent<Collider>().enabled, 100);	// landed: it can be tapped
		spider.Squash();	// the player taps the spider
		Talk(MiddleOver);
		// Squashing pleases only a candidate who hates spiders (one with the controlled trait).
		Assert.Equal(Top.candidate.pControl, flow.avatarDateMiddleMiniGameSuccess);
		Scored(flow.avatarDateMiddleMiniGameSuccess);
	}

	[Fact]
	public void StifleAFartLostAndBadlyLiedAboutReportsTheMiddleResult()
	{
		StartMiniGame(2, candidate => candidate.pIntro = false);	// a candidate who does not mind farts
		HigherOrLower cards = flow.stifleAFart.higherOrLower;
		// The cards are dealt from a known seed (an ace or a king shows), so the player's guess is surely wrong.
		for (int i = 0; i < 10 && !cards.buttonParent.activeInHierarchy; i++)
		{
			game.Run(90);
			UnityEngine.Random.InitState(4);
			if (flow.nextButton.gameObject.activeInHierarchy) flow.conversationTools.NextButton();
		}
		Assert.True(cards.card1.cardNumber == 1 || cards.card1.cardNumber == 13, "card " + cards.card1.cardNumber);
		if (cards.card1.cardNumber == 13) cards.Higher(); else cards.Lower();
		cards.card2.FillCard2();	// the flip clip's event
		Talk(Choosing);
		flow.choiceBubble.Button2();	// lie
		flow.stifleAFart.BadLie();	// the wheel's callback
		Talk(MiddleOver);
		Assert.Equal(2, flow.avatarDateMiddleMiniGame);
		Assert.True(flow.avatarDateMiddleMiniGameSuccess);
		Assert.False(flow.avatarDateEndMiniGameSuccess);
		// the fart and the lie found out: the candidate's love bar falls and a strike is shown
		Assert.True(flow.dateScoring.candidateScore < startCandidate);
		Assert.Equal(1, flow.dateScoring.candidateStrikes);
	}

	[Fact]
	public void PhoneATaxiWinsWhenTheShownNumberIsDialled()
	{
		StartMiniGame(10);
		Phone phone = flow.phoneATaxi.phone;
		Talk(() => phone.gameObject.activeSelf && ConversationTools.phoneNumber != "", 6);
		foreach (char c in ConversationTools.phoneNumber) if (char.IsDigit(c)) phone.NumberButton(c - '0');
		phone.Accept();
		Talk(EndOver);
		Assert.True(flow.avatarDateEndMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void TipTheWaiterPicksTheTipThatIsThePercentageOfTheBill()
	{
		StartMiniGame(11);
		TipTheWaiterUI ui = flow.tipTheWaiter.tipTheWaiterUI;
		Talk(() => ui.gameObject.activeSelf);
		decimal bill = decimal.Parse(ui.billTotalLabel.text.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
		int percent = int.Parse(new string(ui.percentageLabel.text.TakeWhile(char.IsDigit).ToArray()));
		decimal right = bill * percent / 100;
		// a tip is shown to the penny, so the right one is the nearest to the percentage of the bill, within half a penny
		UILabel[] labels = { ui.button1Label, ui.button2Label, ui.button3Label, ui.button4Label };
		decimal[] off = labels.Select(l => Math.Abs(decimal.Parse(l.text.Substring(1), System.Globalization.CultureInfo.InvariantCulture) - right)).ToArray();
		int index = Array.IndexOf(off, off.Min());
		Assert.True(off[index] <= 0.005m, "no button shows £" + right);
		new Action[] { ui.Button1Press, ui.Button2Press, ui.Button3Press, ui.Button4Press }[index]();
		Talk(EndOver);
		Assert.True(flow.avatarDateEndMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void RememberNameSucceedsWhenTheCandidatesNameIsChosen()
	{
		StartMiniGame(6);
		Talk(Choosing);
		int index = Array.FindIndex(flow.choiceBubble.choiceButton, b => b.gameObject.name == Top.candidate.firstName);
		new Action[] { flow.choiceBubble.Button1, flow.choiceBubble.Button2, flow.choiceBubble.Button3, flow.choiceBubble.Button4, flow.choiceBubble.Button5 }[index]();
		Talk(MiddleOver);
		Assert.True(flow.avatarDateMiddleMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void GetTheBillSucceedsWhenTheDatesWaiterIsPickedFromTheLineUp()
	{
		StartMiniGame(9);
		LineUp lineUp = flow.getTheBill.lineUp;
		Talk(() => lineUp.gameObject.activeSelf);
		// On the first date a wrong pick is refused with a hint, so the player tries the buttons in turn.
		for (int i = 0; i < 3 && !flow.getTheBill.spottedCorrectly; i++) game.Command("call LineUp ChosenCharacter LineUp.waiterButtons[" + i + "]");
		Talk(EndOver);
		Assert.True(flow.getTheBill.spottedCorrectly);
		Assert.True(flow.avatarDateEndMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void ChildhoodMemoriesSucceedsWhenAPairOfCloudsIsMatched()
	{
		StartMiniGame(3);
		ChildhoodMemories memories = flow.childhoodMemoriesEvent.childhoodMemories;
		Talk(() => memories.gameObject.activeSelf);
		ChildhoodMemoryCloud[] clouds = memories.cloudsParent.GetComponentsInChildren<ChildhoodMemoryCloud>();
		ChildhoodMemoryCloud first = clouds[0];
		first.SendMessage("OnClick");
		clouds.First(c => c != first && c.topic == first.topic).SendMessage("OnClick");
		Talk(MiddleOver);
		Assert.True(flow.avatarDateMiddleMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void FlirtingHandGameWonInEveryRoundScoresThree()
	{
		StartMiniGame(4);
		RockPaperScissors rps = flow.flirtingGame.rockPaperScissors;
		Top.AddCoinsToPlayer(100);	// for the paid peeks
		var beats = new System.Collections.Generic.Dictionary<string, string> { { "rock", "paper" }, { "paper", "scissors" }, { "scissors", "rock" } };
		for (int round = 1; round <= 3; round++)
		{
			Talk(() => rps.roundNumber == round && rps.rpsButton.gameObject.activeSelf);
			rps.ShowCandidateMove();	// the paid peek at the candidate's hand
			string winner = beats[rps.candidateRPSIcon.spriteName];
			game.RunUntil(() => rps.rpsButtonSprite.spriteName == winner, 100);
			rps.ChooseClientMove();
		}
		Talk(MiddleOver);
		Assert.Equal(3, flow.flirtingGame.gameScore);
		Assert.True(flow.avatarDateMiddleMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void SpotTheDifferenceSucceedsWhenThePartThatChangedIsPicked()
	{
		StartMiniGame(5);
		SpotTheDifferenceGame spot = flow.spotTheDifference.spotTheDifferenceGame;
		// Which part of the candidate's look each answer covers; hair before hair colour (a new style keeps the colour).
		var parts = new (SpotTheDifferenceGame.AppearanceType type, Func<Character, int>[] fields)[] {
			(SpotTheDifferenceGame.AppearanceType.HairAccessory, new Func<Character, int>[] { c => c.accessories_hair, c => c.colour_hair_accessory }),
			(SpotTheDifferenceGame.AppearanceType.Hair, new Func<Character, int>[] { c => c.hairstyle }),
			(SpotTheDifferenceGame.AppearanceType.HairColour, new Func<Character, int>[] { c => c.colour_hair }),
			(SpotTheDifferenceGame.AppearanceType.GlassesEarring, new Func<Character, int>[] { c => c.glasses, c => c.colour_glasses, c => c.earring, c => c.colour_earring }),
			(SpotTheDifferenceGame.AppearanceType.MakeupFaceHair, new Func<Character, int>[] { c => c.make_up, c => c.facial_hair }),
			(SpotTheDifferenceGame.AppearanceType.Clothes, new Func<Character, int>[] { c => c.clothing_inner, c => c.colour_clothes_inner, c => c.clothing_outer, c => c.colour_clothes_outer }) };
		int[][] before = parts.Select(p => p.fields.Select(f => f(Top.candidate)).ToArray()).ToArray();
		Talk(() => spot.gameObject.activeSelf && spot.uiParent.activeSelf);
		int changed = Array.FindIndex(parts, p => !p.fields.Select(f => f(Top.candidate)).SequenceEqual(before[Array.IndexOf(parts, p)]));
		Assert.True(changed >= 0, "the candidate came back unchanged");
		game.Command("call SpotTheDifferenceGame.buttons[" + (int)parts[changed].type + "] SendMessage OnClick");
		spot.ConfirmAppearance();
		Talk(MiddleOver);
		Assert.True(flow.avatarDateMiddleMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void DessertTrolleySucceedsWhenTheDessertTheCandidateDescribedIsPicked()
	{
		StartMiniGame(7);
		DessertTrolley dessert = flow.trolleyGame;
		Talk(() => dessert.trolley.desserts.Length <= 6);
		int[] rolledPast = (int[])dessert.trolley.desserts.Clone();
		TapKitty();
		Talk(() => dessert.choice.gameObject.activeSelf);
		// "the dessert N places from the end" of the trolley
		int n = int.Parse(System.Text.RegularExpressions.Regex.Match(ConversationTools.candidateDessert, @"\d+").Value);
		string wanted = ConversationData.gameText[ConversationData.dessert_names[rolledPast[rolledPast.Length - n]][7]];
		int slot = Array.FindIndex(dessert.choice.dessertLabel, l => l.text == wanted);
		game.Command("call DessertChoice Selected DessertChoice.dessertButton[" + slot + "]");
		dessert.choice.Confirm();
		Talk(MiddleOver);
		Assert.True(dessert.ateDessert);
		Assert.True(flow.avatarDateMiddleMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void FindInPictureSucceedsWhenTheCandidateIsTappedBeforeTheBatteryDies()
	{
		StartMiniGame(8);
		FindInPictureGame picture = flow.findInPicture.findInPictureGame;
		Talk(() => picture.gameObject.activeSelf && picture.viewPictureParentObject.activeSelf);
		picture.ViewPictureClicked();
		game.Run(30);
		// a tap on a seat two rows away misses; a tap on the candidate's portrait finds them
		game.Command("click FindInPictureGame.characterObjectArray[" + (picture.target.targetTransform.localPosition.y < -400f ? 79 : 0) + "]");
		Assert.False(picture.resultLabel.gameObject.activeSelf);
		game.Command("click FindInPictureGame.target.targetTransform");
		Assert.True(picture.resultLabel.gameObject.activeSelf);
		Assert.False(picture.cheatButton.gameObject.activeInHierarchy);	// no hint to pay for once the candidate is found
		Talk(MiddleOver);
		Assert.True(flow.avatarDateMiddleMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void FindInTheDarkSucceedsWhenTheRealCandidateIsPicked()
	{
		StartMiniGame(15);
		FindInDarkLineUp lineUp = flow.findInTheDark.lineUp;
		Character candidate = Top.candidate;
		Talk(() => lineUp.gameObject.activeSelf);
		int slot = Array.FindIndex(lineUp.lineupCharacter, b => b.character == candidate);
		Top.AddCoinsToPlayer(100);
		string log = JobsShellTests.Logged(() =>
		{
			lineUp.Cheat();	// the paid hint that takes a decoy away
			game.Command("call FindInDarkLineUp ChosenCharacter FindInDarkLineUp.waiterButtons[" + slot + "]");
			Talk(MiddleOver);
		});
		// Analytics name this game, once, and no other
		Assert.Contains("Flurry: Cheat Used {Cheat Event=Find in the Dark}", log);
		Assert.Single(log.Split('\n'), line => line.StartsWith("Flurry: Mini Game Played"));
		Assert.Contains("Game Name=Find in the Dark}", log);
		Assert.True(flow.findInTheDark.spottedSuccessfully);
		Assert.True(flow.avatarDateMiddleMiniGameSuccess);
		Scored(true);
		Assert.Same(candidate, Top.candidate);
	}

	[Fact]
	public void SprayPerfumeHeldForTheTargetTimeSucceeds()
	{
		StartMiniGame(17);
		PerfumeUI perfume = flow.sprayPerfume.perfume;
		Talk(() => perfume.gameObject.activeSelf);
		perfume.perfumeButton.OnPress(true);
		game.Run((int)Math.Round(perfume.targetTime / EngineLoop.timeStep));
		perfume.perfumeButton.OnPress(false);
		Top.AddCoinsToPlayer(100);
		Assert.Contains("Cheat Event=Perfume Game", JobsShellTests.Logged(perfume.Cheat));	// the paid hint on the time sprayed
		TapKitty();
		perfume.FinishedButton();
		Assert.InRange(perfume.result, 1, 2);
		Talk(MiddleOver);
		Assert.True(flow.avatarDateMiddleMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void SprayPerfumeOffersNoPaidHintOnceFinished()
	{
		StartMiniGame(17);
		PerfumeUI perfume = flow.sprayPerfume.perfume;
		Talk(() => perfume.gameObject.activeSelf);
		perfume.perfumeButton.OnPress(true);
		game.Run(30);
		perfume.perfumeButton.OnPress(false);
		Assert.True(perfume.cheatButton.gameObject.activeInHierarchy);
		TapKitty();
		perfume.FinishedButton();
		Assert.False(perfume.cheatButton.gameObject.activeInHierarchy);	// no hint to pay for once the time is graded
	}

	[Fact]
	public void SplitTheBillCoinsFallIntoTheScaleUnderWhereTheyDropAndMostOnTheClientsSideMakeTheClientPay()
	{
		StartMiniGame(12);
		SplitTheBillGame board = flow.splitTheBill.game;
		Top.candidate.pOld = true;	// an old-school candidate, who expects the client to pay
		Talk(() => board.gameObject.activeSelf);
		// The dropper swings over the board: the first coin goes when it is well over the candidate's (right) half,
		// the other seven over the client's (left) half.
		for (int i = 0; i < 8; i++)
		{
			game.RunUntil(() => board.dropCoinButtonSprite.spriteName == "button_green" && board.dropperTweenPosition.transform.localPosition.x * (i == 0 ? 1 : -1) > 50, 300);
			game.Command("call SplitTheBillGame PerformButtonAction");
			if (i == 0)
			{
				game.RunUntil(() => board.coinParent.transform.childCount == 0, 90);
				Assert.True(board.scaleLight[1].gameObject.activeSelf);	// the candidate's side lights up
			}
		}
		Talk(EndOver);
		Assert.True(board.scaleLight[0].gameObject.activeSelf);
		Assert.StartsWith(Top.client.firstName, board.resultLabel.text);	// "<client> pays": 7 of 8 coins
		Assert.True(flow.avatarDateEndMiniGameSuccess);
		Scored(true);
		// the coins met pegs on their way down, and each peg hit darkened
		Assert.Contains(board.pegConfigurations[0].GetComponentsInChildren<UISprite>(true), s => s.spriteName == "peg_medium" || s.spriteName == "peg_dark" || s.spriteName == "peg_empty");
	}

	[Fact]
	public void SplitTheBillBonusCoinsShowTheJackpotOfTheVenuesDifficulty()
	{
		StartMiniGame(12);
		SplitTheBillGame board = flow.splitTheBill.game;
		Talk(() => board.gameObject.activeSelf);
		// date_event_scoring's #date_jackpot_split_bill: 10, 15 or 20 coins by the venue's difficulty
		Assert.All(board.bonusCoins, coin => Assert.Equal("+" + new[] { 10, 15, 20 }[Top.dateVenueDifficulty - 1], coin.label.text));
	}

	[Fact]
	public void ComplimentsToTheChefSucceedsWhenTheFlashedSequenceIsRepeated()
	{
		StartMiniGame(13);
		SimonSays simon = flow.complimentsToTheChef.simonSays;
		Talk(() => simon.gameObject.activeSelf);
		TapKitty();
		game.RunUntil(() => flow.nextButton.gameObject.activeInHierarchy, 100);
		flow.conversationTools.NextButton();	// the chef shows the sequence
		UISprite[] sprites = simon.button.Select(b => b.GetComponentInChildren<UISprite>()).ToArray();
		var seen = new System.Collections.Generic.List<int>();
		// Watch the flashes until the buttons can be pressed.
		game.RunUntil(() =>
		{
			int lit = Array.FindIndex(sprites, s => s.spriteName == "button_green");
			if (lit >= 0 && (seen.Count == 0 || seen[seen.Count - 1] != lit)) seen.Add(lit);
			return simon.button[0].GetComponent<Collider>().enabled;
		}, 400);
		foreach (int b in seen) game.Command("call SimonSays PressButton SimonSays.button[" + b + "]");
		Talk(EndOver);
		Assert.True(flow.avatarDateEndMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void ComplimentsToTheChefReplayBoughtLeavesNoButtonPressableUntilItHasPlayed()
	{
		StartMiniGame(13);
		SimonSays simon = flow.complimentsToTheChef.simonSays;
		Talk(() => simon.gameObject.activeSelf);
		TapKitty();
		game.RunUntil(() => flow.nextButton.gameObject.activeInHierarchy, 100);
		flow.conversationTools.NextButton();	// the chef shows the sequence
		game.RunUntil(() => simon.button[0].GetComponent<Collider>().enabled, 400);
		Top.AddCoinsToPlayer(100);
		game.Command("call SimonSays CheatButtonClicked");	// the paid replay
		game.Run(30);
		Assert.All(simon.button, b => Assert.False(b.GetComponent<Collider>().enabled));
		game.RunUntil(() => simon.button[0].GetComponent<Collider>().enabled, 400);
	}

	[Fact]
	public void ChocolateBoxPaidRemovalTakesTheBadChocolatesUntilNoneIsLeftAndEatingGoodOnesSucceeds()
	{
		StartMiniGame(14);
		ChocolateBoxGame box = flow.chocolateBox.chocolateBoxGame;
		Talk(() => box.gameObject.activeSelf);
		box.AnimateInFinished();	// the box's entrance animation event
		TapKitty();
		Top.AddCoinsToPlayer(100);
		for (int i = 0; i < 12 && box.cheatButton.gameObject.activeSelf; i++) game.Command("call ChocolateBoxGame CheatButtonClicked");
		Assert.False(box.cheatButton.gameObject.activeSelf);
		Assert.All(box.chocolateArray, c => Assert.Equal(!c.isBad, c.gameObject.activeSelf));
		foreach (ChocolateBoxChocolate good in box.chocolateArray.Where(c => !c.isBad).Take(3).ToArray())
		{
			good.SendMessage("OnClick");
			game.Run(150);
		}
		Talk(EndOver);
		Assert.True(flow.avatarDateEndMiniGameSuccess);
		Scored(true);
	}

	[Fact]
	public void TakeASelfieSucceedsWhenBothFacesLookGood()
	{
		StartMiniGame(16);
		SelfiePhone phone = flow.takeASelfie.selfiePhone;
		Talk(() => phone.gameObject.activeSelf);
		Top.AddCoinsToPlayer(100);
		Assert.Contains("Cheat Event=TakeASelfie", JobsShellTests.Logged(phone.Cheat));	// the paid light that turns green when both faces look good
		game.RunUntil(() => phone.perfectSprite.color == Color.green, 3000);
		phone.TakePhoto();
		Talk(EndOver);
		Assert.True(flow.avatarDateEndMiniGameSuccess);
		Scored(true);
	}
}
