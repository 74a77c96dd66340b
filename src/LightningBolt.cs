using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a bolt under a cloud that fades and scales in, then reverses out and hides itself.
/// </summary>
public class LightningBolt : MonoBehaviour
{
    public TweenAlpha	tweenAlpha;
    public TweenScale	tweenScale;

    public void Play(Vector3 cloudPosition)
    {
        //-16 as the bolt is placed so that the top is level with the center of the cloud
        //this makes the resizing quite odd if the bolt was sitting in the middle
        transform.localPosition = cloudPosition - new Vector3(0, 16, 0);

        NGUITools.SetActive(gameObject, true);

        // The running sequence is stopped so a replay cannot have an older coroutine hide the bolt
        // halfway through.
        StopAllCoroutines();
        StartCoroutine(PlayAnimation());
    }

    private IEnumerator PlayAnimation()
    {
        //make sure the tween goes in the right direction
        tweenAlpha.PlayForward();
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();

        tweenScale.PlayForward();
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();

        //rotate at random angles
        transform.rotation = Quaternion.Euler(0, 0, Random.Range(-20.0f, 20.0f));

        // Both waits use the scale tween's duration, so the alpha tween needs the same or a
        // shorter duration to finish in time.
        yield return new WaitForSeconds(tweenScale.duration);

        tweenAlpha.PlayReverse();
        tweenScale.PlayReverse();

        yield return new WaitForSeconds(tweenScale.duration);

        // Deactivating the bolt at the end leaves it hidden until the next Play call.
        NGUITools.SetActive(gameObject, false);
    }
}
