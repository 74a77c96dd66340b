// Stand-in for the Prime31 plugins' namespace: RateGamePopup.cs and PlayerProfileScreen.cs still import it but use nothing from it.
namespace Prime31
{
	// Another assembly sees a namespace only through a type declared in it.
	internal static class NamespaceMarker
	{
	}
}
