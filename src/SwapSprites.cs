/*
 * Alternates a UISprite between two sprite names every timeToSwap seconds. It starts on
 * spriteName1 because Start swaps once from the false state.
 */
using UnityEngine;

public class SwapSprites : MonoBehaviour
{
    public UISprite sprite;
    public string spriteName1 = string.Empty;
    public string spriteName2 = string.Empty;
    public float timeToSwap = 0.5f;
    public bool makePixelPrefect;

    private float changeTimer; 
    private bool swapped;   
    
    private void Start()
    {
        Swap();
    }

    private void Swap()
    {
        changeTimer = 0.0f;

        swapped = !swapped;

        if (swapped)
        {
            sprite.spriteName = spriteName1;
        }
        else
        {
            sprite.spriteName = spriteName2;
        }

        if (makePixelPrefect)
        {
            sprite.MakePixelPerfect();
        }
    }

    private void Update()
    {
        changeTimer += Time.smoothDeltaTime;

        // The timer is reset to zero on each swap, so any time past timeToSwap is dropped.
        if (changeTimer > timeToSwap)
        {
            Swap();
        }
    }
}
