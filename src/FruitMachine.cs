using System.Collections;
using UnityEngine;

/// <summary>
/// Three-reel slot machine: reels slow one after another, overshoot a cell and snap back, then
/// offer topic buttons and pay a jackpot once per topic.
/// </summary>
public class FruitMachine : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	
	public Animation fruitMachineAnim;

	public AudioSource fruitMachineAudio;
	
	public AudioSource fruitMachineSounds;

	public AudioClip appearAudio;

	public AudioClip drumRoll;

	public AudioClip[] reelStop;

	public AudioClip jackpot;

	public AudioClip chooseATopicAudio;
	
	//three wheels of the slot machine
	public Transform[] wheel;

	//class for each wheel
	public FruitMachineWheel[] wheelClass;

	public FruitMachineLever lever;

	public float wheelStartDelay = 0.25f;
	
	//time in seconds between subsequent wheel stops
	public float[] wheelStopInterval;

	//offset for wheel stop where player should have a chance to nudge. 
	public int wheelStopPositionOffset = 10;
	
	//speed wheels start at
	public float wheelStartVelocity;

	//time for the wheel to snapback and stop
	public float wheelSnapbackTime = 0.2f;
	
	//temporary values to keep track of each wheel's position and state
	private float[] wheelVelocity = new float[3];
	private float[] wheelFrictionMultiplier = new float[3];
	//keeps track of the position that each wheel must eventually end at after doing its little snapback
	private int[] wheelEndPosition = new int[3];
	private float[] wheelSnapbackTimer = new float[3];
	private bool[] wheelSnapback = new bool[3];

	//tracks which wheels are currently spinning
	public bool[] wheelSpun;

	//index of the button each wheel stopped on
	public int[] buttonSelected;

	public string conversationTopic;

	private float wheelTimer;
	private int finishedSpinning;
	private int wheelTimerIndex;
	private bool showingPersonalityUI;

	//jackpot coins
	private BetterList<string> jackpotTopics = new BetterList<string>();
	private int jackpotCoins = 5;

	private Vector3 kittyPositionStart = new Vector3(-20, 200, 0);
	private Vector3 kittyPositionEnd = new Vector3(-20, 260, 0);

	public void Start ()
	{
		wheelClass[0].FirstRun();
		wheelClass[1].FirstRun();
		wheelClass[2].FirstRun();

		SetupWheelFrictionMultipliers();
	}

	public void Populate ()
	{
		NGUITools.SetActive(gameObject, true);

		fruitMachineAnim.Play("fruitMachineEnter");

		showingPersonalityUI = false;
		//resets all the wheels to their default positions
		for (int i = 0; i < 3; i++){
			// Reels return to y = 0; a zero end position also marks it as not yet computed for the
			// next stop.
			wheel[i].localPosition = new Vector3(wheel[i].localPosition.x, 0, 0);
			wheelEndPosition[i] = 0;
		}

		wheelTimer = 0;
		wheelTimerIndex = 0;

		SetupWheelFrictionMultipliers();

		//choose topic icons
		wheelClass[0].Populate();
		wheelClass[1].Populate();
		wheelClass[2].Populate();

		if(restaurantFlow != null) {
			NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		}

		if(lever != null) {
			lever.Reset();
		}		
		StartCoroutine(ShowStartKitty());

		string[] rowFromID = ConversationData.GetRowFromID("#date_score_fruit_machine01", ConversationData.date_event_scoring);
		if (rowFromID != null) {
			jackpotCoins = int.Parse(rowFromID[1 + Top.dateVenueDifficulty - 1]);
		}
		jackpotTopics.Clear();

		fruitMachineSounds.PlayOneShot(appearAudio);
	}

	/*method to spin the wheels after the lever is pulled
	 * 
	 * */
	public void SpinWheels ()
	{
		fruitMachineAudio.clip = drumRoll;
		fruitMachineAudio.Play ();

		for (int i = 0; i < 3; i++) {
			wheelClass[i].TurnOffButtons();

			//resets the positions of the wheels after one goes off the screen
			//sets them to the center icon
			wheel[i].localPosition = new Vector3(wheel[i].localPosition.x, 0, 0);

			//starts the wheel spinning down
			StartWheelSpinning(i);
		}

		//resets the wheels to finished for the next spin-through
		finishedSpinning = 0;

		// Hides the start message so it does not stay over the spinning reels.
		if(Top.Kitty != null) {
			Top.Kitty.ForceHide(true);
		}
	}

	//updates all the items on the wheel and checks to see when spindown is finished
	void Update ()
	{
		for (int i = 0; i < 3; i++) 
		{
			//checks to see if this wheel has been spun this "round"
			if (wheelSpun[i] == true)
			{
				if (wheelSnapback[i] == true)
				{
					//start the snapback timer for when the wheel needs to jump back to
					//guarantee it ends up in the proper spot. 
					wheelSnapbackTimer[i] -= Time.deltaTime;

					//check the timer. when it expires, set the variables to turn the wheel off
					if (wheelSnapbackTimer[i] <= 0)
					{
						wheelSnapbackTimer[i] = 0;
						wheelSnapback[i] = false;
						// The final set lands exactly on the cell, since the lerp alone may stop
						// short.
						wheel[i].localPosition = new Vector3(wheel[i].localPosition.x, -wheelEndPosition[i], wheel[i].localPosition.z);

						buttonSelected[i] = wheelClass[i].GetSelectedButtonOnWheelStop();
						if (buttonSelected[i] == -1)
						{
							Debug.LogWarning("Could not find index for wheel " + i);
						}
						// Resetting the timer and advancing the index starts the next reel's stop
						// interval.
						finishedSpinning++;
						wheelSpun[i] = false;

						wheelTimer = 0;
						wheelTimerIndex++;

						fruitMachineSounds.PlayOneShot(reelStop[i]);
					}
					//otherwise slowly shift the wheels into position
					else
					{
						float snapBackFrac = wheelSnapbackTimer[i] / wheelSnapbackTime;
						float newPos = Mathf.Lerp(wheel[i].localPosition.y, -wheelEndPosition[i], 1f - snapBackFrac);
						wheel[i].localPosition = new Vector3(wheel[i].localPosition.x, newPos, wheel[i].localPosition.z);
					}
				}
				else
				{
					// Only the reel whose turn it is counts time, so reels stop in order 0, 1, 2.
					if (wheelTimerIndex == i)
					{
						wheelTimer += Time.deltaTime;
					}

					//the distance the wheel moves this frame, always at least 4 units
					float dist = -(wheelVelocity[i] * 100 * Time.deltaTime);
					// Distance is negative (reels move down), so Min keeps every frame moving at
					// least 4 units even as velocity drops.
					dist = Mathf.Min(dist, -4);

					//while the wheel is still fast, slow it down once its turn has come
					//and its stop interval has passed
					if (wheelVelocity[i] > 4)
					{
						// Friction starts only after this reel's interval; e.g. velocity 20 with
						// friction 20 takes 0.8 s to fall to 4.
						if (wheelTimerIndex == i && wheelTimer > wheelStopInterval[i])
						{
							wheelVelocity[i] -= wheelFrictionMultiplier[i] * Time.deltaTime;
						}
					}

					//else the wheel should be stopping its automatic rotation
					else
					{
						//calculate the full position this wheel SHOULD end at at some
						//point in the future
						if (wheelEndPosition[i] == 0f)
						{
							// Rounds the travelled distance to the nearest cell; with cellHeight
							// 100 and y = -437 the end is 400. A result of 0 is recomputed next
							// frame.
							wheelEndPosition[i] = (int)(Mathf.Round(Mathf.Abs(wheel[i].localPosition.y) / wheelClass[i].cellHeight) * wheelClass[i].cellHeight);
						}

						//when the wheel has passed the position it should have appeared at (plus the stop offset)
						//send the wheel back a bit and begin the movement back down
						if (Mathf.Abs(Mathf.RoundToInt(wheel[i].localPosition.y)) > (wheelEndPosition[i] + wheelStopPositionOffset))
						{
							dist = 0;
							wheelSnapbackTimer[i] = wheelSnapbackTime;
							wheelSnapback[i] = true;
						}
					}

					wheel[i].localPosition = new Vector3(wheel[i].localPosition.x, wheel[i].localPosition.y + dist, wheel[i].localPosition.z);
				}
			}
		}

		//full stop on the machine, show subjects and determine button actions at this point
		if (finishedSpinning == 3)
		{
			//run finished spinning
			finishedSpinning = 0;
			FinishedSpinning();
			fruitMachineAudio.Stop();
		}
	}

	/*
	 * checks to see which topics matched
	 * returns three if all three buttons are the same, two if two are the same and zero for none
	 * */
	public int CheckMatch ()
	{
		// Compares subjects only, not buttons; one equal pair is enough for 2.
		if (wheelClass[0].buttonSubject == wheelClass[1].buttonSubject && wheelClass[1].buttonSubject == wheelClass[2].buttonSubject)
		{
			return 3;
		}
		else if (wheelClass[0].buttonSubject == wheelClass[1].buttonSubject || wheelClass[0].buttonSubject == wheelClass[2].buttonSubject 
		         || wheelClass[1].buttonSubject == wheelClass[2].buttonSubject)
		{
			return 2;
		}
		else
		{
			return 0;
		}
	}

	public bool CheckJackpot()
	{
		// Only a triple of a subject not yet paid this round counts, so repeat spins or nudges
		// cannot pay twice for one topic.
		return (CheckMatch() == 3 && !jackpotTopics.Contains(wheelClass[0].buttonSubject));
	}

	public void ChooseConversation(GameObject buttonPressed)
	{
		FruitMachineItem item = buttonPressed.GetComponent<FruitMachineItem>();
		conversationTopic = item.buttonTopic;
		int topicNumber = item.topicNumber;

		NGUITools.SetActive(gameObject, false);

		if(Top.Kitty != null) {
			Top.Kitty.ForceHide();
		}

		if (showingPersonalityUI == true) {
			showingPersonalityUI = false;
			// Personality icons stay up for topics 8 to 12 and exit for all others.
			if (topicNumber < 8 || topicNumber > 12) {
				restaurantFlow.clientPersIcons.Exit();
				restaurantFlow.candidatePersIcons.Exit();
			}
		}

		restaurantFlow.PlayGenericSelectSoundEffect();
		restaurantFlow.ConversationChoice();
	}

	/*starts the given wheel spinning
	 * 
	 * */
	void StartWheelSpinning (int wheelIndex)
	{
		//set all of the wheel variables for spinning again
		wheelVelocity[wheelIndex] = wheelStartVelocity;
		wheelSpun[wheelIndex] = true;
	}

	/*called once all wheels have stopped. Applies the selected items and checks for a jackpot
	 * 
	 * */
	void FinishedSpinning ()
	{
		//set the variable to say which subject is going to be the conversation subject
		for(int i = 0; i < 3; i++) {
			// Selected items are applied before the jackpot check, which reads buttonSubject.
			wheelClass[i].SetSelectedItem(buttonSelected[i]);
		}

		if (CheckJackpot())
		{
			StartCoroutine(MatchCoroutine());
		}
		else
		{
			StartCoroutine(PostGameWithDelay(0.25f));
		}
	}

	public void MatchAfterNudge()
	{
		for (int i = 0; i < wheel.Length; i++) 
		{
			wheelClass[i].TurnOffButtons();
			wheelClass[i].DeactivateAllButtons();
			wheelClass[i].StopAllCoroutines();
		}

		StartCoroutine(MatchCoroutine());
	}

	private IEnumerator MatchCoroutine()
	{
		fruitMachineSounds.PlayOneShot(jackpot);

		string coinString = ConversationData.gameText["#kittygame06"];
		coinString = coinString.Replace("@Coins", jackpotCoins.ToString());

		Top.AddCoinsToPlayer((uint)jackpotCoins);

		if(Top.Kitty != null) {
			string expr = Top.Kitty.GetHUDExpression("#kittygame06");
			Top.Kitty.ShowTitleMessage(coinString, expr, kittyPositionStart);

		}

		// Records the subject so CheckJackpot refuses it until Populate clears the list.
		jackpotTopics.Add(wheelClass[0].buttonSubject);

		yield return new WaitForSeconds(2.5f);

		if(Top.Kitty != null) {
			Top.Kitty.ForceHide();
		}

		yield return new WaitForSeconds(0.2f);

		PostGameInteraction();
	}

	private IEnumerator PostGameWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		PostGameInteraction();
	}

	private void PostGameInteraction()
	{
		// The first time, buttons wait until the tutorial message closes; the callback then reruns
		// this method.
		if (Player.tutorial.HasSeenMessage("#tutorial28") == false) {
			Top.ShowTutorialMessage("#tutorial28");
			Top.SetTutorialCallback(OnTutorialMessageFinished);
		}
		else {
			for (int i = 0; i < 3; i++) 
			{
				if(wheelClass[i].HasNudges == true) {
					wheelClass[i].TurnOnButtons();
				}
				
				wheelClass[i].ActivateButton();
			}

			// The flag stops the icons entering twice when this runs again after a nudge.
			if (Progression.personalityConversationsUnlocked == true && showingPersonalityUI == false) {
				restaurantFlow.clientPersIcons.Fill(Top.client);
				restaurantFlow.candidatePersIcons.Fill(Top.candidate);
				restaurantFlow.clientPersIcons.TurnOffBackings();
				restaurantFlow.candidatePersIcons.TurnOffBackings();
				restaurantFlow.clientPersIcons.Enter();
				restaurantFlow.candidatePersIcons.Enter();
				fruitMachineAnim.Play("fruitMachineCenter");
				showingPersonalityUI = true;
			}
			
			if(Top.Kitty != null) {
				ShowPostGameKitty();
			}

			fruitMachineSounds.PlayOneShot(chooseATopicAudio);
		}
	}

	private void OnTutorialMessageFinished(string hash)
	{
		Top.SetTutorialCallback(null);
		PostGameInteraction();
	}

	/*sets the friction used to slow each wheel down
	 * 
	 * */
	private void SetupWheelFrictionMultipliers ()
	{
		wheelFrictionMultiplier[0] = 20;
		wheelFrictionMultiplier[1] = 20;
		wheelFrictionMultiplier[2] = 20;
	}

	private IEnumerator ShowStartKitty()
	{
		yield return new WaitForSeconds(0.5f);
		if(Top.Kitty != null) {
			string message = ConversationData.gameText["#kittygame01"];
			string expr = Top.Kitty.GetHUDExpression("#kittygame01");
			Top.Kitty.ShowTitleMessage(message, expr, kittyPositionStart);
			Top.Kitty.MakeCurrentMessageGlitzy();
		}
	}

	public void ShowPostGameKitty()
	{
		string message = ConversationData.gameText["#kittygame05"];
		string expr = Top.Kitty.GetHUDExpression("#kittygame05");
		Top.Kitty.ShowTitleMessage(message, expr, kittyPositionEnd);
		Top.Kitty.SetScale(0.9f);
		Top.Kitty.MakeCurrentMessageGlitzy();
	}
}
