#region ========= using ==========


#endregion

#region ========== other classes =============

// used to create, and restore letters
public enum TypeOfLetter
{
	/// <summary>
	/// Values are implicit and positional, so inserting or reordering members renumbers every later
	/// one.
	/// </summary>
	CoupleLetter,
	AvatarLetter,
	FacebookLetter,
	ValteLinLetter,
	// The couple letters' reward chain in LetterSubscreen (stamp, XP and reputation, gift)
	ChallengeLetter = CoupleLetter,
}

internal enum LetterType
{
	Positive,
	Negative,
	Engaged,
	Married,
	House,
	Baby,
}

#endregion
