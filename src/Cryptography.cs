/*
 * Wraps the plugin's string encryption; Decrypt hands back null or empty input without calling the
 * plugin.
 */
using PluginWP8.Cryptography;
public static class Cryptography
{
    public static string Encrypt(string value)
    {
        return PluginInterface.Encrypt(value);
    }

    public static string Decrypt(string value)
    {
		if(!string.IsNullOrEmpty(value))
        	return PluginInterface.Decrypt(value);
        return value;
    }
}
