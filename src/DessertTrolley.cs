/*
 * Drives the dessert trolley mini game as a numbered sequence of dialogue stages. dialogueSequence
 * picks the stage and lineNumber the position in that stage's array of conversation line IDs. Each
 * NextLine call performs one step, and SayLine moves to the next stage once a stage's lines are
 * used up. Waiter entrances and exits, the trolley and DessertChoice panels and the earpiece are
 * set off from particular stages, and DessertChoice.Confirm resumes the sequence through
 * NextSequence. EndOfDialogue checks whether the player's pick matches the trolley's
 * candidateDessert, records the result and hands control back to RestaurantFlow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic ;

public class DessertTrolley : MonoBehaviour 
{
 public RestaurantFlow restaurantFlow;
 public Trolley trolley;
 public DessertChoice choice;
 private int lineNumber;
 private int dialogueSequence;
 public int gameScore;
 private bool waiterGone;
 public bool ateDessert;
 private bool showingPersonalityUI;
  
/// <summary>
/// Each array lists the conversation line IDs for one stage, passed in order to
/// ConversationTools.NextLine.
/// </summary>
private int[] start1 = {1,2,3};
private int[] start2 = {4,5};
private int[] middle1 = {6,7,8};
private int[] middle2 = {9};
private int[] clientChoice = {10};
private int[] goodReaction1 = {11};
private int[] goodReaction2 = {12,13};
private int[] badReaction1 = {14,15,16};
private int[] badReaction2 = {17};
public string dessertName = string.Empty;
public int difficultyLevel = 1; 
 
public void StartDialogue()
{
  NGUITools.SetActive(trolley.gameObject, false);
  NGUITools.SetActive(choice.gameObject, false);
  dialogueSequence = 0;
  lineNumber = 0;  
  difficultyLevel = Top.dateVenueDifficulty;  
  waiterGone = false;
  ConversationTools.NewConversation( ref ConversationData.dessert_trolley, this.gameObject );
  NextLine();
}

 private void SayLine( int[] arrayUsed )
 {
  if ( lineNumber < arrayUsed.Length )
  {
   ConversationTools.NextLine( arrayUsed[lineNumber] );
   ++lineNumber;
  }
  else
  { 
   NextSequence();
  }   
 }

 public void JumpToSequence( int sequenceNumber )
 {
  dialogueSequence = sequenceNumber;
  lineNumber = 0;
  NextLine();      
 }
 
 public void NextSequence()
 {
  ++dialogueSequence;
  lineNumber = 0;
  NextLine();
 }

 public void NextLine()
 {
  switch( dialogueSequence )
  {
    
  case 0:
   EnterWaiter();
   break;
  case 1:
   SayLine( start1 );
   break;
  case 2:
   // Called on every stage 2 line, but the waiterGone guard lets the waiter exit only once.
   ExitWaiter();
   SayLine( start2 );
   break;     
  case 3:
   trolley.Populate();
   break;
  case 4:
   Top.Kitty.ForceHide(false);
   trolley.Hide();
   EnterWaiter();
   break;
  case 5:   
   SayLine( middle1 );
   break;
  case 6:
   SayLine( middle2 );
   // The final middle line is said before the choice panel opens, so both appear together.
   choice.Populate();
   if (Progression.personalityConversationsUnlocked) 
   {
     restaurantFlow.candidatePersIcons.Fill( Top.candidate );
     restaurantFlow.candidatePersIcons.TurnOffBackings();
     restaurantFlow.candidatePersIcons.Enter();
     restaurantFlow.candidatePersIcons.PulseIcon( 0 );
     showingPersonalityUI=true;
   }
   // Clears the flag set at stage 2 so the waiter, who entered again at stage 4, can exit at stage
   // 9.
   waiterGone=false;
   break;
  case 7:   
   // The earpiece plays and the personality icons leave only on this stage's first line.
   if(lineNumber==0)
   {
    restaurantFlow.earpiece.Play();
    if (showingPersonalityUI) 
    {
      restaurantFlow.candidatePersIcons.Exit();
    }
   }
   SayLine( clientChoice );
   break;
  case 8:
   if(trolley.candidateDessert==choice.dessertSelected)
    SayLine( goodReaction1 );
   else
    SayLine( badReaction1 );
   break;     
  case 9:
   ExitWaiter();
   if(trolley.candidateDessert==choice.dessertSelected)
    SayLine( goodReaction2 );
   else
    SayLine( badReaction2);   
   break;
  case 10:
   EndOfDialogue();
   break;
  default:
   print( "error in conversation sequence :" + dialogueSequence );
   break;
  }  
 }
 
 private void EnterWaiter()
 {
  NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
  restaurantFlow.waiter.Note();
  restaurantFlow.waiter.Enter();
  restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
  // The next button stays hidden until the coroutine has waited one second and advanced to the
  // following stage, so the player cannot skip the entrance.
  StartCoroutine( WaiterEnteredSequence() );
 }
 
 private void ExitWaiter()
 {
  if(!waiterGone)
  {
   waiterGone = true;
   restaurantFlow.waiter.charAnim.ChangeExpression("default");
   restaurantFlow.waiter.Neutral();
   restaurantFlow.waiter.Exit();
   }
 }
 
 private IEnumerator WaiterEnteredSequence()
 {
  yield return new WaitForSeconds(1.0f);    
  ++dialogueSequence;
  NextLine();
  NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
 }
  
 public void EndOfDialogue()
 {
  if(trolley.candidateDessert==choice.dessertSelected)
  {
   ateDessert = true;
   Top.Stats.Analytics.MiniGamePlayed( "Dessert_Trolley", true );
   }
  else
  {
   ateDessert = false;
   Top.Stats.Analytics.MiniGamePlayed( "Dessert_Trolley", false );
   Progression.miniGamesFailed[ ( int ) MiniGame.DessertTrolley ] = true; // Mini game code is DESSERT = 7
   Progression.CheckAndUnlockMiniGameFailedAchievement();
  }  
  restaurantFlow.avatarDateMiddleMiniGameSuccess = ateDessert;  
  NGUITools.SetActive( choice.gameObject, false );
  restaurantFlow.MoveFlowOn();
 }
}
