/*
 * Runs the envelope-picking screen where a restaurant is chosen for the date. Populate builds up
 * to 15 envelopes, lays out as many as there are unlocked restaurants, gives each a shuffled venue
 * and shows an intro message from Kitty, deferred through Update if another message is open. When
 * that message finishes, CloseEnvelopes animates the envelopes row by row, then
 * ShuffleEnvelopesCoroutine moves them around a few times before enabling taps. A tap selects one
 * envelope and fades the others; Update opens it once it stops moving. ChooseRestaurant records
 * the venue and moves the flow on, through a fade when the salon is unlocked.
 */
using UnityEngine;
using System.Collections;

public class EnvelopeScreen : MonoBehaviour
{
	public FlowDatingAgency flowDatingAgency;	// refer back to the overall script
    public GameObject envelopeParent;			// all the envelopes are children of this object	
    public Envelope envelopePrefab;				// envelope prefab holding the graphics and box collider
	public UISprite background;					// background of the screen
	public UIButton continueButton;				// passes through to the next screen
	public UILabel restaurantNameLabel;			// label above the neon sign
	public GameObject handPointerObject;        // hand pointing at tutorial restaurant

	public Lamp backgroundLamps;				// What goes on behind
    public Neon backgroundNeon;

    public Color easyColour = Color.green;
    public Color mediumColour = Color.yellow;
    public Color hardColour = Color.red;

    public AudioSource shuffleLoop;
    public AudioSource audioSource;
    public AudioClip[] envelopeAudio;
    public AudioClip[] closeEnvelopeAudio;
    public AudioClip[] envelopeShuffleAudio;
	
	/// <summary>
	/// The shuffle sound cursor, a shuffled index list into envelopeShuffleAudio, and the toggle
	/// that ChooseSFX2 uses to alternate close sounds.
	/// </summary>
	private int selectionSFXPlayed = 0;
	private int[] selectionAudioSFX ={0, 1, 2, 3};
	private bool selectSFX = false;

    public EnvelopePositioner[] envelopeConfigurations;

    /// <summary>
    /// Size of the envelopes and positionArray arrays; Populate and Cheat loop over all of these,
    /// not just the unlocked ones.
    /// </summary>
    const int numberOfEnvelopes = 15;		// total possible number listed below
    const float startTime = 3f;				// an introductory time

    /// <summary>
    /// Counts completed shuffles; it is reset in Populate and compared against numberOfShuffles.
    /// </summary>
    int shuffleNumber;
	private int numberOfShuffles = 3;			// number of pattern shuffles
	public float timeforShuffle = 0.5f;			// time taken to shuffle 1 pattern
	public float extraShuffleTimeIncrement = 0.1f; // extra time taken for shuffling for each of the extra envelopes
	public float shuffleDelay = 0.25f;			// delay after the previous shuffle to start the next
	/// <summary>
	/// Replaced in Populate by the number of unlocked restaurants, which sets how many envelopes
	/// are laid out, animated and shuffled.
	/// </summary>
	private int lockedLevel = 15;				// The amount of locations in the envelopes

	private Envelope[] envelopes = new Envelope[numberOfEnvelopes];			// What holds the prefabs
	private int[] envelopesOnRowArray = new int[3];							// The amount of envelopes on each row
	//Arrays holding the envelope index positions
	private int[] envelopeShuffleArray;
	/// <summary>
	/// Holds the last shuffle order, so the next shuffle can be compared against it.
	/// </summary>
	private int[] previousEnvelopeShuffleArray;

	/// <summary>
	/// Replaced by the positions of the layout chosen in SetupPositions.
	/// </summary>
	private Vector3[] positionArray = new Vector3[numberOfEnvelopes];
    /// <summary>
    /// Stops Update from starting the opening coroutine more than once for a selection.
    /// </summary>
    private bool openedEnvelope;

    /// <summary>
    /// Set when Populate finds a Kitty message already open; Update shows the intro once that
    /// message closes.
    /// </summary>
    private bool delayedStart;

