/*
 * Builds, sorts and pages the candidate list shown for the current client. Populate scores every
 * character in the shared Top.databaseList against the client, then SortScore orders the list and
 * resets the sort controls. The other Sort methods reorder the same list in place, and FillButtons
 * maps one page of it onto six buttons. Each Sort method resets the other sort toggles and
 * highlights its own button, so only one sort mode shows as active. Lower candidateListScore
 * values sort first, so suitable, hearted candidates lead the default order.
 */
using UnityEngine;

public class CandidateDatabase : MonoBehaviour
{
	public HotSeatScreen hotSeatScreen;
	public DatabaseTabs databaseTabs;
	public DatabaseButton[] databaseButtons;
	public Animation databaseAnim;
	public UISprite genderButtonSprite;
	public UISprite sexualityButtonSprite;
	public UISprite[] azButtonArrows;
	public UISprite[] sortButtonBackground;
	/// <summary>
	/// Index in Top.databaseList of the first entry on the current page, set by FillButtons.
	/// </summary>
	private int listNumber;
	/// <summary>
	/// True after SortAZ last sorted A to Z. The other sorts reset it to false, so the next SortAZ
	/// press sorts A to Z.
	/// </summary>
	private bool azSortOrder;
	private bool genderSortOrder;
	/// <summary>
	/// Cycles 0, 1, 2 in SortSexuality. 2 is the reset value, so the first press after any other
	/// sort wraps to 0.
	/// </summary>
	private int sexualitySortOrder = 2;
	public GameObject handPointerObject;
	
	/// <summary>
	/// SortScore runs before the animation, so the screen always opens in score order with the sort
	/// controls reset. It also plays its own sound as well as the enter sound below.
	/// </summary>
	public void Show ()
	{
		NGUITools.SetActive(gameObject,true);
		SortScore();
		
		databaseAnim.Play();
		
		hotSeatScreen.audioSource.PlayOneShot(hotSeatScreen.databaseEnter);
	}
	
	public void Hide ()
	{
		NGUITools.SetActive(gameObject,false);
	}
	
	/// <summary>
	/// Scores must be set before the empty tabs are hidden and before SortScore, which orders by
	/// those scores.
	/// </summary>
	public void Populate ()
	{
		NGUITools.SetActive(handPointerObject, false);	// always reset
		
		ScoreDatabase ();
		databaseTabs.HideEmptyTabs();
		
		SortScore ();
	}
	
	public void FillButtons (int pageNumber)
	{
		// Page n starts at index 6 * (n - 1). For example, page 3 gives 12 and shows entries 12 to
		// 17. Any other page number logs a warning and keeps the previous listNumber.
		switch (pageNumber) {
		case 1:		listNumber = 0;		break;
		case 2:		listNumber = 6;		break;
		case 3:		listNumber = 12;	break;
		case 4:		listNumber = 18;	break;
		case 5:		listNumber = 24;	break;
		case 6:		listNumber = 30;	break;
		case 7:		listNumber = 36;	break;
		case 8:		listNumber = 42;	break;
		default: Debug.LogWarning("error with page number");	break;
		}
		
		for (int i = 0; i < 6; i++) {
			// Buttons at or past Progression.databaseSize are hidden, so the last page may show
			// fewer than six.
			if (listNumber + i < Progression.databaseSize) {
				databaseButtons[i].Populate(Top.databaseList[listNumber + i], listNumber + i);
				NGUITools.SetActive(databaseButtons[i].gameObject,true);
			}
			else {
				NGUITools.SetActive(databaseButtons[i].gameObject,false);
			}
		}
		
		// hand pointer matching
		if (Player.DatesCompleted() == 0) {
			DatabaseButton button = null;
			for (int i = 0; i < databaseButtons.Length; i++) {
				if (databaseButtons[i].gameObject.activeSelf) {
					string name = string.Format("{0} {1}", databaseButtons[i].character.firstName, databaseButtons[i].character.lastName);
				
					if (name == Top.client.clientDatabaseMatchingCharacter) {
						button = databaseButtons[i];
						break;
					}
				}
			}
			
			if (button != null) {
				NGUITools.SetActive(handPointerObject, true);
				// Keeps the pointer's x and puts it 70 units below the matched button's local y,
				// with z set to 0.
				handPointerObject.transform.localPosition = new Vector3(handPointerObject.transform.localPosition.x, 
																		button.transform.localPosition.y - 70,
																		0);
			} else {
				NGUITools.SetActive(handPointerObject, false);
			}
		}
	}
	
	public void ResetForNewClient ()
	{
		foreach (Character character in Top.databaseList) {
			character.ResetCandidateData();
		}
	}
	
