using UnityEngine;
using System.Collections;

/// <summary>
/// ChildhoodMemories runs the memory cloud game: it shuffles pairs of topics onto the clouds,
/// lays the clouds out for the difficulty level and checks each pair of clouds that is pressed.
/// </summary>

public class ChildhoodMemories : MonoBehaviour 
{
	public ChildhoodMemoriesEvent memoryEvent;
	public GameObject cloudsParent;
	public ChildhoodMemoryCloud memoryCloudPrefab;
	public float cloudWidth = 120.0f;
	public float cloudHeight = 100.0f;

	public Vector3 startPosition8;	//start position for an 8 card game
	public Vector3 startPosition12; //start position for a 12 card game
	public Vector3 startPosition16; //start position for a 16 card game
	

	/// <summary>
	/// Overwritten by SetupPositions on every Reset, so these starting values are never used for
	/// layout.
	/// </summary>
	private int numberX = 4;
	private int numberY = 4;
	private Vector3 startPosition;	//set depending on what startPosition is suitable for the scene

	private bool successfulMatch;

	public UILabel resultLabel;
	public UILabel guessesRemainingLabel;

	public UILabel cheatButtonLabel;
	public UIButton cheatButton;

	public int difficultyLevel;
	private uint cheatCost;

	/// <summary>
	/// Ten topic ids; a round uses the first numberOfClouds / 2 after shuffling, so 16 clouds need
	/// 8 distinct topics and more than 20 clouds would index past the end.
	/// </summary>
	private int[] topics = {0, 1, 2, 3, 4, 5, 6, 7, 8, 9};
	private int[] topicGameArray;	//filled based on random topics array
	private int[] shufflePositionArray;
	private ChildhoodMemoryCloud[] clouds;
	private ChildhoodMemoryCloud firstCloudPressed;

	private bool showKittyMakePairMessage = true;

	private Vector3 kittyPosition = new Vector3(0, 225, 0);
	private float kittyScale = 1.0f;

	public void Populate()
	{
		NGUITools.SetActive(gameObject, true);
		Reset();

		if(!Player.tutorial.HasSeenMessage("#tutorial52"))
		{
			Top.ShowTutorialMessage("#tutorial52");
			Top.SetTutorialCallback(OnTutorialComplete);
		}

		cheatCost = 50;
		cheatButtonLabel.text = cheatCost.ToString();
	}

	/// <summary>
	/// Clears and rebuilds the board: clouds from a previous round are destroyed and new ones
	/// instantiated, so no cloud reference may be kept across a Reset.
	/// </summary>
	public void Reset()
	{
		//destroy everything in here because it's easier
		if(clouds != null)
		{
			for (int i = 0; i < clouds.Length; ++i)
			{
				GameObject.Destroy(clouds[i].gameObject);
			}
		}

		successfulMatch = false;
		showKittyMakePairMessage = true;
		firstCloudPressed = null;

		//randomize topics
		ToolBox.ShuffleThisArray(ref topics);

		// Difficulty 1 (or any value other than 2 or 3) gives 8 clouds; 2 gives 12; 3 gives 16.
		// SetupPositions must use the same mapping or the grid will not cover the array.
		int numberOfClouds = 8;
		
		if(difficultyLevel == 2)
		{
			numberOfClouds = 12;
		}
		else if (difficultyLevel == 3)
		{
			numberOfClouds = 16;
		}

		//instantiate the cards for the difficulty level
		clouds = new ChildhoodMemoryCloud[numberOfClouds];
		topicGameArray = new int[numberOfClouds];

		//using random topics (derived above), create the topics to be used in the game
		//2 of each topic need to be in here as well
		for(int i = 0; i < (numberOfClouds / 2); i++)
		{
			topicGameArray[i * 2] = topics[i];
			topicGameArray[(i * 2) + 1] = topics[i];
		}

		ToolBox.ShuffleThisArray(ref topicGameArray);

		//instantiate the cards
		for(int i = 0; i < numberOfClouds; i++)
		{
			GameObject go = NGUITools.AddChild(cloudsParent, memoryCloudPrefab.gameObject);
			clouds[i] = go.GetComponent<ChildhoodMemoryCloud>();
			// Depth steps of 3 keep each cloud's two sprites above the ones of earlier clouds.
			clouds[i].UpdateDepth(i * 3);
			clouds[i].Reset();
		}

		// Positions must be set before the topics are assigned, since SetupPositions indexes
		// clouds in row-major order.
		SetupPositions();

		//shuffle the array of positions ONLY
		shufflePositionArray = new int[numberOfClouds];
		for(int i = 0; i < numberOfClouds; i++)
		{
			shufflePositionArray[i] = i;
		}

		ToolBox.ShuffleThisArray(ref shufflePositionArray);

		//assign the "topic" content to each cloud
		AssignMemories();

		//set colliders enabled again after destroying them all
		SetCollidersEnabled(true);

		//enable the button here
		NGUITools.SetActive(cheatButton.gameObject, true);

		ShowKitty();
		NGUITools.SetActive(guessesRemainingLabel.gameObject, true);
		guessesRemainingLabel.GetComponent<Animation>().Play("generalBounceIn");
	}

