/// <summary>
/// Mini-game ids as RestaurantFlow starts them and Progression.miniGamesFailed stores them; the
/// minigame_names row of a game is its id + 1.
/// </summary>
public enum MiniGame
{
	ExPartner = 0,
	Spider = 1,
	StifleAFart = 2,
	ChildhoodMemories = 3,
	Flirting = 4,
	SpotTheDifference = 5,
	RememberName = 6,
	DessertTrolley = 7,
	HangingOut = 8,
	GetTheBill = 9,
	PhoneATaxi = 10,
	TipTheWaiter = 11,
	SplitTheBill = 12,
	ComplimentsToChef = 13,
	ChocolateBox = 14,
	FindInTheDark = 15,
	TakeASelfie = 16,
	SprayPerfume = 17
}
