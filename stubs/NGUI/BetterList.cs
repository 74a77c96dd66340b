// Stand-in for NGUI's BetterList<T>: a growable list exposing its item count as `size`.
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	readonly List<T> items = new List<T>();

	/// <summary>
	/// Read-only here; NGUI's BetterList makes size a writable field beside a public buffer array.
	/// </summary>
	public int size { get { return items.Count; } }

	public T this[int i]
	{
		get { return items[i]; }
		set { items[i] = value; }
	}

	public void Add(T item) { items.Add(item); }
	public void Insert(int index, T item) { items.Insert(index, item); }
	public bool Remove(T item) { return items.Remove(item); }
	public void RemoveAt(int index) { items.RemoveAt(index); }
	public bool Contains(T item) { return items.Contains(item); }
	public int IndexOf(T item) { return items.IndexOf(item); }
	public void Clear() { items.Clear(); }
	public T[] ToArray() { return items.ToArray(); }
	public void Sort(System.Comparison<T> comparer) { items.Sort(comparer); }

	public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
}