	/// <summary>
	/// A bad date scores 5. A gender or preference mismatch scores 6 and is marked unsuitable.
	/// Anything else scores 4 minus candidateHearts, so 3 hearts gives 1 and is listed ahead of 0
	/// hearts, which gives 4. Bad dates are checked first and leave candidateSuitableMatch as it
	/// was. A KittyPowers client skips the mismatch test, so every character that is not a bad date
	/// counts as suitable.
	/// </summary>
	private void ScoreDatabase ()
	{
		foreach (Character character in Top.databaseList) {
			if (character.candidateBadDate) {
				character.candidateListScore = 5;
			}
			else if (Top.client.IsKittyPowers ()) {
				character.candidateListScore = 4 - character.candidateHearts;
				character.candidateSuitableMatch = true;
			}
			else if (
				(Top.client.likesText == "Men" && character.genderText == "Female") ||
				(Top.client.likesText == "Women" && character.genderText == "Male") ||
				(character.likesText == "Men" && Top.client.genderText == "Female") ||
				(character.likesText == "Women" && Top.client.genderText == "Male")
				) {
				// Reached when either side's likesText rules out the other's genderText, for
				// example a client who likes Men against a Female candidate.
				character.candidateListScore = 6;
				character.candidateSuitableMatch = false;
			}
			else {
				character.candidateListScore = 4 - character.candidateHearts;
				character.candidateSuitableMatch = true;
			}
		}
	}
	
	/// <summary>
	/// Sets every sort button pink and the one at backgroundGreen green. Callers pass 0 for score,
	/// 1 for A to Z, 2 for gender and 3 for sexuality.
	/// </summary>
	private void ColourButtonBackgrounds (int backgroundGreen)
	{
		foreach (UISprite i in sortButtonBackground) {
			i.spriteName = "button_pink";
		}
		sortButtonBackground[backgroundGreen].spriteName = "button_green";
	}
	
	public void SortScore ()
	{
		// The sort must come before TabOne so the refreshed page shows the new order.
		Top.databaseList.Sort(CompareScore);
		databaseTabs.TabOne();	//refresh list
		
		// Resets the other toggles so their next press starts from the first state: A to Z,
		// genderNumber 1 first, and sexuality wrapping from 2 to 0.
		azSortOrder = false;
		NGUITools.SetActive(azButtonArrows[0].gameObject, true);
		NGUITools.SetActive(azButtonArrows[1].gameObject, true);
		
		genderSortOrder = false;
		genderButtonSprite.spriteName = "both_gender";
		
		sexualitySortOrder = 2;
		sexualityButtonSprite.spriteName = "both_gender";
		
		ColourButtonBackgrounds (0);
		
		hotSeatScreen.audioSource.PlayOneShot(hotSeatScreen.attrubuteAudio[hotSeatScreen.ChooseSFX()]);
	}
	
	public void SortAZ ()
	{
		// Flips before sorting, so the first press after a reset sorts A to Z and shows only the
		// second arrow. The next press sorts Z to A and shows only the first.
		azSortOrder = !azSortOrder;
		
		if (azSortOrder) {
			Top.databaseList.Sort(CompareAZ);
			
			NGUITools.SetActive(azButtonArrows[0].gameObject, false);
			NGUITools.SetActive(azButtonArrows[1].gameObject, true);
		}
		else {
			Top.databaseList.Sort(CompareZA);
			
			NGUITools.SetActive(azButtonArrows[0].gameObject, true);
			NGUITools.SetActive(azButtonArrows[1].gameObject, false);
		}
		
		databaseTabs.TabOne();	//refresh list
		
		genderSortOrder = false;
		genderButtonSprite.spriteName = "both_gender";
		
		sexualitySortOrder = 2;
		sexualityButtonSprite.spriteName = "both_gender";
		
		ColourButtonBackgrounds (1);
		
		hotSeatScreen.audioSource.PlayOneShot(hotSeatScreen.attrubuteAudio[hotSeatScreen.ChooseSFX()]);
	}
	
	public void SortGender ()
	{
		// True sorts genderNumber 1 first with the female sprite. False sorts genderNumber 0 first
		// with the male sprite.
		genderSortOrder = !genderSortOrder;
		
		if (genderSortOrder) {
			Top.databaseList.Sort(CompareGenderFemale);
			genderButtonSprite.spriteName = "female";
		}
		else {
			Top.databaseList.Sort(CompareGenderMale);
			genderButtonSprite.spriteName = "male";
		}
		
		databaseTabs.TabOne();	//refresh list
		
		azSortOrder = false;
		NGUITools.SetActive(azButtonArrows[0].gameObject, true);
		NGUITools.SetActive(azButtonArrows[1].gameObject, true);
		
		sexualitySortOrder = 2;
		sexualityButtonSprite.spriteName = "both_gender";
		
		ColourButtonBackgrounds (2);
		
		hotSeatScreen.audioSource.PlayOneShot(hotSeatScreen.attrubuteAudio[hotSeatScreen.ChooseSFX()]);
	}
	
