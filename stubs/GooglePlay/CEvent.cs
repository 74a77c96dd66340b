// Stand-in for Stan's Assets' CEvent (UnionAssets.FLE), the event object their handlers receive; the game only names the type.
namespace UnionAssets.FLE
{
	public class CEvent
	{
	}
}
