using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 37-44 and 63-65: one date, from the taxi there to the analysis and back to the main menu.
// Animation events (taxi arrival, fruit-machine button pop) do not fire from the blank scene's
// clips: the tests call the event method as the clip would and say so.
public class JobsDateTests
{
	/// <summary>The game at the taxi ride to venue, reached from the main menu as the agency leaves for the date.</summary>
	static FlowDate StartDate(TestGame game, int venue)
	{
		// The client and candidate the agency's lobby and database would have chosen.
		CreateCharacters.MakeClientAndCandidate();
		Top.dateVenue = venue;
		Top.Instance.topStage = 2;
		Top.Instance.NextArea();
		game.RunUntil(() => Object.FindObjectOfType<FlowDate>()?.taxiToRestaurant.gameObject.activeInHierarchy == true && LoadingScreen.lastScreen == 3, 600);
		return Object.FindObjectOfType<FlowDate>();
	}

	/// <summary>Plays the restaurant as a player: next button, the right dish, the first topic, the first answer.</summary>
	static void Play(TestGame game, RestaurantFlow rf, Func<bool> until, int maxPresses = 120)
	{
		for (int i = 0; i < maxPresses && !until(); i++)
		{
			if (rf.fadeAnim.gameObject.activeInHierarchy) { }	// the fade runs its course
			else if (rf.wheelOfFortune.gameObject.activeInHierarchy)
			{
				rf.wheelOfFortune.SpinWheelButton();
				game.RunUntil(() => rf.wheelOfFortune.tapIcon.activeSelf, 900);
				rf.wheelOfFortune.LargeWheelButtonPressed();
			}
			else if (rf.menuGame.menu.gameObject.activeInHierarchy)
				for (int b = 1; b <= 5 && rf.menuGame.menu.gameObject.activeInHierarchy; b++) rf.menuGame.menu.FoodButton(new GameObject(b.ToString()));
			else if (rf.choiceBubble.gameObject.activeInHierarchy) rf.choiceBubble.Button1();
			else if (rf.fruitMachine.gameObject.activeInHierarchy)
			{
				// the topic buttons' pop-up clip ends in ButtonAnimationFinished
				var lit = Object.FindObjectsOfType<FruitMachineItem>().Where(it => it.background.activeSelf).ToList();
				lit.ForEach(it => it.ButtonAnimationFinished());
				if (lit.Count > 0) rf.fruitMachine.ChooseConversation(lit[0].gameObject);
				else rf.fruitMachine.SpinWheels();	// the lever's pull
			}
			else if (rf.nextButton.gameObject.activeInHierarchy) rf.conversationTools.NextButton();
			game.Run(40);
		}
		Assert.True(until(), "the date stopped at stage " + rf.stageNumber);
	}

	[Fact]
	public void TaxiThere_LoadsVenue_StartsAnalytics_ShowsClientThought_ThenRestaurant()
	{
		using TestGame game = TestGame.AtMainMenu();
		FlowDate fd = StartDate(game, 2);
		TaxiToRestaurantScreen taxi = fd.taxiToRestaurant;
		Assert.Equal("Signs/French", taxi.signSprite.spriteName);
		Assert.Equal(taxi.rainParentObject.activeSelf, fd.restaurantFlow.rainingOutside);
		Assert.Same(Top.client, taxi.client.character);

		taxi.TaxiArrived();	// the taxi clip's event: the cat's tutorial, which lets the client out when tapped away
		game.Run(30);
		Top.Kitty.HideMessage();
		game.Run(60);
		Assert.Empty(EngineLoop.exceptions.Where(x => !x.ToString().Contains("Glitzy")));
		Assert.Contains(taxi.speechBubble.bubbleText.text, Enumerable.Range(1, 15).Select(r => ConversationData.gameText[ConversationData.pre_date[r][0] + "abcde"[Top.client.speechVoice]]));
		Assert.True(taxi.nextButton.gameObject.activeSelf);

		taxi.NextScreenInFlow();
		game.Run(5);
		Assert.True(fd.restaurantFlow.gameObject.activeInHierarchy);
		Assert.Equal(1, Top.Instance.innerStage);
		Assert.Equal(2, Top.candidate.candidateVisitedRestaurants[Top.candidate.candidateNoOfDates]);
	}