    private Envelope selectedEnvelope;
	
	private KittyMessageUI kittyMessageNormalUI;
    private KittyMessageUI kittyMessageTapUI;
	
	void Update()
	{
		if(delayedStart)
		{
			if (!Top.IsKittyMessageOpen())
			{
                ShowKittyIntroMessage();
				delayedStart = false;
			}
			
		}	
		
		// After a pick, Update waits each frame until the envelope stops moving and then opens it
		// after 0.15 s.
		if (selectedEnvelope != null)
		{
			NGUITools.SetActive(cheatButton.gameObject, false);
			if (!selectedEnvelope.IsMoving && !openedEnvelope)
			{
		        openedEnvelope = true;
		        StartCoroutine(OpenSelectedEnvelope(0.15f));
		    }
		}
	}
	
	public void Populate()
    {
        Top.ShowTutorialMessage("#tutorial21");

        NGUITools.SetActive(cheatButton.gameObject, false);
        cheatCost = PriceHelper.GetPriceFromHash("#price_envelope_screen_cheat");
        cheatCostLabel.text = cheatCost.ToString();

        // Everything below sizes itself by this count.
        lockedLevel = Progression.restaurantsUnlocked.Count;

        shuffleNumber = 0;
        selectedEnvelope = null;

        openedEnvelope = false;
		
		
		//Get the array lenghts ready
		envelopeShuffleArray = new int[lockedLevel];
		previousEnvelopeShuffleArray = new int[lockedLevel];
		//Fill the array use names match grid
		for(int i = 0; i < envelopeShuffleArray.Length; i++)
		{
			// Starts as the identity order: envelope i sits at position i.
			envelopeShuffleArray[i] = i;
		}
		// Seeds the previous order, so the first shuffle is compared against the identity order.
		CopyEnvelopeArrayToPrevious();
		ToolBox.ShuffleThisArray(ref selectionAudioSFX);

        numberOfShuffles = 3;
        //Create the envelopes
        for (int i = 0; i < numberOfEnvelopes; i++)
        {
            // Envelopes are instantiated only once and then reset on each visit.
            if (envelopes[i] == null)
            {
                GameObject gameObject = NGUITools.AddChild(envelopeParent, envelopePrefab.gameObject);
                envelopes[i] = gameObject.GetComponent<Envelope>();
            }
            envelopes[i].ResetEnvelope();
			// Each envelope gets a depth 10 apart so their sprites layer in index order.
			envelopes[i].UpdateDepth(i*10);
        }
        // The layout must be chosen before positions are copied onto all 15 envelopes.
        SetupPositions();
        for(int i = 0; i < numberOfEnvelopes; i++)
		{
			envelopes[i].transform.localPosition = positionArray[i];
		}
		
		//Fill up the envelopes
		AssignVenuesToEnvelopes();

        // Taps stay off until the shuffling finishes.
        DisableEnvelopeButtons();


        kittyMessageNormalUI = KittyMessageUI.MakeHUD();
        kittyMessageNormalUI.position = KittyMessageScreenPosition.TopCenter;

        kittyMessageTapUI = KittyMessageUI.MakeDefault();
        kittyMessageTapUI.position = KittyMessageScreenPosition.TopCenter;
        
		// Shows the intro now, or lets Update show it when the current message closes.
		if (!Top.IsKittyMessageOpen())
		{
			ShowKittyIntroMessage();
		}
		else
		{
			delayedStart = true;
		}
		
		NGUITools.SetActive(continueButton.gameObject, false);
        NGUITools.SetActive(handPointerObject, false);
        NGUITools.SetActive(restaurantNameLabel.gameObject, false);
    }

