/*
 * Runs the chocolate box round: Populate fills the 4 by 3 grid, marks 3, 4 or 6 chocolates bad by
 * difficulty and one favourite among the rest, and leaves selection off until AnimateInFinished
 * enables it after the tutorial. Each click goes to ChocolateSelected, which picks a flavour and
 * starts ChocolateSelectedFeedback; that coroutine reveals and bites the chocolate, has the
 * candidate speak, then either resumes play through ContinueGame or, after the third pick, reports
 * the correct count and favourite to ChocolateBox.GameResult. Scoring hints count bad or favourite
 * neighbours, and Update flies a bonus coin to the counter once the favourite is eaten.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChocolateBoxGame : MonoBehaviour
{
	public ChocolateBox chocolateBox;
	public AudioClip[] chocolateSelectedAudio;
	public AudioClip[] chocolateEatenAudio;
	public AudioClip kittyAppearAudio;

	public ChocolateBoxChocolate[] chocolateArray;

	public SpeechBubble uiSpeechBubble;

	public UILabel cheatButtonLabel;
	public UIButton cheatButton;

	public UISprite coinSprite;

	public Transform targetCoinTransform;

	private const int goodLineStartRow = 7;
	private const int badLineStartRow = 17;
	private const int chocolatesHorizontal = 4;
	private const int chocolatesVertical = 3;

	public ChocolateBoxScoringHint scoringHintTemplate;

	private bool usedCheat;
	private bool foundFavourite;
	private bool givenBonusCoins;

	private int chocolatesSelected;
	private int chocolatesCorrect;
	private int chocolatesWrong;

	private int[] linesUsedArray = new int[3];
	private int[] flavoursUsedArray = new int[3];
	private int selectedFlavourNumber = -1;
	private bool canSelect = true;

	private uint cheatCost;
	private int coinAnimationFrame = 1;
	private float coinAnimationTimer;
	private int coinsForFavourite = 5;

	private ChocolateBoxChocolate selectedChocolate;
	private List<ChocolateBoxScoringHint> scoringHintList = new List<ChocolateBoxScoringHint>();

	private int numberOfBadChocs = 3;
	private int numberOfBadChocsRemoved;

	private ChocolateBoxChocolate[,] chocolateGrid = new ChocolateBoxChocolate[chocolatesHorizontal, chocolatesVertical];

	void Update()
	{
		// While the coin is visible it moves 1250 local units per second toward the target and
		// flips frames; within 0.15 world units it is hidden and coinsForFavourite coins are paid,
		// so each activation pays once.
		if (coinSprite.gameObject.activeSelf)
		{
			Vector3 dir = targetCoinTransform.localPosition - coinSprite.transform.localPosition;
			dir.Normalize();

			coinSprite.transform.localPosition += dir*1250*Time.deltaTime;

			AnimateCoinSprite();

			if (Vector3.Distance(coinSprite.transform.position, targetCoinTransform.position) < 0.15f)
			{
				NGUITools.SetActive(coinSprite.gameObject, false);
				Top.AddCoinsToPlayer((uint)coinsForFavourite);
				chocolateBox.restaurantFlow.PlayMoneySoundEffect();
			}
		}
	}

	public void Populate()
	{
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(cheatButton.gameObject, false);
		NGUITools.SetActive(coinSprite.gameObject, false);

		chocolatesSelected = 0;
		chocolatesCorrect = 0;
		chocolatesWrong = 0;
		numberOfBadChocsRemoved = 0;

		// Selection stays off until AnimateInFinished runs, so clicks during the entry animation
		// are ignored.
		canSelect = false;
		usedCheat = false;
		foundFavourite = false;
		givenBonusCoins = false;

		selectedChocolate = null;

		// -1 marks an empty slot; stored lines (0 to 9) and randomly drawn flavours (0 to 11)
		// never equal it.
		for (int i=0;i<linesUsedArray.Length;i++)
		{
			linesUsedArray[i] = -1;
			flavoursUsedArray[i] = -1;
		}

		for (int i=0;i<chocolateArray.Length;i++)
		{
			chocolateArray[i].Reset();

			// Fills the grid row by row, four per row: index 6 goes to x 2, y 1.
			int xIndex = i%chocolatesHorizontal;
			int yIndex = i/chocolatesHorizontal;
			chocolateGrid[xIndex, yIndex] = chocolateArray[i];
		}

		for (int i=0;i<scoringHintList.Count;i++)
		{
			Object.Destroy(scoringHintList[i].gameObject);
		}
		scoringHintList.Clear();
		scoringHintTemplate.gameObject.SetActive(false);

		MakeBadChocolates();
		MakeFavouriteChocolate();

		cheatCost = PriceHelper.GetPriceFromHash("#price_chocbox_cheat");
		cheatButtonLabel.text = cheatCost.ToString();

		string[] dateVenueRow = ConversationData.GetRowFromID("#date_jackpot_choc_box", ConversationData.date_event_scoring);
		if(dateVenueRow != null)
		{
			//coins for the favourite depend on difficulty
			coinsForFavourite = int.Parse(dateVenueRow[1 + (Top.dateVenueDifficulty - 1)]);
		}

		uiSpeechBubble.Hide();
		GetComponent<Animation>().Play("enterChocolateBox");
		chocolateBox.restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}

	public void ChocolateSelected(ChocolateBoxChocolate chocolate)
	{
		if (canSelect)
		{
			selectedChocolate = chocolate;
			selectedFlavourNumber = chocolateBox.candidateDislikeNumber;

			// Read before the increment, so the three picks use sound indexes 0, 1 and 2.
			chocolateBox.restaurantFlow.PlaySoundEffect(chocolateSelectedAudio[chocolatesSelected]);

			chocolatesSelected++;

			if (!chocolate.isBad)
			{
				chocolatesCorrect++;
				Top.Stats.UpdateStat("nice chocolates eaten");

				if (chocolate.isFavourite)
				{
					foundFavourite = true;
					selectedFlavourNumber = chocolateBox.candidateFavouriteNumber;
				}
				else
				{
					// The dislike number doubles as a sentinel: any roll equal to a flavour
					// already shown or to the favourite is reset to it, so the loop draws again
					// until it gets a fresh flavour in 0 to 11.
					while (selectedFlavourNumber == chocolateBox.candidateDislikeNumber)
					{
						selectedFlavourNumber = Random.Range(0, 12);

						for (int i=0;i<flavoursUsedArray.Length;i++)
						{
							if (flavoursUsedArray[i] == selectedFlavourNumber || selectedFlavourNumber == chocolateBox.candidateFavouriteNumber)
							{
								selectedFlavourNumber = chocolateBox.candidateDislikeNumber;
								break;
							}
						}
					}
				}

				// Only good picks write here, at the pick's own slot, so a bad pick leaves its
				// slot at -1.
				flavoursUsedArray[chocolatesSelected-1] = selectedFlavourNumber;
			}
			else
			{
				chocolatesWrong++;
				// True once cheat removals plus bad picks reach the bad total, meaning no bad
				// chocolate is left in play; with 3 bad, one removed and two eaten gives 1 + 2 =
				// 3.
				usedCheat = numberOfBadChocsRemoved + chocolatesWrong >= numberOfBadChocs;
			}

			canSelect = false;
			StartCoroutine(ChocolateSelectedFeedback());
		}
	}

	private int GetBadChocolate()
	{
		// Retries random slots until one holds a bad chocolate that is still active.
		int rand = Random.Range(0, chocolateArray.Length);
		if (chocolateArray[rand].isBad && NGUITools.GetActive(chocolateArray[rand]))
		{
			return rand;
		}
		return GetBadChocolate();
	}

	public void CheatButtonClicked()
	{
		if(Player.HasEnoughCoins((int)cheatCost))
		{
			Top.RemoveCoinsFromPlayer(cheatCost);

			int index = GetBadChocolate();
			// Deactivating takes the chocolate out of play and out of hint scores, which skip
			// inactive pieces.
			NGUITools.SetActive(chocolateArray[index].gameObject, false);

			numberOfBadChocsRemoved++;
			if (numberOfBadChocsRemoved + chocolatesWrong >= numberOfBadChocs)
			{
				NGUITools.SetActive(cheatButton.gameObject, false);
				usedCheat = true;
			}

			chocolateBox.restaurantFlow.PlayMoneySoundEffect();
			Top.Stats.Analytics.CheatUsed("Chocolate Box");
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

	public void AnimateInFinished()
	{
		// Play starts only once the tutorial message has been seen; otherwise the tutorial is
		// shown and OnTutorialComplete runs this check again.
		if(Player.tutorial.HasSeenMessage("#tutorial60"))
		{
			ShowKitty();
			NGUITools.SetActive(cheatButton.gameObject, true);
			canSelect = true;
		}
		else
		{
			Top.ShowTutorialMessage("#tutorial60");
			Top.SetTutorialCallback(OnTutorialComplete);
		}
	}

	private void DoCandidateLine(bool isBad)
	{
		int line = -1;
		string candidateFlavourText = null;

		if (isBad)
		{
			// Bad lines are consecutive rows from 17: the first bad pick uses row 17, the second
			// row 18.
			line = badLineStartRow + (chocolatesWrong-1);
		}
		else
		{
			if (selectedFlavourNumber == chocolateBox.candidateFavouriteNumber)
			{
				line = 9;
			}
			else
			{
				while (line < 0)
				{
					line = Random.Range(0, 9);

					for (int i=0;i<linesUsedArray.Length;i++)
					{
						if (linesUsedArray[i] == line)
						{
							line = -1;
							break;
						}
					}
				}
			}

			linesUsedArray[chocolatesSelected-1] = line;
			line += goodLineStartRow;
		}

		string animName = "characterAnim_"+ConversationData.chocolate_box[line][2];
		chocolateBox.restaurantFlow.candidateBody.charAnim.anim.Play(animName);
		chocolateBox.restaurantFlow.vocalTools.PlayCandidate(animName);

		// Flavour rows are read one above the flavour index, matching the flavourNumber set in
		// ChocolateSelectedFeedback; for a bad pick the flavour is the candidate's dislike.
		string flavourKey = ConversationData.chocolate_names[selectedFlavourNumber+1][3];
		candidateFlavourText = ConversationData.gameText[flavourKey];

		string suffix = string.Empty;
		
		// Voices 0 to 4 pick text variants a to e; any other voice uses the bare key.
		if (Top.candidate.speechVoice == 0)
		{
			suffix = "a";
		}
		else if (Top.candidate.speechVoice == 1)
		{
			suffix = "b";
		}
		else if (Top.candidate.speechVoice == 2)
		{
			suffix = "c";
		}
		else if (Top.candidate.speechVoice == 3)
		{
			suffix = "d";
		}
		else if (Top.candidate.speechVoice == 4)
		{
			suffix = "e";
		}
		
		string candidateTextKey = ConversationData.chocolate_box[line][0] + suffix;
		string candidateText = ConversationData.gameText[candidateTextKey];
		
		candidateText = candidateText.Replace("@DefaultString", candidateFlavourText);

		uiSpeechBubble.NextLine(candidateText);
	}

	private void ShowKitty()
	{
		Vector3 kittyPosition = new Vector3(-20, 236, 0);

		string key = "#kittychocgame01";
		string message = ConversationData.gameText[key];
		string expression = Top.Kitty.GetHUDExpression(key);
		Top.Kitty.ShowTitleMessage(message, expression, kittyPosition);
		Top.Kitty.SetScale(0.95f);
		Top.Kitty.MakeCurrentMessageGlitzy();

		chocolateBox.restaurantFlow.PlaySoundEffect(kittyAppearAudio);
	}

	private void MakeBadChocolates()
	{
		// Bad count by difficulty is 3, or 4 at level 2, or 6 at level 3; slots already bad are
		// redrawn so the count is exact.
		numberOfBadChocs = 3;
		if (Top.dateVenueDifficulty == 2)
		{
			numberOfBadChocs = 4;
		}
		else if (Top.dateVenueDifficulty == 3)
		{
			numberOfBadChocs = 6;
		}

		int placedBadChocs = 0;
		while (placedBadChocs < numberOfBadChocs)
		{
			int rand = Random.Range(0, chocolateArray.Length);
			if (!chocolateArray[rand].isBad)
			{
				placedBadChocs++;
				chocolateArray[rand].isBad = true;
			}
		}
	}

	private void MakeFavouriteChocolate()
	{
		bool placed = false;
		// Keeps drawing until it lands on a good chocolate, so the favourite is never also bad.
		while (!placed)
		{
			int rand = Random.Range(0, chocolateArray.Length);
			if (!chocolateArray[rand].isBad)
			{
				placed = true;
				chocolateArray[rand].isFavourite = true;
			}
		}
	}

	private void EndGame()
	{
		chocolateBox.GameResult(chocolatesCorrect, foundFavourite);
	}

	private void StartBonusCoins()
	{
		NGUITools.SetActive(coinSprite.gameObject, true);
		coinSprite.transform.position = selectedChocolate.transform.position;
		// Set here so the coin flight starts once per round even though the favourite check
		// repeats on later picks.
		givenBonusCoins = true;
	}

	private void AnimateCoinSprite()
	{
		coinAnimationTimer += Time.deltaTime;
		// Advances one frame every 0.02 seconds, cycling 1 to 12 and wrapping back to 1.
		if (coinAnimationTimer > 0.02f)
		{
			coinAnimationFrame++;
			if (coinAnimationFrame > 12)
			{
				coinAnimationFrame = 1;
			}

			SetCoinSprite(coinAnimationFrame);
			coinAnimationTimer = 0;
		}
	}

	private void SetCoinSprite(int spriteNumber)
	{
		// The two-digit format gives names Frame-01 through Frame-12.
		coinSprite.spriteName = "Frame-" + spriteNumber.ToString("00");
	}

	void OnTutorialComplete(string hash)
	{
		Top.SetTutorialCallback(null);
		AnimateInFinished();
	}

	private void OnMessageFinished(string hash)
	{
		Top.Kitty.MessageFinished = null;
		
		if (hash == "#kitty_not_enough_coins")
		{
			// Puts the title message back after the not-enough-coins comment replaced it.
			ShowKitty();
		}
	}

	private void UpdateScoringHints(ChocolateBoxChocolate newChocolate)
	{
		if (newChocolate != null)
		{
			// A chocolate gets at most one hint; the list search prevents duplicates.
			ChocolateBoxScoringHint newHint = scoringHintList.Find(h => h.Chocolate == newChocolate);
			if (newHint == null)
			{
				GameObject hint = NGUITools.AddChild(gameObject, scoringHintTemplate.gameObject);
				hint.gameObject.SetActive(true);
				newHint = hint.GetComponent<ChocolateBoxScoringHint>();
				scoringHintList.Add(newHint);
				newHint.Populate(newChocolate);

				// The new hint's label mode follows the round state: none after the third pick,
				// only the bad count once the favourite has been found.
				if (chocolatesSelected == 3)
				{
					newHint.ShowNoLabels(false);
				}
				else if (foundFavourite)
				{
					newHint.ShowOnlyBadLabel(false);
				}
			}
		}

		for (int i=0;i<scoringHintList.Count;i++)
		{
			if (chocolatesSelected == 3)
			{
				scoringHintList[i].ShowNoLabels(true);
			}
			else if (foundFavourite)
			{
				scoringHintList[i].ShowOnlyBadLabel(true);
			}

			// Every hint is rescored on each pick, since neighbours may since have been eaten or
			// removed; the favourite score drops to 0 once it has been found.
			int favouriteScore = 0;
			if (!foundFavourite)
			{
				favouriteScore = CalculateHintScore(scoringHintList[i].Chocolate, true);
			}
			int dislikeScore = CalculateHintScore(scoringHintList[i].Chocolate, false);

			scoringHintList[i].UpdateValues(favouriteScore, dislikeScore);
		}
	}

	private int CalculateHintScore(ChocolateBoxChocolate chocolate, bool searchForFavourite)
	{
		// Locates the chocolate in the grid and sums its eight neighbours; a corner piece such as
		// x 0, y 0 has only three in bounds, so it scores at most 3. A chocolate not in the grid
		// scores 0.
		for (int y=0;y<chocolatesVertical;y++)
		{
			for (int x=0;x<chocolatesHorizontal;x++)
			{
				if (chocolateGrid[x, y] == chocolate)
				{
					int score = 0;

					//Left
					score += GetScoreForChocolateAtIndex(x-1, y, searchForFavourite);
					//Right
					score += GetScoreForChocolateAtIndex(x+1, y, searchForFavourite);
					//Up
					score += GetScoreForChocolateAtIndex(x, y-1, searchForFavourite);
					//Down
					score += GetScoreForChocolateAtIndex(x, y+1, searchForFavourite);

					//Left + Up
					score += GetScoreForChocolateAtIndex(x-1, y-1, searchForFavourite);
					//Right + Up
					score += GetScoreForChocolateAtIndex(x+1, y-1, searchForFavourite);
					//Left + Down
					score += GetScoreForChocolateAtIndex(x-1, y+1, searchForFavourite);
					//Right + Down
					score += GetScoreForChocolateAtIndex(x+1, y+1, searchForFavourite);

					return score;
				}
			}
		}
		return 0;
	}

	private int GetScoreForChocolateAtIndex(int xIndex, int yIndex, bool searchForFavourite)
	{
		if (xIndex >= 0 && xIndex < chocolatesHorizontal && yIndex >=0 && yIndex < chocolatesVertical)
		{
			ChocolateBoxChocolate newChocolate = chocolateGrid[xIndex, yIndex];
			// Inactive pieces, eaten or removed by cheat, and the chocolate just picked do not
			// count.
			if (NGUITools.GetActive(newChocolate.gameObject) && newChocolate != selectedChocolate)
			{
				if (searchForFavourite)
				{
					return chocolateGrid[xIndex, yIndex].isFavourite ? 1 : 0;
				}
				return chocolateGrid[xIndex, yIndex].isBad ? 1 : 0;
			}
		}
		return 0;
	}

	private IEnumerator ChocolateSelectedFeedback()
	{
		NGUITools.SetActive(cheatButton.gameObject, false);
		Top.Kitty.ForceHide(false);
		// selectedChocolate is already set at this point, so the hint scores exclude it.
		UpdateScoringHints(selectedChocolate);
		selectedChocolate.MoveToRevealPosition();

		yield return new WaitForSeconds(1.25f);

		// Stored one above the flavour index so TakeBite and DoCandidateLine read the same
		// chocolate_names row.
		selectedChocolate.flavourNumber = selectedFlavourNumber + 1;
		selectedChocolate.TakeBite();
		
		if (foundFavourite && !givenBonusCoins)
		{
			StartBonusCoins();
		}

		chocolateBox.restaurantFlow.PlaySoundEffect(chocolateEatenAudio[chocolatesSelected-1]);

		yield return new WaitForSeconds(0.5f);

		DoCandidateLine(selectedChocolate.isBad);
		// After the third pick the result sound is positive if at least one good chocolate was
		// eaten.
		if (chocolatesSelected == 3)
		{
			if (chocolatesCorrect > 0)
			{
				chocolateBox.restaurantFlow.PlayPositiveResultSoundEffect();
			}
			else
			{
				chocolateBox.restaurantFlow.PlayNegativeResultSoundEffect();
			}
		}

		yield return new WaitForSeconds(1.5f);

		// Hiding the eaten chocolate also drops it from later hint counts.
		NGUITools.SetActive(selectedChocolate.gameObject, false);

		if (chocolatesSelected == 3)
		{
			yield return new WaitForSeconds(1.0f);
			EndGame();
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(ContinueGame());
		}
	}

	private IEnumerator ContinueGame()
	{
		uiSpeechBubble.Hide();

		ShowKitty();
		
		yield return new WaitForSeconds(0.5f);

		canSelect = true;
		// Once no bad chocolate is left in the box the cheat button does not come back.
		if (!usedCheat)
		{
			NGUITools.SetActive(cheatButton.gameObject, true);
		}
	}
}
