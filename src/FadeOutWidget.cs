/*
 * Fades a widget on this object or a child down to zero alpha, then hides the object and calls
 * FadeOutFinished.
 */
using UnityEngine;

public class FadeOutWidget : MonoBehaviour {

	public delegate void EventHandler();
	
	public float fadeRate = 5.0f;
	public EventHandler FadeOutFinished;

	private bool fadingOut = false;
	private UIWidget widget;
	
	private void Awake() {
		widget = GetComponent<UIWidget>();
		if(widget == null) {
			widget = GetComponentInChildren<UIWidget>();
		}
	}
	
	private void Update() {
		if(fadingOut) {
			// Alpha drops by fadeRate per second; at 5, a fully opaque widget empties in about 0.2
			// s.
			widget.alpha = widget.alpha - fadeRate * Time.deltaTime;
			if(widget.alpha <= 0f) {
				// Alpha is restored to 1 before hiding, so the widget is opaque when shown again.
				widget.alpha = 1f;
				fadingOut = false;
				NGUITools.SetActive(gameObject, false);
				if(FadeOutFinished != null) {
					FadeOutFinished();
				}
			}
		}
	}
	
	public void FadeOut() {
		fadingOut = true;
	}
	
}
