/*
 * Animates a tap hint by alternating hand and target between an up pose at y 100 and a down pose
 * at y 80. Each switch happens after more than 0.75 seconds, starting with the up pose.
 */
using UnityEngine;

public class TapIcon : MonoBehaviour
{
    public UISprite handSprite;
    public UISprite targetSprite;
    public bool showTarget = true;

    private TweenScale scale;
    private float timer; 
    private float swapTime = 0.75f;
    private bool swap = true;

	// Use this for initialization
	void Start ()
    {
        Swap();
	}
	
	// Update is called once per frame
	void Update ()
    {
        timer += Time.deltaTime;

        // Swap zeroes the timer, so any overshoot past swapTime is lost.
        if (timer > swapTime)
        {
            Swap();
        }
	}

    private void Swap()
    {
        timer = 0.0f;

        if (swap == true)
        {
            handSprite.spriteName = "tap_hand";
            handSprite.transform.localPosition = new Vector3(0, 100.0f, 0.0f);
            targetSprite.spriteName = "tap_aim";
        }
        else
        {
            handSprite.spriteName = "tap_hand_down";
            handSprite.transform.localPosition = new Vector3(0, 80.0f, 0.0f);
            targetSprite.spriteName = "tap_aim_down";
        }

        // showTarget is reapplied on every swap, so a change to it shows at the next swap.
        NGUITools.SetActive(targetSprite.gameObject, showTarget);

        handSprite.MakePixelPerfect();
        targetSprite.MakePixelPerfect();

        swap = !swap;
    }
}
