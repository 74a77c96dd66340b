/*
 * Draws a neon frame with chaser lamps around an existing kitty speech bubble. Attach moves this
 * object under the bubble's parent and keeps the frame hidden until its size is known: after three
 * end-of-frame waits, or when a title or multiline message raises CanAnimate. AttachImpl then
 * finds the "speechbubble" sprite, matches its position, size and depth, borrows the other
 * bubble's tail and lays out the lamps. Update alternates the inner and outer neon and moves the
 * lit lamps along. The borrowed tail is shown again on the next Setup or when this component is
 * disabled.
 */
using System.Collections;
using UnityEngine;

public class KittyMessageGlitzyBubble : MonoBehaviour
{
    public UISprite backingSprite;
    public UISprite outerNeonSprite;
    public UISprite innerNeonSprite;
    public UISprite tailSprite;

    public GameObject uiParent;
    public GameObject lightsParent;

    /// <summary>
    /// Seconds between neon swaps and between lamp steps.
    /// </summary>
    public float neonInterval = 0.5f;
    public float lightInterval = 0.25f;

    private float neonTimer ;
    private float lightTimer ;
    private bool borderNeon;

    /// <summary>
    /// Parent of the other bubble's tail, hidden while this frame shows its own copy.
    /// </summary>
    private GameObject lastTailObject;

    private KittyMessageTitle titleMessage ;
    private KittyMessageMultiline multilineMessage ;
    private UISprite[] lightSprites;
    private SpeechBubble otherBubble;

    /// <summary>
    /// Lamp index where the lit pattern starts; each step of SetLightsState decrements it.
    /// </summary>
    private int activeLightIndex = 0;

    public void Attach(SmallKitty smallKitty)
    {
        Transform parentBubbleSprite = smallKitty.bubble.bubbleSprite.transform.parent;
        otherBubble = smallKitty.bubble;
        Setup(parentBubbleSprite, true);
    }

    /// <summary>
    /// No coroutine here: layout waits for the title's CanAnimate, which fires after the title has
    /// measured itself.
    /// </summary>
    public void Attach(KittyMessageTitle titleKitty)
    {
        Transform smallKittyBubbleSprite = titleKitty.label.transform.parent;
        otherBubble = titleKitty.smallKitty.bubble;

        Setup(smallKittyBubbleSprite, false);

        titleKitty.CanAnimate += OnTitleKittyCanAnimate;
        titleMessage = titleKitty;
    }

    public void Attach(KittyMessageMultiline multilineKitty)
    {
        Transform smallKittyBubbleSprite = multilineKitty.bubbleSprite.transform.parent;
        otherBubble = multilineKitty.smallKitty.bubble;
        Setup(smallKittyBubbleSprite, false);
        // Removing the handler first means repeated Attach calls leave one subscription, so
        // AttachImpl runs once per event.
        multilineKitty.CanAnimate -= OnMultilineKittyCanAnimate;
        multilineKitty.CanAnimate += OnMultilineKittyCanAnimate;
        multilineMessage = multilineKitty;
    }

    public void Attach(KittyMessageBubbleBelow bubbleBelowKitty)
    {
        Transform smallKittyBubbleSprite = bubbleBelowKitty.label.transform.parent;
        otherBubble = bubbleBelowKitty.smallKitty.bubble;
        Setup(smallKittyBubbleSprite, true);
    }

    private void Setup(Transform parentTransform, bool startCoroutine)
    {
        // Re-shows the tail hidden by an earlier attachment before this frame moves to a new
        // bubble.
        EnableLastSpeechBubbleTail();

        transform.parent = parentTransform;

        NGUITools.SetActive(gameObject, true);
        // The frame stays invisible until AttachImpl has sized it.
        NGUITools.SetActive(uiParent, false);

        if (startCoroutine)
        {
            StartCoroutine(AttachCoroutine(parentTransform));
        }
    }

