// Stand-in for the Windows Phone 8 plugin's PluginWP8.Cryptography namespace: Cryptography.cs still imports it but uses nothing from it.
namespace PluginWP8.Cryptography
{
	// Another assembly sees a namespace only through a type declared in it.
	internal static class NamespaceMarker
	{
	}
}