	public void CloudPressed(ChildhoodMemoryCloud cloud)
	{
		NGUITools.SetActive(cheatButton.gameObject, false);
		Top.Kitty.ForceHide();

		//wait until one is pressed before making the gui disappear
		if(showKittyMakePairMessage)
		{
			showKittyMakePairMessage = false;
		}

		// Pressing the same cloud twice is ignored, so it cannot count as its own pair.
		if(cloud != firstCloudPressed)
		{
			memoryEvent.restaurantFlow.PlayGenericSelectSoundEffect();

			if(firstCloudPressed == null)
			{
				firstCloudPressed = cloud;
				if(memoryEvent != null)
				{
					memoryEvent.SetTopicAndPlayFirstLine(firstCloudPressed.topic);
					memoryEvent.restaurantFlow.earpiece.Play();
				}
			}
			else
			{
				// Colliders stay off until the outcome coroutine finishes, so no third cloud can
				// be pressed during the result animation.
				SetCollidersEnabled(false);
				if(cloud.topic == firstCloudPressed.topic)
				{
					successfulMatch = true;
					resultLabel.text = ConversationData.gameText["#spotgame01"].ToString();
					resultLabel.color = Color.green;

				}
				else
				{
					successfulMatch = false;

					resultLabel.text = ConversationData.gameText["#spotgame02"].ToString();
					resultLabel.color = Color.red;

					// On the last guess the cheat button stays hidden after a miss.
					if(memoryEvent.GuessesRemaining == 1)
					{
						NGUITools.SetActive(cheatButton.gameObject, false);
					}
				}

				StartCoroutine(AnimateResultLabelAndContinue());
				// Cleared straight away so the next press starts a new pair even while the
				// coroutine is still running.
				firstCloudPressed = null;
			}
		}
	}

	public void ReplayOnFailure()
	{
		for (int i = 0; i < clouds.Length; ++i)
		{
			clouds[i].HideIcon();
		}

		SetCollidersEnabled(true);
		NGUITools.SetActive(cheatButton.gameObject, true);
		guessesRemainingLabel.GetComponent<Animation>().Play("generalBounceIn");
	}

	public void DisableGame()
	{
		SetCollidersEnabled(false);
		for (int i = 0; i < clouds.Length; ++i)
		{
			//Fading the cards
			clouds[i].SetAlpha(0.5f);
		}
	}

	public void EnableGame()
	{
		SetCollidersEnabled(true);
		for (int i = 0; i < clouds.Length; ++i)
		{
			clouds[i].SetAlpha(1.0f);
		}
	}

	public void SetRemainingGuesses(int number)
	{
		guessesRemainingLabel.text = ConversationData.gameText["#childhoodGuesses"] + number;
	}

	public void CheatButtonClicked()
	{
		//check if player has enough coins
		if(Player.HasEnoughCoins((int)cheatCost))
		{
			Top.RemoveCoinsFromPlayer(cheatCost);
			memoryEvent.AddAnotherGuess();
			//effect sound!
			memoryEvent.restaurantFlow.PlayMoneySoundEffect();
			guessesRemainingLabel.GetComponent<Animation>().Play("generalBounceIn");
			Top.Stats.Analytics.CheatUsed("Childhood Memories");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", cheatCost);
		}
		else
		{
			KittyMessageUI message = KittyMessageUI.MakeDefault();
			message.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", message);
		}
	}