    private void AttachImpl(Transform parentTransform)
    {
        NGUITools.SetActive(uiParent, true);
        transform.localScale = Vector3.one;

        UISprite speechBubbleSprite = null;
        // If no child sprite is named "speechbubble", nothing below runs and the frame keeps its
        // previous size and position.
        UISprite[] sprites = parentTransform.GetComponentsInChildren<UISprite>();

        for (int i = 0, len = sprites.Length; i < len; i++)
        {
            if (sprites[i].spriteName == "speechbubble")
            {
                speechBubbleSprite = sprites[i];
                break;
            }
        }

        if (speechBubbleSprite != null)
        {
            // The offset moves from the bubble's pivot to its centre: for a 200 by 80 bubble, a
            // Bottom pivot adds (0,40) and BottomLeft adds (100,40); other pivots add nothing.
            Vector3 offset = Vector3.zero;

            //NOTE: need a better way to articulate positioning of this element relative to the "speechbubble" sprite with no pivot offsets!
            if (speechBubbleSprite.pivot == UIWidget.Pivot.Bottom)
            {
                offset = new Vector3(0f, speechBubbleSprite.height/2, 0f);
            }
            else if (speechBubbleSprite.pivot == UIWidget.Pivot.BottomLeft)
            {
                offset = new Vector3(speechBubbleSprite.width/2, speechBubbleSprite.height/2, 0f);
            }

            transform.localPosition = speechBubbleSprite.transform.localPosition + offset;

            // The frame is 42 wider and 26 taller than the bubble, so a 200 by 80 bubble gets a
            // 242 by 106 frame.
            backingSprite.width = speechBubbleSprite.width + 42;
            backingSprite.height = speechBubbleSprite.height + 26;

            outerNeonSprite.width = speechBubbleSprite.width + 42;
            outerNeonSprite.height = speechBubbleSprite.height + 26;

            innerNeonSprite.width = speechBubbleSprite.width + 42;
            innerNeonSprite.height = speechBubbleSprite.height + 26;

            // Draw order from back to front: bubble, backing, outer neon, inner neon, lamps (outer
            // + 2) and tail (outer + 3).
            backingSprite.depth = speechBubbleSprite.depth + 1;
            outerNeonSprite.depth = speechBubbleSprite.depth + 2;
            innerNeonSprite.depth = speechBubbleSprite.depth + 3;

            bool isActive = SetupTailSprite();
            if (isActive)
            {
                tailSprite.depth = outerNeonSprite.depth + 3;
            }
            else
            {
                NGUITools.SetActive(tailSprite.gameObject, false);
            }
            SetupLights();
        }
    }

    /// <summary>
    /// Copies the pivot, rotation and world position of the other bubble's tail, then hides that
    /// tail's parent so only this copy shows.
    /// </summary>
    private bool SetupTailSprite()
    {
        tailSprite.pivot = otherBubble.tailSprite.pivot;
        tailSprite.transform.rotation = otherBubble.tailSprite.transform.rotation;
        tailSprite.transform.position = otherBubble.tailSprite.transform.position;
        lastTailObject = otherBubble.tailSprite.transform.parent.gameObject;
        NGUITools.SetActive(lastTailObject, false);
        return true;
    }

    /// <summary>
    /// Lamps are indexed counter-clockwise: the bottom row left to right, the positive-x column
    /// going up, the top row right to left, then the negative-x column going down. The top row
    /// starts at topLightIndex = rows + columns. lightsParent must hold at least 2 times (rows +
    /// columns) sprites, up to 32. Example: a 300 by 120 frame gives 13 per row and 1 per side, so
    /// 28 lamps. Rows sit at y = ±43, with about 22.2 units between lamps, and the side lamps sit
    /// at x = ±133, y = 0.
    /// </summary>
    private void SetupLights()
    {
        //Get the actual lights
        if (lightSprites == null)
        {
            // The lamps are collected and scaled once; later calls reuse the same array.
            lightSprites = lightsParent.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < lightSprites.Length; ++i)
            {
                lightSprites[i].MakePixelPerfect();
                lightSprites[i].transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            }
        }

        //Hide all lights to start with in case we are reusing the bubble sprite
        for (int i = 0; i < lightSprites.Length; ++i)
        {
            NGUITools.SetActive(lightSprites[i].gameObject, false);
        }


        //Calculate and set how many lights we want on each side
        int horizontalLightsCount = 13;
        int verticalLightsCount = 1;

        // Row counts are odd, so a centre lamp exists at index half in each row.
        if (backingSprite.width < 250) //a bit of a hack, but i want to keep lot of lights for vertical bubbles without changing the other bubbles
        {
            horizontalLightsCount = 5;
        }

