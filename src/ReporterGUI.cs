/*
 * Forwards each OnGUI pass to the sibling Reporter's OnGUIDraw.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {
	private Reporter	reporter;

	void		Awake() {
		reporter = gameObject.GetComponent <Reporter>();
	}

	void		OnGUI () {
		reporter.OnGUIDraw();
	}
}
