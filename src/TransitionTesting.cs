/*
 * Demo driver for four screen transitions, started by Q, W, E and R. For the slide, heart-scale
 * and multi-heart transitions, the In-stage callback starts a coroutine that shows a loading
 * screen for dummyLoadingTime seconds and then calls TransitionOut; the Out-stage callback hides
 * the transition. The masked transition instead swaps scene1 for scene2 between its In and Out
 * stages. Start hides every transition and loading screen, so none is visible until a key is
 * pressed.
 */
using UnityEngine;
using System.Collections;

public class TransitionTesting : MonoBehaviour
{
    public TransitionHorizontalSlide slideTransition;
    public TransitionGradientMask maskTransition;
    public TransitionHeartScale heartScaleTransition;
    public TransitionMultiHeartSlide multiHeartSlide;

    public LoadingScreenTest loadingScreen;
    public PulseHeartsLoadingScreen pulseHeartsLoadingScreen;

    public GameObject scene1;
    public GameObject scene2;

    /// <summary>
    /// Seconds a loading screen stays up between the In and Out stages.
    /// </summary>
    public float dummyLoadingTime = 1.50f;

    void Start()
    {
        slideTransition.Reset();
        maskTransition.Reset();
        NGUITools.SetActive(slideTransition.gameObject, false);
        NGUITools.SetActive(maskTransition.gameObject, false);
        NGUITools.SetActive(heartScaleTransition.gameObject, false);
        NGUITools.SetActive(multiHeartSlide.gameObject, false);
        NGUITools.SetActive(loadingScreen.gameObject, false);
        NGUITools.SetActive(pulseHeartsLoadingScreen.gameObject, false);
    }
    
    /// <summary>
    /// The else-if chain starts at most one demo per frame, with Q taking precedence.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            NGUITools.SetActive(slideTransition.gameObject, true);

            slideTransition.Reset();
            slideTransition.TransitionIn();
            // The handler is assigned with = after TransitionIn, which replaces any earlier
            // handler.
            slideTransition.TransitionFinished = TransitionStageFinished;

            NGUITools.SetActive(loadingScreen.gameObject, false);
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            // Cancels pending coroutines, such as an earlier mask run still waiting to start or
            // another demo's loading delay, before the mask demo restarts.
            StopAllCoroutines();

            NGUITools.SetActiveSelf(maskTransition.gameObject, true);
            maskTransition.Reset();
            // Cleared because DoMaskedTransition adds ChangeScreen with +=; without this, repeated
            // W presses would stack handlers.
            maskTransition.TransitionFinished = null;
            ShowScene1(true);
            ShowScene2(false);
            StartCoroutine(DoMaskedTransition());
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            StopAllCoroutines();

            NGUITools.SetActiveSelf(heartScaleTransition.gameObject, true);
            heartScaleTransition.Reset();
            heartScaleTransition.TransitionIn();
            heartScaleTransition.TransitionFinished = HeartTransitionStageFinished;

            NGUITools.SetActive(pulseHeartsLoadingScreen.gameObject, false);
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            NGUITools.SetActive(multiHeartSlide.gameObject, true);

            multiHeartSlide.Reset();
            multiHeartSlide.TransitionIn();
            multiHeartSlide.TransitionFinished = MultiHeartTransitionStageFinished;

            NGUITools.SetActive(loadingScreen.gameObject, false);
        }
    }

    /// <summary>
    /// Any stage other than In is treated as Out.
    /// </summary>
    void TransitionStageFinished(TransitionStage stage)
    {
        if (stage == TransitionStage.In)
        {
            print("IN DONE");
            StartCoroutine(DoTransitionOut());
        }
        else
        {
            print("OUT DONE");
            NGUITools.SetActive(slideTransition.gameObject, false);
        }
    }

    void HeartTransitionStageFinished(TransitionStage stage)
    {
        if (stage == TransitionStage.In)
        {
            print("IN DONE");
            StartCoroutine(DoHeartTransitionOut());
        }
        else
        {
            print("OUT DONE");
            NGUITools.SetActive(heartScaleTransition.gameObject, false);
        }
    }

    void MultiHeartTransitionStageFinished(TransitionStage stage)
    {
        if (stage == TransitionStage.In)
        {
            print("IN DONE");
            StartCoroutine(DoMultiHeartTransitionOut());
        }
        else
        {
            print("OUT DONE");
            NGUITools.SetActive(multiHeartSlide.gameObject, false);
        }
    }

    IEnumerator DoTransitionOut()
    {
        NGUITools.SetActive(loadingScreen.gameObject, true);

        yield return new WaitForSeconds(dummyLoadingTime);

        NGUITools.SetActive(loadingScreen.gameObject, false);
        slideTransition.TransitionOut();
    }

    /// <summary>
    /// Unlike the other two demos, this loading screen is ended with EndLoad but left active;
    /// pressing E again hides it.
    /// </summary>
    IEnumerator DoHeartTransitionOut()
    {
        NGUITools.SetActive(pulseHeartsLoadingScreen.gameObject, true);

        pulseHeartsLoadingScreen.Reset();
        pulseHeartsLoadingScreen.StartLoad();

        yield return new WaitForSeconds(dummyLoadingTime);

        pulseHeartsLoadingScreen.EndLoad();
        heartScaleTransition.TransitionOut();
    }

    IEnumerator DoMultiHeartTransitionOut()
    {
        NGUITools.SetActive(loadingScreen.gameObject, true);
        
        yield return new WaitForSeconds(dummyLoadingTime);

        NGUITools.SetActive(loadingScreen.gameObject, false);
        multiHeartSlide.TransitionOut();
    }

    /// <summary>
    /// Shows scene1 for one second before the mask runs in.
    /// </summary>
    IEnumerator DoMaskedTransition()
    {
        yield return new WaitForSeconds(1);

        maskTransition.Reset();
        maskTransition.TransitionIn();
        maskTransition.TransitionFinished += ChangeScreen;
    }

    /// <summary>
    /// Runs when the first stage, In, finishes. It swaps the scenes, starts the Out stage, and
    /// replaces the handler so that the end of Out only hides the mask.
    /// </summary>
    void ChangeScreen(TransitionStage stage)
    {
        ShowScene1(false);
        ShowScene2(true);

        maskTransition.TransitionOut();
        maskTransition.TransitionFinished = MaskTransitionFinished;
    }

    void MaskTransitionFinished(TransitionStage stage)
    {
        NGUITools.SetActive(maskTransition.gameObject, false);
    }

    void ShowScene1(bool show)
    {
        NGUITools.SetActive(scene1.gameObject, show);
    }

    void ShowScene2(bool show)
    {
        NGUITools.SetActive(scene2.gameObject, show);
    }
}
