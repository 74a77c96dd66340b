/// <summary>
/// Card suits.
/// </summary>
public enum CardSuits
{
    /// <summary>
    /// Implicit values from Diamonds 0 to Clubs 3; inserting a member renumbers the rest.
    /// </summary>
    Diamonds,
    Hearts,
    Spades,
    Clubs
}
