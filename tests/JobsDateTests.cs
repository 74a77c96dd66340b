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
		// Scene value: the loading screen's cat is silent (its voice would need the next area's flow).
		Top.Instance.loadingScreen.kitty.noSFX = true;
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
			if (rf.menuGame.menu.gameObject.activeInHierarchy)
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
	public void Restaurant_RunsFromGreetingToMenu_ThreeStrikesWalkOutToLoseScreen()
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
}
