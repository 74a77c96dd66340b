/*
 * Flashes a radio-wave sprite by the earpiece icon: each cycle turns it to a random angle, fades
 * it in, holds and fades it out, for amountOfTimesToPlay cycles, then hides it.
 */
using UnityEngine;
using System.Collections;

public class Earpiece : MonoBehaviour 
{
 public TweenAlpha radioWaveTweenAlpha;
 public UISprite earpieceSprite;
 private int timesPlayed;
 public float fullAlphaDelay = 0.25f;
 public int amountOfTimesToPlay = 2;

 public void Play()
 {
  // Stopping running coroutines first lets a repeat Play restart the cycle count instead of
  // running two flashes at once.
  StopAllCoroutines();  
  StartCoroutine( PlayAnimation() );
 }
 
 private IEnumerator PlayAnimation()
 {
  timesPlayed = 0;
  NGUITools.SetActive(radioWaveTweenAlpha.gameObject, true);
  while(timesPlayed<amountOfTimesToPlay)
  {
   RandomOrientation();
   PlayTweenForward();
   // With a 0.5 s tween and the default delay, each cycle lasts 0.75 + 0.5 = 1.25 s, so two cycles
   // take 2.5 s.
   yield return new WaitForSeconds(radioWaveTweenAlpha.duration + fullAlphaDelay );
   PlayTweenReverse();   
   yield return new WaitForSeconds(radioWaveTweenAlpha.duration );
   ++timesPlayed;
  } 
  NGUITools.SetActive(radioWaveTweenAlpha.gameObject, false);
 }
 
 private void RandomOrientation()
 {
  radioWaveTweenAlpha.transform.rotation = Quaternion.Euler(0,0,Random.Range(0f,360f));        
 }
 
 private void PlayTweenForward()
 {
  radioWaveTweenAlpha.PlayForward();
  // Resetting between the two plays restarts the tween from its start, whatever direction it last
  // ran.
  radioWaveTweenAlpha.ResetToBeginning();
  radioWaveTweenAlpha.PlayForward();  
 }
 
 private void PlayTweenReverse()
 {
  radioWaveTweenAlpha.PlayReverse();
  radioWaveTweenAlpha.ResetToBeginning();
  radioWaveTweenAlpha.PlayReverse();  
 }
 
 public void DarkenEarpiece()
 {
  earpieceSprite.color = Color.black;  
 }
 
 public void BrightenEarpiece()
 {
  earpieceSprite.color = Color.white;  
 }
}
