/// <summary>
/// Six dialog outcomes, implicitly numbered 0 to 5 from YES to CLOSED.
/// </summary>
public enum AndroidDialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}