	private void SetupPositions()
	{
		// Always 4 columns; rows are 2, 3 or 4, giving 8, 12 or 16 slots to match the cloud count
		// chosen in Reset.
		numberX = 4;
		numberY = 2;	//default

		startPosition = startPosition8;
		
		if(difficultyLevel == 2)
		{
			numberY = 3;
			startPosition = startPosition12;
		}
		else if (difficultyLevel == 3)
		{
			numberY = 4;
			startPosition = startPosition16;
		}

		//position each card (set local position)
		for(int y = 0; y < numberY; y++)
		{
			for(int x = 0; x < numberX; x++)
			{
				// Row-major index: for a 4-wide grid, cloud 6 sits at x = 2, y = 1.
				clouds[(y * numberX) + x].transform.localPosition = new Vector3(startPosition.x + (x * cloudWidth), 
				startPosition.y + (y * cloudHeight), 0);
			}
		}
	}

	private void AssignMemories()
	{
		for (int i = 0; i < clouds.Length; ++i)
		{
			//assigns with the topic here
			clouds[i].SetTopic((ChildhoodMemoriesTopic)topicGameArray[i]);
		}
	}

	private void SetCollidersEnabled(bool enabled)
	{
		for (int i = 0; i < clouds.Length; ++i)
		{
			clouds[i].GetComponent<Collider>().enabled = enabled;
		}
	}

	private void ShowKitty()
	{
		string key = "#kittychildhood01";
		string message = ConversationData.gameText[key];
		Top.Kitty.ShowTitleMessage(message, 
		                           Top.Kitty.GetHUDExpression(key),
		                           kittyPosition);

		Top.Kitty.SetScale(kittyScale);

		Top.Kitty.MakeCurrentMessageGlitzy();
	}

	void OnTutorialComplete(string hash)
	{
		Top.SetTutorialCallback(null);
		ShowKitty();
	}

	private IEnumerator AnimateResultLabelAndContinue()
	{
		NGUITools.SetActive(resultLabel.gameObject, true);
		
		if (successfulMatch)
		{
			memoryEvent.restaurantFlow.PlayPositiveResultSoundEffect();
		}
		else
		{
			memoryEvent.restaurantFlow.PlayNegativeResultSoundEffect();
		}
		
		TweenAlpha fadeOut = resultLabel.GetComponent<TweenAlpha>();
		if (fadeOut != null)
		{
			// Playing forward, rewinding and playing again restarts the fade from its first frame
			// even if the tween was already finished.
			fadeOut.PlayForward();
			fadeOut.ResetToBeginning();
			fadeOut.PlayForward();
		}
		
		TweenPosition bounce = resultLabel.GetComponent<TweenPosition>();
		if (bounce != null)
		{
			bounce.ResetToBeginning();
			bounce.PlayForward();
		}
		
		yield return new WaitForSeconds(1.25f);
		
		if (fadeOut != null)
		{
			fadeOut.PlayReverse();
		}
		
		yield return new WaitForSeconds(0.5f);
		
		NGUITools.SetActive(resultLabel.gameObject, false);
		
		// With no event attached there is no guess count, so the board simply resets for another
		// try.
		if(memoryEvent != null)
		{
			if(successfulMatch)
			{
				memoryEvent.CorrectOutcome();
				memoryEvent.restaurantFlow.earpiece.Play();
			}
			else
			{
				memoryEvent.IncorrectOutcome();
			}
		}
		else
		{
			ReplayOnFailure();
		}
	}

	private void OnMessageFinished(string hash)
	{
		Top.Kitty.MessageFinished = null;
		
		if (hash == "#kitty_not_enough_coins")
		{
			// The hint is shown again only if no cloud has been pressed yet this round.
			if (showKittyMakePairMessage)
			{
				ShowKitty();
			}
		}
	}
}
