/*
 * Transition built from a 4 by 4 grid of hearts cloned from heartPrefab under uiParent. The hearts
 * grow to maxSize on TransitionIn and shrink to zero on TransitionOut. Update reveals more hearts
 * in animateArray order every 0.075 seconds and scales all revealed hearts at scaleSpeed per
 * second. It raises TransitionFinished when the last revealed heart reaches its limit. Reset must
 * come before TransitionIn, so scales are zero and the reveal starts from the first pair.
 */
using UnityEngine;

public class TransitionHeartScale : MonoBehaviour {

	public TransitionEventHandler TransitionFinished;
	public GameObject heartPrefab;
	public GameObject uiParent;
	public Vector2 startPosition;
	public Vector2 distance;

	GameObject[] hearts = new GameObject[16];
	/// <summary>
	/// This is the reveal order by grid index (row times 4 plus column). It is taken in pairs after
	/// Reset, so hearts 1 and 7 appear first.
	/// </summary>
	int[] animateArray = new int[]{1,7,8,14, 0,6,9,15, 3,4,11,12, 2,5,10,13};
	int animationIndex = 1;

	const float maxSize = 9.0f;
	const float scaleSpeed = 20.0f;
	float nextIndexTimer = 0f;

	TransitionStage stage = TransitionStage.None;

	bool reverse = false;
	bool initialised = false;
	
	void Awake () {
		if (!initialised) {
			Init();
		}
	}

	void Update () {

		if (stage != TransitionStage.None) {
			
			if (animationIndex < animateArray.Length) {
				nextIndexTimer += Time.deltaTime;
				if (nextIndexTimer > 0.075f) {
					// The clamp caps the count at 16, so the loop below never reads past the
					// array.
					animationIndex = Mathf.Clamp(animationIndex+2, 0, animateArray.Length);
					nextIndexTimer = 0f;
				}
			}

			for (int i=0; i < animationIndex; ++i) {

				Vector3 currentScale = hearts[animateArray[i]].transform.localScale;
				if (!reverse) {
					if (currentScale.x < maxSize) {
						currentScale.x += scaleSpeed * Time.deltaTime;
						currentScale.y += scaleSpeed * Time.deltaTime;
					} else {
						currentScale.x = maxSize;
						currentScale.y = maxSize;
						// Only the most recently revealed heart ends the stage, because it started
						// changing last.
						if (i == animationIndex-1) {
							if (TransitionFinished != null) {
								TransitionFinished(TransitionStage.In);
							}
							stage = TransitionStage.None;
						}
					}

				} else {
					if (currentScale.x > 0f) {
						currentScale.x -= scaleSpeed * Time.deltaTime;
						currentScale.y -= scaleSpeed * Time.deltaTime;
					} else {
						currentScale.x = 0f;
						currentScale.y = 0f;
						if (i == animationIndex-1) {
							if (TransitionFinished != null) {
								TransitionFinished(TransitionStage.Out);
							}
							stage = TransitionStage.None;
						}
					}
				}
				
				hearts[animateArray[i]].transform.localScale = currentScale;
			}
		}
	}
	
	public void Reset () { 
		if (!initialised) {
			Init();
		}
		SetHeartPositions ();
		for (int i=0; i < hearts.Length; ++i) {
			hearts[i].transform.localScale = Vector3.zero;
		}

		animationIndex = 0;
		nextIndexTimer = 0f;
		
		reverse = false;
	}

	public void TransitionIn () {
		stage = TransitionStage.In;
	}
	public void TransitionOut () {
		stage = TransitionStage.Out;
		reverse = true;

		// Starting at 1 makes heart 1 shrink immediately; the count then grows by 2 each step
		// until the clamp covers all 16.
		animationIndex = 1;
	}

	void Init () {
		CreateHearts ();
		// This hides the template so only the clones are seen.
		NGUITools.SetActive(heartPrefab, false);

		initialised = true;
	}

	void CreateHearts () {
		for (int j=0; j < 4; ++j) {
			for (int i=0; i < 4; ++i) {
				int index = j*4 + i;
				hearts[index] = NGUITools.AddChild(uiParent, heartPrefab);
				// Column i steps by distance.x and row j steps by distance.y from startPosition.
				hearts[index].transform.localPosition = new Vector3(startPosition.x + distance.x * i, startPosition.y + distance.y * j, 0f);
				hearts[index].transform.localScale = Vector3.zero;
			}
		}
	}
	/// <summary>
	/// This repeats the CreateHearts layout, so changes to startPosition or distance take effect on
	/// Reset.
	/// </summary>
	void SetHeartPositions () {
		for (int j=0; j < 4; ++j) {
			for (int i=0; i < 4; ++i) {
				int index = j*4 + i;
				hearts[index].transform.localPosition = new Vector3(startPosition.x + distance.x * i, startPosition.y + distance.y * j, 0f);
			}
		}
	}
}
