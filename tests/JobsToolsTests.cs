/*
 * Tests for the debug menu, overlays and test scenes, the online database tools and the editor
 * exports. Each test starts its own TestGame and drives it with text commands: `load` opens a
 * scene by its root type, `call` runs a method, `key` and `click` send input, and `Run`/`RunUntil`
 * advance frames. Tests then check the live objects found by `Live`, the exceptions that
 * `ThrownIn` picks out by class, the files the tools write, and the documents that `Docs` reads
 * over HTTP from the game's local database. `FillDatabase` seeds 60 avatars for the tests that
 * download or count them. Tests that edit project text files restore them in `finally` blocks.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Web;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 66–89: the in-game debug menu, debug overlays and test letters, the test scenes (loaded in the host with
// `load <RootType>`), the online database test scenes and the editor tools.
public class JobsToolsTests
{
	/// <summary>
	/// Gets the object of type T that FindObjectOfType returns, which here is the one instance a
	/// just-loaded scene created.
	/// </summary>
	static T Live<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	// The exceptions thrown from the named game class (the blank scene's own gaps elsewhere are not the job's).
	static Exception[] ThrownIn(string type, int since = 0) { return EngineLoop.exceptions.Skip(since).Where(e => e.StackTrace != null && e.StackTrace.Contains(" " + type + ".")).ToArray(); }

	/// <summary>
	/// Reads every document in one database of the game's local server, using an `_all_docs`
	/// request with `include_docs=true` so each row carries its `id` and the full document under
	/// `doc`.
	/// </summary>
	internal static JsonArray Docs(TestGame game, string db)
	{
		using HttpClient http = new HttpClient();
		// Blocks on `.Result` so the helper stays synchronous and can be called from inside
		// `RunUntil` predicates, once per polled frame, each time with its own HttpClient.
		string json = http.GetStringAsync("http://127.0.0.1:" + game.db.Port + "/" + db + "/_all_docs?include_docs=true").Result;
		// Only the `rows` array is returned, so `Count` is the number of documents in the
		// database.
		return JsonNode.Parse(json)["rows"].AsArray();
	}

	/// <summary>The avatar test scene's y key: one test avatar per stereotype, gender and sexuality in the matchmaker database.</summary>
	static void FillDatabase(TestGame game)
	{
		// Waits up to 600 frames for all 60 uploads to be stored, then runs 30 more frames so the
		// scene can handle the server replies still pending. The 60 match the 60 distinct
		// stereotype, gender and sexuality keys that the avatar test checks.
		game.Command("load DatabaseTesting");
		game.Command("key y");
		game.RunUntil(() => Docs(game, "matchmaker").Count == 60, 600);
		game.Run(30);	// the last replies in
	}

	// ---- 66 in-game debug menu ----
	[Fact]
	public void DebugMenuExpoResetThenUploadsTheSaveAndStepsMinigames()
	{
		using TestGame game = TestGame.AtMainMenu();
		// Pauses first, because the debug button lives on the pause menu.
		game.Command("call Top Pause");
		game.Command("call PauseMenu PrivacyPolicy");
		// The debug button opens the panel; its buttons are wired by the scene alone, so they are pressed on it directly
		game.Command("call PauseMenu.debugMenuButton SendMessage OnClick");
		// The debug screen is reached through the live PauseMenu, which holds the panel.
		DebugPauseScreen debug = Live<PauseMenu>().debugScreen;
		Assert.True(debug.gameObject.activeInHierarchy);
		// With no mid-date minigame chosen, the label names the default flow.
		Assert.Equal("(default flow)", debug.middleMinigameLabel.text);

		// Stepping up turns the debug mid-date event on and picks an index. That index is read one
		// row down in `minigame_names`, because the sheet's row 0 is its header. Column 2 must say
		// "Mid" and column 1 is the name shown on the label.
		debug.MidMinigameUp();
		Assert.True(DebugPauseScreen.useDebugMidEvent);
		Assert.Equal("Mid", ConversationData.minigame_names[DebugPauseScreen.midDateEvent + 1][2]);
		Assert.Equal(ConversationData.minigame_names[DebugPauseScreen.midDateEvent + 1][1], debug.middleMinigameLabel.text);
		// Stepping back down from the first choice returns to -1, the value for the default flow.
		debug.MidMinigameDown();
		Assert.Equal(-1, DebugPauseScreen.midDateEvent);

		// The expo reset leaves a created character and a queue of 3.
		debug.ExpoReset();
		Assert.True(Player.createdCharacter);
		Assert.Equal(3, Top.queueSize);
		int reputation = Player.reputationTotal;
		// Each press of reputation up adds 15 to the total.
		debug.ReputationUp();
		Assert.Equal(reputation + 15, Player.reputationTotal);

		// The upload goes to the `savefiles` database. The stored `message` names its source, and
		// `save_data` must hold quoted text, so it cannot be empty.
		debug.UploadSaveFile();
		game.RunUntil(() => Docs(game, "savefiles").Count == 1, 300);
		JsonNode upload = Docs(game, "savefiles")[0]["doc"];
		Assert.Equal("Debug Menu - manual", (string)upload["message"]);
		Assert.Contains("\"", (string)upload["save_data"]);
		// The uploader object removes itself once the upload is done, within 30 frames.
		game.RunUntil(() => Live<UploadSaveFile>() == null, 30);
	}

	// ---- 67 debug overlays ----
	[Fact]
	public void DebugOverlaysToggleTheSafeFrameFillTheLoveBarAndListTheLetterScoring()
	{
		using TestGame game = TestGame.AtTitleScreen();
		// Top's DebugStuff hid itself at start (not the editor), so its button is pressed on the hidden object;
		// a second one (another scene's) destroys itself
		DebugStuff stuff = Top.Instance.debugStuff;
		// Top's DebugStuff starts hidden and debug mode starts off.
		Assert.False(stuff.gameObject.activeSelf);
		Assert.False(Top.isDebug);
		// Loads a second DebugStuff. After one frame its reference tests false, which is how a
		// destroyed UnityEngine.Object compares, so only Top's copy survives.
		DebugStuff duplicate = (DebugStuff)SceneLoader.LoadScene("DebugStuff", -1);
		game.Run(1);
		Assert.False(duplicate);
		// The safe-frame toggle turns debug mode on even though its object is inactive.
		stuff.ToggleSafeFrame();
		Assert.True(Top.isDebug);

		game.Command("load DebugLoveBar");
		// FillBar 75 shows as "75%" on the label and as 0.75 on the slider, compared to 3 decimal
		// places.
		game.Command("call DebugLoveBar FillBar 75");
		Assert.Equal("75%", Live<DebugLoveBar>().percentLabel.text);
		Assert.Equal(0.75f, Live<DebugLoveBar>().slider.value, 3);

		// DebugLetterScoring.UpdateUI as Analysis.CreateMatchedCoupleLetter calls it
		game.Command("load DebugLetterScoring");
		// Builds a client and candidate at random and scores them with a CharacterMatcher. It then
		// fills and updates a MatchedCoupleInformation from that matcher, the same inputs UpdateUI
		// receives in the game.
		Character client = ScriptableObject.CreateInstance<Character>(), candidate = ScriptableObject.CreateInstance<Character>();
		client.NewRandomCharacter();
		candidate.NewRandomCharacter();
		CharacterMatcher matcher = new CharacterMatcher();
		matcher.MatchCharacters(client, candidate);
		MatchedCoupleInformation couple = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		couple.client = client;
		couple.candidate = candidate;
		couple.PopulateFromMatcher(matcher);
		couple.UpdateRelationshipStatus();
		DebugLetterScoring scoring = Live<DebugLetterScoring>();
		scoring.UpdateUI(matcher, couple);
		// The outcome label starts with the couple's relationship status and then a bracketed
		// detail.
		Assert.StartsWith(couple.relationshipStatus + " (", scoring.dateOutcomeLabel.text);
		// Both "Total Match" labels must exist, one with each side's match score as a percentage.
		UILabel[] total = Object.FindObjectsOfType<UILabel>().Where(l => l.name == "Total Match").ToArray();
		Assert.Contains(total, l => l.text == couple.clientMatchScore + "%");
		Assert.Contains(total, l => l.text == couple.candidateMatchScore + "%");
		Assert.Contains(Object.FindObjectsOfType<UILabel>(), l => l.text.StartsWith("Job (" ));
		// the stats switch hides the rows with their panel
		game.Command("call DebugLetterScoring ToggleStats");
		// FindObjectsOfType skips inactive objects, so once the stats panel is hidden its rows are
		// no longer found.
		Assert.DoesNotContain(Object.FindObjectsOfType<UILabel>(), l => l.name == "Total Match");
		// Only DebugLetterScoring's own exceptions are checked; others from the scene are not part
		// of this test.
		Assert.Empty(ThrownIn("DebugLetterScoring"));
	}

	// ---- 68 test letters ----
	[Fact]
	public void TestLettersMakeOneSocialLetterAndADummyAvatarLetter()
	{
		using TestGame game = TestGame.AtMainMenu();
		// MakeDebugLetter is called twice but the social letter count rises by only one, so the
		// second call adds no letter.
		int before = Top.lettersFacebook.Count;
		game.Command("load FacebookInformationRetriever");
		game.Command("call FacebookInformationRetriever MakeDebugLetter");
		game.Command("call FacebookInformationRetriever MakeDebugLetter");
		Assert.Equal(before + 1, Top.lettersFacebook.Count);

		// Saves the exception and avatar letter counts first, so the first new letter is at index
		// `letters`.
		int exceptions = EngineLoop.exceptions.Count, letters = Top.lettersAvatar.Count;
		game.Command("load MailSubscreen");
		game.Command("call MailSubscreen CreateTestLetters");
		// CreateTestLetters must not raise any exception at all.
		Assert.Equal(exceptions, EngineLoop.exceptions.Count);
		// the dummy date: a first date (no other player's name), an American dish the avatar liked, paired off
		string text = Top.lettersAvatar[letters].letterText;
		Character date = Top.lettersAvatar[letters].GetOtherCharacter();
		Assert.StartsWith("Dear " + Player.character.customFirstName + ",", text);
		Assert.Contains("Your avatar went on a date with the ", text);
		Assert.Contains(" " + date.firstName + " " + date.lastName + ".", text);
		Assert.Contains(date.firstName + " ordered ", text);
		Assert.Contains(" for you. Delicious!", text);
		Assert.DoesNotContain("@", text);
	}

	// ---- 69 character testing ----
	[Fact]
	public void CharacterTestingBuildsSavesAndLoadsACharacterAndFailsTheSheetDownloadOffline()
	{
		using TestGame game = TestGame.AtTitleScreen();
		// The folder under Resources where SaveCharacter writes its `.txt` files.
		string saved = Application.dataPath + "/Resources/TextFiles/SavedCharacters/";
		// Seeds the database so DownloadCharacter later has an avatar to fetch.
		FillDatabase(game);	// avatars to download
		game.Command("load CharacterTesting");
		CharacterTesting testing = Live<CharacterTesting>();
		Assert.Empty(ThrownIn("CharacterTesting"));
		// The load list reads the saved characters folder, which includes the project's
		// Sample.txt.
		Assert.Contains("Sample.txt", testing.loadList.items);	// the project's saved test character
		Character shown = testing.testCharacter;
		// The big character view shows the very object in `testCharacter`, and the name input and
		// gender label are filled from it.
		Assert.Same(shown, testing.bigCharacter.character);
		Assert.Equal(shown.firstName + " " + shown.lastName, testing.bossNameInput.value);
		Assert.Equal(((Gender)shown.genderNumber).ToString("F"), testing.genGender.text);

		// A GUID keeps the saved file name unique to this run. The file is deleted right after it
		// is loaded back, before the assertion, so a failing check does not leave it behind.
		string name = "jobs-tools-" + Guid.NewGuid().ToString("N");
		game.Command("set CharacterTesting.saveInput value " + name);
		game.Command("call CharacterTesting SaveCharacter");
		Assert.Contains(name + ".txt", testing.loadList.items);
		// A fingerprint of the shown character: first name, face index and hairstyle index joined.
		// `shown` is the same object throughout, so loading must write back into it.
		string face = shown.firstName + shown.face + shown.hairstyle;
		game.Command("call CharacterTesting RandomCharacter");
		game.Command("set CharacterTesting.loadList value " + name + ".txt");
		game.Command("call CharacterTesting LoadCharacter");
		File.Delete(saved + name + ".txt");
		Assert.Equal(face, shown.firstName + shown.face + shown.hairstyle);
		game.Command("set CharacterTesting.loadList value Sample.txt");
		game.Command("call CharacterTesting LoadCharacter");
		// Sample.txt holds a character named Tom Thornwood.
		Assert.Equal("Tom Thornwood", shown.firstName + " " + shown.lastName);

		// a downloaded avatar: the feature labels are its own
		game.Command("call CharacterTesting DownloadCharacter");
		// Waits until the downloaded character is marked as a real avatar, then copies it into the
		// shown character.
		game.RunUntil(() => testing.onlineCharacter.realAvatar, 600);
		game.Command("call CharacterTesting PopulateOnlineCharacter");
		// Feature buttons 0, 1 and 7 show face, nose and eyes. Each label is column 0 of the
		// matching CharacterData row for the index the character uses.
		Assert.Equal(CharacterData.faces[testing.testCharacter.face][0], testing.featureButton[0].label.text);
		Assert.Equal(CharacterData.eyes[testing.testCharacter.eyes][0], testing.featureButton[7].label.text);
		Assert.Equal(CharacterData.noses[testing.testCharacter.nose][0], testing.featureButton[1].label.text);

		// With no sheet to reach, the update stays on its downloading message with nothing
		// downloaded, and it raises no exception.
		game.Command("call CharacterTesting UpdateSpreadsheets");
		game.Run(60);
		Assert.Equal("downloading character data", testing.debugLabel.text);
		Assert.Equal(0, testing.getCharData.downloaded);
		Assert.Empty(ThrownIn("CharacterTesting"));
	}

	// ---- 70 expressions testing, 72 compression, 74 waiter, 79 promo: character scenes ----
	[Fact]
	public void CharacterScenesBuildTheirCharacters()
	{
		using TestGame game = TestGame.AtTitleScreen();
		game.Command("load ExpressionsTesting");
		ExpressionsTesting expressions = Live<ExpressionsTesting>();
		Assert.Empty(ThrownIn("ExpressionsTesting"));
		// The first body has been generated at load.
		Assert.True(expressions.body[0].generated);
		// One step up each for expression, eyes and mouth must not throw.
		game.Command("call ExpressionsTesting ExpressionUp");
		game.Command("call ExpressionsTesting EyesUp");
		game.Command("call ExpressionsTesting MouthUp");
		Assert.Empty(ThrownIn("ExpressionsTesting"));

		// The compression scene's sprites all show one sprite of the characters' atlas
		game.Command("load CompressionTestScene");
		CompressionTestScene compression = Live<CompressionTestScene>();
		Assert.Empty(ThrownIn("CompressionTestScene"));
		Assert.True(compression.bodies[0].generated);
		// Exactly one distinct sprite name across all the compression scene's sprites.
		Assert.Single(compression.sprites.Select(s => s.spriteName).Distinct());

		game.Command("load WaiterTesting");
		Assert.Empty(ThrownIn("WaiterTesting"));
		// The waiter is shown, and the scene's restaurant number is the one set as the date venue.
		Assert.True(Live<WaiterTesting>().waiter.gameObject.activeInHierarchy);
		Assert.Equal(Live<WaiterTesting>().restaurantNumber, Top.dateVenue);
		// The bill and neutral moods must run without exceptions.
		game.Command("call WaiterTesting Bill");
		game.Command("call WaiterTesting Neutral");
		Assert.Empty(ThrownIn("WaiterTesting"));
	}

	// ---- 71 portrait atlas ----
	[Fact]
	public void PortraitTestingPutsThirtyCharactersInTheAtlasAndOnScreen()
	{
		using TestGame game = TestGame.AtTitleScreen();
		game.Command("load CharacterPortraitTesting");
		CharacterPortraitTesting testing = Live<CharacterPortraitTesting>();
		// AddCharacter keeps adding portraits over frames until the atlas holds 30 sprites, or 600
		// frames pass.
		game.Command("call CharacterPortraitTesting AddCharacter");
		UIAtlas atlas = testing.characterPortraitMaker.atlas;
		game.RunUntil(() => atlas.spriteList.Count == 30, 600);
		// FillScreen places one sprite per atlas entry, so there are 30.
		game.Command("call CharacterPortraitTesting FillScreen");
		Assert.Equal(30, testing.spriteArray.Count);
		Assert.Empty(ThrownIn("CharacterPortraitTesting"));
	}

	// ---- 73 restaurant testing ----
	[Fact]
	public void RestaurantTestingLoadsEachVenueByKey()
	{
		using TestGame game = TestGame.AtTitleScreen();
		game.Command("load RestaurantTesting");
		RestaurantTesting testing = Live<RestaurantTesting>();
		Assert.Empty(ThrownIn("RestaurantTesting"));
		// The venue background starts as a child named "background" of the background panel.
		Assert.NotNull(testing.backgroundPanel.transform.FindChild("background"));
		game.Command("key 3");	// the American diner, whose neon signs z stops and x starts
		game.Command("key z");
		game.Command("key x");
		Assert.Empty(ThrownIn("RestaurantTesting"));
		// Inactive children are counted too (`true`). Only one "background" remains after the
		// diner loads, so the old one is not left beside the new one.
		Assert.Single(testing.backgroundPanel.GetComponentsInChildren<Transform>(true).Where(t => t.name == "background"));
	}

	// ---- 75 name badge, 76 host-cat messages, 77 transitions ----
	[Fact]
	public void BadgeMessageAndTransitionScenesAnswerTheirKeys()
	{
		using TestGame game = TestGame.AtTitleScreen();
		game.Command("load NameBadgeTesting");
		Assert.Empty(ThrownIn("NameBadgeTesting"));
		// Four presses of s bring the reputation total to 1, and one press of a brings it back to
		// 0.
		game.Command("key s");
		game.Command("key s");
		game.Command("key s");
		game.Command("key s");
		Assert.Equal(1, Player.reputationTotal);
		game.Command("key a");
		Assert.Equal(0, Player.reputationTotal);
		// The point is the centre of the 1024 x 768 screen. The trailing 1 makes it the right
		// button.
		game.Command("click 512 384 1");	// the right button: reputation up by 7, animated
		Assert.Equal(7, Player.reputationTotal);
		game.Run(30);
		// Two left clicks of 80 XP each, with 90 frames each for the count-up, reach level 2 on
		// the badge.
		game.Command("click 512 384");	// the left button: 80 XP a click, counted up on the badge to a level up
		game.Run(90);
		game.Command("click 512 384");
		game.Run(90);
		NameBadge badge = Live<NameBadgeTesting>().nameBadge;
		Assert.Equal("2", badge.levelNumberText.text);
		// The `show` command prints the scene, and the badge's reputation text must appear in
		// quotes in that output.
		Assert.Contains("\"" + badge.reputationText.text + "\"", JobsShellTests.Logged(() => game.Command("show")));	// the reputation title, in its colour
		Assert.Empty(ThrownIn("NameBadgeTesting"));

		// Here every exception after this point counts, not only those from one class.
		int before = EngineLoop.exceptions.Count;
		game.Command("load KittyMessageTesting");
		KittyMessageTesting kitty = Live<KittyMessageTesting>();
		// Up and down step the message number by one, from 0 to 1 and back.
		game.Command("key up");
		Assert.Equal(1, kitty.messageNumber);
		game.Command("key down");
		Assert.Equal(0, kitty.messageNumber);
		game.Run(30);	// the glitzy bubble's lights tick
		Assert.Empty(EngineLoop.exceptions.Skip(before));

		game.Command("load TransitionTesting");
		TransitionTesting transitions = Live<TransitionTesting>();
		Assert.False(transitions.slideTransition.gameObject.activeSelf);
		game.Command("key q");
		Assert.True(transitions.slideTransition.gameObject.activeSelf);
		// 240 frames are 8 seconds, so at 30 frames a second. The slide's x must still be between
		// -960 and -1, off the left edge and not yet in.
		game.Run(240);	// 8 s in, still sliding in from off the left edge
		Assert.InRange(transitions.slideTransition.uiParent.transform.localPosition.x, -960f, -1f);
		game.RunUntil(() => !transitions.slideTransition.gameObject.activeSelf, 600);
		game.Command("key e");
		Assert.True(transitions.heartScaleTransition.gameObject.activeSelf);
		game.RunUntil(() => !transitions.heartScaleTransition.gameObject.activeSelf, 600);
		// Key r starts the multi-heart slide. Its "IN DONE" line must not be logged within 30
		// frames, since the hearts are still coming in from the left.
		Assert.DoesNotContain("IN DONE", JobsShellTests.Logged(() => { game.Command("key r"); game.Run(30); }));	// the hearts slide in from off the left edge
		game.RunUntil(() => !transitions.multiHeartSlide.gameObject.activeSelf, 600);
		Assert.Empty(ThrownIn("TransitionTesting"));
	}

	// ---- 78 fruit machine harness, 79 promo ----
	[Fact]
	public void FruitMachineHarnessAndPromoStart()
	{
		using TestGame game = TestGame.AtTitleScreen();
		game.Command("load Test");
		Assert.Empty(ThrownIn("FruitMachine"));
		Assert.Empty(ThrownIn("Test"));
		FruitMachine fm = Live<Test>().fruitMachine;
		// For each reel, the one item whose background is on, or null if none is. SingleOrDefault
		// throws if two are lit, so a reel may light at most one item.
		FruitMachineItem[] Lit() { return fm.wheelClass.Select(w => w.GetComponentsInChildren<FruitMachineItem>().SingleOrDefault(it => it.background.activeSelf)).ToArray(); }
		Assert.All(Lit(), Assert.Null);	// the filled reels light nothing till they are pulled
		// Spins as the lever does. The wait below closes any host-cat message that opens, which
		// could otherwise stop the reels, until every reel has lit an item or 900 frames pass.
		game.Command("call FruitMachine SpinWheels");	// the lever's pull
		game.RunUntil(() =>
		{
			if (Top.IsKittyMessageOpen()) game.Command("call TopKittyMessage HideMessage");
			return !Lit().Contains(null);
		}, 900);
		// each reel lights one of the player's topics, the one in its window, and picks it
		Assert.All(fm.wheelClass.Zip(Lit()), p =>
		{
			// The lit item sits at its reel window's height (3 decimal places), is one of the
			// player's topic icons, and is the subject the reel records.
			Assert.Equal(p.First.panel.transform.position.y, p.Second.transform.position.y, 3);
			Assert.Contains(p.Second.topicNumber, FruitMachineTopicSetup.GetIconArray());
			Assert.Equal(p.Second.buttonTopic, p.First.buttonSubject);
		});
		Assert.Empty(ThrownIn("FruitMachine"));

		game.Command("load Promo");
		Promo promo = Live<Promo>();
		// Counts exceptions from here, so ThrownIn("Promo", started) ignores those raised while
		// the scene loaded.
		int started = EngineLoop.exceptions.Count;
		game.Command("call Promo GenerateCharacters");
		Assert.Empty(ThrownIn("Promo", started));
		Assert.NotEmpty(promo.characters);
		// Each promo body is generated, active, and a copy rather than the prefab itself.
		Assert.All(promo.characters, body => Assert.True(body.generated && body.gameObject.activeSelf && body != promo.prefabBody));
	}

	// ---- 80 character match panel ----
	[Fact]
	public void CharacterMatchPanelShowsTheMatcherScoresSideBySide()
	{
		using TestGame game = TestGame.AtTitleScreen();
		game.Command("load CharacterMatch");
		Character left = ScriptableObject.CreateInstance<Character>(), right = ScriptableObject.CreateInstance<Character>();
		left.NewRandomCharacter();
		right.NewRandomCharacter();
		CharacterMatch panel = Live<CharacterMatch>();
		// The panel's scores are compared with a second CharacterMatcher run on the same pair.
		// Slot 0 on the left is the first character's job score, and slot 1 on the right is the
		// second character's first hobby.
		panel.MatchPersonalities(left, right);
		CharacterMatcher matcher = new CharacterMatcher();
		matcher.MatchCharacters(left, right);
		Assert.Equal(matcher.Character1.JobScore.ToString(), panel.leftScores[0].text);
		Assert.Equal(matcher.Character2.Hobby1.ToString(), panel.rightScores[1].text);

		// the trait lines compare the two characters' shown traits (the testing scene unlocks their talks)
		game.Command("load CharacterTesting");
		left.ResetClientData();
		right.ResetClientData();
		right.pRom = !left.pRom;
		panel.MatchPersonalities(left, right);
		Assert.Equal(ConversationData.gameText["#nomatchtext"], panel.bioMatch[4].text);
	}

	// ---- 81 avatar database testing ----
	[Fact]
	public void DatabaseTestingUploadsItsAvatarAndSendsItOnADate()
	{
		using TestGame game = TestGame.AtTitleScreen();
		game.Command("load DatabaseTesting");
		DatabaseTesting tool = Live<DatabaseTesting>();
		// Uploads the avatar on screen. The stored `character_data` is encrypted, so it is
		// decrypted and imported into a new Character to compare the name. The document id must
		// equal the avatar's online ID.
		game.Command("call DatabaseTesting Upload");	// the shown avatar, a generated one
		game.RunUntil(() => Docs(game, "matchmaker").Count == 1, 300);
		JsonNode uploaded = Docs(game, "matchmaker")[0];
		Character stored = ScriptableObject.CreateInstance<Character>();
		Assert.True(stored.OnlineImport(Cryptography.Decrypt((string)uploaded["doc"]["character_data"])));
		Assert.Equal(tool.bio.characterName.text, stored.firstName + " " + stored.lastName);
		Assert.Equal(tool.playerCharacter.onlineID, (string)uploaded["id"]);

		// The avatar with a fixed online ID is stored as "datedLOADS". With the 60 seeded by key y
		// and the first upload, that makes 62 documents.
		game.Command("call DatabaseTesting FillCharacterWithDates");	// the avatar with a fixed online ID
		game.Command("key y");
		game.RunUntil(() => Docs(game, "matchmaker").Count == 62, 600);
		Assert.Empty(ThrownIn("DatabaseTesting"));
		JsonArray docs = Docs(game, "matchmaker");
		Assert.Contains(docs, d => (string)d["id"] == "datedLOADS");
		// The 62 documents share 60 distinct stereotype, gender and sexuality keys.
		Assert.Equal(60, docs.Select(d => (string)d["doc"]["stereotype"] + d["doc"]["gender"] + d["doc"]["sexuality"]).Distinct().Count());

		// On a date the scene's own player character is the client, and the candidate is a
		// different Character.
		game.Command("call DatabaseTesting SendOnADate");
		MatchedCoupleInformation couple = Live<DatabaseTesting>().coupleInfo;
		Assert.Same(Live<DatabaseTesting>().playerCharacter, couple.client);
		Assert.NotSame(couple.client, couple.candidate);
		Assert.Empty(ThrownIn("DatabaseTesting"));
	}

	// ---- 82 database checker, 83 monitor, 84 number checks ----
	[Fact]
	public void DatabaseCheckerMonitorAndNumberChecksReadTheUploadedAvatar()
	{
		using TestGame game = TestGame.AtTitleScreen();
		FillDatabase(game);

		game.Command("load DatabaseCheckerScene");
		game.Command("call DatabaseCheckerScene ClearURL");
		// SearchDB reads the URL label, so `_all_docs` is typed into the input after clearing it.
		game.Command("set DatabaseCheckerScene.urlInput value _all_docs");	// typed: the search reads it off the URL label
		game.Command("call DatabaseCheckerScene SearchDB");
		OnlineDatabaseChecker checker = Live<OnlineDatabaseChecker>();
		game.RunUntil(() => !checker.IsRunning, 600);
		Assert.Equal(60, checker.characterList.Count);
		// One seeded avatar is a female (gender 1) of stereotype 9 with the last name "Johnson
		// 59".
		Assert.Contains(checker.characterList, c => c.customLastName == "Johnson 59" && c.genderNumber == 1 && c.stereotypeNumber == 9);
		// A second search must report 60 again, not add to the first count.
		game.Command("call DatabaseCheckerScene SearchDB");	// again: the same count
		game.RunUntil(() => !checker.IsRunning, 600);
		Assert.Equal(60, checker.count);

		game.Command("load DatabaseMonitorScene");
		DatabaseMonitorScene monitor = Live<DatabaseMonitorScene>();
		// One step up each in gender and stereotype picks a kind that the seed filled with exactly
		// one avatar.
		game.Command("call DatabaseMonitorScene GenderUp");
		game.Command("call DatabaseMonitorScene StereotypeUp");
		game.Command("call DatabaseMonitorScene DownloadStats");
		game.RunUntil(() => monitor.stats.gameObject.activeSelf, 300);
		Assert.Equal("1", monitor.NoOfAvatarsLabel.text);

		game.Command("load CheckDatabaseNumbers");
		game.Command("call CheckDatabaseNumbers StartStereotypeCountCheck");
		CheckDatabaseNumbers numbers = Live<CheckDatabaseNumbers>();
		game.RunUntil(() => numbers.stereotypeCountLabel.text == "Complete", 900);
		// The check writes one line per stereotype to a CSV in the working folder. Each line must
		// end with ",1,", one seeded avatar per stereotype for female gay.
		string[] counts = File.ReadAllLines("online-stereotype-count-for-Female-Gay.csv");
		Assert.Equal(10, counts.Length);
		Assert.All(counts, line => Assert.EndsWith(",1,", line));
	}

	// ---- 83 monitor: the use counts of one kind of avatar, rounded to the nearest whole use; a kind with none ----
	[Fact]
	public void DatabaseMonitorAveragesTheUseCountsAndShowsNoneForAKindWithNoAvatars()
	{
		using TestGame game = TestGame.AtTitleScreen();
		// Stores three Male/Straight/Edgy avatars used 1, 2 and 2 times. The monitor's first
		// selection is that kind and shows count 3, min 1, max 2, and average 2, since 5/3 ≈ 1.67
		// rounds to 2.
		using (HttpClient http = new HttpClient())
			foreach (int used in new[] { 1, 2, 2 })
				Assert.True(http.PostAsync("http://127.0.0.1:" + game.db.Port + "/matchmaker/", new StringContent("{\"gender\":\"Male\",\"sexuality\":\"Straight\",\"stereotype\":\"Edgy\",\"times_used\":" + used + "}")).Result.IsSuccessStatusCode);
		game.Command("load DatabaseMonitorScene");
		DatabaseMonitorScene monitor = Live<DatabaseMonitorScene>();
		game.Command("call DatabaseMonitorScene DownloadStats");
		game.RunUntil(() => monitor.stats.gameObject.activeSelf, 300);
		Assert.Equal(new[] { "3", "1", "2", "2" }, new[] { monitor.NoOfAvatarsLabel.text, monitor.minTimesUsedLabel.text, monitor.maxTimesUsedLabel.text, monitor.averageTimesUsedLabel.text });

		// The next gender has no avatars at all, so every label shows 0.
		game.Command("call DatabaseMonitorScene GenderUp");
		game.Command("call DatabaseMonitorScene DownloadStats");
		game.RunUntil(() => monitor.stats.gameObject.activeSelf, 300);
		Assert.Equal(new[] { "0", "0", "0", "0" }, new[] { monitor.NoOfAvatarsLabel.text, monitor.minTimesUsedLabel.text, monitor.maxTimesUsedLabel.text, monitor.averageTimesUsedLabel.text });
		Assert.Empty(ThrownIn("DatabaseMonitorScene"));
	}

	// ---- 85 player-stats DB test ----
	[Fact]
	public void StatDbTestingCreatesTenPlayersLinkedAsFriendsAndAPlayerForAnAvatar()
	{
		using TestGame game = TestGame.AtTitleScreen();
		FillDatabase(game);
		game.Command("load StatDBTesting");
		// the scene creates ten test players, then gives each of them all ten as friends
		game.RunUntil(() => Docs(game, "playerstats").Count == 10 && Docs(game, "playerstats").All(d => d["doc"]["friends"].AsObject().Count == 10), 900);
		JsonArray players = Docs(game, "playerstats");
		var ids = players.Select(d => (string)d["id"]).OrderBy(id => id);
		Assert.All(players, d => Assert.Equal(ids, d["doc"]["friends"].AsObject().Select(f => (string)f.Value).OrderBy(id => id)));

		// A stats entry created for the first seeded avatar's id adds an 11th player with that
		// online name.
		Live<StatDBTesting>().CreateDBEntry(new StatDBTestEntryData { id = (string)Docs(game, "matchmaker")[0]["id"], name = "Stat Tester", xp = 10 });
		game.RunUntil(() => Docs(game, "playerstats").Count == 11, 300);
		Assert.Contains(Docs(game, "playerstats"), d => (string)d["doc"]["online_name"] == "Stat Tester");
	}

	// ---- 86 download spreadsheets (no sheet published: each fails as with no network) ----
	[Fact]
	public void SpreadsheetDownloadFailsWithoutNetworkAndReloadsNothing()
	{
		using TestGame game = TestGame.AtTitleScreen();
		game.Command("load UpdateSpreadsheets");
		UpdateSpreadsheets update = Live<UpdateSpreadsheets>();
		// Keeps the current faces table to check that a failed download reloads nothing: the
		// reference must be unchanged.
		string[][] faces = CharacterData.faces;
		game.Command("call UpdateSpreadsheets UpdateTheSpreadsheets");
		game.Run(120);
		Assert.Equal(0, update.getCharData.downloaded);
		Assert.Equal(0, update.getConvData.downloaded);
		// Sheets are expected (total above 0) but none arrive, and the button stays on "Updating .
		// . .".
		Assert.True(update.getCharData.totalSheets > 0);
		Assert.Equal("Updating . . .", update.updateSpreadButton.GetComponentInChildren<UILabel>().text);
		Assert.Same(faces, CharacterData.faces);
		Assert.Empty(ThrownIn("GetCharacterData"));
		Assert.Empty(ThrownIn("GetConversationData"));
	}

	// ---- 86 download spreadsheets, every sheet of the character downloader published ----
	[Fact]
	public void SpreadsheetDownloadWritesTheChangedSheetAndReportsTheRestSame()
	{
		using TestGame game = TestGame.AtTitleScreen();
		game.Command("load UpdateSpreadsheets");
		GetCharacterData chars = Live<UpdateSpreadsheets>().getCharData;
		// Publishes the build's tables as the sheets the downloader names (a sheet's CSV ends without a line break), the
		// first with its last line changed; each URL array sits between its folder and its sheet names
		FieldInfo[] fields = typeof(GetCharacterData).GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
		string changed = null, original = null;
		// Starts at 1 and stops one short of the end so `i - 1` and `i + 1` are always valid
		// fields.
		for (int i = 1; i + 1 < fields.Length; i++)
		{
			if (!(fields[i].GetValue(chars) is string[] urls) || !urls[0].StartsWith("https://docs.google.com/")) continue;
			string[] names = (string[])fields[i + 1].GetValue(chars);
			for (int n = 0; n < urls.Length; n++)
			{
				string table = Application.dataPath + fields[i - 1].GetValue(chars) + names[n] + ".txt";
				// Drops the table's last character, its closing line break, because the published
				// CSV has none.
				string sheet = File.ReadAllText(table)[..^1];
				// Only the first table met is changed. Its path and full original text are kept
				// for the checks and for the restore in `finally`.
				if (changed == null) { changed = table; original = sheet + "\n"; sheet += " (changed)"; }
				// Each sheet is published as `Sheets/<key>/<gid>.csv` under persistentDataPath,
				// with key and gid taken from the sheet URL's query.
				NameValueCollection q = HttpUtility.ParseQueryString(new Uri(urls[n]).Query);
				Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Sheets", q["key"]));
				File.WriteAllText(Path.Combine(Application.persistentDataPath, "Sheets", q["key"], q["gid"] + ".csv"), sheet);
			}
		}
		try
		{
			string log = JobsShellTests.Logged(() =>
			{
				game.Command("call UpdateSpreadsheets UpdateTheSpreadsheets");
				// Waits until every sheet has been downloaded.
				game.RunUntil(() => chars.downloaded == chars.totalSheets, 300);
			});
			// The changed table is rewritten with the published text plus its line break restored.
			// It is reported as updated, and each of the other sheets is reported with a line
			// ending " same".
			Assert.Equal(original[..^1] + " (changed)\n", File.ReadAllText(changed));
			Assert.Contains(Path.GetFileNameWithoutExtension(changed) + " updated!", log);
			Assert.Equal(chars.totalSheets - 1, log.Split('\n').Count(l => l.EndsWith(" same")));
		}
		finally { File.WriteAllText(changed, original); }
	}

	// ---- 87 translation export ----
	[Fact]
	public void TranslationExportWritesTheEnglishTextFiles()
	{
		// a post-date comment with no lines for the one who left, and a quote in the text (escaped in its table)
		string table = Application.dataPath + "/Resources/TextFiles/DialogueOther/post_date_comments.txt";
		// Appends a row, id #postdate99, with five texts for the good outcome and five "Dumped"
		// texts for the bad one. Each good text holds escaped quotes.
		string original = File.ReadAllText(table);
		File.WriteAllText(table, original + "#postdate99,0,0,0,0,happy," + string.Join(",", Enumerable.Repeat("\"She said \\\"wow\\\"\"", 5)) + ",sad," + string.Join(",", Enumerable.Repeat("Dumped", 5)) + "\n");
		try
		{
			using TestGame game = TestGame.AtTitleScreen();
			game.Command("load TranslationExport");
			TranslationExport export = Live<TranslationExport>();
			// Exports into a fresh temp folder rather than the project.
			string dir = Directory.CreateTempSubdirectory("translation-export").FullName + "/";
			export.exportPath = dir;
			game.Command("call TranslationExport ExportAllEnglishToSpreadsheets");
			Assert.Empty(ThrownIn("TranslationExport"));
			// Misc.csv's header has one column per translation, so there is a single Spanish
			// column after english.
			Assert.Equal("hashcode,spreadsheet,english,Spanish", File.ReadLines(dir + "translationMaster/Misc.csv").First());	// a column for the one translation
			// the master file beside the category files; a quote in a text is doubled in its quoted field
			Assert.Contains("#postdate99a_good,\"She said \\\"\"wow\\\"\"\"", File.ReadLines(dir + "translationMaster/exportCSV_english.csv"));
			string[] comments = File.ReadAllLines(dir + "translationMaster/Other Text (Conversations).csv");
			// The first text column becomes suffix a under Normal, and the fifth becomes e under
			// Nerdy, each filed under Dialogue - Other/PostDateComments.
			Assert.Contains("#postdate99a_good,Dialogue - Other/PostDateComments,Normal,\"She said \\\"\"wow\\\"\"\",", comments);
			Assert.Contains("#postdate99e_bad_dumped,Dialogue - Other/PostDateComments,Nerdy,Dumped,", comments);
			// The row has no lines for the one who left, so no "bad_dumping" key is written.
			Assert.DoesNotContain(comments, l => l.StartsWith("#postdate99a_bad_dumping"));
		}
		finally { File.WriteAllText(table, original); }
	}

	// ---- 88 animation export ----
	[Fact]
	public void AnimationExportRescalesPositionCurvesByTheUiRootScale()
	{
		using TestGame game = TestGame.AtTitleScreen();
		game.Command("load LoveLifeAnimationExport");
		LoveLifeAnimationExport export = Live<LoveLifeAnimationExport>();
		// The scale the exporter applies, taken from the UIRoot above the character animation.
		Vector3 scale = export.characterAnimation.GetComponentInParent<UIRoot>().transform.localScale;
		string anims = Directory.CreateTempSubdirectory("anims").FullName + "/";
		export.animationFolder = anims;
		export.exportPath = anims + "out/";
		// A minimal animation file: one position keyframe (400, 80, 0), an empty scale curve list,
		// and two editor curves, one for position x (400) and one for scale x (2).
		File.WriteAllText(anims + "wave.anim", "AnimationClip:\n  m_PositionCurves:\n  - curve:\n      m_Curve:\n      - time: 0\n        value: {x: 400, y: 80, z: 0}\n  m_ScaleCurves: []\n"
			// the editor's curves, one a property, each named by the attribute line below its keyframes
			+ "  m_EditorCurves:\n  - curve:\n      m_Curve:\n      - time: 0\n        value: 400\n    attribute: m_LocalPosition.x\n    path: \n"
			+ "  - curve:\n      m_Curve:\n      - time: 0\n        value: 2\n    attribute: m_LocalScale.x\n    path: \n");
		export.Export();
		string written = File.ReadAllText(anims + "out/wave.anim");
		// Position values are multiplied by the root scale per axis. With a scale of 0.5, x = 400
		// would become 200.
		Assert.Contains("value: {x: " + 400 * scale.x + ", y: " + 80 * scale.y + ", z: 0}", written);
		// Scale curves, including the editor's scale x curve at 2, are written back unchanged.
		Assert.Contains("m_ScaleCurves: []", written);
		Assert.Contains("value: " + 400 * scale.x + "\n    attribute: m_LocalPosition.x", written);
		Assert.Contains("value: 2\n    attribute: m_LocalScale.x", written);
	}

	// ---- 89 interest/occupation tag analysis ----
	[Fact]
	public void TagAnalysisCountsTheOccupationTags()
	{
		using TestGame game = TestGame.AtTitleScreen();
		game.Command("load AnalyseInterests");
		game.Command("call AnalyseInterests SpitOutOccupationMetaData");
		game.Command("call AnalyseInterests SpitOutInterestsMetaData");
		string[] lines = File.ReadAllLines(Application.dataPath + "/Resources/TextFiles/Interests_Analysis/occupationMetadata.txt");
		// Counts the distinct tags across the occupations sheet, skipping its header row. Column 1
		// holds the tags, split on "/".
		int tags = CharacterData.occupations.Skip(1).SelectMany(r => r[1].Split('/')).Distinct().Count();
		Assert.Equal("NumberOfTags," + tags, lines[0]);
		// The first line gives the tag count, and there is one line per tag plus two more lines.
		Assert.Equal(tags, lines.Length - 2);
		// The third line is a tag and the number of occupations that carry it, counted here the
		// same way from the sheet.
		Assert.Equal(CharacterData.occupations.Skip(1).Count(r => r[1].Split('/').Contains(lines[2].Split(',')[0])).ToString(), lines[2].Split(',')[1]);
		// The interests export is only checked for the file it writes.
		Assert.True(File.Exists(Application.dataPath + "/Resources/TextFiles/Interests_Analysis/interestsMetadata.txt"));
	}
}