	[Fact]
	public void Restaurant_RunsFromGreetingToMenu_ThreeStrikesWalkOutToTaxiHome()
	{
		using TestGame game = TestGame.AtMainMenu();
		FlowDate fd = StartDate(game, 1);
		fd.taxiToRestaurant.NextScreenInFlow();
		game.Run(5);
		RestaurantFlow rf = fd.restaurantFlow;
		Assert.Equal(0, rf.stageNumber);
		Play(game, rf, () => rf.menuGame.menu.gameObject.activeInHierarchy);
		Assert.Equal(5, rf.stageNumber);

		for (int s = 0; s < 3; s++) rf.dateScoring.AddAStrike();
		rf.conversationTools.NextButton();	// the order goes on: with three strikes the candidate walks out
		Play(game, rf, () => fd.taxiHome.gameObject.activeInHierarchy);
		Assert.True(rf.dateScoring.badDate);
	}

	/// <summary>The restaurant from its greeting, played until the condition holds.</summary>
	static RestaurantFlow Restaurant(TestGame game, Func<RestaurantFlow, bool> until)
	{
		FlowDate fd = StartDate(game, 1);
		fd.taxiToRestaurant.NextScreenInFlow();
		game.Run(5);
		RestaurantFlow rf = fd.restaurantFlow;
		Play(game, rf, () => until(rf));
		return rf;
	}

	[Fact]
	public void FruitMachine_SpinPaysJackpotOncePerTopic_NudgeCosts_ChosenTopicStartsConversation()
	{
		using TestGame game = TestGame.AtMainMenu();
		RestaurantFlow rf = Restaurant(game, r => r.fruitMachine.gameObject.activeInHierarchy);
		FruitMachine fm = rf.fruitMachine;
		Assert.Equal(6, rf.stageNumber);
		Player.tutorial.SetMessageSeen("#tutorial28");
		Top.AddCoinsToPlayer(5);	// for a nudge
		uint coins = Player.GetCoins();
		fm.SpinWheels();	// the lever's pull
		game.RunUntil(() => fm.wheelClass[0].upButton.gameObject.activeSelf, 900);
		// Three reels showing one topic pay the jackpot (difficulty 1), once per topic.
		string Triple() { return fm.wheelClass.Take(3).Select(w => w.buttonSubject).Distinct().Count() == 1 ? fm.wheelClass[0].buttonSubject : null; }
		string paid = Triple();
		Assert.Equal(coins + (paid != null ? 20 : 0), Player.GetCoins());
		coins = Player.GetCoins();
		fm.wheelClass[0].MoveDown();	// a paid nudge
		game.Run(90);
		Assert.Equal(coins - 5 + (Triple() != null && Triple() != paid ? 20 : 0), Player.GetCoins());

		FruitMachineItem lit = Object.FindObjectsOfType<FruitMachineItem>().First(it => it.background.activeSelf);
		lit.ButtonAnimationFinished();	// its pop-up clip's event
		fm.ChooseConversation(lit.gameObject);
		Assert.False(fm.gameObject.activeSelf);
		Assert.Equal(lit.buttonTopic, fm.conversationTopic);
		Assert.True(ConversationTools.inConversation);
	}

	[Fact]
	public void TopicConversation_AnsweredTruthfully_RunsToItsEndAndTheWaiterComes()
	{
		using TestGame game = TestGame.AtMainMenu();
		RestaurantFlow rf = Restaurant(game, r => r.stageNumber == 7);
		Assert.NotEqual("", rf.fruitMachine.conversationTopic);
		Assert.Equal(0, rf.dateScoring.lies);
		Assert.Equal(0, rf.dateScoring.candidateStrikes);
	}

