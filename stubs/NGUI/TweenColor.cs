// Stand-in for NGUI's TweenColor: tweens the colour of the widget on its object (or the first one below it).
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;
	bool mSearched;
	Color mValue = Color.white;

	UIWidget widget
	{
		get
		{
			if (!mSearched)
			{
				mSearched = true;
				mWidget = NGUITools.FindOn<UIWidget>(gameObject);
				if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			}
			return mWidget;
		}
	}

	public Color value
	{
		get { return widget != null ? widget.color : mValue; }
		set
		{
			mValue = value;
			if (widget != null) widget.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}
}
