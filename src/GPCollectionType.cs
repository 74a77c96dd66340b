/// <summary>
/// Global is 0 and friends is 1, the reverse of GCCollectionType's values.
/// </summary>
public enum GPCollectionType {
	GLOBAL 		= 0,
	FRIENDS 		= 1
}
