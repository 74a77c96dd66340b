/*
 * Sets up and runs the dessert-trolley memory round. Populate sizes the trolley by difficulty,
 * picks 4, 5 or 6 dessert rows with a fixed mix of rows marked "yes" and "no", shuffles them,
 * chooses the candidate's dessert to match Top.candidate.pActive, and stores the matching answer
 * line in ConversationTools.candidateDessert. It then either waits for a tutorial message or
 * starts the trolley animation. Each ShowDessertName call advances a shared counter through an
 * intro, the dessert names in reverse array order, and a final hide. EndOfTrolley hands control
 * back to DessertTrolley.NextSequence once the clip has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Trolley : MonoBehaviour {

	public DessertTrolley dessertTrolley;

	KittyMessageUI kittyUI;
	string kittyString = string.Empty;

	public Animation anim;
	public MakeWaiter waiter;

	public UISprite[] dessertSprite;
	public UISprite trolleyMiddleSprite;
	public UISprite trolleyLeftSprite;
	public UISprite trolleyRightSprite;
	public UILabel dessertLabel;
	public TweenScale labelTween;

	public AudioSource trolleyMovingAudioSource;
	public AudioClip payAttentionAudio;
	public AudioClip[] dessertNameAudio;
	/// <summary>
	/// Row indices into ConversationData.dessert_names; after Populate its length is 4, 5 or 6 by
	/// difficulty.
	/// </summary>
	public int[] desserts;

	string trolleyAnim;
	int dessertNumber;
	/// <summary>
	/// Dessert row, not array position, of the candidate's pick.
	/// </summary>
	public int candidateDessert;

	public void Populate () {
		NGUITools.SetActive(dessertTrolley.restaurantFlow.waiter.gameObject, false);

		kittyUI = KittyMessageUI.MakeDefault();
		kittyUI.position = KittyMessageScreenPosition.TopCenter;
		// Drops any MessageFinished handler left from an earlier message.
		Top.Kitty.MessageFinished = null;

		waiter.characterBody.character = Top.waiter;
		waiter.GenerateWaiter();
		waiter.Neutral();
		waiter.characterBody.charAnim.SnapPlayer();

		dessertNumber = 0;

		// Each level sets the array size, the clip name and the trolley middle width; sprites 4
		// and 5 are shown only when that slot is used.
		switch (dessertTrolley.difficultyLevel) {
		case 1:
			desserts = new int[4];
			trolleyAnim = "moveTrolley1";
			SetupTrolleySprites(2000);
			NGUITools.SetActive(dessertSprite[4].gameObject, false);
			NGUITools.SetActive(dessertSprite[5].gameObject, false);
			break;
		case 2:
			desserts = new int[5];
			trolleyAnim = "moveTrolley2";
			SetupTrolleySprites(2500);
			NGUITools.SetActive(dessertSprite[4].gameObject, true);
			NGUITools.SetActive(dessertSprite[5].gameObject, false);
			break;
		case 3:
			desserts = new int[6];
			trolleyAnim = "moveTrolley3";
			SetupTrolleySprites(3000);
			NGUITools.SetActive(dessertSprite[4].gameObject, true);
			NGUITools.SetActive(dessertSprite[5].gameObject, true);
			break;
		default:
			Debug.LogWarning("Error with difficulty Level: "+ dessertTrolley.difficultyLevel);
			break;
		}

		int restaurantDessertRow = 1;
		// Scans rows 1 to 15, taking column 3 as the venue ID; the first match's column 0 gives
		// this restaurant's dessert row, else it stays 1.
		for (int i = 1; i < 16; i += 1) { // Search till it finds a dessert from this restaurant
			int venueID = int.Parse(ConversationData.dessert_names[i][3]);
			if (venueID == Top.dateVenue) {
				restaurantDessertRow = int.Parse(ConversationData.dessert_names[i][0]);
				break;
			}
		}

		// Ten candidates: the fixed rows 16 to 24 plus the restaurant's row, shuffled so each list
		// below comes out in random order.
		int[] possibleCandidates = new int[] {16, 17, 18, 19, 20, 21, 22, 23, 24, restaurantDessertRow}; // Candidates names
		ArrayList agreeCandidateList = new ArrayList();
		ArrayList disagreeCandidateList = new ArrayList();
		ToolBox.ShuffleThisArray(ref possibleCandidates);

		// Column 6 "yes" sends a row to the agree list. The picks below need two rows in each
		// list, three at level 3, or the ArrayList indexer throws.
		for (int i = 0; i < possibleCandidates.Length; i += 1) {
			if (ConversationData.dessert_names[possibleCandidates[i]][6] == "yes") { // Expects the Candidate to agree with the dessert
				agreeCandidateList.Add(possibleCandidates[i]);
			} else {
				disagreeCandidateList.Add(possibleCandidates[i]);
			}
		}

		desserts[0] = (int)agreeCandidateList[0];
		desserts[1] = (int)agreeCandidateList[1];
		desserts[2] = (int)disagreeCandidateList[0];
		desserts[3] = (int)disagreeCandidateList[1];

		// Level 2 adds one extra row from either list at random; level 3 adds one from each.
		if (dessertTrolley.difficultyLevel == 2) { // 1 agree or 1 disagree
			if (ToolBox.RandomBool()) { // Agree dessert
				desserts[4] = (int)agreeCandidateList[2];
			} else { // Disagree dessert
				desserts[4] = (int)disagreeCandidateList[2];
			}
		} else if (dessertTrolley.difficultyLevel == 3) { // 1 agree and 1 disagree
			desserts[4] = (int)agreeCandidateList[2];
			desserts[5] = (int)disagreeCandidateList[2];
		}

		// The second shuffle spreads agree and disagree rows over random trolley slots.
		ToolBox.ShuffleThisArray(ref desserts);

		for (int i = 0; i < desserts.Length; i += 1) {
			NGUITools.SetActive(dessertSprite[i].gameObject, true);
			// Column 2 holds the sprite name for the dessert row.
			dessertSprite[i].spriteName = ConversationData.dessert_names[desserts[i]][2];
			dessertSprite[i].MakePixelPerfect();
		}

		for (int i = desserts.Length; i < dessertSprite.Length; i += 1) { // Hide dessebts that aren't used
			NGUITools.SetActive(dessertSprite[i].gameObject, false);
		}

		// Draws random slots until the row's column 6 matches the candidate: "yes" when pActive,
		// "no" otherwise. Both kinds are always among the picks, so the loop ends.
		int spawnedCandidateID = -1;
		while (spawnedCandidateID < 0) {
			spawnedCandidateID = Random.Range(0, desserts.Length);
			int dessertID = desserts[spawnedCandidateID];
			if (Top.candidate.pActive && ConversationData.dessert_names[dessertID][6] == "yes" || (!Top.candidate.pActive && ConversationData.dessert_names[dessertID][6] == "no")) {
				break;
			}
			spawnedCandidateID = -1;
		}
		candidateDessert = desserts[spawnedCandidateID];

		// Find Answer
		int dessertResponse = Random.Range(1, 3); // 1 or 2
		// Works out to desserts.Length - spawnedCandidateID, from 1 to Length. With 6 desserts,
		// slot 0 gives 6 and slot 5 gives 1. Response 2 and distance 3 build the key
		// "#dessertOption23".
		int distance = desserts.Length - 1 - spawnedCandidateID + 1; // Min 1
		if (distance <= 0) {
			distance = 1;
		}
		string dessertConversation = "#dessertOption"+  dessertResponse + distance;
		ConversationTools.candidateDessert = ConversationData.gameText[dessertConversation];

		NGUITools.SetActive(this.gameObject, false);
		NGUITools.SetActive(dessertLabel.gameObject, false);
		ConversationTools.HideNextButton();

		// On first play the trolley waits for the tutorial; OnTutorialComplete starts it.
		if (!Player.tutorial.HasSeenMessage("#tutorial55")) {
			Top.ShowTutorialMessage("#tutorial55");
			Top.SetTutorialCallback(OnTutorialComplete);
		} else {
			StartTrolley();
		}
	}

	public void ShowDessertName() {
		// Call 0 shows Kitty's intro; calls 1 to Length name desserts[Length - dessertNumber],
		// last slot first; call Length + 1 hides the label. With 4 desserts, slot 1 is named on
		// call 3, matching its distance of 3.
		if (dessertNumber == 0) {
			kittyString = ConversationData.gameText["#kittytrolleygame01"];
			Top.Kitty.ShowTitleMessage(kittyString, "positive", new Vector3(0f, 230f, 0f));
			Top.Kitty.MakeCurrentMessageGlitzy();
			NGUITools.SetActive(dessertLabel.gameObject, false);
			dessertTrolley.restaurantFlow.PlaySoundEffect(payAttentionAudio);
		} else if (dessertNumber == desserts.Length + 1) {
			NGUITools.SetActive(dessertLabel.gameObject, false);
		} else {
			Top.Kitty.ForceHide(true);
			// Column 7 of the row is a gameText key, not display text.
			string conversation = ConversationData.dessert_names[desserts[desserts.Length - 1 - dessertNumber + 1]][7];
			dessertLabel.text = ConversationData.gameText[conversation];
			NGUITools.SetActive(dessertLabel.gameObject, true);
			labelTween.ResetToBeginning();
			labelTween.PlayForward();
			dessertTrolley.restaurantFlow.PlaySoundEffect(dessertNameAudio[Random.Range(0, dessertNameAudio.Length)]);
		}
		dessertNumber += 1;
	}

	IEnumerator EndOfTrolley (float waitTime) {
		// Waits half a second past the clip length before moving on.
		yield return new WaitForSeconds(waitTime + 0.5f);
		dessertTrolley.NextSequence();
		trolleyMovingAudioSource.Stop();
	}

	public void Hide () {
		NGUITools.SetActive(this.gameObject, false);
	}

	void SetupTrolleySprites (int width) {
		trolleyMiddleSprite.width = width;
		// The right cap sits 2 units short of the middle's end so the pieces overlap; middle at x
		// 0 with width 2500 puts it at 2498.
		trolleyRightSprite.transform.localPosition = new Vector3(trolleyMiddleSprite.transform.localPosition.x + width - 2f, trolleyRightSprite.transform.localPosition.y, 0f);
	}

	void StartTrolley () {
		// The object must be active before StartCoroutine, since Unity refuses to start a
		// coroutine on an inactive GameObject.
		NGUITools.SetActive(this.gameObject, true);
		anim.Play(trolleyAnim);
		StartCoroutine(EndOfTrolley(anim[trolleyAnim].length));
		trolleyMovingAudioSource.Play();
	}

	void OnTutorialComplete (string hash) {
		// Cleared first so the callback does not start the trolley a second time.
		Top.SetTutorialCallback(null);
		StartTrolley();
	}

}
