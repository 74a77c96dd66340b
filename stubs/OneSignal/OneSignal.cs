// Stand-in for the OneSignal push plugin's OneSignal class: the game names only its log-level enum and notification delegate (in OneSignalPlatform); nothing sends or receives a push.
using System.Collections.Generic;

public class OneSignal
{
	public enum LOG_LEVEL { NONE, ERROR, WARN, INFO, DEBUG, VERBOSE }

	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
}
