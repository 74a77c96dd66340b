// Stand-in for NGUI's NGUIMath: the bounds of all widgets under a transform, from their rectangles.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>Bounds of the active widgets under trans, in trans's own space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return WidgetBounds(trans, trans, false);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return WidgetBounds(trans, trans, considerInactive);
	}

	/// <summary>Bounds of the active widgets under trans, in world space.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return WidgetBounds(trans, null, false);
	}

	static Bounds WidgetBounds(Transform content, Transform relativeTo, bool considerInactive)
	{
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		if (content == null) return b;
		bool any = false;
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!considerInactive && !w.enabled) continue;
			Vector3[] corners = w.worldCorners;
			for (int c = 0; c < 4; ++c)
			{
				Vector3 v = relativeTo != null ? relativeTo.InverseTransformPoint(corners[c]) : corners[c];
				if (!any) { b = new Bounds(v, Vector3.zero); any = true; }
				else b.Encapsulate(v);
			}
		}
		return b;
	}
}
