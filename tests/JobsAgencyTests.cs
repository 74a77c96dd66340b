using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 31-36: the dating agency, entered from the main menu's Play button as the program does.
public class JobsAgencyTests
{
	/// <summary>The game at the agency's lobby on the player's first visit.</summary>
	static TestGame AtLobby(out FlowDatingAgency agency)
	{
		TestGame game = TestGame.AtMainMenu();
		// The player has made a character (job 11) and picked the first stereotype on the map (job 19).
		Player.createdCharacter = true;
		game.Command("call MainMenu1 ProgressionScreenFinished 0");
		game.Command("call MainMenu1 NextAreaInFlow");
		// the loading screen has uncovered the lobby
		game.RunUntil(() => LoadingScreen.lastScreen == 2 && Top.allowPause, 600);
		agency = Object.FindObjectOfType<FlowDatingAgency>();
		return game;
	}

	/// <summary>On to the database: the first client picked, the interview skipped to its end.</summary>
	static TestGame AtDatabase(out FlowDatingAgency agency)
	{
		TestGame game = AtLobby(out agency);
		game.Command("call LobbyClient Pressed");
		game.Command("call Lobby NextScreenInFlow");
		game.Command("call ClientIntro SkipToEnd");
		game.Run(30);
		game.Command("call ClientIntro NextLine");
		return game;
	}

	static string FullName(Character c) { return c.firstName + " " + c.lastName; }

	/// <summary>Browses the candidates with the arrows (after opening one from the list) to the named one.</summary>
	static void BrowseTo(TestGame game, HotSeatScreen hotSeat, Func<Character, bool> wanted)
	{
		if (hotSeat.database.gameObject.activeSelf) game.Command("call DatabaseButton FillCandidate");
		while (hotSeat.candidateSortNumber > 0) game.Command("call HotSeatScreen UpListButton");
		while (!wanted(Top.candidate)) game.Command("call HotSeatScreen DownListButton");
	}

	static TestGame AtConfirm(out FlowDatingAgency agency)
	{
		TestGame game = AtDatabase(out agency);
		BrowseTo(game, agency.hotSeat, c => FullName(c) == Top.client.clientDatabaseMatchingCharacter);
		game.Command("call HotSeatScreen Date");
		return game;
	}

	static TestGame AtEnvelopes(out FlowDatingAgency agency)
	{
		TestGame game = AtConfirm(out agency);
		game.Command("call AreYouSure NextScreenInFlow");
		return game;
	}

