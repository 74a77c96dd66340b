/// <summary>
/// Two achievement kinds: standard as 0 and incremental as 1.
/// </summary>
public enum GPAchievementType {
	TYPE_STANDARD,
	TYPE_INCREMENTAL
}
