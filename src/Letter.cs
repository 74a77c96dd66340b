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
	ChallengeLetter,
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
