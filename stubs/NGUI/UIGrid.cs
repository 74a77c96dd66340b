// Stand-in for NGUI's UIGrid: lays its children out in cells by setting their local positions.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	/// <summary>Cells per row (Horizontal) or per column (Vertical); 0 means one unbroken line.</summary>
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	/// <summary>Set it to have the grid lay itself out on its next Update.</summary>
	public bool repositionNow;
	public OnReposition onReposition;
	public System.Comparison<Transform> onCustomSort;

	protected void Start() { Reposition(); }

	protected void Update()
	{
		if (repositionNow) Reposition();
	}

	/// <summary>The children to lay out, in layout order.</summary>
	public BetterList<Transform> GetChildList()
	{
		BetterList<Transform> list = new BetterList<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
		return list;
	}

	/// <summary>Puts the children in cells from the grid's origin: rightwards then down (Horizontal), or down then rightwards (Vertical).</summary>
	public void Reposition()
	{
		repositionNow = false;
		BetterList<Transform> list = GetChildList();
		int along = 0, across = 0;
		for (int i = 0; i < list.size; ++i)
		{
			Transform t = list[i];
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * along, -cellHeight * across, z)
				: new Vector3(cellWidth * across, -cellHeight * along, z);
			if (++along >= maxPerLine && maxPerLine > 0)
			{
				along = 0;
				++across;
			}
		}
		if (onReposition != null) onReposition();
	}
}