	[Fact]
	public void LieWheel_LieOpensWheel_PaidRespinOnBadLie_ResultCountsALieAndConversationGoesOn()
	{
		using TestGame game = TestGame.AtMainMenu();
		RestaurantFlow rf = Restaurant(game, r => r.fruitMachine.gameObject.activeInHierarchy);
		WheelOfFortune wof = rf.wheelOfFortune;
		NGUITools.SetActive(rf.fruitMachine.gameObject, false);
		rf.fruitMachine.conversationTopic = "Occupation";	// the topic button's choice
		rf.ConversationChoice();
		for (int i = 0; i < 20 && !wof.gameObject.activeInHierarchy; i++, game.Run(40))
			if (rf.choiceBubble.gameObject.activeInHierarchy) rf.choiceBubble.Button2();	// the lie
			else if (rf.nextButton.gameObject.activeInHierarchy) rf.conversationTools.NextButton();
		Assert.True(wof.gameObject.activeInHierarchy, "no lie was offered");

		wof.SpinWheelButton();
		game.RunUntil(() => wof.tapIcon.activeSelf, 900);
		if (wof.cheatButton.gameObject.activeSelf)	// a bad lie: pay to respin
		{
			uint coins = Player.GetCoins();
			wof.CheatButtonClicked();
			Assert.Equal(coins - 10, Player.GetCoins());
			Assert.False(wof.tapIcon.activeSelf);
			wof.SpinWheelButton();
			game.RunUntil(() => wof.tapIcon.activeSelf, 900);
			Assert.False(wof.cheatButton.gameObject.activeSelf);	// one respin only
		}
		wof.LargeWheelButtonPressed();
		game.Run(40);
		Assert.False(wof.gameObject.activeSelf);
		Assert.Equal(1, rf.dateScoring.lies);
		Assert.True(rf.nextButton.gameObject.activeInHierarchy || rf.stageNumber == 7);
	}

	[Fact]
	public void Menu_OrderingADish_GoesOnToTheTopics()
	{
		using TestGame game = TestGame.AtMainMenu();
		RestaurantFlow rf = Restaurant(game, r => r.menuGame.menu.gameObject.activeInHierarchy);
		Assert.Equal(5, rf.stageNumber);
		Play(game, rf, () => rf.stageNumber == 6);
		Assert.NotEqual("", ConversationTools.selectedFood);
	}

	[Fact]
	public void Gift_BoughtInTheSalon_IsGivenAtTheTableOnce()
	{
		using TestGame game = TestGame.AtMainMenu();
		FlowDate fd = StartDate(game, 1);
		Top.dateGiftNumber = 0;	// the salon's gift
		fd.taxiToRestaurant.NextScreenInFlow();
		game.Run(5);
		RestaurantFlow rf = fd.restaurantFlow;
		Play(game, rf, () => rf.stageNumber == 4);
		Play(game, rf, () => rf.stageNumber == 5);
		Assert.Equal(-1, Top.dateGiftNumber);
	}

	/// <summary>The taxi home after a restaurant date with these scores, played to its end screen.</summary>
	static FlowDate TaxiHome(TestGame game, int score, Action<FinalChoiceBubble> choose)
	{
		FlowDate fd = StartDate(game, 1);
		fd.restaurantFlow.dateScoring.clientScore = fd.restaurantFlow.dateScoring.candidateScore = score;
		fd.Flow(2);
		TaxiHomeScreen th = fd.taxiHome;
		for (int i = 0; i < 40 && th.gameObject.activeInHierarchy; i++, game.Run(40))
			if (th.finalChoiceBubble.gameObject.activeInHierarchy) choose(th.finalChoiceBubble);
			else if (th.nextButton.gameObject.activeInHierarchy) th.miniConvTools.NextButton();
		return fd;
	}

	[Fact]
	public void TaxiHome_GreatDate_AskOutConfirmed_GoesToWinScreen_OnlyFirstChoiceBeforeFirstDate()
	{
		using TestGame game = TestGame.AtMainMenu();
		bool refused = false;
		FlowDate fd = TaxiHome(game, 100, b =>
		{
			if (!refused)
			{
				b.Button3();	// before the first completed date only the first choice can be confirmed
				refused = !b.sure && b.gameObject.activeInHierarchy;
			}
			b.Button1();	// ask out, then confirm
		});
		Assert.True(refused);
		Assert.Equal(40, Top.Instance.innerStage);
		Assert.True(fd.winScreen.gameObject.activeInHierarchy);
	}