        if (backingSprite.height > 150)
        {
            verticalLightsCount = 3;
        }

        if (backingSprite.height < 100)
        {
            verticalLightsCount = 0;
        }

        // Calculate horizontal and vertical spacing.
        int halfHorizontalLightsCount = Mathf.FloorToInt(horizontalLightsCount/2);

        float lightOffset = 17;
        float halfBubbleHeight = backingSprite.height/2 - lightOffset;
        float negativeHalfBubbleHeight = -backingSprite.height/2 + lightOffset;

        int baseIndex = 0;
        int topLightIndex = (baseIndex + horizontalLightsCount + verticalLightsCount);

        //Always set at least two lights in the middle, the top and the bottom one
        NGUITools.SetActive(lightSprites[baseIndex + halfHorizontalLightsCount].gameObject, true);
        NGUITools.SetActive(lightSprites[topLightIndex + halfHorizontalLightsCount].gameObject, true);

        lightSprites[baseIndex + halfHorizontalLightsCount].transform.localPosition = new Vector3(0,
                                                                                                  negativeHalfBubbleHeight,
                                                                                                  0);
        lightSprites[topLightIndex + halfHorizontalLightsCount].transform.localPosition = new Vector3(0,
                                                                                                      halfBubbleHeight,
                                                                                                      0);

        //Calculate the maximum size of the horizontal lights.
        float maxHorizontalWidth = backingSprite.width - lightOffset*2;
        float horizontalSpacing = maxHorizontalWidth/(horizontalLightsCount - 1);

        //Position the rest of hte horizontal lights
        for (int i = 0; i < halfHorizontalLightsCount; ++i)
        {
            NGUITools.SetActive(lightSprites[baseIndex + i].gameObject, true);
            lightSprites[baseIndex + i].transform.localPosition = new Vector3((halfHorizontalLightsCount - i)*-horizontalSpacing,
                                                                              negativeHalfBubbleHeight,
                                                                              0);

            NGUITools.SetActive(lightSprites[topLightIndex + horizontalLightsCount - i - 1].gameObject, true);
            lightSprites[topLightIndex + horizontalLightsCount - i - 1].transform.localPosition = new Vector3((halfHorizontalLightsCount - i)*-horizontalSpacing,
                                                                                                              halfBubbleHeight,
                                                                                                              0);
        }

        for (int i = 0; i < halfHorizontalLightsCount; ++i)
        {
            NGUITools.SetActive(lightSprites[halfHorizontalLightsCount + i + 1].gameObject, true);
            lightSprites[halfHorizontalLightsCount + i + 1].transform.localPosition = new Vector3((i + 1)*horizontalSpacing,
                                                                                                  negativeHalfBubbleHeight,
                                                                                                  0);
            NGUITools.SetActive(lightSprites[topLightIndex + halfHorizontalLightsCount - i - 1].gameObject, true);
            lightSprites[topLightIndex + halfHorizontalLightsCount - i - 1].transform.localPosition = new Vector3((i + 1)*horizontalSpacing,
                                                                                                                  halfBubbleHeight,
                                                                                                                  0);
        }

        if (verticalLightsCount > 0)
        {
            // The side lamps split the inner height into verticalLightsCount + 1 gaps: with height
            // 86 and 3 lamps, the gap is 21.5 and the lamps sit at -21.5, 0 and 21.5.
            float maxVerticalHeight = halfBubbleHeight - negativeHalfBubbleHeight;
            float verticalSpacing = maxVerticalHeight/(verticalLightsCount + 1);

            float positionA = -maxVerticalHeight/2 + verticalSpacing;
            float positionB = maxVerticalHeight/2 - verticalSpacing;

            float rightLight = -backingSprite.width/2 + lightOffset;
            float leftLight = backingSprite.width/2 - lightOffset;

            for (int i = 0; i < verticalLightsCount; ++i)
            {
                NGUITools.SetActive(lightSprites[baseIndex + horizontalLightsCount + i].gameObject, true);
                lightSprites[baseIndex + horizontalLightsCount + i].transform.localPosition = new Vector3(leftLight, positionA + verticalSpacing*i, 0);

                NGUITools.SetActive(lightSprites[topLightIndex + horizontalLightsCount + i].gameObject, true);
                lightSprites[topLightIndex + horizontalLightsCount + i].transform.localPosition = new Vector3(rightLight, positionB - verticalSpacing*i, 0);
            }
        }

