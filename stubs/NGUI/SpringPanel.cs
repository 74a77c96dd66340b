// Stand-in for NGUI's SpringPanel: eases a panel's content towards a target local position (moving the clip offset the other way), then disables itself.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.FindOn<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	protected void Update()
	{
		Vector3 before = transform.localPosition;
		// Unlike NGUI's SpringPanel, this stub does not refresh a scroll view's scrollbars as the
		// panel moves.
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;

		transform.localPosition = after;
		UIPanel panel = NGUITools.FindOn<UIPanel>(gameObject);
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - (after.x - before.x), panel.clipOffset.y - (after.y - before.y));

		if (!done) return;
		enabled = false;
		if (onFinished != null)
		{
			SpringPanel previous = current;
			current = this;
			onFinished();
			current = previous;
		}
	}
}
