/*
 * Slides uiParent rightward along x at slideSpeed. TransitionIn moves it from the left offscreen
 * position to the midpoint, and TransitionOut moves it from the midpoint to the right offscreen
 * position. TransitionFinished is raised with the stage once the target is passed. Reset must run
 * first because it sets the midpoint.
 */
using UnityEngine;

public class TransitionHorizontalSlide : MonoBehaviour {

	public TransitionEventHandler TransitionFinished;
	public float slideSpeed = 100f;
	public GameObject uiParent;
	public float offscreenPositionLeft;
	public float offscreenPositionRight;


	TransitionStage stage = TransitionStage.None;
	float middlePosition;
	float targetPosition;

	// Update is called once per frame
	void Update () {
	
		if (stage != TransitionStage.None) {
			Vector3 currentPos = uiParent.transform.localPosition;

			currentPos.x += slideSpeed * Time.deltaTime;

			// Movement is only rightward, so each target must lie right of its start. For example,
			// left -1000 and right 1000 give midpoint 0.
			if (currentPos.x > targetPosition) {
				currentPos.x = targetPosition;
				if (TransitionFinished != null) { TransitionFinished(stage);}
				stage = TransitionStage.None;
			}
			uiParent.transform.localPosition = currentPos;
		}
	}

	public void Reset () {
		uiParent.transform.localPosition = new Vector3(offscreenPositionLeft, uiParent.transform.localPosition.y, uiParent.transform.localPosition.z);
		middlePosition = (offscreenPositionLeft + offscreenPositionRight) / 2;
	}

	public void TransitionIn () {
		stage = TransitionStage.In;
		targetPosition = middlePosition;
	}
	public void TransitionOut () {
		uiParent.transform.localPosition = new Vector3(middlePosition, uiParent.transform.localPosition.y, uiParent.transform.localPosition.z);
		stage = TransitionStage.Out;
		targetPosition = offscreenPositionRight;
	}
}
