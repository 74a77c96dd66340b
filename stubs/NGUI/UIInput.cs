// Stand-in for NGUI's UIInput: a text field; holds its value (shown on its label, or the default text when empty), runs onChange when it changes and onSubmit on Submit().
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose onChange/onSubmit list is running.</summary>
	public static UIInput current;

	public UILabel label;
	/// <summary>The object that gets the focus on Tab.</summary>
	public GameObject selectOnTab;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";

	public bool isSelected { get; set; }

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (v == mValue) return;
			mValue = v;
			UpdateLabel();
			Run(onChange);
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	public void RemoveFocus() { isSelected = false; }

	/// <summary>What pressing Return does: runs onSubmit.</summary>
	public void Submit() { Run(onSubmit); }

	void UpdateLabel()
	{
		if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText;
	}

	void Run(List<EventDelegate> list)
	{
		UIInput before = current;
		current = this;
		EventDelegate.Execute(list);
		current = before;
	}
}
