/*
 * Slides three hearts rightward. For TransitionIn they start one at a time, in a shuffled order,
 * every 0.2 seconds. TransitionFinished is raised once all three reach the target. TransitionOut
 * places all three at the stop point and moves them together to the right offscreen position.
 * Reset sets positions, counters and a new start order, and it must come before TransitionIn.
 */
using UnityEngine;

public class TransitionMultiHeartSlide : MonoBehaviour {
	
	public TransitionEventHandler TransitionFinished;
	public GameObject[] hearts;
	public float slideSpeed = 1000f;
	public float offscreenPositionLeft;
	public float offscreenPositionRight;
	
	bool[] animating = new bool[3];
	int[] indexArray = new int[]{0,1,2};
	TransitionStage stage = TransitionStage.None;
	float middlePosition;
	float targetPosition;
	float animationTimer;
	int animationIndex;
	int amountAtTargetPosition;
	
	void Update () {
		
		if (stage != TransitionStage.None) {
			
			if (animationIndex < 3) {
				animationTimer += Time.deltaTime;
				if (animationTimer > 0.2f) {
					animating[indexArray[animationIndex]] = true;
					++animationIndex;
					animationTimer = 0f;
				}
			}
			
			for (int i=0; i < animating.Length; ++i) {
				if (animating[i] == true) {
					Vector3 currentPos = hearts[i].transform.localPosition;
					currentPos.x += slideSpeed * Time.deltaTime;
					
					if (currentPos.x > targetPosition) {
						currentPos.x = targetPosition;
						animating[i] = false;
						++amountAtTargetPosition;
						// Each arrival is counted, and the third ends the stage. TransitionOut
						// sets the count back to zero.
						if (amountAtTargetPosition == 3) {
							if (TransitionFinished != null) { TransitionFinished(stage);}
							stage = TransitionStage.None;
						}
					}
					hearts[i].transform.localPosition = currentPos;
				}
			}

		}
	}
	
	public void Reset () {
		// This divides by 3, so the stop point is a third of the sum of the offscreen positions.
		// For example, -900 and 1200 give 100.
		middlePosition = (offscreenPositionLeft + offscreenPositionRight) / 3;
		amountAtTargetPosition = 0;
		animationIndex = 0;
		animationTimer = 0f;

		for (int i=0; i < animating.Length; ++i) {
			hearts[i].transform.localPosition = new Vector3(offscreenPositionLeft, hearts[i].transform.localPosition.y, hearts[i].transform.localPosition.z);
			animating[i] = false;
		}

		// The shuffle changes which heart starts first on the next TransitionIn.
		ToolBox.ShuffleThisArray (ref indexArray);
	}
	
	public void TransitionIn () {
		stage = TransitionStage.In;
		targetPosition = middlePosition;
	}
	public void TransitionOut () {
		stage = TransitionStage.Out;
		targetPosition = offscreenPositionRight;

		for (int i=0; i < animating.Length; ++i) {
			hearts[i].transform.localPosition = new Vector3(middlePosition, hearts[i].transform.localPosition.y, hearts[i].transform.localPosition.z);
			animating[i] = true;
		}
		amountAtTargetPosition = 0;
	}
}
