/// <summary>
/// Exposes the bundle version as one read-only static string.
/// </summary>
public static class CurrentBundleVersion 
{
    public static readonly string version = "1.29.1";
}
