/// <summary>
/// Request kinds are gift 1 and wish 2, so no member has the value 0.
/// </summary>
public enum GPGameRequestType {
	TYPE_GIFT  = 1,
	TYPE_WISH  = 2
}
