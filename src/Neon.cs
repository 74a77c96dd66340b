/*
 * Flashes neon signs by alternating two sprite sets, inner lit with outer off and then the
 * reverse, every timeToChange seconds. Start makes the first swap, which lights the inner set.
 * TurnOff sets both sets to their off sprites and disables the component, so Update stops
 * swapping.
 */
using UnityEngine;

public class Neon : MonoBehaviour
{
    public UISprite[] innerSprite;

    public UISprite[] outerSprite;

    public float timeToChange = 1f;

    private float changeTimer;

    private bool innerOn;

    private void Start()
    {
        this.Swap();
    }

    public void TurnOff()
    {
        foreach (UISprite current in this.innerSprite)
        {
            current.spriteName = "neon_inner_off";
        }
        foreach (UISprite current2 in this.outerSprite)
        {
            current2.spriteName = "neon_outer_off";
        }
        base.enabled = false;
    }

    private void Swap()
    {
        this.changeTimer = 0f;
        this.innerOn = !this.innerOn;
        if (this.innerOn)
        {
            foreach (UISprite current in this.innerSprite)
            {
                current.spriteName = "neon_inner_on";
            }
            foreach (UISprite current2 in this.outerSprite)
            {
                current2.spriteName = "neon_outer_off";
            }
        }
        else
        {
            foreach (UISprite current3 in this.innerSprite)
            {
                current3.spriteName = "neon_inner_off";
            }
            foreach (UISprite current4 in this.outerSprite)
            {
                current4.spriteName = "neon_outer_on";
            }
        }
    }

    private void Update()
    {
        // Uses smoothed frame time; Swap resets the timer to 0, so any time past timeToChange is
        // dropped.
        this.changeTimer += Time.smoothDeltaTime;
        if (this.changeTimer > this.timeToChange)
        {
            this.Swap();
        }
    }
}
