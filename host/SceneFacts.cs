// Scene facts for the scene stand-in (SceneLoader.cs): what the game's code reads from its scenes and no rule
// derives, one a line, named after the field it fills: "Type.field", or "Holder.field.member" for a member of
// the object in the holder's field (of each, in an array; a prefab's Resources path: the game script the prefab
// holds). The value is the field's, or else:
// - for an array: a number, its length; a list, one fact a slot (a name: the slot's object and its group); and
//   "Type.field.group": a component type that each slot's group carries (a button);
// - for a field of an array's slots: a list, its value in each slot;
// - Self: the holder's own object; Live: the scene's live object of the field's type; Is: the object at a
//   field path (an array's: its slot in the same slot); In: sits in the object (a component's or a GameObject) of the
//   holder's other field (a slot in the same slot of it, a single part in the slot named), with the fact given (else
//   the other array's length); Shown: a part up from the start, with what it holds; Hidden: an object down from the start
//   (its holder's code shows it); Children: an object's children;
//   With: the object holds components of those types, whose members' facts are "Holder.field.Type.member"; Calls: the
//   holder's method (or a script's beside it) in an event list; Shows: an event list shows the object at a field path;
// - Place: where the object sits in its holder, for the physics stand-in, and its collider; Pegs: children at places.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SceneFacts
{
	public static readonly object Self = new object(), Live = new object(), Shown = new object(), Hidden = new object();
	public sealed class Is { public string path; }
	public sealed class In { public string field; public int slot; public object fact; }
	public sealed class Calls { public string method; }
	public sealed class Shows { public string path; }
	public sealed class With
	{
		public readonly Type[] types;
		public With(params Type[] types) { this.types = types; }
	}
	public sealed class Children
	{
		public readonly int count;
		public readonly Type[] types;
		public Children(int count, params Type[] types) { this.count = count; this.types = types; }
	}
	/// <summary>A place in pixels of the UI root (its 720 pixels span 2 world units) and the collider there: a box of that
	/// side or a 2D circle of that radius, a trigger or not; held: with a 2D body kept still (kinematic).</summary>
	public sealed class Place { public float x, y, box, circle; public bool trigger, held; }
	/// <summary>Children at places, each with its place's collider and just the components of those types.</summary>
	public sealed class Pegs
	{
		public readonly Place[] places;
		public readonly Type[] types;
		public Pegs(Place[] places, params Type[] types) { this.places = places; this.types = types; }
	}

	static readonly Dictionary<string, object> facts = new Dictionary<string, object>
	{
		// Top's managers
		["Top.characterAtlas1.spriteList"] = Sprites("body01", "body02", "body03"),	// the characters' atlas holds their art (body.txt's bodies here)
		["LoadingScreen.kitty.noSFX"] = true,	// the loading screen's host cat is silent (the next area's sound tools are not loaded yet)
		["LoadingScreen.loadingScreen"] = Self,	// the loading panel is the loading screen's own object
		["LoadingScreen.kitty.bubble"] = Shown,	// its tip bubble is up in the cat, which the code shows and hides
		["PauseMenu.musicButtons"] = 2,	// a volume's down and up
		["PauseMenu.sfxButtons"] = 2,
		["PauseMenu.voxButtons"] = 2,
		["PauseMenu.kitty"] = Shown,	// the pause screens' host cats and bubbles are up, their tips tweened in
		["OptionsPauseScreen.smallKitty"] = Shown,
		["QuitGameScreen.smallKitty"] = Shown,
		["KittyMessageTitle.label"] = new In { field = "bubbleSprite" },	// the title's text sits in its bubble,
		["KittyMessageTitle.bubbleSprite.spriteName"] = "speechbubble",	// which the glitzy frame finds by name
		["SmallKitty.bubble.bubbleSprite.spriteName"] = "speechbubble",	// a host cat's bubble too, which the glitzy frame lights up
		["PauseMenu.debugMenuButton.onClick"] = new Shows { path = "PauseMenu.debugScreen" },	// the debug button opens the debug menu
		["KittyMessageGlitzyBubble.lightsParent"] = new Children(32, typeof(UISprite)),	// 13 lights a row, 3 a side
		// main menu
		["CreateScreenStereotype.stereotypeButtons"] = Names("Button ", 1, 10),	// a stereotype each, "Button N" read as N - 1
		["CreateScreenChoice.characterButton"] = Names("", 1, 3),	// the three looks sit in slots "1".."3"
		["CreateScreenChoice.characterBody"] = Names("", 1, 3),
		["CreateScreenOnline.toggle.onChange"] = new Calls { method = "OnToggleChanged" },	// the online opt-in toggles call their screens
		["PlayerProfileScreen.onlineToggle.onChange"] = new Calls { method = "OnOnlineToggleChanged" },
		["BioTabs.tabButtons"] = 4,	// a bio's four tabs
		["MailSubscreen.tabButtons"] = 3,
		["MailSubscreen.deleteMailItem"] = new In { field = "deleteDialog" },	// the letter to delete sits in its dialog
		["OnlineHighScoresScreen.highscoreButtonPrefab"] = new In { field = "highscoreTableParent" },	// the friends' table's row template (so its rows) in the table,
		["OnlineHighScoresScreen.comparisonPersonalityParent"] = new In { field = "friendComparisonParent" },	// the comparison's two views in it,
		["OnlineHighScoresScreen.comparisonStatsParent"] = new In { field = "friendComparisonParent" },
		["OnlineHighScoresScreen.yourBio"] = new In { field = "comparisonPersonalityParent" },	// the two bios in its personality view
		["OnlineHighScoresScreen.otherBio"] = new In { field = "comparisonPersonalityParent" },
		["AppearanceProgressBar.segments"] = 5,	// face, hair, eyes, head decor, clothes
		["PersonalityProgressBar.segments"] = 5,	// a personality category each
		["MapSubscreen.buildings"] = Enumerable.Range(0, Player.playerTownOrder.Length)	// a building a place in the town order, five a row, each tapped on its own
			.Select(i => new Place { x = -400f + 200f * (i % 5), y = 100f - 200f * (i / 5), box = 150f }).ToArray(),
		["MapBuilding.stereotypeIndex"] = Enumerable.Range(0, Player.playerTownOrder.Length).ToArray(),	// building i stands for stereotype i (Populate moves it to its place in the town order)
		["SwapProfileScreen.profileButton"] = 3,	// a save slot each
		["ShopScreen.shopButtonPrefab"] = new In { field = "grid" },	// the shop's button template sits in its grid,
		["ShopButton.shopScreen"] = Live,	// wired to the shop, as its copies are
		// agency
		["CandidateDatabase.databaseButtons"] = 6,	// a page of the database
		["DatabaseTabs.tabButtons"] = 8,	// a tab a page, eight pages
		["DatabaseTabs.buttonSprites"] = 8,
		["DatabaseTabs.tabLabel"] = 8,
		["EnvelopeScreen.envelopeConfigurations"] = Names("", 2, 15),	// a layout per envelope count, named after it,
		["EnvelopePositioner.row1Amount"] = Rows(0),	// its envelopes five a row
		["EnvelopePositioner.row2Amount"] = Rows(1),
		["EnvelopePositioner.row3Amount"] = Rows(2),
		["EnvelopePositioner.row1Transform.localPosition"] = new Vector3(-280f, 160f),	// the rows' first places, 160 pixels apart down the screen,
		["EnvelopePositioner.row2Transform.localPosition"] = new Vector3(-280f, 0f),
		["EnvelopePositioner.row3Transform.localPosition"] = new Vector3(-280f, -160f),
		["EnvelopePositioner.horizontalOffset"] = 140f,	// and an envelope every 140 pixels along its row
		["HotSeatScreen.candidateBio"] = Shown,	// the match's bio stands beside the client's (nothing shows these bios)
		["SalonScreen.candidateBio"] = Shown,
		["HotSeatScreen.candidateStereotypeSprite"] = new In { field = "candidateStereotypeUIAnimation" },	// the candidate's stereotype in what its reveal shows
		["HotSeatScreen.candidateStereotypeLabel"] = new In { field = "candidateStereotypeUIAnimation" },
		["HotSeatScreen.candidateStereotypeRevealCostLabel"] = new In { field = "candidateStereotypeRevealButton" },	// the reveal's price on its button
		["SalonScreen.candidateStereotypeSprite"] = new In { field = "candidateStereotypeUIAnimation" },
		["SalonScreen.candidateStereotypeLabel"] = new In { field = "candidateStereotypeUIAnimation" },
		["SalonScreen.candidateStereotypeRevealCostLabel"] = new In { field = "candidateStereotypeRevealButton" },
		["SalonScreen.coinCostLabel"] = new In { field = "optionsGUI" },	// the three options' prices and colours in the options view
		["SalonScreen.timeCostLabel"] = new In { field = "optionsGUI" },
		["SalonScreen.hairColourLabel"] = new In { field = "optionsGUI" },
		["SalonScreen.mannequinBody"] = 3,	// the salon's three options
		["SalonScreen.salonStereotypeButtons"] = Names("", 1, 10),	// the stereotype grid, "1".."10",
		["SalonStereotypeButton.stereotypeKey"] = new[] { 0, 1, 2, 3, 6, 5, 4, 7, 8, 9 }.Select(i => "#stereo0" + i).ToArray(),	// slots 4 and 6 swapped, as the grid reads them
		["GiftScreen.grid"] = new With(typeof(UIScrollView)),	// the gift list's grid scrolls
		["SalonColouristScreen.hairColourButtons"] = 5,	// colour_hair_*.csv's six colours less the current one
		["GiftItemButton.costLabel"] = new In { field = "costParentGO" },	// a gift row's price and count in what shows them
		["GiftItemButton.amountOwnedLabel"] = new In { field = "ownedParentGO" },
		// date
		["RestaurantPrefabs/American/American - background"] = typeof(AmericanBackgroundAnimation),	// the diner's background blinks its neon signs
		["FadeAnim.blackTween.onFinished"] = new Calls { method = "HalfWay" },	// the restaurant's fade turns at dark and ends
		["SpotTheDifferenceGame.fadeAnim"] = new Is { path = "RestaurantFlow.fadeAnim" },	// the restaurant's one fade
		["FadeAnim.giftEvent"] = new In { field = "restaurantFlow" },	// the gift box sits in the restaurant, not in the fade that hides it at the meal,
		["GiftConversation.giftEvent"] = new Is { path = "RestaurantFlow.fadeAnim.giftEvent" },	// and the gift conversation shows it
		["Menu.buttonText"] = Names("", 1, 5),	// the five dishes' buttons, named "1".."5" (their on-screen place + 1)
		["Menu.buttonText.group"] = typeof(UIButton),	// each a button
		["Menu.questionButtonBackground"] = Names("", 1, 5),	// and their question buttons, likewise
		["Menu.questionButtonCoin"] = 5,	// a coin on each, till its dish is revealed,
		["Menu.questionCostLabel"] = new In { field = "questionButtonCoin" },	// with the question's price
		["FruitMachine.wheel"] = 3,	// three reels, the transforms that the spin moves,
		["FruitMachine.wheelClass"] = new In { field = "wheel" },	// each with its reel script in it,
		["FruitMachineWheel.parentObject"] = new Is { path = "FruitMachine.wheel" },	// which nudges the same transform,
		["FruitMachineWheel.panel"] = new In { field = "fruitMachine" },	// and its window, still in the machine at the reels' rest place
		["FruitMachineWheel.upButtonCostLabel"] = new In { field = "upButton" },	// and its nudges' prices on their buttons
		["FruitMachineWheel.downButtonCostLabel"] = new In { field = "downButton" },
		["FruitMachineWheel.itemPrefab"] = new With(typeof(UIButtonMessage)),	// a topic's tap
		["FruitMachineWheel.itemPrefab.UIButtonMessage.functionName"] = "ChooseConversation",	// chooses it
		["FruitMachineItem.background"] = new With(typeof(UISprite)),	// the frame lit behind the topic a reel stops on
		["FruitMachineItem.background.UISprite.spriteName"] = "fruit_machine_lit",
		["FruitMachine.wheelStartVelocity"] = 20f,	// the reels start at 2000 pixels a second (velocity x 100)
		["FruitMachine.wheelStopInterval"] = new[] { 1f, 0.5f, 0.5f },	// and slow one by one: the first after 1 s, each next 0.5 s after the last stopped
		["WheelOfFortune.cheatCostLabel"] = new In { field = "cheatButton" },	// the respin's price sits on its button
		["ChildhoodMemories.cheatButtonLabel"] = new In { field = "cheatButton" },	// and the mini-games' cheats' prices on theirs
		["ChocolateBoxGame.cheatButtonLabel"] = new In { field = "cheatButton" },
		["DessertChoice.cheatCostLabel"] = new In { field = "cheatButton" },
		["FindInDarkLineUp.cheatCostLabel"] = new In { field = "cheatButton" },
		["FindInPictureGame.cheatButtonCoinLabel"] = new In { field = "cheatButton" },
		["LineUp.cheatCostLabel"] = new In { field = "cheatButton" },
		["PerfumeUI.cheatCostLabel"] = new In { field = "cheatButton" },
		["Phone.cheatCostLabel"] = new In { field = "cheatButton" },
		["RockPaperScissors.cheatCostLabel"] = new In { field = "cheatButton" },
		["SelfiePhone.cheatCostLabel"] = new In { field = "cheatButton" },
		["SimonSays.cheatCostLabel"] = new In { field = "cheatButton" },
		["SpotTheDifferenceGame.cheatCostLabel"] = new In { field = "cheatButton" },
		["TipTheWaiterUI.cheatCostLabel"] = new In { field = "cheatButton" },
		["RememberNameUI.removeNameCostLabel"] = new In { field = "removeNameButton" },	// as the name removal's on its button
		["WheelOfFortune.segment"] = 12,	// the lie wheel's twelve segments,
		["WheelOfFortune.wheel"] = new Pegs(Ring(12, 300f)),	// a peg at each bound of the twelve 30° bands that CheckWheelPosition reads, the first at the top
		["WheelOfFortune.wheelArrow"] = new Place { y = 340f, box = 80f },	// the pointer over the top peg, its collider's foot (Start reads bounds.min.y) on the pegs' circle
		["AnalysisAnimation.coinsTotalTweenAlpha.onFinished"] = new Calls { method = "TotalCoinsFadedIn" },	// the analysis runs on as its tweens end: the coin lines after the total,
		["Analysis.coinsParentObject"] = new With(typeof(TweenAlpha)),	// the ID card once the coins fade out,
		["Analysis.coinsParentObject.TweenAlpha.onFinished"] = new Calls { method = "ShowCard" },
		["Analysis.xpRepParentObject"] = new With(typeof(TweenAlpha)),	// the XP or reputation once the card is in,
		["Analysis.xpRepParentObject.TweenAlpha.onFinished"] = new Calls { method = "OnIDCardVisible" },
		["Analysis.xpTweenAlpha.onFinished"] = new Calls { method = "XPFadedIn" },	// and the count of each once it is in
		["Analysis.reputationTweenAlpha.onFinished"] = new Calls { method = "ReputationFadedIn" },
		["NegativeScoringEffect.lightningBolts"] = 4,
		["Strikes.strikeIcons"] = 3,	// three strike marks, which the code lights or dims
		["Strikes.strikeIcons.spriteName"] = "strike",
		["MakeWaiter.leftArmMale"] = new In { field = "maleUniform" },	// a waiter's arms in the uniform the code shows
		["MakeWaiter.rightArmMale"] = new In { field = "maleUniform" },
		["MakeWaiter.leftArmFemale"] = new In { field = "femaleUniform" },
		["MakeWaiter.rightArmFemale"] = new In { field = "femaleUniform" },
		["SpotTheDifferenceGame.buttons"] = 6,	// a button a part of the look,
		["SpotTheDifferenceButton.appearance"] = Enum.GetValues(typeof(SpotTheDifferenceGame.AppearanceType)),	// in their order,
		["SpotTheDifferenceGame.confirmButton"] = new In { field = "uiParent" },	// with the confirm and the cheat in the UI that the fade hides
		["SpotTheDifferenceGame.cheatButton"] = new In { field = "uiParent" },
		["ChoiceBubble.choiceButton"] = 5,	// up to five answers (Button1..Button5),
		["ChoiceBubble.buttonLabel"] = new In { field = "choiceButton" },	// each one's text and sprites in its button,
		["ChoiceBubble.backgroundSprite"] = new In { field = "choiceButton" },
		["ChoiceBubble.truthSprite"] = new In { field = "choiceButton" },
		["ChoiceBubble.answerSprite"] = new In { field = "choiceButton" },
		["ChoiceBubble.truthLabel"] = new In { field = "truthSprite" },	// its truth tag's text in the tag
		["FinalChoiceBubble.choiceButton"] = 3,
		["LineUp.waiterButtons"] = Names("Button ", 1, 3),	// three buttons, "Button N" read as slot N - 1,
		["LineUp.lineupCharacter"] = new In { field = "waiterButtons", fact = new[] { Shown, Shown, Shown } },	// a waiter in each, standing from the start,
		["LineUp.buttonLabel"] = new In { field = "waiterButtons" },	// with its label, cross and background
		["LineUp.crossSprite"] = new In { field = "waiterButtons" },
		["LineUp.buttonBackground"] = new In { field = "waiterButtons" },
		["FindInDarkLineUp.waiterButtons"] = Names("Button ", 1, 3),
		["FindInDarkLineUp.lineupCharacter"] = new In { field = "waiterButtons" },
		["FindInDarkLineUp.buttonLabel"] = new In { field = "waiterButtons" },
		["FindInDarkLineUp.crossSprite"] = new In { field = "waiterButtons" },
		["FindInDarkLineUp.buttonBackground"] = new In { field = "waiterButtons" },
		["FindInPictureTarget.gameCamera"] = Live,	// the picture is drawn by the (orthographic) UI camera,
		["FindInPictureGame.target"] = new Place { box = 1600f },	// and the target's collider covers it: a tap there counts where it lies on the candidate
		["FindInPictureGame.characterParent"] = new In { field = "pictureParentObject" },	// the picture's seats in the picture
		["DessertChoice.dessertButton"] = Names("Button", 1, 6),	// up to six desserts, "ButtonN" read as slot N - 1
		["SpiderGame.spiderGameParentObject"] = Hidden,	// the spider game's parts are down till it starts,
		["SpiderGame.spider"] = new In { field = "spiderGameParentObject" },	// the spider, its web and its buttons among them;
		["Spider.moveStartPosition"] = new Vector3(0f, -150f),	// the spider lands mid-table,
		["Spider.jumpOffTablePosition"] = new Vector3(260f, -150f),	// and runs to the table's edge on the candidate's side
		["SelfiePhone.characterBody"] = 2,	// the client and the candidate
		["SelfiePhone.perfectLabel"] = new In { field = "perfectSprite" },	// the photo's verdict on the light the cheat shows
		["Phone.phoneButtons"] = Names("", 0, 9),	// the keypad, each button named after its digit (NumberButton reads it)
		["TipTheWaiterUI.buttons"] = 4,	// four tips, one right
		["TipTheWaiterUI.button1Label"] = new In { field = "buttons" },	// each tip's amount on its button
		["TipTheWaiterUI.button2Label"] = new In { field = "buttons", slot = 1 },
		["TipTheWaiterUI.button3Label"] = new In { field = "buttons", slot = 2 },
		["TipTheWaiterUI.button4Label"] = new In { field = "buttons", slot = 3 },
		["SimonSays.button"] = Names("Button", 1, 9),	// the chef's nine compliments, "ButtonN" read as N - 1
		["ChocolateBoxGame.chocolateArray"] = 12,	// four by three
		["SplitTheBillGame.heads"] = 2,	// the client's and the candidate's
		["SplitTheBillGame.scaleLight"] = 2,
		["SplitTheBillGame.portraitBackground"] = 2,
		["SplitTheBillGame.bonusCoins"] = 3,	// one a gold peg
		["SplitTheBillGame.pegConfigurations"] = new object[] { Board(4), Board(5), Board(6) },	// a board a difficulty, a row more a level; three of its pegs turn gold
		["SplitTheBillGame.coinPrefab"] = new Place { circle = 15f, held = true },	// a coin at rest until DropCoin lets it fall
		["SplitTheBillGame.dropperTweenPosition.from"] = new Vector3(-200f, 320f),	// the dropper swings over the board's top
		["SplitTheBillGame.dropperTweenPosition.to"] = new Vector3(200f, 320f),
		["SplitTheBillGame.dropperTweenPosition.style"] = UITweener.Style.PingPong,
		["SplitTheBillGame.dropperCoinSpawnTransform"] = new In { field = "dropperTweenPosition" },	// with the coins' spawn point
		["SplitTheBillGame.leftScale"] = new Place { x = -150f, y = -300f, circle = 150f, trigger = true },	// the client's scale under the board's left half,
		["SplitTheBillGame.rightScale"] = new Place { x = 150f, y = -300f, circle = 150f, trigger = true },	// the candidate's under its right half
		// test scenes
		["ExpressionsTesting.body"] = 2,
		["CharacterMatch.leftBio"] = Shown,	// the test scenes' bios stand from the start (nothing shows them)
		["CharacterMatch.rightBio"] = Shown,
		["CharacterTesting.bio"] = Shown,
		["DatabaseTesting.bio"] = Shown,
		["DatabaseCheckerScene.bio"] = new In { field = "detailViewObject", fact = Shown },	// the checker's bio stands in its detail view, with its body and buttons,
		["DatabaseCheckerScene.characterBody"] = new In { field = "detailViewObject" },
		["DatabaseCheckerScene.uploadButton"] = new In { field = "detailViewObject" },
		["DatabaseCheckerScene.sendOnDateButton"] = new In { field = "detailViewObject" },
		["DatabaseCheckerScene.backButton"] = new In { field = "detailViewObject" },
		["DatabaseCheckerScene.tableGrid"] = new In { field = "tableObject" },	// its table's grid in the table, with the row template (so its rows) in the grid
		["DatabaseCheckerScene.tableItemPrefab"] = new In { field = "tableGrid" },
		["CharacterTesting.featureButton"] = 16,
		["CharacterTesting.colourButton"] = 6,
		["WaiterTesting.waiter"] = Shown,	// the test waiter stands from the start (only the date's flow shows a waiter)
		["DatabaseCheckerScene.urlInput.label"] = new Is { path = "DatabaseCheckerScene.urlLabel" },	// the checker's URL input shows on its label
		["TransitionHorizontalSlide.offscreenPositionLeft"] = -960f,	// the slide starts and ends a screen width (960 UI pixels at 1024x768) off the middle, just off the screen
		["TransitionHorizontalSlide.offscreenPositionRight"] = 960f,
		["TransitionMultiHeartSlide.offscreenPositionLeft"] = -960f,	// the hearts too
		["TransitionMultiHeartSlide.offscreenPositionRight"] = 960f,
		["TranslationExport.newLanguages"] = new[] { GameLanguage.Spanish.ToString() },	// the game's one translation (TextFiles/Translation/Spanish)
		["CompressionTestScene.sprites.atlas"] = new Is { path = "Top.characterAtlas1" },	// each sprite draws from the characters' atlas
		["CharacterPortraitTesting.testSprite.atlas"] = new Is { path = "CharacterPortraitTesting.characterPortraitMaker.atlas" },	// the portraits
		["DebugLetterScoring.informationObject"] = new In { field = "uiElementsObject" },	// the letter scoring's stats panel in its debug UI
		["DebugLetterScoring.dateOutcomeLabel"] = new In { field = "uiElementsObject" },	// beside the grade (so showing the UI keeps the panel's state),
		["DebugLetterScoring.categoryNameLabel"] = new In { field = "informationObject" },	// the rows' templates in the panel
		["DebugLetterScoring.clientNameLabel"] = new In { field = "informationObject" },
		["DebugLetterScoring.candidateNameLabel"] = new In { field = "informationObject" },
	};

	public static object Get(string key) { return facts.TryGetValue(key, out object v) ? v : null; }

	/// <summary>Trigger pegs round a wheel's centre, radius out, the first at the top.</summary>
	static Place[] Ring(int count, float radius)
	{
		return Enumerable.Range(0, count).Select(k => 2f * MathF.PI * k / count)
			.Select(a => new Place { x = -radius * MathF.Sin(a), y = radius * MathF.Cos(a), box = 40f, trigger = true }).ToArray();
	}

	/// <summary>A pachinko board: rows of pegs 60 pixels apart from 200 above the centre down, every other row shifted by half.</summary>
	static Pegs Board(int rows)
	{
		return new Pegs(Enumerable.Range(0, rows).SelectMany(r => Enumerable.Range(0, 7 - r % 2)
			.Select(c => new Place { x = -180f + 30f * (r % 2) + 60f * c, y = 200f - 60f * r, circle = 10f })).ToArray(), typeof(UISprite), typeof(PachinkoPeg));
	}

	static int[] Rows(int row) { return Enumerable.Range(2, 14).Select(n => Math.Clamp(n - 5 * row, 0, 5)).ToArray(); }

	static List<UISpriteData> Sprites(params string[] names) { return names.Select(n => new UISpriteData { name = n }).ToList(); }

	static string[] Names(string prefix, int first, int last) { return Enumerable.Range(first, last - first + 1).Select(i => prefix + i).ToArray(); }
}
