// Scene facts for the scene stand-in (SceneLoader.cs): what the game's code reads from its scenes and no rule
// derives, one a line, named after the field it fills ("Type.field", or "Holder.field.member" for a member of
// the object in that field). For an array, a number is its length and a list holds a fact for each slot (a name:
// the slot's object and the group it sits in); for a field of an array's slots, a list holds its value in each
// slot; Self is the holder's own object; Live, the scene's live object of the field's type; In, the object
// of another field of the holder, where this one sits; Children, an object's children; any other value is the field's.
using System.Collections.Generic;
using System.Linq;

public static class SceneFacts
{
	public static readonly object Self = new object();
	/// <summary>The scene's live object of the field's type.</summary>
	public static readonly object Live = new object();
	/// <summary>The object at that field path ("Type.field.field…") from the script of that type that the holder sits in.</summary>
	public sealed class Is { public string path; }
	/// <summary>A call of the holder's method, in an event list (a tween's onFinished), as the inspector wires it.</summary>
	public sealed class Calls { public string method; }
	/// <summary>An object that sits directly in the object of the holder's other field.</summary>
	public sealed class In { public string field; }
	/// <summary>An object holding that many children, each with just the components of those types.</summary>
	public sealed class Children
	{
		public readonly int count;
		public readonly System.Type[] types;
		public Children(int count, params System.Type[] types) { this.count = count; this.types = types; }
	}

	static readonly Dictionary<string, object> facts = new Dictionary<string, object>
	{
		["LoadingScreen.kitty.noSFX"] = true,	// the loading screen's host cat is silent (the next area's sound tools are not loaded yet)
		["LoadingScreen.loadingScreen"] = Self,	// the loading panel is the loading screen's own object
		["CreateScreenStereotype.stereotypeButtons"] = Names("Button ", 1, 10),	// one per stereotype, "Button N" read as N - 1; labels "#stereo00".."#stereo09"
		["CreateScreenChoice.characterButton"] = Names("", 1, 3),	// the three looks sit in slots "1".."3"
		["CreateScreenChoice.characterBody"] = Names("", 1, 3),
		["EnvelopeScreen.envelopeConfigurations"] = Names("", 2, 15),	// a layout per envelope count, named after it
		["EnvelopePositioner.row1Amount"] = Rows(0),	// each layout's envelopes, five a row
		["EnvelopePositioner.row2Amount"] = Rows(1),
		["EnvelopePositioner.row3Amount"] = Rows(2),
		["FadeAnim.blackTween.onFinished"] = new Calls { method = "HalfWay" },	// the restaurant's fade turns at dark and ends
		["SpotTheDifferenceGame.fadeAnim"] = new Is { path = "RestaurantFlow.fadeAnim" },	// the restaurant's one fade
		["GiftConversation.giftEvent"] = new Is { path = "RestaurantFlow.fadeAnim.giftEvent" },	// the gift box that the fade hides
		["SpotTheDifferenceGame.buttons"] = 6,	// a button per part of the look,
		["SpotTheDifferenceButton.appearance"] = System.Enum.GetValues(typeof(SpotTheDifferenceGame.AppearanceType)),	// in their order
		["LineUp.lineupCharacter"] = 3,	// three waiters,
		["LineUp.waiterButtons"] = Names("Button ", 1, 3),	// pressed by name, "Button N" read as slot N - 1
		["FindInDarkLineUp.lineupCharacter"] = 3,
		["FindInDarkLineUp.waiterButtons"] = Names("Button ", 1, 3),
		["DessertChoice.dessertButton"] = Names("Button", 1, 6),	// up to six desserts, "ButtonN" read as slot N - 1
		["CandidateDatabase.databaseButtons"] = 6,
		["CharacterPortraitTesting.testSprite.atlas"] = new Is { path = "CharacterPortraitTesting.characterPortraitMaker.atlas" },	// the test sprite shows the portraits	// a page of the database
		["ShopScreen.shopButtonPrefab"] = new In { field = "grid" },	// the shop's button template sits in its grid,
		["ShopButton.shopScreen"] = Live,	// wired to the shop, as its copies are
		["SalonScreen.salonStereotypeButtons"] = Names("", 1, 10),	// the stereotype grid, "1".."10"
		["SalonStereotypeButton.stereotypeKey"] = new[] { 0, 1, 2, 3, 6, 5, 4, 7, 8, 9 }.Select(i => "#stereo0" + i).ToArray(),	// slots 4 and 6 swapped, as the grid reads them
		["SalonColouristScreen.hairColourButtons"] = 5,	// colour_hair_*.csv's six colours less the current one
		["MapSubscreen.buildings"] = Player.playerTownOrder.Length,	// a building per place in the town order
		["SimonSays.button"] = Names("Button", 1, 9),	// the chef's nine compliments, "ButtonN" read as N - 1
		["ChocolateBoxGame.chocolateArray"] = 12,	// the box's twelve chocolates, four by three
		["SplitTheBillGame.heads"] = 2,	// the client's and the candidate's
		["SplitTheBillGame.scaleLight"] = 2,
		["SplitTheBillGame.portraitBackground"] = 2,
		["SplitTheBillGame.bonusCoins"] = 3,	// one a gold peg
		["SplitTheBillGame.pegConfigurations"] = Same(3, new Children(3, typeof(UISprite), typeof(UnityEngine.CircleCollider2D))),	// a peg board per difficulty, three gold pegs on each
		["KittyMessageTitle.label"] = new In { field = "bubbleSprite" },	// the title's text sits in its bubble,
		["KittyMessageTitle.bubbleSprite.spriteName"] = "speechbubble",	// which the glitzy frame finds by name
		["KittyMessageGlitzyBubble.lightsParent"] = new Children(32, typeof(UISprite)),	// 13 lights a row, 3 a side
	};

	public static object Get(string key) { return facts.TryGetValue(key, out object v) ? v : null; }

	static object[] Same(int n, object slot) { return Enumerable.Repeat(slot, n).ToArray(); }

	static int[] Rows(int row) { return Enumerable.Range(2, 14).Select(n => System.Math.Clamp(n - 5 * row, 0, 5)).ToArray(); }

	static string[] Names(string prefix, int first, int last) { return Enumerable.Range(first, last - first + 1).Select(i => prefix + i).ToArray(); }
}
