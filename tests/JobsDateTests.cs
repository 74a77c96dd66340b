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
	/// <summary>The game at the taxi ride to venue, reached from the main menu as the agency leaves for the date: the
	/// lobby's first client with the match the hot seat holds for a first date, or a client and candidate drawn at
	/// random.</summary>
	internal static FlowDate StartDate(TestGame game, int venue, bool lobbyPair = true)
	{
		if (lobbyPair)
		{
			// The player has made a character (job 11) and picked the first stereotype on the map (job 19), which fills the
			// lobby and the database.
			Player.createdCharacter = true;
			game.Command("call MainMenu1 ProgressionScreenFinished 0");
			Top.client = Top.queueList[0];
			Top.candidate = Top.databaseList.First(c => c.firstName + " " + c.lastName == Top.client.clientDatabaseMatchingCharacter);
		}
		else CreateCharacters.MakeClientAndCandidate();
		Top.dateVenue = venue;
		Top.Instance.topStage = 2;
		Top.Instance.NextArea();
		game.RunUntil(() => Object.FindObjectOfType<FlowDate>()?.taxiToRestaurant.gameObject.activeInHierarchy == true && LoadingScreen.lastScreen == 3, 600);
		return Object.FindObjectOfType<FlowDate>();
	}

	static string[] CandidateHobbies()
	{
		Gender g = (Gender)Top.candidate.genderNumber;
		return new[] { Top.candidate.hobby1, Top.candidate.hobby2, Top.candidate.hobby3 }.Select(h => ToolBox.UpperCaseFirst(InterestOccupation.GetInterestString(h, g))).ToArray();
	}

	static int Shown(ChoiceBubble b) { return b.choiceButton.Take(5).Count(c => c.gameObject.activeSelf); }

	/// <summary>The player's honest pick in a choice bubble: the weather as seen from the window, a hobby from the
	/// candidate's bio when asked about theirs, otherwise the first button, which holds the truth.</summary>
	static int Truthful(RestaurantFlow rf)
	{
		ChoiceBubble b = rf.choiceBubble;
		if (b.buttonLabel[0].text == ConversationData.gameText["#weatherchoice01"]) return rf.rainingOutside ? 1 : 0;
		int own = Array.FindIndex(b.buttonLabel, l => CandidateHobbies().Contains(l.text));
		return own >= 0 && own < Shown(b) ? own : 0;
	}

	/// <summary>A player who has not read the bio nor looked out of the window: asked which of five interests is the
	/// candidate's, picks one that is not; guesses the weather wrong; elsewhere picks the second answer, a lie or a
	/// wrong one.</summary>
	static int Careless(RestaurantFlow rf)
	{
		ChoiceBubble b = rf.choiceBubble;
		if (Shown(b) == 5) return Array.FindIndex(b.buttonLabel, l => !CandidateHobbies().Contains(l.text));
		return 1 - Truthful(rf) % 2;
	}

	static readonly string[] Blunders = { "Interest", "Weather" };

	/// <summary>Nudges a reel until a topic the careless player can get wrong lights up, as a player reading the reels
	/// would.</summary>
	static void NudgeToBlunder(TestGame game, FruitMachine fm)
	{
		foreach (FruitMachineWheel reel in fm.wheelClass)
		{
			if (fm.wheelClass.Any(w => Blunders.Contains(w.buttonSubject))) return;
			FruitMachineItem near = reel.GetComponentsInChildren<FruitMachineItem>().Where(it => it.on && Blunders.Contains(it.buttonTopic))
				.OrderBy(it => Math.Abs(it.buttonNumber - reel.selectedItem)).FirstOrDefault();
			if (near == null || Math.Abs(near.buttonNumber - reel.selectedItem) > 3) continue;
			for (int d = near.buttonNumber - reel.selectedItem; d != 0; d -= Math.Sign(d))
			{
				if (d > 0) reel.MoveDown(); else reel.MoveUp();
				game.Run(90);
			}
		}
	}

	/// <summary>Plays the restaurant as a player: the next button, the right dish, a lit topic, the answers the
	/// strategy picks, the wheel, the line-up at the bill.</summary>
	internal static void Play(TestGame game, RestaurantFlow rf, Func<bool> until, Func<RestaurantFlow, int> answer = null, bool careless = false, int maxPresses = 160)
	{
		answer = answer ?? (careless ? (Func<RestaurantFlow, int>)Careless : Truthful);
		int pulledAt = -1;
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
				for (int b = 0; b < 5 && rf.menuGame.menu.gameObject.activeInHierarchy; b++) game.Command("call Menu FoodButton Menu.buttonText[" + b + "]");
			else if (rf.getTheBill.lineUp.gameObject.activeInHierarchy)
			{
				// a wrong pick on a first date is refused
				LineUp lineUp = rf.getTheBill.lineUp;
				if (careless) game.Command("call LineUp ChosenCharacter LineUp.waiterButtons[" + Array.FindIndex(lineUp.lineupCharacter, w => w.characterBody.character != Top.waiter) + "]");
				else for (int b = 0; b < 3 && !rf.getTheBill.spottedCorrectly; b++) game.Command("call LineUp ChosenCharacter LineUp.waiterButtons[" + b + "]");
			}
			else if (rf.choiceBubble.gameObject.activeInHierarchy)
			{
				ChoiceBubble b = rf.choiceBubble;
				new Action[] { b.Button1, b.Button2, b.Button3, b.Button4, b.Button5 }[answer(rf)]();
			}
			else if (rf.fruitMachine.gameObject.activeInHierarchy)
			{
				FruitMachine fm = rf.fruitMachine;
				if (careless && fm.wheelClass[0].upButton.gameObject.activeSelf) NudgeToBlunder(game, fm);
				// the topic buttons' pop-up clip ends in ButtonAnimationFinished
				var lit = Object.FindObjectsOfType<FruitMachineItem>().Where(it => it.background.activeSelf).ToList();
				lit.ForEach(it => it.ButtonAnimationFinished());
				if (lit.Count > 0) fm.ChooseConversation((lit.FirstOrDefault(it => careless && Blunders.Contains(it.buttonTopic)) ?? lit[0]).gameObject);
				// the lever's pull, once a round (the lever is not pulled again while the stopped reels light their topics)
				else if (pulledAt != rf.stageNumber) { fm.SpinWheels(); pulledAt = rf.stageNumber; }
			}
			else if (rf.nextButton.gameObject.activeInHierarchy) rf.conversationTools.NextButton();
			// a flying bonus left to pass by ends in the cat's comment and its own next button
			else if (rf.flyingDateItemEvent.nextButtonGameObject.activeInHierarchy) rf.flyingDateItemEvent.NextButtonClicked();
			if (Top.IsKittyMessageOpen()) Top.Kitty.HideMessage();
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

	/// <summary>The restaurant from its greeting, played until the condition holds.</summary>
	static RestaurantFlow Restaurant(TestGame game, Func<RestaurantFlow, bool> until, bool lobbyPair = true, Func<RestaurantFlow, int> answer = null)
	{
		FlowDate fd = StartDate(game, 1, lobbyPair);
		fd.taxiToRestaurant.NextScreenInFlow();
		game.Run(5);
		RestaurantFlow rf = fd.restaurantFlow;
		Play(game, rf, () => until(rf), answer);
		return rf;
	}

	/// <summary>The taxi home's next button and choices until it hands over to the next screen.</summary>
	internal static void RideHome(TestGame game, TaxiHomeScreen th, Action<FinalChoiceBubble> choose)
	{
		for (int i = 0; i < 40 && th.gameObject.activeInHierarchy; i++, game.Run(40))
			if (th.finalChoiceBubble.gameObject.activeInHierarchy) choose(th.finalChoiceBubble);
			else if (th.nextButton.gameObject.activeInHierarchy) th.miniConvTools.NextButton();
	}

	[Fact]
	public void TopicConversation_AnsweredTruthfully_RaisesBothLoveBars_ThenTheWaiterComes()
	{
		using TestGame game = TestGame.AtMainMenu();
		RestaurantFlow rf = Restaurant(game, r => r.fruitMachine.gameObject.activeInHierarchy);
		DateScoring scoring = rf.dateScoring;
		int client = scoring.clientScore, candidate = scoring.candidateScore;
		Play(game, rf, () => rf.stageNumber == 7);
		Assert.NotEqual("", rf.fruitMachine.conversationTopic);
		// the first date's match likes what it hears, and so does the client
		Assert.True(scoring.clientScore > client, "client " + client + " -> " + scoring.clientScore);
		Assert.True(scoring.candidateScore > candidate, "candidate " + candidate + " -> " + scoring.candidateScore);
		Assert.Equal(scoring.candidateScore + "%", scoring.candidateTotalBar.percentLabel.text);
		Assert.Equal(0, scoring.lies);
		Assert.Equal(0, scoring.candidateStrikes);
	}

	[Fact]
	public void LieWheel_FirstDatesLieAboutTheExSpinsToAGoodLie_CountedWithNoStrike_PleasesTheCandidate()
	{
		using TestGame game = TestGame.AtMainMenu();
		// the first date's middle mini-game: an ex turns up and the client is asked who that was
		RestaurantFlow rf = Restaurant(game, r => r.stageNumber == 10 && r.choiceBubble.gameObject.activeInHierarchy);
		WheelOfFortune wof = rf.wheelOfFortune;
		DateScoring scoring = rf.dateScoring;
		int client = scoring.clientScore, candidate = scoring.candidateScore, strikes = scoring.candidateStrikes;
		rf.choiceBubble.Button2();	// the lie
		Assert.True(wof.gameObject.activeInHierarchy);

		// the spin button: the wheel turns until the pointer, catching on its pegs, settles on a segment
		wof.SpinWheelButton();
		game.RunUntil(() => wof.tapIcon.activeSelf, 900);
		Assert.False(wof.cheatButton.gameObject.activeSelf);	// the first date's wheel has no bad segment
		Assert.NotEqual("bad_icon", wof.wheelIcon.spriteName);
		wof.LargeWheelButtonPressed();
		game.Run(40);
		Assert.False(wof.gameObject.activeSelf);
		Assert.Equal("Lies Told: 1", scoring.noOfLies.text);
		Play(game, rf, () => rf.stageNumber == 11);
		// the candidate believes it: their love bar rises, and no strike is shown
		Assert.Equal(candidate + 10, scoring.candidateScore);
		Assert.Equal(strikes, scoring.candidateStrikes);
		Assert.Equal(client, scoring.clientScore);
		Assert.Equal(scoring.candidateScore + "%", scoring.candidateTotalBar.percentLabel.text);
	}

	[Fact]
	public void LieWheel_LaterDatesLieCanLandOnABadSegment_PaidRespinShowsOnce()
	{
		using TestGame game = TestGame.AtMainMenu();
		Top.Stats.UpdateStat("Dates Completed");	// a date behind the player, as its analysis counts it
		RestaurantFlow rf = Restaurant(game, r => r.fruitMachine.gameObject.activeInHierarchy, lobbyPair: false);
		Top.candidate.successLevel = 4;	// a candidate in a top job: eight of the wheel's twelve segments are bad
		WheelOfFortune wof = rf.wheelOfFortune;
		NGUITools.SetActive(rf.fruitMachine.gameObject, false);
		rf.fruitMachine.conversationTopic = "Occupation";	// the topic button's choice
		rf.ConversationChoice();
		Play(game, rf, () => rf.choiceBubble.gameObject.activeInHierarchy);
		// the wheel's segments are shuffled and its spin drawn from a known seed, one that lands on a bad segment
		UnityEngine.Random.InitState(1);
		rf.choiceBubble.Button2();	// the lie
		Assert.True(wof.gameObject.activeInHierarchy);
		wof.SpinWheelButton();
		game.RunUntil(() => wof.tapIcon.activeSelf, 900);
		Assert.True(wof.cheatButton.gameObject.activeSelf, "the lie landed on a good segment");
		Assert.Equal("bad_icon", wof.wheelIcon.spriteName);
		Top.AddCoinsToPlayer(10);	// the respin's price, earned on the way
		uint coins = Player.GetCoins();
		wof.CheatButtonClicked();
		Assert.Equal(coins - 10, Player.GetCoins());
		Assert.False(wof.tapIcon.activeSelf);
		wof.SpinWheelButton();
		game.RunUntil(() => wof.tapIcon.activeSelf, 900);
		Assert.False(wof.cheatButton.gameObject.activeSelf);	// one respin only
		wof.LargeWheelButtonPressed();	// the respin's result stands
		game.Run(40);
		Assert.False(wof.gameObject.activeSelf);
		Assert.Equal("Lies Told: 1", rf.dateScoring.noOfLies.text);
	}

	[Fact]
	public void Menu_OrderingTheDishTheCandidateLikes_PleasesThem_GoesOnToTheTopics()
	{
		using TestGame game = TestGame.AtMainMenu();
		RestaurantFlow rf = Restaurant(game, r => r.menuGame.menu.gameObject.activeInHierarchy);
		Assert.Equal(5, rf.stageNumber);
		int candidate = rf.dateScoring.candidateScore;
		Play(game, rf, () => rf.stageNumber == 6);
		Assert.NotEqual("", ConversationTools.selectedFood);
		// on the first date only the dish the candidate likes is taken
		Assert.Equal(1, rf.menuGame.likeFood);
		Assert.Equal(candidate + 10, rf.dateScoring.candidateScore);
	}

	[Fact]
	public void Gift_BoughtInTheSalon_ComesOutOfItsBoxOnTheDate_AndRaisesTheLoveBar()
	{
		using TestGame game = JobsAgencyTests.AtSalon(out FlowDatingAgency agency);
		// The player buys a gift that the candidate's type loves (2 in its type's column) and takes it on the date.
		game.Command("call SalonScreen ShowGiftsList");
		GiftItemButton[] buttons = agency.salon.giftScreenGUI.grid.GetComponentsInChildren<GiftItemButton>();
		int loved = Array.FindIndex(buttons, b => ConversationData.gift_information[b.GiftInfo.itemNumber + 1][10 + Top.candidate.stereotypeNumber] == "2");
		game.Command("call DebugPauseScreen AddCoins");
		game.Command("call GiftItemButton#" + (loved + 1) + " Selected");
		game.Command("call GiftScreen DetailButtonPressed");	// buy
		game.Command("call GiftScreen DetailButtonPressed");	// take on the date
		game.Command("call SalonScreen NextAreaInFlow");
		game.RunUntil(() => Object.FindObjectOfType<FlowDate>()?.taxiToRestaurant.gameObject.activeInHierarchy == true && LoadingScreen.lastScreen == 3, 600);
		game.Command("call TaxiToRestaurantScreen NextScreenInFlow");
		RestaurantFlow rf = Object.FindObjectOfType<FlowDate>().restaurantFlow;
		GiftEvent box = rf.giftConversation.giftEvent;
		Play(game, rf, () => box.presentParent.activeInHierarchy);
		Assert.Equal(ConversationData.gift_information[buttons[loved].GiftInfo.itemNumber + 1][4], box.presentSprite.spriteName);
		UILabel bar = rf.dateScoring.candidateTotalBar.percentLabel;
		int before = int.Parse(bar.text.TrimEnd('%'));
		Play(game, rf, () => rf.stageNumber == 5);
		Assert.True(int.Parse(bar.text.TrimEnd('%')) > before, bar.text);
	}

	[Fact]
	public void FruitMachine_ReelsLightTheTopicInTheirWindow_TappingItStartsItsConversation()
	{
		using TestGame game = TestGame.AtMainMenu();
		RestaurantFlow rf = Restaurant(game, r => r.fruitMachine.gameObject.activeInHierarchy);
		FruitMachine fm = rf.fruitMachine;
		game.Command("call FruitMachine SpinWheels");	// the lever's pull
		// the reels stop and light their topics (the host cat's messages tapped away)
		FruitMachineItem[] Lit() { return fm.wheelClass.Select(w => w.GetComponentsInChildren<FruitMachineItem>().SingleOrDefault(it => it.background.activeSelf)).ToArray(); }
		game.RunUntil(() =>
		{
			if (Top.IsKittyMessageOpen()) game.Command("call TopKittyMessage HideMessage");
			return !Lit().Contains(null);
		}, 900);
		// each reel lights one topic, the one in its window, and the reels stop on different cells
		FruitMachineItem[] lit = Lit();
		Assert.All(fm.wheelClass.Zip(lit), p => Assert.Equal(p.First.panel.transform.position.y, p.Second.transform.position.y, 3));
		Assert.Equal(3, lit.Select(it => it.buttonNumber).Distinct().Count());
		game.Command("call " + lit[0].name + " SendMessage OnClick");	// the player taps the first reel's lit topic
		Assert.False(fm.gameObject.activeSelf);
		Assert.Equal(lit[0].buttonTopic, fm.conversationTopic);
		Assert.True(ConversationTools.inConversation);
	}

	[Fact]
	public void ThreeBadAnswers_CandidateWalksOut_ClientRidesHomeAlone_LoseScreen_FailedAnalysis()
	{
		using TestGame game = TestGame.AtMainMenu();
		UnityEngine.Random.InitState(2);	// the reels and the lie wheel draw from a known seed, one where this careless play earns three strikes
		Top.Stats.UpdateStat("Dates Completed");	// a date done before (job 65): every unlocked topic is on the reels
		FlowDate fd = StartDate(game, 1);
		// The salon's gift (job 36): one made for the other sex, which the candidate cannot take.
		int column = Top.candidate.genderNumber == 0 ? 9 : 8;
		Top.dateGiftNumber = Enumerable.Range(1, ConversationData.gift_information.Length - 1).First(r => ConversationData.gift_information[r][column] == "0") - 1;
		fd.taxiToRestaurant.NextScreenInFlow();
		game.Run(5);
		RestaurantFlow rf = fd.restaurantFlow;
		// the interests or the weather whenever the reels can show them, with a guess at the candidate's interest that the
		// bio does not hold or the wrong weather; lies and wrong picks elsewhere, and the wrong waiter for the bill
		Play(game, rf, () => fd.taxiHome.gameObject.activeInHierarchy, careless: true);
		Assert.True(rf.dateScoring.candidateStrikes >= 3);
		Assert.True(rf.dateScoring.badDate);
		Assert.True(rf.stageNumber < 14);	// the candidate left before the goodbye

		TaxiHomeScreen th = fd.taxiHome;
		game.Run(90);	// the client's line comes by itself
		Assert.False(th.candidate.gameObject.activeSelf);
		Assert.Equal(Top.candidate.firstName + " walked out on me.", th.clientBubble.bubbleText.text);
		RideHome(game, th, b => b.Button1());
		Assert.Equal(30, Top.Instance.innerStage);
		Assert.True(fd.loseScreen.gameObject.activeInHierarchy);
		fd.loseScreen.NextButton();
		game.RunUntil(() => fd.analysisScreen.gameObject.activeInHierarchy, 300);
		Assert.Equal(31, Top.Instance.innerStage);
		Assert.Equal(DateType.Failed, fd.analysisScreen.howDateWent);
	}

	[Fact]
	public void VeryLateDate_CandidateHasGone_AnalysisSaysSoAndPays()
	{
		using TestGame game = TestGame.AtMainMenu();
		FlowDate fd = StartDate(game, 1);
		Top.client.clientMinutesLate = 45;	// the salon's clock: the makeover ran 45 minutes over
		fd.taxiToRestaurant.NextScreenInFlow();
		game.Run(5);
		RestaurantFlow rf = fd.restaurantFlow;
		Play(game, rf, () => fd.taxiHome.gameObject.activeInHierarchy);
		Assert.True(rf.dateScoring.extremelyLate);
		Assert.Equal(0, rf.stageNumber);	// the waiter sends the client home from the door
		RideHome(game, fd.taxiHome, b => b.Button1());
		fd.loseScreen.NextButton();
		uint coins = Player.GetCoins();
		game.RunUntil(() => fd.analysisScreen.gameObject.activeInHierarchy, 300);
		Analysis analysis = fd.analysisScreen;
		Assert.Equal(DateType.Failed, analysis.howDateWent);
		Assert.Equal(ConversationData.gameText["#postdate22" + "abcde"[Top.client.speechVoice] + "_good"], analysis.clientComment.text);
		Assert.Equal(ConversationData.gameText["#postdate22" + "abcde"[Top.candidate.speechVoice] + "_bad_dumped"], analysis.candidateComment.text);
		game.Run(600);
		Assert.True(Player.GetCoins() > coins);
	}

	[Fact]
	public void FirstDate_PlayedTruthfully_AskingOutWins_OnlyTheFirstChoiceBeforeAnyDate_AnalysisPaysSavesAndReturns()
	{
		using TestGame game = TestGame.AtMainMenu();
		FlowDate fd = StartDate(game, 1);
		fd.taxiToRestaurant.NextScreenInFlow();
		game.Run(5);
		RestaurantFlow rf = fd.restaurantFlow;
		Play(game, rf, () => fd.taxiHome.gameObject.activeInHierarchy);
		Assert.Equal(0, rf.dateScoring.candidateStrikes);
		TaxiHomeScreen th = fd.taxiHome;
		// both enjoyed it: the client's "ask out" is open and the candidate says yes
		int threshold = int.Parse(ConversationData.proposal_thresholds_scoring[2][1 + Top.candidate.successLevel]);
		Assert.True(rf.dateScoring.candidateScore >= threshold, rf.dateScoring.candidateScore + " < " + threshold);
		bool refused = false, open = false;
		RideHome(game, th, b =>
		{
			if (!refused)
			{
				open = b.choiceButton[0].GetComponent<Collider>().enabled;
				b.Button3();	// before the first completed date only the first choice can be confirmed
				refused = !b.sure && b.gameObject.activeInHierarchy;
			}
			b.Button1();	// ask out, then confirm
		});
		Assert.True(refused);
		Assert.True(open);
		Assert.Equal(40, Top.Instance.innerStage);
		Assert.True(fd.winScreen.gameObject.activeInHierarchy);	// job 64: the couple celebrates

		uint xp = Player.xpTotal, coins = Player.GetCoins();
		DateTime saved = DateTime.Now;
		fd.winScreen.NextScreenInFlow();
		game.RunUntil(() => fd.analysisScreen.gameObject.activeInHierarchy, 300);
		Assert.Equal(DateType.PairedOff, fd.analysisScreen.howDateWent);
		game.Run(600);
		Assert.True(Player.xpTotal > xp);
		Assert.True(Player.GetCoins() > coins);
		Assert.Contains(System.IO.Directory.GetFiles(Application.persistentDataPath, "*", System.IO.SearchOption.AllDirectories), f => System.IO.File.GetLastWriteTime(f) >= saved);

		Analysis analysis = fd.analysisScreen;
		Assert.True(analysis.nextButton.gameObject.activeInHierarchy);	// the skip button, left alone: the animation runs its course
		// The hearts fill and the client's and the candidate's bubbles and tips come in (their clips' events, called as the
		// clips would); then the total coins fade in and the coin lines follow, ending in the total's clip.
		for (int i = 0; i < analysis.hearts.noOfHearts; i++) analysis.hearts.CheckAnimationFinished();
		foreach (GameObject tip in new[] { analysis.clientTipObject, analysis.candidateTipObject })
		{
			tip.GetComponentInChildren<AnalysisSpeechBubble>().BubbleAnimateInFinished();
			tip.GetComponentInChildren<AnalysisSpeechBubble>().TipAnimateInFinished();
		}
		AnalysisAnimation steps = analysis.GetComponent<AnalysisAnimation>();
		Animation clips = steps.GetComponent<Animation>();
		game.RunUntil(() => clips["animateTotalCoins"].enabled, 300);
		Assert.Equal((Player.GetCoins() - coins).ToString(), analysis.totalCoinsLabel.text);
		// Its event; the coins fade out, the ID card and the XP fade in, and the XP's clip plays.
		steps.TotalCoinsAnimationFinish();
		game.RunUntil(() => clips["animateXP"].enabled, 300);
		// Its event fills the badge's XP (a new level's text slides out and fades, its clip's event); the reputation fades
		// in and its clip plays, whose event fills the badge's meter; a new reputation level's text likewise.
		steps.XPAnimationFinished();
		game.RunUntil(() =>
		{
			if (analysis.idCardInfoWidget.gameObject.activeSelf) game.Command("call FadeOutWidget FadeOut");
			return clips["animateReputation"].enabled;
		}, 600);
		steps.ReputationAnimationFinished();
		game.Run(60);
		if (analysis.idCardInfoWidget.gameObject.activeSelf) game.Command("call FadeOutWidget FadeOut");
		game.RunUntil(() => analysis.nextButton.gameObject.activeInHierarchy, 300);
		game.Command("call Analysis NextButton");
		game.RunUntil(() => Object.FindObjectOfType<FlowMainMenu>() != null && LoadingScreen.lastScreen == 1, 600);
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
		uint coins = Player.GetCoins();
		game.Command("call FlyingDateItemEvent.flyingDateItemCoin SendMessage OnPress");	// the tap
		game.Run(60);
		Assert.Equal(1f, Top.Stats.GetStatValue("Coins caught"));
		game.RunUntil(() => !ev.flyingDateItemCoin.coinSprite.gameObject.activeSelf, 300);	// the coin has flown to the tally
		Assert.Equal("+" + (Player.GetCoins() - coins), ev.flyingDateItemCoin.coinLabel.text);	// and paid what it showed
		Assert.True(Player.GetCoins() > coins);
		if (ev.nextButtonGameObject.activeSelf) ev.NextButtonClicked();	// the cat's comment
		game.RunUntil(() => rf.stageNumber == stage + 1, 60);
		if (ev.CanSpawn())
		{
			ev.Populate();
			Assert.True(ev.flyingDateItemCherub.gameObject.activeSelf);
		}
		Assert.False(ev.CanSpawn());
	}
}
