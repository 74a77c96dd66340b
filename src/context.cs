/// <summary>
/// Where a made-up character is shown. CharacterAssets.RandomiseCharacterAssets(context, ...) fills
/// the looks such a character was not given.
/// </summary>
public enum context { RESTAURANT };
