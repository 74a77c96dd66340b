/// <summary>
/// Names of rows of the Character_Data expressions sheet, for CharAnim.ChangeExpression.
/// </summary>
public static class Tags
{
	public const string expressionPlayerSurprised = "surprised player";
	public const string expressionPlayerDefault = "default player";
}