	// Job 31
	[Fact]
	public void LobbyShowsTheQueuedClientAndPickingOneOpensTheDatabase()
	{
		using TestGame game = AtLobby(out FlowDatingAgency agency);
		Lobby lobby = agency.lobby;
		Assert.Equal(0, Top.Instance.innerStage);
		Assert.True(lobby.gameObject.activeInHierarchy);
		Assert.Single(Top.queueList);
		Assert.Same(Top.queueList[0], lobby.client1.body.character);
		Assert.Equal(12, Top.databaseList.Count);
		// level 1: no arrival clock yet
		Assert.False(lobby.lobbyClock.gameObject.activeSelf);

		game.Command("call LobbyClient Pressed");
		Assert.Same(Top.queueList[0], Top.client);
		// the picked client introduces themself: name, job and whom they look for
		string likes = ConversationData.gameText[Top.client.likesText == "Men" ? "#lobby03" : Top.client.likesText == "Women" ? "#lobby04" : "#lobby05"];
		Assert.Equal("I am " + Top.client.firstName + ", " + InterestOccupation.GetOccupationString(Top.client.occupation, (Gender)Top.client.genderNumber, true) + ", looking for " + likes + ".",
			lobby.client1.bubble.bubbleText.text);

		game.Command("call Lobby NextScreenInFlow");
		Assert.Equal(1, Top.Instance.innerStage);
		Assert.True(agency.hotSeat.gameObject.activeInHierarchy);
		Assert.False(lobby.gameObject.activeSelf);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 31: from level 2 the clock brings clients: on entry one per elapsed wait (at most two), while
	// open one when it runs out; the lobby never holds more than three.
	[Fact]
	public void LobbyClockBringsClientsAsTheWaitRunsOut()
	{
		using TestGame game = AtDatabase(out FlowDatingAgency agency);
		Player.level = 2;
		Player.reputationLevel = 1;	// 60 minutes a client
		Player.lastClientCreatedDateTime = DateTime.UtcNow.AddMinutes(-61);
		game.Command("call HotSeatScreen BackToLobby");
		Assert.True(agency.lobby.lobbyClock.gameObject.activeSelf);
		Assert.Equal(2, Top.queueList.Count);

		Player.lastClientCreatedDateTime = DateTime.UtcNow.AddMinutes(-60);
		game.Run(30);
		Assert.Equal(3, Top.queueList.Count);
		Assert.True(Player.lastClientCreatedDateTime > DateTime.UtcNow.AddMinutes(-1));

		Player.lastClientCreatedDateTime = DateTime.UtcNow.AddMinutes(-500);
		game.Command("call Lobby Populate");
		Assert.Equal(3, Top.queueList.Count);
		Assert.Equal(3, Top.queueSize);
	}

	// Job 31: ten rings of the bell then the phone toggle big heads.
	[Fact]
	public void BellTenTimesThenPhoneTogglesBigHeads()
	{
		using TestGame game = AtLobby(out FlowDatingAgency agency);
		bool before = Top.bigHead;
		for (int i = 0; i < 9; i++) game.Command("call Lobby BellButton");
		game.Command("call Lobby PhoneButton");
		Assert.Equal(before, Top.bigHead);
		// the rings count for ten seconds only
		game.Run(301);
		for (int i = 0; i < 10; i++) game.Command("call Lobby BellButton");
		game.Command("call Lobby PhoneButton");
		Assert.Equal(!before, Top.bigHead);
	}

	// Job 32
	[Fact]
	public void InterviewThenDatabaseTheFirstDateOnlyWithTheDesignatedMatch()
	{
		using TestGame game = AtLobby(out FlowDatingAgency agency);
		HotSeatScreen hotSeat = agency.hotSeat;
		game.Command("call LobbyClient Pressed");
		game.Command("call Lobby NextScreenInFlow");
		// the new client's interview runs first, the list waits
		Assert.False(Top.client.newCharacter);
		Assert.True(Top.client.usedInGame);
		Assert.False(hotSeat.database.gameObject.activeSelf);
		game.Command("call ClientIntro SkipToEnd");
		game.Run(30);
		game.Command("call ClientIntro NextLine");
		Assert.True(hotSeat.database.gameObject.activeSelf);
		// the list is sorted by score: suitable candidates first
		Assert.Equal(Top.databaseList.OrderBy(c => c.candidateListScore).Select(c => c.candidateListScore), Top.databaseList.Select(c => c.candidateListScore));

		BrowseTo(game, hotSeat, c => FullName(c) != Top.client.clientDatabaseMatchingCharacter && c.candidateSuitableMatch);
		game.Command("call HotSeatScreen Date");
		Assert.Equal(1, Top.Instance.innerStage);
		Assert.True(Top.IsKittyMessageOpen());
		// the host cat names the match the first date is for
		Assert.Contains(Top.client.clientDatabaseMatchingCharacter, Top.Kitty.smallKittyDialogue.bubble.bubbleText.text);

		BrowseTo(game, hotSeat, c => FullName(c) == Top.client.clientDatabaseMatchingCharacter);
		Assert.True(hotSeat.dateButton.gameObject.activeSelf);
		game.Command("call HotSeatScreen Date");
		Assert.Equal(2, Top.Instance.innerStage);
		Assert.True(agency.areYouSure.gameObject.activeInHierarchy);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 32: a first pick refused with the hint starts no date, so the client picked again goes straight to the list.
	[Fact]
	public void RefusedFirstDatePickLeavesNoDateToReactTo()
	{
		using TestGame game = AtDatabase(out FlowDatingAgency agency);
		BrowseTo(game, agency.hotSeat, c => FullName(c) != Top.client.clientDatabaseMatchingCharacter);
		game.Command("call HotSeatScreen Date");
		game.Command("call HotSeatScreen BackToLobby");
		game.Command("call LobbyClient Pressed");
		game.Command("call Lobby NextScreenInFlow");
		Assert.True(agency.hotSeat.database.gameObject.activeSelf);
	}

	// Job 32: the sorts, and paying for a reveal or a kick (nothing happens without the coins).
	[Fact]
	public void DatabaseSortsAndPaidRevealAndKick()
	{
		using TestGame game = AtDatabase(out FlowDatingAgency agency);
		HotSeatScreen hotSeat = agency.hotSeat;
		game.Command("call CandidateDatabase SortAZ");
		Assert.Equal(Top.databaseList.Select(FullName).OrderBy(n => n, StringComparer.CurrentCulture), Top.databaseList.Select(FullName));
		game.Command("call CandidateDatabase SortAZ");
		Assert.Equal(Top.databaseList.Select(FullName).OrderByDescending(n => n, StringComparer.CurrentCulture), Top.databaseList.Select(FullName));
		game.Command("call CandidateDatabase SortGender");
		int firstMale = Top.databaseList.FindIndex(c => c.genderNumber != 1);
		Assert.True(firstMale < 0 || Top.databaseList.Skip(firstMale).All(c => c.genderNumber != 1));

		game.Command("call DatabaseButton FillCandidate");
		Character candidate = Top.candidate;
		game.Command("call HotSeatScreen StereotypeRevealButton");
		Assert.False(candidate.stereotypeRevealed);
		Player.AddCoins(100);
		game.Command("call HotSeatScreen StereotypeRevealButton");
		Assert.True(candidate.stereotypeRevealed);
		Assert.Equal(85u, Player.GetCoins());

		Character client = Top.client;
		Player.RemoveCoins(80);
		game.Command("call HotSeatScreen KickClient");
		Assert.Contains(client, Top.queueList);
		Player.AddCoins(20);
		game.Command("call HotSeatScreen KickClient");
		Assert.DoesNotContain(client, Top.queueList);
		Assert.Equal(0u, Player.GetCoins());
		Assert.True(Top.refillLobby);
	}

	// Job 33
	[Fact]
	public void ConfirmShowsThePairAndGoesOnOrBack()
	{
		using TestGame game = AtConfirm(out FlowDatingAgency agency);
		AreYouSure sure = agency.areYouSure;
		Assert.Equal(Top.client.firstName, sure.clientName.text);
		Assert.Equal(Top.candidate.firstName, sure.candidateName.text);
		float poked = Top.Stats.GetStatValue("Characters Poked");
		game.Command("call AreYouSure PokeCandidate");
		Assert.Equal(poked + 1, Top.Stats.GetStatValue("Characters Poked"));

		game.Command("call AreYouSure BackToDatabase");
		Assert.Equal(1, Top.Instance.innerStage);
		game.Command("call HotSeatScreen Date");
		Assert.Equal(2, Top.Instance.innerStage);

		Top.client.hadConversation[3] = true;
		game.Command("call AreYouSure NextScreenInFlow");
		Assert.True(Top.clientChosen);
		Assert.True(Top.skipLobby);
		Assert.True(Top.candidate.usedInGame);
		Assert.False(Top.client.hadConversation[3]);
		Assert.Equal(3, Top.Instance.innerStage);
		Assert.True(agency.envelopeScreen.gameObject.activeInHierarchy);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 34: the first date's envelope must be the first venue; the pick leads to the date.
	[Fact]
	public void EnvelopesHoldTheUnlockedVenuesAndThePickStartsTheDate()
	{
		using TestGame game = AtEnvelopes(out FlowDatingAgency agency);
		EnvelopeScreen screen = agency.envelopeScreen;
		Envelope[] envelopes = Object.FindObjectsOfType<Envelope>().Where(e => e.dateLocation > 0).ToArray();
		Assert.Equal(Progression.restaurantsUnlocked.OrderBy(v => v), envelopes.Select(e => e.dateLocation).OrderBy(v => v));
		Assert.All(envelopes, e => Assert.Equal(ConversationData.restaurant_names[e.dateLocation][1], e.dateVenue));

		screen.EnvelopePressed(envelopes.First(e => e.dateLocation != 1));
		game.Run(60);
		Assert.False(screen.continueButton.gameObject.activeSelf);
		screen.EnvelopePressed(envelopes.First(e => e.dateLocation == 1));
		game.RunUntil(() => screen.continueButton.gameObject.activeSelf, 200);

		string stat = ConversationData.restaurant_names[1][0] + " Restaurant";
		float visits = Top.Stats.GetStatValue(stat);
		game.Command("call EnvelopeScreen ChooseRestaurant");
		Assert.Equal(1, Top.dateVenue);
		Assert.Equal(visits + 1, Top.Stats.GetStatValue(stat));
		// the salon is locked: on to the date
		Assert.Equal(3, Top.Instance.topStage);
	}

	// Job 34: paying to see every envelope's venue.
	[Fact]
	public void EnvelopeRevealCostsCoins()
	{
		using TestGame game = AtEnvelopes(out FlowDatingAgency agency);
		float cheated = Top.Stats.GetStatValue("Times Cheated");
		game.Command("call EnvelopeScreen Cheat");
		Assert.Equal(cheated, Top.Stats.GetStatValue("Times Cheated"));
		Player.AddCoins(20);
		game.Command("call EnvelopeScreen Cheat");
		Assert.Equal(cheated + 1, Top.Stats.GetStatValue("Times Cheated"));
		Assert.Equal(5u, Player.GetCoins());
	}

	internal static TestGame AtSalon(out FlowDatingAgency agency)
	{
		TestGame game = AtEnvelopes(out agency);
		// Shop purchases (job 22): the hair stylist and the cheap gifts.
		ShopScreen.UnlockItem(24);
		ShopScreen.UnlockItem(29);
		Envelope first = Object.FindObjectsOfType<Envelope>().First(e => e.dateLocation == 1);
		agency.envelopeScreen.EnvelopePressed(first);
		EnvelopeScreen screen = agency.envelopeScreen;
		game.RunUntil(() => screen.continueButton.gameObject.activeSelf, 200);
		game.Command("call EnvelopeScreen ChooseRestaurant");
		game.RunUntil(() => Top.Instance.innerStage == 4, 200);
		return game;
	}

	// Job 35
	[Fact]
	public void SalonOffersThreeHairstylesAndConfirmRestylesTheClientForCoinsAndTime()
	{
		using TestGame game = AtSalon(out FlowDatingAgency agency);
		SalonScreen salon = agency.salon;
		Assert.True(salon.gameObject.activeInHierarchy);
		int hairstyle = Top.client.hairstyle;
		game.Command("call SalonScreen ShowHairStyleOptions");
		game.Command("call SalonScreen Choice2");
		Character chosen = salon.newClientBody.character;
		Assert.NotSame(Top.client, chosen);
		Assert.NotEqual(hairstyle, chosen.hairstyle);
		Assert.Equal("-15", salon.finalTimeCostLabel.text);
		int cost = int.Parse(salon.finalCoinCostLabel.text);
		Player.AddCoins((uint)cost);
		int timeLeft = salon.clock.timeLeft;
		game.Command("call SalonScreen Confirm");
		Assert.Equal(chosen.hairstyle, Top.client.hairstyle);
		Assert.True(Top.client.clientUsedSalon);
		Assert.Equal(0u, Player.GetCoins());
		Assert.Equal(timeLeft - 15, salon.clock.timeLeft);
	}

	// Job 36
	[Fact]
	public void GiftListBuysAGiftThenTakesItOnTheDate()
	{
		using TestGame game = AtSalon(out FlowDatingAgency agency);
		GiftScreen gifts = agency.salon.giftScreenGUI;

		game.Command("call SalonScreen ShowGiftsList");
		GiftItemButton[] buttons = gifts.grid.GetComponentsInChildren<GiftItemButton>();
		string[][] cheap = ConversationData.gift_information.Skip(1).Where(r => r[6] == "1").ToArray();
		Assert.Equal(cheap.Length, buttons.Length);
		Assert.Equal(cheap.Select(r => ConversationData.gameText[r[0]]).OrderBy(n => n, StringComparer.CurrentCulture), buttons.Select(b => b.GiftInfo.name));

		GiftItemInformation gift = buttons[0].GiftInfo;
		buttons[0].Selected();
		Player.AddCoins((uint)gift.cost);
		game.Command("call GiftScreen DetailButtonPressed");
		Assert.Equal(1, Progression.giftsOwned[gift.itemNumber]);
		Assert.Equal(0u, Player.GetCoins());
		game.Command("call GiftScreen DetailButtonPressed");
		Assert.Equal(gift.itemNumber, Top.dateGiftNumber);
	}
}
