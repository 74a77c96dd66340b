/*
 * Animates one envelope on the envelope screen and reports clicks to EnvelopeScreen. Update drives
 * two eased movements that share one timer and one pair of start and target fields: the whole
 * envelope on a curved path set by MoveToPosition, and the date flag sliding 160 units up, set by
 * FlagExitAnimation. An envelope move takes priority, and a flag slide is not started while one
 * runs. When the flag slide ends, a coroutine fades the envelope, reveals the name and labels,
 * plays a sound and passes to EnvelopeScreen's final steps. ResetEnvelope returns the card to a
 * closed, unassigned state.
 */
using UnityEngine;
using System.Collections;

public class Envelope : MonoBehaviour
{
 public EnvelopeScreen envelopeScreen;

 public UIWidget masterWidget;
 public UIWidget envelopeWidget;
 public UISprite dateIcon;
 public UISprite warningSprite;

 public UISprite envelopeFront;
 public UISprite envelopeBack;
 public string dateVenue;

 public GameObject labelParent;
 /// <summary>
 /// -1 means no date location is assigned; SelectEnvelope ignores clicks until a value of 0 or more
 /// is set.
 /// </summary>
 public int dateLocation = -1;
 public UILabel difficultyLabel;

 private bool moving;
 private bool flagMoving;
 private float timer;
 private float moveDuration;
 
 private Vector3 moveStartPosition = Vector3.zero;
 private Vector3 targetPosition = Vector3.zero;
 private Vector3 midPointOffset = Vector3.zero;
 private int difficultyLevel = 1;

 public int DifficultyLevel
 {
  get
  {
   return this.difficultyLevel;
  }
 }

 public bool IsMoving
 {
  get
  {
   return this.moving;
  }
 }

 private void OnClick()
 {
  SelectEnvelope();
 }

 private void Update()
 {
  if (moving)
  {
   float timeUsed = UpdateMoveTime();

   transform.localPosition = Vector3.Lerp(moveStartPosition, targetPosition, timeUsed);

   // The sideways offset grows from 0 at the start to full at the halfway point, then shrinks
   // back: at t = 0.75 the weight is 1 - 0.25/0.5 = 0.5, and at t = 1 it is 0, so the curve ends
   // on the target.
   float blendAmount = timeUsed/0.5f;

   if (timeUsed > 0.5f)
   {
    blendAmount = 1 - Mathf.Abs(0.5f - timeUsed)/0.5f;
   }

   transform.localPosition += midPointOffset*blendAmount;

   if (timeUsed >= 1)
   {
    // The position is snapped to the target so the finished move lands exactly there.
    transform.localPosition = targetPosition;
    moving = false;
   }
  }
  else if (flagMoving)
  {
   float timeUsed = UpdateMoveTime();

   dateIcon.transform.localPosition = Vector3.Lerp(moveStartPosition, targetPosition, timeUsed);

   if (timeUsed >= 1)
   {
    dateIcon.transform.localPosition = targetPosition;
    flagMoving = false;

    StartCoroutine(PostEnvelopeRevealAnimation()); // Put effects for triggering after envelop flag slides up here
   }
  }
 }

 /// <summary>
 /// Cubic ease-out on the elapsed fraction: halfway through, 0.5 - 1 = -0.5, cubed -0.125, plus 1
 /// gives 0.875, so most of the distance is covered early.
 /// </summary>
 private float UpdateMoveTime()
 {
  timer += Time.deltaTime;
  float timeUsed = timer/moveDuration;
  timeUsed--;

  // Ease out function
  timeUsed = ((timeUsed)*(timeUsed)*(timeUsed) + 1);

  return timeUsed;
 }

 public void OpenEnvelope()
 {
  NGUITools.SetActive(envelopeBack.gameObject, true);
  envelopeFront.spriteName = "open_envelope_top";
 }

 private void SelectEnvelope()
 {
  if (dateLocation > -1)
  {
   envelopeScreen.EnvelopePressed(this);
  }
 }

 public void SetFlag(string flagName)
 {
  dateIcon.spriteName = flagName;
 }

 public void ShowWarningIcon()
 {
  NGUITools.SetActive(warningSprite.gameObject, true);
 }

 public void SetDifficultyLevel(int level)
 {
  difficultyLevel = level;

  // Any other level is stored but leaves the label's text and colour as they were.
  if (difficultyLevel == 1)
  {
   difficultyLabel.text = ConversationData.gameText["#restaurantDifficulty1"] + string.Empty;
   difficultyLabel.color = envelopeScreen.easyColour;
  }
  else if (difficultyLevel == 2)
  {
   difficultyLabel.text = ConversationData.gameText["#restaurantDifficulty2"] + string.Empty; 
   difficultyLabel.color = envelopeScreen.mediumColour;
  }  
  else if (difficultyLevel == 3)
  {
   difficultyLabel.text = ConversationData.gameText["#restaurantDifficulty3"] + string.Empty;
   difficultyLabel.color = envelopeScreen.hardColour;
  }
 }

