/*
 * Plays one of three negative-scoring animations, chosen by a level clamped to 1 to 3, and fires
 * lightning bolts from cloud positions at set fractions of the clip's length. Play stops any
 * effect already running, then starts two coroutines that share currentAnimation. One shows the
 * animation's object after the frame ends and hides it once the clip length has passed; the other
 * times the bolts.
 */
using System.Collections;
using UnityEngine;

public class NegativeScoringEffect : MonoBehaviour
{
    public UnityEngine.Animation negativeScoringAnim1;

    public UnityEngine.Animation negativeScoringAnim2;

    public UnityEngine.Animation negativeScoringAnim3;

    public LightningBolt[] lightningBolts;

    private UnityEngine.Animation currentAnimation;

    public GameObject[] cloudObjects1;

    public GameObject[] cloudObjects2;

    public GameObject[] cloudObjects3;

    /// <summary>
    /// A level of 0 or below plays level 1 and anything above 3 plays level 3. The previous
    /// effect's coroutines are stopped, so its pending bolts and hide step never run.
    /// </summary>
    public void Play(int level)
    {
        if (this.currentAnimation != null)
        {
            base.StopAllCoroutines();
            this.currentAnimation.Stop();
            NGUITools.SetActive(this.currentAnimation.gameObject, false);
        }
        if (level < 1)
        {
            level = 1;
        }
        else if (level > 3)
        {
            level = 3;
        }
        if (level == 1)
        {
            this.currentAnimation = this.negativeScoringAnim1;
        }
        else if (level == 2)
        {
            this.currentAnimation = this.negativeScoringAnim2;
        }
        else
        {
            this.currentAnimation = this.negativeScoringAnim3;
        }
        this.currentAnimation.Play();
        base.StartCoroutine(this.TurnOff(this.currentAnimation.clip.length));
        base.StartCoroutine(this.DoLightning(this.currentAnimation.clip.length));
    }

    private IEnumerator TurnOff(float delay)
    {
        yield return new WaitForEndOfFrame();
        NGUITools.SetActive(this.currentAnimation.gameObject, true);
        yield return new WaitForSeconds(delay);
        NGUITools.SetActive(this.currentAnimation.gameObject, false);
        yield break;
    }

    /// <summary>
    /// Waits add up; for a 2-second level 3 clip, bolts fire at 0.2, 0.7, 1.2 and 1.4 seconds.
    /// Level 3 needs four lightningBolts and two cloudObjects3 entries, and levels 1 and 2 need two
    /// bolts.
    /// </summary>
    private IEnumerator DoLightning(float duration)
    {
        if (this.currentAnimation == this.negativeScoringAnim1)
        {
            yield return new WaitForSeconds(duration / 2f);
            this.lightningBolts[1].Play(this.cloudObjects1[0].transform.localPosition);
        }
        else if (this.currentAnimation == this.negativeScoringAnim2)
        {
            yield return new WaitForSeconds(duration / 8f);
            this.lightningBolts[0].Play(this.cloudObjects2[0].transform.localPosition);
            yield return new WaitForSeconds(duration / 2f);
            this.lightningBolts[1].Play(this.cloudObjects2[1].transform.localPosition);
        }
        else if (this.currentAnimation == this.negativeScoringAnim3)
        {
            yield return new WaitForSeconds(duration / 10f);
            this.lightningBolts[0].Play(this.cloudObjects3[0].transform.localPosition);
            yield return new WaitForSeconds(duration / 4f);
            this.lightningBolts[1].Play(this.cloudObjects3[1].transform.localPosition);
            yield return new WaitForSeconds(duration / 4f);
            this.lightningBolts[2].Play(this.cloudObjects3[0].transform.localPosition);
            yield return new WaitForSeconds(duration / 10f);
            this.lightningBolts[3].Play(this.cloudObjects3[1].transform.localPosition);
        }
        yield break;
    }
}
