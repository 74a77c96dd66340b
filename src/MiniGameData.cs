/// <summary>
/// The mini-games a new game opens with, one middle and one end game, both unlocked by restaurant
/// 1 in type_progression.
/// </summary>
public enum MiniGameData
{
	Catcher = 0,
	FoodBlast = 9
}
