using UnityEngine;

public class DrawFPS : MonoBehaviour {
	float timeA;
	public int fps;
	public int lastFPS;
	public GUIStyle textStyle;
	
 
	void Start() {
		this.timeA = Time.time;
		// Kept across scene loads. Because of this, the Update timing uses Time.time, which does not reset on a load.
		GameObject.DontDestroyOnLoad(this);
	}
 
	void Update() {
		// Counts frames over windows of about one second. The +1 adds the frame that closes the
		// window, so 59 counted frames show as 60.
		if (Time.time - this.timeA <= 1){
			this.fps++;
		} else {
			this.lastFPS = this.fps+1;
			this.timeA = Time.time;
			this.fps = 0;
		}
	}
 
	void OnGUI(){
		GUI.Label (new Rect (5, 5, 30, 30), ""+lastFPS, textStyle);
	}
}