        // Starting from the bottom centre lamp; SetLightsState decrements the index before
        // lighting any lamps.
        activeLightIndex = baseIndex + halfHorizontalLightsCount;

        //Finally, set the light sprite states
        SetLightsState();
    }

    /// <summary>
    /// Counts the leading run of active lamps (SetupLights activates a contiguous block from index
    /// 0), turns them all off, then lights every third lamp from activeLightIndex, wrapping round
    /// the run. With 28 lamps and index 5, that lights 5, 8 and so on up to 26, then 29 mod 28 = 1,
    /// for 9 lamps in total. Decrementing the index each step moves the pattern backwards round the
    /// frame. When the index reaches 0 it is reset to the count, which the modulo maps back to 0.
    /// </summary>
    private void SetLightsState()
    {
        if (lightSprites == null)
        {
            return;
        }
        int countActiveLights = lightSprites.Length;
        for (int i = 0; i < lightSprites.Length; ++i)
        {
            if (lightSprites[i].gameObject.activeSelf)
            {
                lightSprites[i].spriteName = "Speech Bubble/lamp_off";
                lightSprites[i].depth = outerNeonSprite.depth + 2;
            }
            else
            {
                countActiveLights = i;
                break;
            }
        }
        activeLightIndex--;
        if (activeLightIndex <= 0)
        {
            activeLightIndex = countActiveLights;
        }

        int lightsOnCount = countActiveLights/3;
        for (int i = 0; i < lightsOnCount; ++i)
        {
            int idx = activeLightIndex + i*3;
            if (idx >= countActiveLights)
            {
                idx = idx%countActiveLights;
            }

            lightSprites[idx].spriteName = "Speech Bubble/lamp_on";
        }
    }

    /// <summary>
    /// Used for the small-kitty and bubble-below attachments, which raise no CanAnimate event.
    /// </summary>
    private IEnumerator AttachCoroutine(Transform parentTransform)
    {
        yield return new WaitForEndOfFrame();
        //Sometimes we don't get the proper right width, so we must wait an extra frame...
        yield return new WaitForEndOfFrame();
        //...or two, that is :)
        yield return new WaitForEndOfFrame();

        AttachImpl(parentTransform);
    }

    /// <summary>
    /// Each handler unsubscribes itself, so it lays out the frame once per Attach, under the parent
    /// that Setup assigned.
    /// </summary>
    private void OnTitleKittyCanAnimate()
    {
        titleMessage.CanAnimate -= OnTitleKittyCanAnimate;
        AttachImpl(transform.parent);
    }

    private void OnMultilineKittyCanAnimate()
    {
        multilineMessage.CanAnimate -= OnMultilineKittyCanAnimate;
        AttachImpl(transform.parent);
    }

    /// <summary>
    /// Animates only after AttachImpl has shown uiParent. Resetting a timer to 0 drops any
    /// overshoot, so on slow frames the steps run slightly longer than the interval.
    /// </summary>
    private void Update()
    {
        if (uiParent.activeSelf)
        {
            neonTimer += Time.deltaTime;
            if (neonTimer >= neonInterval)
            {
                neonTimer = 0;

                borderNeon = !borderNeon;

                if (borderNeon)
                {
                    innerNeonSprite.spriteName = "Speech Bubble/neon_inner_on";
                    outerNeonSprite.spriteName = "Speech Bubble/neon_outer_off";
                }
                else
                {
                    innerNeonSprite.spriteName = "Speech Bubble/neon_inner_off";
                    outerNeonSprite.spriteName = "Speech Bubble/neon_outer_on";
                }
            }

            lightTimer += Time.deltaTime;
            if (lightTimer > lightInterval)
            {
                lightTimer = 0;
                SetLightsState();
            }
        }
    }

    /// <summary>
    /// Gives the other bubble its tail back when the frame goes away.
    /// </summary>
    private void OnDisable()
    {
        EnableLastSpeechBubbleTail();
    }

    private void EnableLastSpeechBubbleTail()
    {
        NGUITools.SetActive(lastTailObject, true);
    }
}
