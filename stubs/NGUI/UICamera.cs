// Stand-in for NGUI's UICamera: keeps the last touch and the object it is over, and delivers UI events (OnClick, OnPress, OnDrag...) to objects as messages.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public GameObject current;
		public GameObject pressed;
		public Vector2 pos;
	}

	public static List<UICamera> list = new List<UICamera>();

	/// <summary>The camera that sends UI events (the last one enabled).</summary>
	public static UICamera current;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static Vector2 lastTouchPosition;
	public static Vector3 lastWorldPosition;

	protected void OnEnable()
	{
		list.Add(this);
		current = this;
	}

	protected void OnDisable()
	{
		list.Remove(this);
		if (current == this) current = list.Count > 0 ? list[list.Count - 1] : null;
	}

	/// <summary>
	/// Delivers a UI event to an active object as a message, with currentTouch over it, e.g.
	/// Notify(button, "OnClick", null) presses a button: UIButton, UIToggle, UIButtonMessage and the
	/// game's own OnClick handlers on that object all receive it.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		currentTouch.current = go;
		currentTouch.pos = lastTouchPosition;
		if (funcName == "OnPress" && obj is bool pressed) currentTouch.pressed = pressed ? go : null;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
