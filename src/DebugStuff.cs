/*
 * Keeps one debug overlay alive across scene loads and mirrors its safe-frame toggle into
 * Top.isDebug. Outside the editor it turns debug off and hides itself.
 */
using UnityEngine;

public class DebugStuff : MonoBehaviour
{
	private static DebugStuff Instance;
	
	public bool deviceAspectRatio;
	
	public bool isDebug = true;
	public UITexture safeFrame;
	public UIButton safeFrameButton;
	
	private void Awake ()
	{
		if (Instance) {
			DestroyImmediate (gameObject);
		} else {
			Instance = this;
			DontDestroyOnLoad (this);
			
			if (Application.isEditor) {
				isDebug = NGUITools.GetActive(safeFrame.gameObject);
			}
			else {
				isDebug = false;
				deviceAspectRatio = true;
				NGUITools.SetActive(gameObject, false);
			}
			Top.isDebug = isDebug;
		}

	}
	
	public void ToggleSafeFrame ()
	{
		isDebug = !isDebug;
		Top.isDebug = isDebug;
		NGUITools.SetActive(safeFrame.gameObject, isDebug);
	}
}