    /// <summary>
    /// Called after a selection; it reads the chosen envelope's venue and difficulty.
    /// </summary>
    public void ChooseRestaurant()
    {
        Top.dateVenue = selectedEnvelope.dateLocation;
        Top.dateVenueDifficulty = selectedEnvelope.DifficultyLevel;
		if (Progression.salonUnlocked == false){
			flowDatingAgency.DateSelectAudio();
		}

        // The stat name is column 0 of the venue's restaurant_names entry followed by "
        // Restaurant".
        string restaurantStat = ConversationData.restaurant_names[Top.dateVenue][0] + " Restaurant";
        Top.Stats.UpdateStat(restaurantStat);

        NextScreenInFlow();
    }

    public void DisableEnvelopeButtons ()
    {
        for(int i = 0; i < envelopes.Length; i++)
        {
            envelopes[i].GetComponent<Collider>().enabled = false;
        }
    }
    
    public void EnableEnvelopeButtons ()
    {
        for (int i = 0; i < envelopes.Length; i++)
        {
            envelopes[i].GetComponent<Collider>().enabled = true;
        }
    }
    
    public void EnvelopePressed(Envelope envelope)
    {
		bool isCandidateFirstEver = false;
		// Before any completed date, only the envelope whose dateLocation is 1 can be picked.
		if (Player.DatesCompleted () == 0)
		{
			isCandidateFirstEver = true;
		}
		
        if (isCandidateFirstEver == false || envelope.dateLocation == 1)
		{
            NGUITools.SetActive(handPointerObject, false);
			DisableEnvelopeButtons ();
	        audioSource.PlayOneShot (envelopeAudio [0]);
	
	        selectedEnvelope = envelope;


           restaurantNameLabel.text = envelope.dateVenue;


            Top.Kitty.ForceHide();
	
	        for (int i = 0; i < numberOfEnvelopes; i++)
	        {
	            if (envelopes[i] != selectedEnvelope)
	            {
	                envelopes[i].FadeOut();
	            }
	            else
	            {
	                // The picked envelope moves to (0, -10, 0) over 0.5 s while the rest fade out.
	                envelopes[i].MoveToPosition(new Vector3(0, -10, 0), 0.5f, false);
	            }
	        }
		}
		else
		{
			//Show the non-selectable splash
			KittyMessageUI tapMessageUI = KittyMessageUI.MakeDefault ();
   			tapMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
   			// Any other pick on the first date gets a Kitty message; when it finishes,
   			// OnMessageFinished shows the call to action again.
   			Top.Kitty.MessageFinished = OnMessageFinished;
   			Top.Kitty.ShowHUD("#kittyenvelope02", tapMessageUI );
		}
    }
    
    public void RevealRestaurantNameLabel()
    {
        NGUITools.SetActive(restaurantNameLabel.gameObject, true);
        restaurantNameLabel.GetComponent<Animation>().Play("generalBounceIn");
        audioSource.PlayOneShot(envelopeAudio[2]);
    }

    public IEnumerator DoFinalAnimationSteps()
    {
        if (!Top.client.IsKittyPowers())
        {
            string[] kittyLine = ConversationData.kitty_introduction[(int)ConversationData.kittyDictionary["#kitty_restaurant_chosen"]];
            string lineKey = string.Empty;
            // Range on ints excludes the upper bound, so a is 0 to 5 and each of the six line keys
            // is equally likely.
            int a = UnityEngine.Random.Range(0, 6);
            if (a == 0)
            {
                lineKey = "a"; // a. (Celebratory)
            }
            else if (a == 1)
            {
                lineKey = "b"; // b. (Encouraging)
            }
            else if (a == 2)
            {
                lineKey = "c"; // c. (Clincial)
            }
            else if (a == 3)
            {
                lineKey = "d"; // d.(Dejected)
            }
            else if (a == 4)
            {
                lineKey = "e"; // e. (Encouraging)
            }
            else if (a == 5)
            {
                lineKey = "f"; // f. (Celebratory)
            }

            // The key suffix is appended to the hash, and @RestaurantName is replaced with the
            // selected venue's name.
            string line = ConversationData.gameText["#kitty_restaurant_chosen" + lineKey];
            line = line.Replace("@RestaurantName", selectedEnvelope.dateVenue);
            // Column 3 of the kitty_introduction entry is used as the expression.
            string expression = kittyLine[3];
            Top.Kitty.ShowMessage(line, expression, kittyMessageNormalUI);

            yield return new WaitForSeconds(0.75f);
        }

        NGUITools.SetActive(continueButton.gameObject, true);
    }

