/*
 * Runs the tip-the-waiter game. StartDialogue calls SetupGame before the conversation starts; it
 * picks a tip percentage and a random bill, then fills four shuffled answers, one of them the
 * exact tip. The waiter brings the bill, the how-much lines play, and the UI opens. Choice
 * compares the picked amount to correctAmount, records analytics and failure, and advances to the
 * green or red lines. EndOfDialogue reports correctChoice to RestaurantFlow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TipTheWaiter : MonoBehaviour {
	
	
	public RestaurantFlow restaurantFlow;
	
	public TipTheWaiterUI tipTheWaiterUI;
	
	
	private int lineNumber;
	private int dialogueSequence;
	
	
	
	private int[] waiter = new int[] {1};
	private int[] howMuch = new int[] {2, 3};
	
	private int[] green = new int[] {4, 5, 6};
	private int[] red = new int[] {7, 8, 9};
	
	
	private float correctAmount; 
	private bool correctChoice;

	public int difficultyLevel = 1; 
	 
	/// <summary>
	/// Difficulty 1 draws from the easy set and every other level from the hard set, taking the
	/// first element after a shuffle.
	/// </summary>
	private int[] easyPercentageArray = new int[] {5, 10, 20};
	private int[] hardPercentageArray = new int[] {5, 8, 12, 15, 22, 25};
	
	private float[] choices = new float[4];

	public void StartDialogue() {
		dialogueSequence = 0;
		lineNumber = 0;
		
		NGUITools.SetActive(tipTheWaiterUI.gameObject, false);
		
		difficultyLevel = Top.dateVenueDifficulty;
		correctAmount = 0.0f;
		correctChoice = false;
		
		SetupGame();
		
		ConversationTools.NewConversation(ref ConversationData.tipTheWaiter, gameObject);
		
		NextLine();
		
	}
	
	void SayLine(int[] arrayUsed) {
		
		if (lineNumber < arrayUsed.Length) {
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else {
			NextSequence();
		}
		
	}
	
	public void NextSequence() {
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}

	 
	public void NextLine() {
		
		switch (dialogueSequence) {
		
		case 0:
			restaurantFlow.waiter.Bill();
			restaurantFlow.waiter.Enter();
			restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
			
			ConversationTools.HideNextButton();
			StartCoroutine(WaiterEnteredSequence());
			break;
			
			
		case 1:
			SayLine(waiter);
			break;
			
			
		case 2:
			ExitWaiter();
			NextSequence();
			
			break;
			
			
		case 3:
			
			SayLine(howMuch);
			break;
			
			
		case 4:
			tipTheWaiterUI.Populate();
			break;
			
			
		case 5:
			if (correctChoice) {
				SayLine(green);
			}
			else {
				SayLine(red);
			}
			break;
			
			
			
		case 6:
			EndOfDialogue();
			break;
			
			
			
			
		default:
			print ("error in conversation sequence");
			break;
		
		}
		
	}
	
	
	public void EndOfDialogue() {
		restaurantFlow.avatarDateEndMiniGameSuccess = correctChoice;
		restaurantFlow.MoveFlowOn();
		
	}
	
	
	
	public void Choice(int choiceID) {
		
		
		// Exact float comparison works here because choices[0] was assigned correctAmount itself,
		// so the matching entry holds the same float rather than a recomputed one.
		if (choices[choiceID] == correctAmount) {
			correctChoice = true;
		}
		else {
			correctChoice = false;
			Progression.miniGamesFailed[11] = true;
			Progression.CheckAndUnlockMiniGameFailedAchievement();
		}
		
		Top.Stats.Analytics.MiniGamePlayed("Tip the Waiter", correctChoice);
		
		NGUITools.SetActive(tipTheWaiterUI.gameObject, false);
		NextSequence();

	}
	
	
	
	
	
	
	
	IEnumerator WaiterEnteredSequence() {
		yield return new WaitForSeconds(1.0f);
			
		dialogueSequence++;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}
	 

	
	void ExitWaiter() {
		restaurantFlow.waiter.charAnim.ChangeExpression("default");
		restaurantFlow.waiter.Neutral();
		restaurantFlow.waiter.Exit();
		
	}
	
	
	void SetupGame() {
		int percentageInt = 0;
		
		if (difficultyLevel == 1) {
			ToolBox.ShuffleThisArray(ref easyPercentageArray);
			
			percentageInt = easyPercentageArray[0];
		}
		else {
			ToolBox.ShuffleThisArray(ref hardPercentageArray);
			
			percentageInt = hardPercentageArray[0];
		}
		
		float percentage = ((float) percentageInt)/100; 
		
		// The int Random.Range excludes 4500, so the bill runs from 20.00 to 44.99 in whole cents.
		// For example, 3150 gives 31.50, and at 10% correctAmount is 3.15.
		float billTotal = (float) Random.Range(2000, 4500)/100;
		
		correctAmount = percentage * billTotal;
		

		
		choices[0] = correctAmount;
		
		// Decoys differ from the answer by a whole-cent offset drawn from [-3.00, 3.00) at
		// difficulty 1 or any other level, [-2.00, 2.00) at 2 and [-1.00, 1.00) at 3, so harder
		// levels give closer decoys.
		int lowVarience = -300;
		int highVarience = 300;
		
		if (difficultyLevel == 3) {
			lowVarience = -100;
			highVarience = 100;
		}
		else if (difficultyLevel == 2) {
			lowVarience = -200;
			highVarience = 200;
		}
		else {
			lowVarience = -300;
			highVarience = 300;
		}
		
		
		// Each decoy is floored at 0.25 and redrawn until it differs from every earlier choice, so
		// the four amounts are distinct. An offset of 0 equals the answer and is rejected.
		do {
			choices[1] = Mathf.Max(choices[0] + ((float) Random.Range(lowVarience, highVarience)/100), 0.25f);
		}
		while(choices[1] == choices[0]);
		
		
		do {
			choices[2] = Mathf.Max(choices[0] + ((float) Random.Range(lowVarience, highVarience)/100), 0.25f);
		}
		while(choices[2] == choices[0] || choices[2] == choices[1]);
		
		
		do {
			choices[3] = Mathf.Max(choices[0] + ((float) Random.Range(lowVarience, highVarience)/100), 0.25f);
		}
		while(choices[3] == choices[0] || choices[3] == choices[1]|| choices[3] == choices[2]);
		
		
		ToolBox.ShuffleThisArray(ref choices);
		
		
		
		// Stored as text such as "10%" for the conversation lines.
		ConversationTools.tipPercentage = percentageInt + "%";
		
		
		UpdateUI(billTotal, percentageInt);
		
	}
	
	
	void UpdateUI (float billTotal, int tipPerc) {
		tipTheWaiterUI.SetBillTotal(billTotal);
		
		tipTheWaiterUI.SetPercentage(tipPerc, billTotal);
		
		
		// Buttons are numbered 1 to 4, while the index found below is 0-based. For example, if the
		// answer sits in choices[2], button 3 shows it and SetCorrectButton receives 2.
		tipTheWaiterUI.SetButtonTotal(1, choices[0]);
		tipTheWaiterUI.SetButtonTotal(2, choices[1]);
		tipTheWaiterUI.SetButtonTotal(3, choices[2]);
		tipTheWaiterUI.SetButtonTotal(4, choices[3]);
		
		int correctButtonInt = 0;
		
		for (int i = 0; i < choices.Length; i++) {
			if (choices[i] == correctAmount) {
				correctButtonInt = i;
				break;
			}
		}
		
		tipTheWaiterUI.SetCorrectButton(correctButtonInt);
		
	}
	
}
