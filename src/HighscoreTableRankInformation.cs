/// <summary>
/// Holds the player's current and previous rank in a named table, the table's length, and the
/// neighbouring entries.
/// </summary>
public class HighscoreTableRankInformation
{
    public int currentRank;
    public int previousRank;
    public int tableLength;
    public HighscoreEntryData playerAbove;
    public HighscoreEntryData playerBelow;
    public string tableName;
}