	[Fact]
	public void FlyingBonus_TappedCoinPaysAndFlowGoesOn_CoinAndCherubEachOnce()
	{
		using TestGame game = TestGame.AtMainMenu();
		RestaurantFlow rf = Restaurant(game, r => r.stageNumber == 5);
		FlyingDateItemEvent ev = rf.flyingDateItemEvent;
		// MoveFlowOn's 1-in-10 roll is not forced: the test starts what it starts.
		ev.Populate();
		if (ev.flyingDateItemCherub.gameObject.activeSelf)
		{
			ev.EndOfEvent(false);	// the cherub flew past; only the coin is left
			game.Run(30);
			ev.Populate();
		}
		Assert.True(ev.flyingDateItemCoin.gameObject.activeSelf);
		int stage = rf.stageNumber;
		game.Command("call FlyingDateItemEvent.flyingDateItemCoin SendMessage OnPress");	// the tap
		game.Run(60);
		Assert.Equal(1f, Top.Stats.GetStatValue("Coins caught"));
		game.RunUntil(() => !ev.flyingDateItemCoin.coinSprite.gameObject.activeSelf, 300);	// the coin has flown to the tally
		if (ev.nextButtonGameObject.activeSelf) ev.NextButtonClicked();	// the cat's comment
		game.RunUntil(() => rf.stageNumber == stage + 1, 60);
		if (ev.CanSpawn())
		{
			ev.Populate();
			Assert.True(ev.flyingDateItemCherub.gameObject.activeSelf);
		}
		Assert.False(ev.CanSpawn());
	}

	[Fact]
	public void LoseScreen_AfterBadDate_ThenFailedAnalysis()
	{
		using TestGame game = TestGame.AtMainMenu();
		FlowDate fd = StartDate(game, 1);
		fd.restaurantFlow.dateScoring.badDate = true;
		fd.Flow(30);
		Assert.True(fd.loseScreen.gameObject.activeInHierarchy);
		fd.loseScreen.NextButton();
		game.RunUntil(() => fd.analysisScreen.gameObject.activeInHierarchy, 300);
		Assert.Equal(31, Top.Instance.innerStage);
		Assert.Equal(DateType.Failed, fd.analysisScreen.howDateWent);
	}

	[Fact]
	public void Analysis_AfterWin_PaysXpAndCoins_Saves_NextReturnsToMainMenu()
	{
		using TestGame game = TestGame.AtMainMenu();
		FlowDate fd = TaxiHome(game, 100, b => b.Button1());
		Assert.True(fd.winScreen.gameObject.activeInHierarchy);	// job 64: the couple celebrates
		uint xp = Player.xpTotal, coins = Player.GetCoins();
		DateTime saved = DateTime.Now;
		Character client = Top.client;
		fd.winScreen.NextScreenInFlow();
		game.RunUntil(() => fd.analysisScreen.gameObject.activeInHierarchy, 300);
		Assert.Equal(DateType.PairedOff, fd.analysisScreen.howDateWent);
		game.Run(600);
		Assert.True(Player.xpTotal > xp);
		Assert.True(Player.GetCoins() > coins);
		Assert.Contains(System.IO.Directory.GetFiles(Application.persistentDataPath, "*", System.IO.SearchOption.AllDirectories), f => System.IO.File.GetLastWriteTime(f) >= saved);

		Assert.True(fd.analysisScreen.nextButton.gameObject.activeInHierarchy);	// the skip button
		game.Command("call Analysis NextButton");	// skips the animation
		game.Run(60);
		// The skipped animation ends in the reputation clip, whose event fills the name badge's meter; a new reputation
		// level's text then slides out (its clip's event) before the final next button.
		game.Command("call AnalysisAnimation ReputationAnimationFinished");
		game.Run(60);
		if (fd.analysisScreen.idCardInfoWidget.gameObject.activeSelf) game.Command("call FadeOutWidget FadeOut");
		game.RunUntil(() => fd.analysisScreen.nextButton.gameObject.activeInHierarchy, 300);
		game.Command("call Analysis NextButton");
		game.RunUntil(() => Object.FindObjectOfType<FlowMainMenu>() != null && LoadingScreen.lastScreen == 1, 600);
	}
}
