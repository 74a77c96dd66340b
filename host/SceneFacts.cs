// Scene facts for the scene stand-in (SceneLoader.cs): what the game's code reads from its scenes and no rule
// derives, one a line, named after the field it fills ("Type.field", or "Holder.field.member" for a member of
// the object in that field). A number is an array's length; names are an array's slots (the slot's object and
// the group it sits in); a value list gives a field of each slot of an array, by slot; Self is the holder's own
// object; any other value is the field's.
using System.Collections.Generic;
using System.Linq;

public static class SceneFacts
{
	public static readonly object Self = new object();
	/// <summary>A widget that sits in the group of the holder's other widget in that field.</summary>
	public sealed class With { public string field; }
	/// <summary>An object holding that many children, each with a component of that type.</summary>
	public sealed class Children { public int count; public System.Type type; }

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
		["SalonScreen.salonStereotypeButtons"] = Names("", 1, 10),	// the stereotype grid, "1".."10"
		["SalonStereotypeButton.stereotypeKey"] = new[] { 0, 1, 2, 3, 6, 5, 4, 7, 8, 9 }.Select(i => "#stereo0" + i).ToArray(),	// slots 4 and 6 swapped, as the grid reads them
		["SalonColouristScreen.hairColourButtons"] = 5,	// colour_hair_*.csv's six colours less the current one
		["MapSubscreen.buildings"] = Player.playerTownOrder.Length,	// a building per place in the town order
		["SimonSays.button"] = Names("Button", 1, 9),	// the chef's nine compliments, "ButtonN" read as N - 1
		["ChocolateBoxGame.chocolateArray"] = 12,	// the box's twelve chocolates
		["KittyMessageTitle.bubbleSprite"] = new With { field = "label" },	// the title's bubble and label share a group,
		["KittyMessageTitle.bubbleSprite.spriteName"] = "speechbubble",	// where the glitzy frame finds the bubble by name
		["KittyMessageGlitzyBubble.lightsParent"] = new Children { count = 32, type = typeof(UISprite) },	// 13 lights a row, 3 a side
	};

	public static object Get(string key) { return facts.TryGetValue(key, out object v) ? v : null; }

	static int[] Rows(int row) { return Enumerable.Range(2, 14).Select(n => System.Math.Clamp(n - 5 * row, 0, 5)).ToArray(); }

	static string[] Names(string prefix, int first, int last) { return Enumerable.Range(first, last - first + 1).Select(i => prefix + i).ToArray(); }
}
