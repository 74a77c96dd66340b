// Stand-in for NGUI's UIButton: runs its onClick list when clicked (OnClick, sent by UICamera.Notify or called directly) and tints/swaps its target's sprite by state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>The button whose onClick list is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>The object whose widget shows the button's colour and sprite; the button's own widget is used when it has none.</summary>
	public GameObject tweenTarget;
	public Color disabledColor = Color.grey;

	[SerializeField] Color mDefaultColor = Color.white;
	[SerializeField] string mNormalSprite;

	T TargetWidget<T>() where T : UIWidget
	{
		T w = NGUITools.FindOn<T>(tweenTarget);
		return w != null ? w : NGUITools.FindOn<T>(gameObject);
	}

	public Color defaultColor
	{
		get { return mDefaultColor; }
		set
		{
			mDefaultColor = value;
			if (isEnabled) Tint(value);
		}
	}

	/// <summary>The sprite shown in the normal state; setting it shows it on the target sprite.</summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = TargetWidget<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	/// <summary>A button is enabled when the component is and its collider (if any) is; disabling greys it out.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = NGUITools.FindOn<Collider>(gameObject);
			return col == null || col.enabled;
		}
		set
		{
			Collider col = NGUITools.FindOn<Collider>(gameObject);
			if (col != null) col.enabled = value;
			else enabled = value;
			Tint(value ? mDefaultColor : disabledColor);
		}
	}

	void Tint(Color c)
	{
		UIWidget w = TargetWidget<UIWidget>();
		if (w != null) w.color = c;
	}

	/// <summary>The click: runs onClick while the button is enabled.</summary>
	public void OnClick()
	{
		if (!isEnabled) return;
		UIButton before = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = before;
	}
}
