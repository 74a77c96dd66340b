/// <summary>
/// Explicitly numbered results and options for iOS dialogs, date pickers, gallery image formats,
/// purchases and iAd placement.
/// </summary>
public enum GameCenterDataSendType
{
	RELIABLE = 0,
	UNRELIABLE = 1,
}

public enum IOSDateTimePickerMode
{
	Time = 1,
	Date = 2,
	DateAndTime = 3,
	CountdownTimer = 4,
}

public enum IOSDialogResult
{
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
}

public enum IOSGalleryLoadImageFormat
{
	PNG = 0,
	JPEG = 1,
}

public enum InAppPurchaseState
{
	Purchased = 0,
	Failed = 1,
	Deferred = 2,
	Restored = 3,
}

public enum iAdGravity
{
	TOP = 0,
	BOTTOM = 1,
}

/// <summary>
/// Matches IOSDialogResult value for value and adds CLOSED as 5.
/// </summary>
public enum MNDialogResult
{
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
	CLOSED = 5,
}
