/// <summary>
/// Friends is 0 and global is 1, the reverse of GPCollectionType's values.
/// </summary>
public enum GCCollectionType {
	GLOBAL 		= 1,
	FRIENDS 		= 0
}
