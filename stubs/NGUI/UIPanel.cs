// Stand-in for NGUI's UIPanel: holds the alpha, depth and clipping (kind, region, offset) of a group of widgets; draws nothing.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;

	public int depth;

	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

	/// <summary>Centre x, y and size width, height of the clipped area.</summary>
	public Vector4 baseClipRegion;

	public Vector2 clipOffset;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
