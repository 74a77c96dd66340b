/*
 * Lets the player drag the fruit machine lever down to start the wheels. OnPress tracks whether
 * the lever is held, and OnDrag follows the touch on a fixed x of 15. When the lever passes
 * minPositionY, OnDrag spins the wheels and plays the hide animation, and Update springs the lever
 * back up once it is released. Reset must run before each new spin to re-enable the collider and
 * dragging.
 */
using System.Collections;
using UnityEngine;

public class FruitMachineLever : MonoBehaviour
{
	public GameObject headObject;

	public FruitMachine fruitMachine;

	public Animation anim;

	public float maxScale = 1.25f;
	
	public float minScale = 1f;

	public float maxPositionY = 170f;

	public float minPositionY = 50f;

	public float springBackSpeed = 15f;


	private Vector3 currentTouchPos;

	private Vector3 lastTouchPos;
	
	private bool controllingHead;

	private Vector3 pressedScaleChange = new Vector3(0.1f, 0.1f, 0f);

	private bool canControl = true;

	private bool pcSpin;

	public void Reset()
	{
		transform.localScale = Vector3.one;
		transform.parent.localScale = Vector3.one;
		transform.localPosition = new Vector3(15, maxPositionY, 1);
		canControl = true;
		pcSpin = false;
		GetComponent<Collider>().enabled = true;
	}

	void OnPress(bool down)
	{
		controllingHead = down;
		if (down == true) {
			// The same offset is subtracted on release, so press and release must come in pairs to
			// keep the scale right.
			transform.localScale = transform.localScale + pressedScaleChange;
		}
		else {
			transform.localScale = transform.localScale - pressedScaleChange;
		}
	}

	void Update() {
		if (controllingHead == false) {
			if (headObject.transform.localPosition.y < maxPositionY) {

				Vector3 move = new Vector3(0, springBackSpeed * Time.deltaTime, 0);
				transform.localPosition += move;

				// The lever grows as it goes down: y 170 gives fraction 0 and scale 1, y 50 gives
				// fraction 1 and maxScale, and y 110 gives 0.5 and 1.125.
				float fraction = Mathf.InverseLerp(maxPositionY, minPositionY, transform.localPosition.y);
				float n = Mathf.Lerp(1f, maxScale, fraction);
				transform.localScale = new Vector3(n, n, 1);
			}
		}

		if (transform.localPosition.y > maxPositionY) {
			transform.localPosition = new Vector3(transform.localPosition.x, maxPositionY, 0);
		}
	}
	
	void OnDrag () {
		if (canControl == true) {
			
			currentTouchPos = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, 0);
			currentTouchPos = UICamera.current.GetComponent<Camera>().ScreenToWorldPoint(currentTouchPos);
			transform.position = currentTouchPos;
			float clampX = 15;
			float clampY = transform.localPosition.y;
			if (clampY < minPositionY) {
				clampY = minPositionY;
				// SpinWheels clears canControl, so later drags are ignored until Reset; the rest
				// of this call still clamps and scales the lever.
				SpinWheels();
				HideLever();
			}

			transform.localPosition = new Vector3(clampX, clampY, 0);
			
			float fraction = Mathf.InverseLerp(maxPositionY, minPositionY, transform.localPosition.y);
			float n = Mathf.Lerp(1f, maxScale, fraction);
			transform.localScale = new Vector3(n, n, 1) + pressedScaleChange;
		}
	}

	private IEnumerator HideLeverAfterDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		HideLever();
	}

	private void HideLever()
	{
		anim.Play("gameshowFruitMachineLever");
	}

	private void SpinWheels()
	{
		GetComponent<Collider>().enabled = false;
		fruitMachine.SpinWheels();
		controllingHead = false;
		canControl = false;
	}
}
