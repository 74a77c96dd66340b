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

	/// <summary>The game at the restaurant of a date, then the given mini-game started by the flow's stage.</summary>
	void StartMiniGame(int id)
	{
		game = TestGame.AtMainMenu();
		// The date scene loaded as the loading screen does it, without its heart transition (the blank scene's
		// loading kitty is not set silent, and there is no date scene yet for its voice).
		Top top = Object.FindObjectOfType<Top>();
		top.topStage = 3;
		Application.LoadLevel(3);
		game.Run(1);
		top.LoadingFinished();
		FlowDate flowDate = Object.FindObjectOfType<FlowDate>();
		flowDate.NextScreen();	// the taxi's next button
		flow = flowDate.restaurantFlow;
		bool middle = id < 9 || id == 15 || id == 17;
		if (middle) { DebugPauseScreen.midDateEvent = id; DebugPauseScreen.useDebugMidEvent = true; }
		else { DebugPauseScreen.endDateEvent = id; DebugPauseScreen.useDebugEndEvent = true; }
		flow.Flow(middle ? 10 : 13);
		game.Run(10);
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
	}

	[Fact]
	public void SpiderSquashedReportsSuccessWhenTheCandidateHatesSpiders()
	{
		StartMiniGame(1);
		Talk(() => flow.spiderGame.spider.spiderButton.gameObject.activeInHierarchy && !flow.nextButton.gameObject.activeInHierarchy, 3);
		flow.spiderGame.spider.Squash();	// the player taps the spider
		Talk(MiddleOver);
		// Squashing pleases only a candidate who hates spiders (one with the controlled trait).
		Assert.Equal(Top.candidate.pControl, flow.avatarDateMiddleMiniGameSuccess);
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
	}

	[Fact]
	public void TipTheWaiterPicksTheTipThatIsThePercentageOfTheBill()
	{
		StartMiniGame(11);
		TipTheWaiterUI ui = flow.tipTheWaiter.tipTheWaiterUI;
		Talk(() => ui.gameObject.activeSelf);
		decimal bill = decimal.Parse(ui.billTotalLabel.text.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
		int percent = int.Parse(new string(ui.percentageLabel.text.TakeWhile(char.IsDigit).ToArray()));
		string right = "£" + (bill * percent / 100).ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
		UILabel[] labels = { ui.button1Label, ui.button2Label, ui.button3Label, ui.button4Label };
		int index = Array.FindIndex(labels, l => l.text == right);
		Assert.True(index >= 0, "no button shows " + right);
		new Action[] { ui.Button1Press, ui.Button2Press, ui.Button3Press, ui.Button4Press }[index]();
		Talk(EndOver);
		Assert.True(flow.avatarDateEndMiniGameSuccess);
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
	}

	[Fact]
	public void GetTheBillSucceedsWhenTheDatesWaiterIsPickedFromTheLineUp()
	{
		StartMiniGame(9);
		LineUp lineUp = flow.getTheBill.lineUp;
		Talk(() => lineUp.gameObject.activeSelf);
		// On the first date a wrong pick is refused with a hint, so the player tries the buttons in turn
		// (the scene names them "Button 1" to "Button 3").
		for (int i = 1; i <= 3 && !flow.getTheBill.spottedCorrectly; i++) lineUp.ChosenCharacter(new GameObject("Button " + i));
		Talk(EndOver);
		Assert.True(flow.getTheBill.spottedCorrectly);
		Assert.True(flow.avatarDateEndMiniGameSuccess);
	}
}
