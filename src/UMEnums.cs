/// <summary>
/// Explicit codes for connection state and for the ad engine chosen on each platform.
/// </summary>
public enum UM_ConnectionState
{
	UNDEFINED = 0,
	CONNECTING = 1,
	CONNECTED = 2,
	DISCONNECTED = 3,
}

public enum UM_IOSAdEngineOprions
{
	iAdAppNetwork = 0,
	GoogleMobileAd = 1,
}

public enum UM_WP8AdEngineOprions
{
	GoogleMobileAd = 0,
}
