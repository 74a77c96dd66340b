/// <summary>
/// Plain enums for language, player profile, messages, shop state, screen flow and the prize wheel,
/// each numbered from zero in declaration order.
/// </summary>
public enum GameLanguage
{
	English,
	Spanish,
	Czech,
	Japanese,
}

public enum Gender
{
	Male,
	Female,
}

public enum HighscoreTimespan
{
	Weekly,
	AllTime,
}

public enum KittyFaceType
{
	Neutral,
	Positive,
	SuperPositive,
	Negative,
	SuperNegative,
	Ridiculous,
	NoKitty,
}

public enum KittyMessageBubble
{
	Speech,
	Title,
	Multiline,
	BubbleBelow,
}

public enum KittyMessageScreenPosition
{
	None,
	TopCenter,
	MiddleCenter,
	BottomCenter,
	BottomLeft,
	Explicit,
}

public enum KittyMessageSize
{
	Normal,
	Large,
}

public enum KittyMessageType
{
	Unknown,
	Comment,
	Tutorial,
	HUD,
	NewPlayer,
}

public enum LocalDataUpdateType
{
	None,
	StatsOnly,
	Daily,
	Weekly,
}

/// <summary>
/// The nine values form a three-by-three grid read row by row, so UpperLeft is 0, Middle is 4 and
/// LowerRight is 8.
/// </summary>
public enum ScreenPosition
{
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight,
}

public enum Sexuality
{
	Straight,
	Gay,
	Bisexual,
}

/// <summary>
/// Implicit values run from 0 for Locked to 3 for Purchased, so inserting a member shifts the
/// numbers of every later one.
/// </summary>
public enum ShopItemState
{
	Locked,
	UnlockedNew,
	Unlocked,
	Purchased,
}

public enum StereoType
{
	Edgy,
	Vintage,
	Hippy,
	Chic,
	Arty,
	Practical,
	Sporty,
	Glam,
	Geeky,
	Hipster,
}

public enum TopFlow
{
	TitleScreen,
	MainMenu,
	DatingAgency,
	Date,
	GameComplete,
	CreditsScreen,
}

public enum WheelArrowAnimation
{
	Off,
	Sequence,
}

public enum WheelDirection
{
	Unknown,
	Clockwise,
	Counter_Clockwise,
}
