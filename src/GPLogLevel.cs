/// <summary>
/// Log levels numbered 0 to 3 from VERBOSE to ERROR.
/// </summary>
public enum GPLogLevel
{
	VERBOSE  = 0,
	INFO  = 1,
	WARNING  = 2,
	ERROR  = 3
}