	public void SortSexuality ()
	{
		// Steps 2 to 0 (likesNumber 1 first), then 0 to 1 (likesNumber 0 first), then 1 to 2
		// (likesNumber 2 first).
		sexualitySortOrder++;
		
		if (sexualitySortOrder > 2) {
			sexualitySortOrder = 0;
		}
		
		switch (sexualitySortOrder) {
		case 0:
			Top.databaseList.Sort(CompareLikesWomen);
			sexualityButtonSprite.spriteName = "female";
		break;
		case 1:
			Top.databaseList.Sort(CompareLikesMen);
			sexualityButtonSprite.spriteName = "male";
		break;
		case 2:
			Top.databaseList.Sort(CompareLikesBoth);
			sexualityButtonSprite.spriteName = "both_gender";
		break;
		default:
			Debug.LogWarning("error with sexuality sort order");
		break;
		}
		
		databaseTabs.TabOne();	//refresh list
		
		azSortOrder = false;
		NGUITools.SetActive(azButtonArrows[0].gameObject, true);
		NGUITools.SetActive(azButtonArrows[1].gameObject, true);
		
		genderSortOrder = false;
		genderButtonSprite.spriteName = "both_gender";
		
		ColourButtonBackgrounds (3);
		
		hotSeatScreen.audioSource.PlayOneShot(hotSeatScreen.attrubuteAudio[hotSeatScreen.ChooseSFX()]);
	}
	
	/// <summary>
	/// Ascending by candidateListScore, with ties ordered by "first last" name through
	/// string.Compare.
	/// </summary>
	public static int CompareScore (Character char1, Character char2)
	{
		if (char1.candidateListScore > char2.candidateListScore) {
			return 1;
		}
		else if (char2.candidateListScore > char1.candidateListScore) {
			return -1;
		}
		else {	// both have the same score
				// order by: AZ
			return string.Compare((char1.firstName + " " + char1.lastName),
								 	(char2.firstName + " " + char2.lastName));
		}
	}
	
	public static int CompareAZ (Character char1, Character char2) 
	{
		return string.Compare((char1.firstName + " " + char1.lastName),
								 (char2.firstName + " " + char2.lastName));
	}
	
	/// <summary>
	/// Arguments are swapped relative to CompareAZ, giving descending name order.
	/// </summary>
	public static int CompareZA (Character char1, Character char2) 
	{
		return string.Compare((char2.firstName + " " + char2.lastName),
								 (char1.firstName + " " + char1.lastName));
	}
	
	/// <summary>
	/// Puts genderNumber 1 entries first, name-ordered among themselves. For two other entries it
	/// returns 1, leaving their relative order to the sort.
	/// </summary>
	public static int CompareGenderFemale (Character char1, Character char2)
	{
		if (char1.genderNumber == 1 && char2.genderNumber == 1) {
			return string.Compare((char1.firstName + " " + char1.lastName),
							 	  (char2.firstName + " " + char2.lastName));
		}
		else if (char1.genderNumber == 1 && char2.genderNumber != 1) {
			return -1;
		}
		else if  (char1.genderNumber != 1 && char2.genderNumber == 1) {
			return 1;
		}
		else return 1;
	}
	
	/// <summary>
	/// Same pattern as CompareGenderFemale, with genderNumber 0 first.
	/// </summary>
	public static int CompareGenderMale (Character char1, Character char2)
	{
		if (char1.genderNumber == 0 && char2.genderNumber == 0) {
			return string.Compare((char1.firstName + " " + char1.lastName),
							 	  (char2.firstName + " " + char2.lastName));
		}
		else if (char1.genderNumber == 0 && char2.genderNumber != 0) {
			return -1;
		}
		else if  (char1.genderNumber != 0 && char2.genderNumber == 0) {
			return 1;
		}
		else return 1;
	}
	
	/// <summary>
	/// Same pattern keyed on likesNumber, with 0 first.
	/// </summary>
	public static int CompareLikesMen (Character char1, Character char2)
	{
		if (char1.likesNumber == 0 && char2.likesNumber == 0) {
			return string.Compare((char1.firstName + " " + char1.lastName),
							 	  (char2.firstName + " " + char2.lastName));
		}
		else if (char1.likesNumber == 0 && char2.likesNumber != 0) {
			return -1;
		}
		else if  (char1.likesNumber != 0 && char2.likesNumber == 0) {
			return 1;
		}
		else return 1;
	}
	
	/// <summary>
	/// Same pattern keyed on likesNumber, with 1 first.
	/// </summary>
	public static int CompareLikesWomen (Character char1, Character char2)
	{
		if (char1.likesNumber == 1 && char2.likesNumber == 1) {
			return string.Compare((char1.firstName + " " + char1.lastName),
							 	  (char2.firstName + " " + char2.lastName));
		}
		else if (char1.likesNumber == 1 && char2.likesNumber != 1) {
			return -1;
		}
		else if  (char1.likesNumber != 1 && char2.likesNumber == 1) {
			return 1;
		}
		else return 1;
	}
	
	/// <summary>
	/// Same pattern keyed on likesNumber, with 2 first.
	/// </summary>
	public static int CompareLikesBoth (Character char1, Character char2)
	{
		if (char1.likesNumber == 2 && char2.likesNumber == 2) {
			return string.Compare((char1.firstName + " " + char1.lastName),
							 	  (char2.firstName + " " + char2.lastName));
		}
		else if (char1.likesNumber == 2 && char2.likesNumber != 2) {
			return -1;
		}
		else if  (char1.likesNumber != 2 && char2.likesNumber == 2) {
			return 1;
		}
		else return 1;
	}
}
