/**
 * Represents the connection state of the Google Play Services instance.   
 */
public enum GPConnectionState {
	/// <summary>
	/// Implicit values from 0, rising in the listed order.
	/// </summary>
	STATE_UNCONFIGURED,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED	
}
