// Stand-in for NGUI's UIScrollView: moves its content (its own local position and its panel's clip offset) and returns it to where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPosition;
	Vector2 mStartClipOffset;
	bool mStartKept;
	bool mPressed;

	UIPanel panel { get { return NGUITools.FindOn<UIPanel>(gameObject); } }

	void KeepStart()
	{
		if (mStartKept) return;
		mStartKept = true;
		mStartPosition = transform.localPosition;
		UIPanel p = panel;
		if (p != null) mStartClipOffset = p.clipOffset;
	}

	protected void Awake() { KeepStart(); }

	/// <summary>Back to the position the content had when the view started.</summary>
	public void ResetPosition()
	{
		KeepStart();
		StopSpring();
		transform.localPosition = mStartPosition;
		UIPanel p = panel;
		if (p != null) p.clipOffset = mStartClipOffset;
	}

	public void MoveRelative(Vector3 relative)
	{
		KeepStart();
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	/// <summary>Moves by a world-space offset.</summary>
	public void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = transform.InverseTransformPoint(absolute);
		Vector3 b = transform.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	/// <summary>A press stops any spring still moving the content.</summary>
	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed) StopSpring();
	}

	/// <summary>Scroll bars follow the content bounds against the clip area; with no clip area here there is nothing to update.</summary>
	public void UpdateScrollbars() { }

	public void UpdateScrollbars(bool recalculateBounds) { }

	void StopSpring()
	{
		SpringPanel sp = NGUITools.FindOn<SpringPanel>(gameObject);
		if (sp != null) sp.enabled = false;
	}
}
