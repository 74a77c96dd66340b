/*
 * Plain data for one kitty message. KittyMessageInfo carries the text, the face expression, an
 * optional highlight rectangle (x, y, width, height) and an optional tap-icon position, each
 * turned on by its bool. KittyMessageUI gives placement, size and tap behaviour, with a top,
 * tap-to-continue preset and a middle, no-tap HUD preset.
 */
using UnityEngine;

public class KittyMessageInfo
{
    public string expression;
    public string messageText;
    public bool showHighlight;
    public Vector4 highlightRegion = Vector4.zero;
    public bool moveTapIcon;
    public Vector2 tapIconPosition = Vector2.zero;
}

public class KittyMessageUI
{
    public KittyMessageScreenPosition position;
    public Vector2 explicitPosition;
    public KittyMessageSize size;
    public bool tapToContinue;

    public static KittyMessageUI MakeDefault()
    {
        return new KittyMessageUI
        {
            position = KittyMessageScreenPosition.TopCenter,
            size = KittyMessageSize.Normal,
            tapToContinue = true
        };
    }

    public static KittyMessageUI MakeHUD()
    {
        return new KittyMessageUI
        {
            position = KittyMessageScreenPosition.MiddleCenter,
            size = KittyMessageSize.Normal,
            tapToContinue = false
        };
    }
}