    void ShowKittyIntroMessage()
    {
        string line = ConversationData.gameText["#kittyenvelope03"];
        string expression = Top.Kitty.GetHUDExpression("#kittyenvelope03");

        Top.Kitty.ShowTitleMessage(line, expression, new Vector3(0, 222,0));
		// Tapping through this message calls OnIntroMessageFinished, which starts the close and
		// shuffle sequence.
		Top.Kitty.MessageFinished = OnIntroMessageFinished;
        Top.Kitty.MakeCurrentMessageGlitzy();
		Top.Kitty.EnableTapToContinue();
    }
    
	IEnumerator CloseEnvelopes()
	{
		//Animate each envelope row by row
		int envelopesAnimated = 0;
		int row = 0;
		// Rows are animated in order, taking counts from envelopesOnRowArray. For example, 9
		// envelopes in rows of 3, 3 and 3 animate indices 0–2, then 3–5, then 6–8, with 0.75 s
		// between rows. The row counts have to add up to lockedLevel.
		while(envelopesAnimated < lockedLevel)
		{
			int rowAmount = envelopesOnRowArray[row];
			for(int i = envelopesAnimated; i < envelopesAnimated + rowAmount; i++)
			{
				envelopes[i].FlagEnterAnimation( );
			}
			envelopesAnimated += rowAmount;
			row++;
			
	        // ChooseSFX2 alternates the two close sounds from row to row.
	        audioSource.PlayOneShot(closeEnvelopeAudio[ChooseSFX2()]);
			yield return new WaitForSeconds (.75f);
		}
		
		//Wait for the enter animation to finish
		yield return new WaitForSeconds (.5f); //The envelopes animation is 0.5 found in EnterAnimation.anim on EnvelopeCardPivot
        // Kitty is hidden halfway through the 1 s pause before shuffling begins.
        Top.Kitty.ForceHide();
		yield return new WaitForSeconds (.5f);
		
		StartShuffle();
	}

	private void AssignVenuesToEnvelopes()
    {
		//Copy the list and randomise
		int[] randomisedVenueList = new int[Progression.restaurantsUnlocked.Count];
		
		for(int i = 0; i < randomisedVenueList.Length; i++)
		{
			// Copies the unlocked list so it can be shuffled without reordering Progression's
			// data.
			randomisedVenueList[i] = Progression.restaurantsUnlocked[i];
		}
		ToolBox.ShuffleThisArray(ref randomisedVenueList);
		
		
		for(int i= 0; i < randomisedVenueList.Length; i++)
		{
			int currentEnvelopeVenue = randomisedVenueList[i];
			// Envelope i gets the flag, ID, name (column 1) and difficulty (column 2) of the i-th
			// shuffled venue.
			envelopes[i].SetFlag(GetFlagForVenueID(currentEnvelopeVenue));
			envelopes[i].dateLocation = currentEnvelopeVenue;
            envelopes[i].dateVenue = ConversationData.restaurant_names[currentEnvelopeVenue][1];
            envelopes[i].SetDifficultyLevel(GetDifficultyLevelFromString(ConversationData.restaurant_names[currentEnvelopeVenue][2]));
			//Check for warning flag
			for(int k = 0; k < Top.candidate.candidateVisitedRestaurants.Length; k++)
			{
				// Shows a warning on any venue the current candidate has already visited.
				if(Top.candidate.candidateVisitedRestaurants[k] == currentEnvelopeVenue)
				{
					//Show warning logo
					envelopes[i].ShowWarningIcon();
					break;
				}
			}
		}
		//Hide the rest
		for(int i = randomisedVenueList.Length; i < numberOfEnvelopes; i++)
		{
			// Envelopes beyond the unlocked count are disabled.
			envelopes[i].Disable();
		}
	}
	