 public void Disable()
 {
  NGUITools.SetActive(this.gameObject, false);
 }

 public void ResetEnvelope()
 {
  this.GetComponent<Animation>().Stop();
  NGUITools.SetActive(this.gameObject, true);
  NGUITools.SetActive(warningSprite.gameObject, false);
  dateIcon.enabled = true;
  dateIcon.transform.localPosition = Vector3.zero;
  masterWidget.alpha = 1;
  // Front sits one below the flag icon so the icon shows through; EnterAnimationSwapDepth later
  // moves it one above.
  envelopeFront.depth = dateIcon.depth - 1;
  envelopeFront.color = Color.white;
  envelopeFront.spriteName = "closed_envelope";
  dateLocation = -1;
  NGUITools.SetActive(envelopeBack.gameObject, false);
  labelParent.transform.localPosition = new Vector3(-4, -106, 0);
 }

 public void MoveToPosition(Vector3 position, float time, bool offset)
 {
  timer = 0;
  moveDuration = time;
  targetPosition = position;
  moveStartPosition = transform.localPosition;

  // When start and target match, moving stays false and Update does nothing.
  if (targetPosition != moveStartPosition)
  {
   if (offset)
   {
    Vector3 dir = (targetPosition - moveStartPosition).normalized;

    // Get perpendicular
    Vector3 offsetDir = new Vector3(-dir.y, dir.x, 0);

    midPointOffset = offsetDir*Random.Range(50f, 70f);
   }
   else
   {
    midPointOffset = Vector3.zero;
   }

   moving = true;
  }
 }

 public void FlagEnterAnimation()
 {
  OpenEnvelope();
  this.GetComponent<Animation>().Play();

  NGUITools.SetActiveSelf(labelParent.gameObject, false);
 }

 public void FlagExitAnimation()
 {
  // The flag shares the timer and start and target fields with the envelope move, so it only
  // starts when no envelope move is running.
  if (!moving)
  {
   timer = 0;
   moveDuration = 0.5f;

   moveStartPosition = dateIcon.transform.localPosition;
   targetPosition = moveStartPosition + new Vector3(0, 160f, 0);

   if (targetPosition != moveStartPosition)
   {
    flagMoving = true;
   }
  }
 }

 public void EnterAnimationFinish()
 {
  envelopeFront.spriteName = "closed_envelope";
  NGUITools.SetActive(envelopeBack.gameObject, false);
 }

 public void EnterAnimationSwapDepth()
 {
  envelopeFront.depth = dateIcon.depth + 1;
 }

 public void UpdateDepth(int change)
 {
  envelopeFront.depth += change;
  envelopeBack.depth += change;
  dateIcon.depth += change;
  warningSprite.depth += change;
 }

 public void FadeOut()
 {
  dateIcon.enabled = false;
  NGUITools.SetActive(warningSprite.gameObject, false);

  var tweenAlpha = this.GetComponent<TweenAlpha>();

  if (tweenAlpha != null)
  {
   tweenAlpha.enabled = true;
  }
 }

 public void RevealRestaurantFlag()
 {
  dateIcon.depth += 2;
  warningSprite.depth += 2;
 }

 private IEnumerator PostEnvelopeRevealAnimation()
 {
  // Timeline: 0.1 s, envelope fades over 0.5 s; 0.25 s later the restaurant name appears; 0.5 s
  // later the labels appear with a sound; 0.5 s later the screen's final steps begin.
  yield return new WaitForSeconds(0.1f);

  TweenAlpha.Begin(envelopeWidget.gameObject, 0.5f, 0);

  yield return new WaitForSeconds(0.25f);

  envelopeScreen.RevealRestaurantNameLabel();

  yield return new WaitForSeconds(0.5f);

  NGUITools.SetActiveSelf(labelParent, true);
  labelParent.GetComponent<Animation>().Play();
  // The labels are placed 186 units below the flag's raised position.
  labelParent.transform.localPosition = new Vector3(labelParent.transform.localPosition.x, dateIcon.transform.localPosition.y - 186, 0);  
  envelopeScreen.audioSource.PlayOneShot(envelopeScreen.envelopeAudio[3]);

  yield return new WaitForSeconds(0.5f);

  StartCoroutine(envelopeScreen.DoFinalAnimationSteps());
 }
}
