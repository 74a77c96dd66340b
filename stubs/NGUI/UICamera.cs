// Stand-in for NGUI's UICamera: keeps the last touch and the object it is over, and delivers UI events (OnClick, OnPress, OnDrag...) to objects as messages;
// a mouse button pressed (Input) taps the object whose collider is under the pointer.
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

	/// <summary>The tap: in the frame a mouse button goes down, the object whose collider is under the pointer is pressed, released and clicked, as a finger there
	/// (by the first camera alone, which handles the events of all).</summary>
	void Update()
	{
		if (list[0] != this || (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1))) return;
		lastTouchPosition = Input.mousePosition;
		GameObject hit = Raycast(Input.mousePosition);
		if (hit == null) return;
		Notify(hit, "OnPress", true);
		Notify(hit, "OnPress", false);
		Notify(hit, "OnClick", null);
	}

	/// <summary>The object whose enabled collider lies under a screen point, seen through the camera that draws it: a box collider's box, another
	/// the widgets of its object (as the scene sizes it to them); of several, the one whose widgets are drawn on top.</summary>
	public static GameObject Raycast(Vector3 screen)
	{
		GameObject hit = null;
		int top = int.MinValue;
		foreach (Collider c in Object.FindObjectsOfType<Collider>())
		{
			if (!c.enabled) continue;
			Vector3 p = CameraFor(c.gameObject).ScreenToWorldPoint(screen);
			Bounds b = c is BoxCollider ? c.bounds : NGUIMath.CalculateAbsoluteWidgetBounds(c.transform);
			if (p.x < b.min.x || p.x > b.max.x || p.y < b.min.y || p.y > b.max.y) continue;
			int depth = 0;
			foreach (UIWidget w in c.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
			if (depth <= top) continue;
			top = depth;
			hit = c.gameObject;
			lastWorldPosition = p;
		}
		return hit;
	}

	/// <summary>The camera that draws an object: the nearest enabled one up its hierarchy (on an ancestor or under one, as a UI root holds its camera), else the main camera.</summary>
	public static Camera CameraFor(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			foreach (Camera c in t.GetComponentsInChildren<Camera>()) if (c.enabled) return c;
		return Camera.main;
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
