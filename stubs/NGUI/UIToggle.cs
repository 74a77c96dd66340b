// Stand-in for NGUI's UIToggle: a checkbox or radio option; holds its value, switches off the others of its group and runs onChange when the value changes. A click (OnClick) flips it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();

	/// <summary>The toggle whose onChange list is running.</summary>
	public static UIToggle current;

	/// <summary>Toggles sharing a non-zero group act as radio buttons.</summary>
	public int group;
	/// <summary>Shown (alpha 1) while the toggle is on, hidden (alpha 0) while off.</summary>
	public UIWidget activeSprite;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set { Set(value); }
	}

	protected void OnEnable() { list.Add(this); }

	protected void OnDisable() { list.Remove(this); }

	/// <summary>The click: turns the toggle over, except that a chosen radio option stays chosen.</summary>
	public void OnClick()
	{
		if (!enabled) return;
		if (mIsActive && group != 0 && !optionCanBeNone) return;
		value = !mIsActive;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != null && other != this && other.group == group) other.Set(false);
			}
		}
		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;

		UIToggle before = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = before;
	}
}