	/**
	 * Returns the flag name of a restaurant conversation data value.
	 * Be sure to convert your restaurant name to an int before calling this
	 **/
	private string GetFlagForVenueID(int venueID)
	{
		// Maps venue IDs 1 to 15 to flag sprite names; any other ID gives an empty string.
		switch(venueID)
		{
			case 1:
				return "flag_british";
			case 2:
				return "flag_french";
			case 3:
				return "flag_american";
			case 4:
				return "flag_italian";
			case 5:
				return "flag_chinese";
			case 6:
				return "flag_jamacian";
			case 7:
				return "flag_spanish";
			case 8:
				return "flag_indian";
			case 9:
				return "flag_german";
			case 10:
				return "flag_japanese";
			case 11:
				return "flag_greek";
			case 12:
				return "flag_swedish";
			case 13:
				return "flag_australian";
			case 14:
				return "flag_southafrican";
			case 15:
				return "flag_thai";
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Unrecognised text, including null, is treated as Easy (1).
	/// </summary>
	private int GetDifficultyLevelFromString(string str)
    {
		if (str == "Easy")
			return 1;
		else if (str == "Medium")
			return 2;
		else if (str == "Hard")
			return 3;
		else
			return 1;
    }
	
	void StartShuffle()
	{
		DisableEnvelopeButtons();
		shuffleLoop.Play();
		StartCoroutine(ShuffleEnvelopesCoroutine());
	}
	
	void ShuffleEnvelopes (float timeToReachTarget)
    {

		//Shuffle the envelopes
		/* Stop them from being in the same order they were*/
		do{
			// Reshuffles while any envelope keeps its previous position, but only when 2 to 5
			// envelopes are in play; at other counts one shuffle is accepted.
			ToolBox.ShuffleThisArray(ref envelopeShuffleArray);
			
			
		}while(CompareEnvelopArrays () == true && lockedLevel > 1 && lockedLevel < 6);
		
		// Records this order so the next shuffle is compared against it.
		CopyEnvelopeArrayToPrevious();
		
		
		//Use the shuffle array to reference the shuffleposition and envelope arrays
		for(int i = 0; i < envelopeShuffleArray.Length; i++)
		{
			
			//Move each envelope to the position picked by the shuffling array
			envelopes[i].MoveToPosition(positionArray[envelopeShuffleArray[i]], timeToReachTarget, true);
			
		}
        // Envelope i moves to slot envelopeShuffleArray[i]; only the first lockedLevel envelopes
        // move.
        shuffleNumber++;
		
		audioSource.PlayOneShot (envelopeShuffleAudio[ChooseSFX ()]);

    }
	
	IEnumerator ShuffleEnvelopesCoroutine()
	{
		// The time per shuffle grows with the number of envelopes. With the defaults, 15 envelopes
		// take 0.5 + 0.4 = 0.9 s, 12 to 14 take 0.8 s, 9 to 11 take 0.6 s and fewer take 0.5 s;
		// each is followed by a 0.25 s delay.
		while(shuffleNumber < numberOfShuffles)
		{
			//Shuffle time per envelope
			float shuffleTime = timeforShuffle;
			
			//Add these extra times for when we have more than the default 9
			if(envelopeShuffleArray.Length >= numberOfEnvelopes)
			{
				shuffleTime += (extraShuffleTimeIncrement * 4);
			}
			else if(envelopeShuffleArray.Length >= 12)
			{
				shuffleTime += (extraShuffleTimeIncrement * 3);
			}
			else if(envelopeShuffleArray.Length >= 9)
			{
				shuffleTime += (extraShuffleTimeIncrement * 1);
			}
			
			ShuffleEnvelopes(shuffleTime);
			// Waiting for the move plus the delay keeps shuffles from overlapping.
			yield return new WaitForSeconds(shuffleTime + shuffleDelay);
		}
		
		//finally
		EnableEnvelopeButtons();
		shuffleLoop.Stop();
		
		// Shuffling is over: taps are enabled and the cheat is offered, except before the first
		// date.
		audioSource.PlayOneShot(envelopeAudio[4]);
        ShowKittyCallToAction();
        NGUITools.SetActive(cheatButton.gameObject, true);

		if(Player.DatesCompleted () == 0)
		{
			//No cheating on the first date
			NGUITools.SetActive(cheatButton.gameObject, false);
			//Find the tutorial venue index
			for(int i = 0; i < envelopes.Length; i++)
			{
				if(envelopes[i].dateLocation == 1)
				{
					//point at correct env
					NGUITools.SetActive(handPointerObject, true);
					// On the first date, the hand pointer is placed over the envelope whose
					// dateLocation is 1.
					handPointerObject.transform.localPosition = envelopes[i].transform.localPosition;
					break;
				}
			}
		}
	}
	
	IEnumerator OpenSelectedEnvelope(float delay)
	{	
		yield return new WaitForSeconds(delay);
		
       // Opening also lights the background lamps and plays the opening sound.
       selectedEnvelope.OpenEnvelope();
       selectedEnvelope.FlagExitAnimation();
	   backgroundLamps.enabled = true;
	
       audioSource.PlayOneShot(envelopeAudio[1]);
	}						

    void SetupPositions()
    {
        //Used to check if these positions match the gamelevel value of locked envelopes
        
        EnvelopePositioner configuration = null;

        for (int i = 0; i < envelopeConfigurations.Length; i++)
        {
            int num = 0;
            // A layout is matched when its GameObject name parses as an integer equal to
            // lockedLevel; names that do not parse are skipped.
            if (int.TryParse(envelopeConfigurations[i].name, out num ))
            {
                if(num == lockedLevel)
                {
                    configuration = envelopeConfigurations[i];
                    break;
                }
            }
        }

        if (configuration != null)
        {
            // Replaces positionArray with the layout's positions.
            positionArray = configuration.GetPositions();
            
            for (int i = 0; i < lockedLevel; i++)
            {
                envelopes[i].transform.localPosition = positionArray[i];
            }

            // These row counts drive the row-by-row closing animation.
            envelopesOnRowArray[0] = configuration.row1Amount;
            envelopesOnRowArray[1] = configuration.row2Amount;
            envelopesOnRowArray[2] = configuration.row3Amount;
        }
        else
        {
            Debug.Log("Error in envelope screen - positioning envelopes");
        }
	}

    void OnIntroMessageFinished(string hash)
    {
        // The callback is cleared first, so later Kitty messages do not restart the sequence.
        Top.Kitty.MessageFinished = null;
        StartCoroutine(CloseEnvelopes());
    }

    // move to next screen, performing a fade if the salon is unlocked
    private void NextScreenInFlow()
    {
        Top.Kitty.ForceHide(false);

        // Without the salon the flow moves on at once; otherwise NextScreen waits for the fade to
        // reach full cover.
        if (!Progression.salonUnlocked)
        {
            flowDatingAgency.NextScreen();
        }
        else
        {
            flowDatingAgency.fadeOverlay.FadeHalfway = OnFadeHalfway;
            flowDatingAgency.fadeOverlay.Populate();
        }
    }

    void OnFadeHalfway()
    {
        // The handler is cleared so the shared overlay does not call back here again.
        flowDatingAgency.fadeOverlay.FadeHalfway = null;
        flowDatingAgency.NextScreen();
    }
	
	/// <summary>
	/// Returns true if even one index is in the same slot as before. For example, {2,1,0} against
	/// {0,1,2} matches at index 1.
	/// </summary>
	bool CompareEnvelopArrays()
	{
		for(int i = 0; i < envelopeShuffleArray.Length; i++)
		{
			if(envelopeShuffleArray[i] == previousEnvelopeShuffleArray[i])
			{
				return true;
			}
		}
		return false;
	}
	
	void CopyEnvelopeArrayToPrevious()
	{
		for(int i = 0; i < envelopeShuffleArray.Length; i++)
		{
			previousEnvelopeShuffleArray[i] = envelopeShuffleArray[i];
		}
	}


	

    private void ShowKittyCallToAction()
    {
        string line = ConversationData.gameText["#kittyenvelope01"];
        string expression = Top.Kitty.GetHUDExpression("#kittyenvelope01");

        Top.Kitty.ShowTitleMessage(line, expression, TopKittyMessage.TopLeftPosition);
        Top.Kitty.MakeCurrentMessageGlitzy();
    }

    /// <summary>
    /// Both the first-date refusal and the not-enough-coins message lead back to the call to
    /// action.
    /// </summary>
    void OnMessageFinished(string hash)
    {
        Top.Kitty.MessageFinished = null;

        if (hash == "#kittyenvelope02")
        {
            ShowKittyCallToAction();
        }
        else if (hash == "#kitty_not_enough_coins")
        {
            ShowKittyCallToAction();
        }
    }
	
	/// <summary>
	/// Returns the next index in the shuffled list while consuming the current one; when the list
	/// runs out it is reshuffled. If the new next entry repeats the one just consumed, the method
	/// recurses. For example, with {2,0,3,1} and the cursor at 0, 2 is consumed and 0 is returned.
	/// </summary>
	public int ChooseSFX ()
	{
		int toPlay = selectionAudioSFX[selectionSFXPlayed];
		
		selectionSFXPlayed++;
		
		if (selectionSFXPlayed > selectionAudioSFX.Length -1)
		{
			ToolBox.ShuffleThisArray(ref selectionAudioSFX);
			selectionSFXPlayed = 0;
		}
		
		if(selectionAudioSFX[selectionSFXPlayed] == toPlay)
		{
			//Ignore this one because it was just picked
			return ChooseSFX ();
		}
		
		return selectionAudioSFX[selectionSFXPlayed];
	}
	
	/// <summary>
	/// Flips the toggle, so the results alternate 0, 1, 0, and so on, starting with 0.
	/// </summary>
	public int ChooseSFX2 ()
	{		
		selectSFX = !selectSFX;
		
		if (selectSFX == true)
		{
			return 0;
		}else
		return 1;
	}
	
	
	
#region Cheat vars
	public UIButton cheatButton;
	public UILabel cheatCostLabel;			//The amount of coins it will cost to reveal the envelopes

	public AudioClip moneyAudioClip;
	
    /// <summary>
    /// Loaded from the price table in Populate and shown on cheatCostLabel.
    /// </summary>
    private uint cheatCost;

#endregion
	
	public void Cheat()
	{
        // Coins are checked before anything is deducted; if they are short, Kitty explains and the
        // cheat button stays available.
        if (Player.HasEnoughCoins((int)cheatCost))
        {
            Debug.Log("Cheat");
            Top.RemoveCoinsFromPlayer(cheatCost);
            audioSource.PlayOneShot(moneyAudioClip);
            Top.Stats.Analytics.CheatUsed("Envelope Screen");
            Top.Stats.UpdateStat("Times Cheated");
            Top.Stats.UpdateStat("Coins spent on Cheating", (float)cheatCost);
            //Disable the cheat button
            NGUITools.SetActive(cheatButton.gameObject, false);
            //Reveal all the envelopes
            for (int i = 0; i < numberOfEnvelopes; i++)
            {
                // Reveals the flags on all 15 envelopes, including the disabled ones.
                envelopes[i].RevealRestaurantFlag();
            }
        }
        else
        {
            Debug.Log("No Cheat");
            KittyMessageUI kittyMessageTapUI = KittyMessageUI.MakeDefault();
            kittyMessageTapUI.position = KittyMessageScreenPosition.MiddleCenter;
            Top.Kitty.MessageFinished = OnMessageFinished;
            Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageTapUI);
        }
    }
}
