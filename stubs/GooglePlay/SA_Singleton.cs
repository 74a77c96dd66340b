// Stand-in for Android Native / Ultimate Mobile's SA_Singleton<T>: one lazily made instance per manager type.
public abstract class SA_Singleton<T> where T : SA_Singleton<T>, new()
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
				_instance = new T();
			return _instance;
		}
	}
}
