// Stand-in for NGUI's EventDelegate: a callback kept in a widget's event list (onClick, onChange, onFinished...) and run when the widget fires.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot;

	Callback callback;

	public EventDelegate() { }

	public EventDelegate(Callback call) { callback = call; }

	public bool isValid { get { return callback != null; } }

	public void Set(Callback call) { callback = call; }

	/// <summary>Runs the callback, unless its receiver is a destroyed engine object.</summary>
	public bool Execute()
	{
		if (callback == null) return false;
		UnityEngine.Object receiver = callback.Target as UnityEngine.Object;
		if (!ReferenceEquals(receiver, null) && receiver == null) return false;
		callback();
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj is Callback c) return callback == c;
		EventDelegate other = obj as EventDelegate;
		return other != null && (ReferenceEquals(this, other) || (callback != null && callback == other.callback));
	}

	public override int GetHashCode() { return callback != null ? callback.GetHashCode() : 0; }

	/// <summary>Runs every delegate in the list; one-shot ones are removed after running. The list may change while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { list.RemoveAt(i); continue; }
			del.Execute();
			if (i >= list.Count || list[i] != del) continue;
			if (del.oneShot) { list.RemoveAt(i); continue; }
			++i;
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		EventDelegate del = new EventDelegate(callback);
		Add(list, del, oneShot);
		return del;
	}

	/// <summary>Adds the delegate unless an equal one is already in the list.</summary>
	public static void Add(List<EventDelegate> list, EventDelegate del, bool oneShot = false)
	{
		if (list == null || del == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			if (del.Equals(list[i])) return;
		}
		del.oneShot = oneShot;
		list.Add(del);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
		}
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null || del == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (del.Equals(list[i])) { list.RemoveAt(i); return true; }
		}
		return false;
	}
}
