/*
 * Fades the screen to black with a caption and back. Fade plays both tweens forward, and HalfWay
 * alternates on fadeUp: its first call schedules the fade back and, when target is RestaurantFlow,
 * resets the restaurant scene while the screen is dark; its next call hides the fade and sends
 * FinishedFade to target.
 */
using UnityEngine;
using System.Collections;

public class FadeAnim : MonoBehaviour
{
 public RestaurantFlow restaurantFlow;
 public TweenAlpha blackTween;
 public TweenAlpha textTween;
 public UILabel fadeText; 
 public Plates plates;
 public GiftEvent giftEvent;
 public GameObject target; // Which object to send the message to
 private bool fadeUp = true; 
 
 public void Fade(string text)
 {
  NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
  fadeText.text = text;
  fadeUp = true;
  NGUITools.SetActive(this.gameObject, true);
  blackTween.PlayForward();
  textTween.PlayForward();
 }

 public void HalfWay()
 {
  if(fadeUp) // Done to stop onupdate being called twice - cos of blend a and b
  {
   fadeUp = false;
   StartCoroutine( FadeUp() );
   if (target == restaurantFlow.gameObject)
   {
    restaurantFlow.HideAll();
    restaurantFlow.waiter.Hide();
    
    restaurantFlow.candidateBody.character = Top.candidate;
    restaurantFlow.candidateBody.GenerateCharacter();
    
    ConversationTools.exIsCandidate=false;
    restaurantFlow.clientBody.charAnim.characterAnimation.Default();
    restaurantFlow.candidateBody.charAnim.characterAnimation.Default();
    
    NGUITools.SetActive(restaurantFlow.exBody.gameObject, false);     
    // Stage 8 shows the plates and hides the gift; stage 11 hides the food and, for the HangingOut
    // mini game, removes the portrait atlas texture.
    switch(restaurantFlow.stageNumber)
    {
     case 8 :
      plates.Show();
      NGUITools.SetActive(giftEvent.gameObject, false);
      break;
     case 11 :
      plates.HideFood();
      int currentMiniGame = Progression.GetMiniGame(true);
      if( currentMiniGame == (int)MiniGame.HangingOut || DebugPauseScreen.midDateEvent == (int)MiniGame.HangingOut )
      		Top.PortraitMaker.RemoveAtlasTexture();    	
      break;
    }
   }
  }
  else
  {
   fadeUp = true;
   NGUITools.SetActive(this.gameObject, false);
   // target is cleared before the message is sent, so a finished fade holds no reference and the
   // next Fade starts from a null target.
   GameObject tempTarget = target;
   target = null;
   tempTarget.SendMessage("FinishedFade");
  }
 }
 
 private IEnumerator FadeUp()
 {
  // Holds the caption on black for one second before both tweens reverse.
  yield return new WaitForSeconds(1.0f);
  
  blackTween.PlayReverse();
  textTween.PlayReverse();
 }
} 
