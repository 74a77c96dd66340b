/*
 * Flashes two rows of lamp sprites in alternating patterns. Start shows the first pattern, and
 * Update adds up time and calls Swap whenever timeToChange is exceeded. Swap flips the on flag and
 * rewrites every sprite. TurnOff sets every lamp to the off sprite and disables the component, so
 * Update no longer swaps.
 */
using UnityEngine;

public class Lamp : MonoBehaviour
{
    public float 		timeToChange 	= 1.0f;
    public UISprite[] 	leftLamp;
    public UISprite[] 	rightLamp;
    public string 		onSpriteName 	= "lamp_on";
    public string 		offSpriteName 	= "lamp_off";

    private float 		changeTimer 	= 0.0f;

    /// <summary>
    /// Starts false, so the Swap called in Start flips it to true and the on pattern shows first.
    /// </summary>
    private bool 		on = false;

    void Start()
    {
        Swap();
    }

    public void TurnOff()
    {
        foreach(UISprite sprite in leftLamp)
        {
            sprite.spriteName = offSpriteName;
        }

        foreach(UISprite sprite in rightLamp)
        {
            sprite.spriteName = offSpriteName;
        }

        enabled = false;
    }

    private void Swap()
    {
        // Resetting to zero drops any time past the threshold, so each interval lasts at least
        // timeToChange.
        changeTimer = 0.0f;
        on = !on;

        // In the on pattern, even left indices and odd right indices are lit. With three lamps per
        // side, the left reads on, off, on and the right reads off, on, off. The off pattern is
        // the reverse.
        if(on)
        {
            for(int loop = 0; loop < leftLamp.Length; loop++)
            {
                if(loop % 2 == 0)
                {
                    leftLamp[loop].spriteName = onSpriteName;
                }
                else
                {
                    leftLamp[loop].spriteName = offSpriteName;
                }

                leftLamp[loop].MakePixelPerfect();
            }
            for(int loop = 0; loop < rightLamp.Length; loop++)
            {
                if(loop % 2 == 0)
                {
                    rightLamp[loop].spriteName = offSpriteName;
                }
                else
                {
                    rightLamp[loop].spriteName = onSpriteName;
                }

                rightLamp[loop].MakePixelPerfect();
            }
        }
        else
        {
            for(int loop = 0; loop < leftLamp.Length; loop++)
            {
                if(loop % 2 == 0)
                {
                    leftLamp[loop].spriteName = offSpriteName;
                }
                else
                {
                    leftLamp[loop].spriteName = onSpriteName;
                }

                leftLamp[loop].MakePixelPerfect();
            }
            for(int loop = 0; loop < rightLamp.Length; loop++)
            {
                if(loop % 2 == 0)
                {
                    rightLamp[loop].spriteName = onSpriteName;
                }
                else
                {
                    rightLamp[loop].spriteName = offSpriteName;
                }

                rightLamp[loop].MakePixelPerfect();
            }
        }

    }

	void Update()
	{
        // smoothDeltaTime is a smoothed frame time, so a single long frame adds less than its full
        // length to the timer.
        changeTimer += Time.smoothDeltaTime;

        if(changeTimer > timeToChange)
        {
            Swap();
        }
	}
}
