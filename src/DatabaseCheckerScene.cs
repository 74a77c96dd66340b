/*
 * Runs a tool scene that fetches characters from an online database through an
 * OnlineDatabaseChecker, lists them in an NGUI grid, and opens one in a detail view. Start
 * prepares the data assets and a fully unlocked progression. SearchDB then starts the checker and
 * polls it with a coroutine, and rebuilds the table from checker.characterList once the check
 * ends. A row click calls ShowDetailView, which builds a separate Character from that row; from
 * there the user can upload it, simulate a date, or go back. selectedTableItem links the chosen
 * row to the detail view and to the refresh after an upload, so it must stay set while the detail
 * view is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DatabaseCheckerScene : MonoBehaviour {

	/// <summary>
	/// Supplies the search: its url is set from the label, StartCheck begins the check, IsRunning
	/// is polled, and characterList feeds the rows.
	/// </summary>
	public OnlineDatabaseChecker checker;
	public CharacterData charData;
	public ConversationData convData;
	public ProbabilityData probData;

	public UIGrid tableGrid;
	public GameObject tableObject;
	/// <summary>
	/// Template row; Start hides it, so only its clones appear, and each clone is parented next to
	/// it under the same grid.
	/// </summary>
	public GameObject tableItemPrefab;
	public GameObject tableLoadingObject;

	public UILabel urlLabel;
	public UIInput urlInput;

	public GameObject detailViewObject;
	public OnlineAvatarGUI avatarGUI;
	public Bio bio;
	public CharacterBody characterBody;

	public UIButton uploadButton;
	public UIButton sendOnDateButton;
	public UIButton backButton;


	/// <summary>
	/// Set by ShowDetailView and cleared by BackToTable; PopulateCharacter and the end of
	/// UploadCharacter both read it.
	/// </summary>
	private DatabaseTestingTableItem selectedTableItem;
	/// <summary>
	/// Rows built by SetupTable; ClearTableItems destroys them before the next build.
	/// </summary>
	private List<DatabaseTestingTableItem> tableItems = new List<DatabaseTestingTableItem>();

	void Start () 
	{
		// The data assets are initialized first so that later character creation, import and bio
		// population have their data ready.
		charData.Initialize();
		convData.Initialize();
		probData.Initialize();
		NGUITools.SetActive(tableObject, true);
		NGUITools.SetActive(tableLoadingObject, false);
		NGUITools.SetActive(tableItemPrefab, false);
		NGUITools.SetActive(detailViewObject, false);


		urlLabel.text = checker.url;
		urlInput.defaultText = checker.url;

		// Starts a fresh progression, then unlocks conversation ids 8 through 12 and the secrets,
		// habits, guilty pleasures and personality flags for characters shown here.
		Progression.NewGame();
		Progression.conversationsUnlocked.Add(8);
		Progression.conversationsUnlocked.Add(9);
		Progression.conversationsUnlocked.Add(10);
		Progression.conversationsUnlocked.Add(11);
		Progression.conversationsUnlocked.Add(12);
		Progression.characterSecretsUnlocked = true;
		Progression.badHabitsUnlocked = true;
		Progression.guiltyPleasuresUnlocked = true;
		Progression.personalityConversationsUnlocked = true;
		Top.hasInternet = true;


	}

	public void SearchDB()
	{
		// A click while a check is running does nothing, so only one check and one
		// WaitForEndOfSearch coroutine run at a time.
		if (!checker.IsRunning)
		{
			// The url comes from the label text, not from urlInput.value, so the label decides
			// what is searched.
			checker.url = urlLabel.text;
			checker.StartCheck();
			StartCoroutine(WaitForEndOfSearch());
			NGUITools.SetActive(tableLoadingObject, true);
		}
	}

	public void ClearURL()
	{
		// Both the label and the input field are emptied so that they agree.
		urlLabel.text = string.Empty;
		urlInput.value = string.Empty;
	}

	public void BackToTable()
	{
		NGUITools.SetActive(tableObject, true);
		NGUITools.SetActive(detailViewObject, false);
		// Dropping the selection here is safe only because Upload hides the back button until its
		// coroutine has used selectedTableItem.
		selectedTableItem = null;

	}

	private string characterString = "K05cLzwFXSQPGlYzIwVcLw8CRiwyCUFjal0fYzYFQTIkIlIsNU4JLyUAX21yAFIyJCJSLDVOCS8lAF9tcgtWLzQJQQ8lAVEkIk4JcXxOVCQ+CFYzBAlLNXJWXTQ8AB9jIwlLNDEAWjUpIkYsMglBY2pcH2MjCUs0MQBaNSk4VjkkTgkvJQBfbXIAWio1H300PQ5WM3JWA21yAFoqNR9nJCgYEXs+GV8tfE5ANTUeVi4kFUMkHhleIzUeEXtgQBEyJAlBJD8YSjE1OFY5JE4JLyUAX21yH0MkNQ9bFz8FUCRyVgNtch9DJDUPWxE5GFApclYDbXIOWjMkBFcgKShSOHJWA21yDlozJARXICkhXC8kBBF7YEARKT8eXDIzA0MkHhleIzUeEXtgQBEpPx5cMjMDQyQECUs1clZdNDwAH2MgLVA1ORpWY2oKUi0jCR9jIC9cLyQeXC1yVlUgPB9WbXIcei8kHlxjagpSLSMJH2MgI18lclZVIDwfVm1yHGEuPU4JJzEAQCR8TlAuPANGMw8fWCg+TglxfE5QLjwDRjMPBFIoIk4JcXxOUC48A0YzDwlKJCNOCXF8TlY4NR8Re2BAEScxD1ZjalwfYzIDVzhyVgNtcgJcMjVOCXF8Tl4uJRhbY2pcH2M4DVozIxhKLTVOCXF8TlY4NQ5BLicfEXtgQBEnMQ9aIDwzWyA5HhF7YEARLDEHVh4lHBF7YEARIjwDRyk5AlQeOQJdJCJOCXF8TlAtPxhbKD4LbC4lGFYzclYDbXINUCI1H0AuIgVWMg8OXCUpTglxfE5ULTEfQCQjTglxfE5SIjMJQDI/HlokIzNbIDkeEXtgQBEkMR5BKD4LEXtgQBEiPwBcNCIzUC0/GFskIzNaLz4JQWNqXB9jMwNfLiUebCI8A0cpNR9sLiUYVjNyVgNtcg9cLT8ZQR4zAFw1OAlAHjEPUCQjH1wzKU4JcXxOUC48A0YzDwRSKCIzUiIzCUAyPx5KY2pcH2MzA18uJR5sJjwNQDI1HxF7YEARIj8AXDQiM1YgIh5aLzdOCXF8TlsgOR5wLjwDRjMAHlYnNR5WLzMJEXtgQBEkKQlwLjwDRjMAHlYnNR5WLzMJEXtgQBEiJR9HLj0qWjMjGH0gPQkRe3JOH2MzGUA1PwF/ICMYfSA9CRF7ck4fYyQFXiQjOUAkNE4JcHxOUjcxGFIzAxhSNSNOCWMrMBE3NR5AKD8CbC8lAVEkIjARe2FAb2M0DUcgDE4JHXJdCHBrXAhxEFwIcWtcCHFrXAhwa1wIcWtcCHFrXAhxaywDemBXA3pgVwN6YFcDemBXA3pgVwN6YFdzcWtcCHBrXAhxa1wIAWBXA3pgVwN6YFcDehBcCHBrXAhxaywDemBXA3pgV3Nxa1wIcWtcCHFrXAhwa1wIcWtcCAFgVwN6YFcDemBXA3pgVwN6YFcDehBcCHFrXAhxa1wIcWtcCHFrXAhxaywDemBXA3pgVwN6YFcCemBXA3pgV3Nxa1wIcWtcCHFrXAhxa1wIcWtcCAFgVwN6YFcDemBXA3pgVwN6YFcDehBcCHFrXAhxa1wIcWtcCHFrXAhxaywDemBXA3pgVwN6YFcDemBXA3pgV3Nxa1wIcWtcCHFrXAhxa1wIcWtcCAFgVwN6YFcDemBXA3pgVwN6YFcDehBcCHFrXAhxa1wIcWtcCHFrXAhxaywDemBXA3pgVwN6YFcDemBXA3pgV3Nxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhwa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCAFgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3phVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6EF0IcWtdCHFrXAhwa10IcWtdCHFrLAN6YFcDemBXA3pgVwN6YFcDemBXc3FrXAhxa1wIcWtcCHFrXAhxa1wIAWFXA3phVwN6YFcCemFXA3phVwN6EFwIcWtcCHFrXAhxa1wIcWtcCHFrLAN6YFcDemBXA3pgVwN6YFcDemBXc3FrXAhxa1wIcWtcCHFrXAhxa1wIAWBXA3pgVwN6YFcDemBXA3pgVwN6EFwIcWtcCHFrXAhxa1wIcWtcCHFrLAN6YFcDemBXA3pgVwN6YFcDemBXc3FrXAhxa1wIcWtcCHFrXAhxa1wIAWBXA3pgVwN6YFcDemBXA3pgVwN6EF0IcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtdCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtdCHFrXAhxa1wIcWtcCHFrXAhxa10IcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtdCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrXAhxa1wIcWtcCHFrLAJ6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXAnpgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YVcDemBXA3pgVwN6YFcDemBXA3pgVwJ6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXAnpgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFcDemBXA3pgVwN6YFdvYy1OH2MPHlY3clYRdGJVHnhlXQZ5aVUAcGFcAiRmXlIkZQ1RdWUIBydlXwN1ZQgHY3xOXC88BV0kGSgRe3JcAnBmXQIgNlpWJWYKVXk1WwciZw8LJ2VeASI2Dgp3NU4fYzMeViAkCVdjak4CbmFDA3FgXRNwYlYDcWpcA2ERIRFtcgBSMiQtUCI1H0AkNE4JY2FDAm5gXANwcF0Be2BcCXFgTHIMchE=";

	private void Update()
	{
		// On releasing Q, fetches a database character into a new Character using the arguments
		// shown; each press adds another OnlineCharacter component to this object.
		if (Input.GetKeyUp("q"))
		{
			Character character = ScriptableObject.CreateInstance<Character>();
			OnlineCharacter onlineCharacter = gameObject.AddComponent<OnlineCharacter>();
			onlineCharacter.GetDatabaseCharacter(character, 0, 9, 0, 2, false, true);
		}
	}

	/// <summary>
	/// Reached from a row's OnClick; the row is stored before PopulateCharacter reads it.
	/// </summary>
	public void ShowDetailView(DatabaseTestingTableItem item)
	{
		selectedTableItem = item;
		NGUITools.SetActive(tableObject, false);
		NGUITools.SetActive(detailViewObject, true);
		PopulateCharacter();
	}

	public void SendOnDate()
	{
		// Simulates a date between the character in the detail view and a new random candidate; it
		// needs PopulateCharacter to have set characterBody.character.
		Character candidate = ScriptableObject.CreateInstance<Character>();
		DateType datetype = DateType.Failed;
		
		candidate.NewRandomCharacter();
		
		// The integer overload of Random.Range excludes the upper bound, so randomNum is 0 to 3
		// and each branch has a 1 in 4 chance; only case 0 also gives the candidate a random
		// bad-date flag.
		int randomNum = UnityEngine.Random.Range(0, 4);
		if (randomNum == 0)
		{
			datetype = DateType.Failed;
			candidate.candidateBadDate = ToolBox.RandomBool();
		}
		else if (randomNum == 1)
		{
			datetype = DateType.Rejected;
		}
		else if (randomNum == 2)
		{
			datetype = DateType.Sucessful;
		}
		else if (randomNum == 3)
		{
			datetype = DateType.PairedOff;
		}
		
		// Both timestamps are set to the current UTC time, then the matcher compares client and
		// candidate and its result fills the couple before its status is updated.
		MatchedCoupleInformation coupleInfo = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		coupleInfo.client = characterBody.character;
		coupleInfo.candidate = candidate;
		coupleInfo.coupleStartDateTime = System.DateTime.UtcNow;
		coupleInfo.letterSendDateTime = System.DateTime.UtcNow;
		CharacterMatcher matcher = new CharacterMatcher();
		matcher.MatchCharacters(characterBody.character, candidate);
		coupleInfo.PopulateFromMatcher(matcher);
		coupleInfo.UpdateRelationshipStatus();
	}

	public void Upload()
	{
		// The three buttons stay hidden until the upload coroutine ends, so going back cannot
		// clear selectedTableItem before the coroutine's final Populate call uses it.
		NGUITools.SetActive(sendOnDateButton.gameObject, false);
		NGUITools.SetActive(backButton.gameObject, false);
		NGUITools.SetActive(uploadButton.gameObject, false);
		StartCoroutine(UploadCharacter(characterBody.character));
	}

	IEnumerator UploadCharacter(Character character)
	{
		print("Uploading character");
		// The character is marked as a real avatar before it is handed to the uploader.
		character.realAvatar = true;
		// The uploader lives on its own GameObject. The loop treats the upload as finished when
		// that component compares equal to null, which in Unity means it has been destroyed, and
		// it checks every 0.25 seconds.
		GameObject go = new GameObject("OC");
		OnlineCharacter onlineCharacter = go.AddComponent<OnlineCharacter>();
		onlineCharacter.UploadDatabaseCharacter(character);
		while (onlineCharacter != null)
		{
			yield return new WaitForSeconds(0.25f);
		}
		print("Finished character upload");
		NGUITools.SetActive(sendOnDateButton.gameObject, true);
		NGUITools.SetActive(backButton.gameObject, true);
		NGUITools.SetActive(uploadButton.gameObject, true);
		// Refreshes the selected row with the character shown in the detail view, so the table
		// reflects what was uploaded.
		selectedTableItem.Populate(character);
	}

	private void PopulateCharacter()
	{
		// A new Character is built for the detail view rather than showing the row's own instance.
		characterBody.character = ScriptableObject.CreateInstance<Character>();
		// The base character comes from the row's gender, stereotype and sexuality numbers plus a
		// fourth argument of 1 to 3 (upper bound excluded). OnlineImport then applies the row
		// character's OnlineExport data on top.
		characterBody.character.NewSpecificCharacter(selectedTableItem.character.genderNumber, selectedTableItem.character.stereotypeNumber, selectedTableItem.character.sexualityNumber, UnityEngine.Random.Range(1, 4));
		characterBody.character.OnlineImport(selectedTableItem.character.OnlineExport());
		// The body is generated only after the import, so it reflects the imported data; the bio
		// is filled last from the same character.
		characterBody.GenerateCharacter();
		bio.Populate(characterBody.character);
	}

	void SetupTable()
	{
		// Clearing first stops repeated searches from stacking rows.
		ClearTableItems();
		for (int i = 0; i < checker.characterList.Count; i++)
		{
			// The template is inactive, so each clone starts hidden and only becomes visible at
			// the SetActive call below, after it is populated.
			GameObject tableItem = Instantiate(tableItemPrefab) as GameObject;
			tableItem.transform.parent = tableItemPrefab.transform.parent;
			// Scale and local position are reset after re-parenting, and the grid lays the rows
			// out in its single Reposition call after the loop.
			tableItem.transform.localScale = new Vector3(1f,1f,1f);
			tableItem.transform.localPosition = new Vector3(0f,0f,0f);
			DatabaseTestingTableItem tableItemScript = tableItem.GetComponent<DatabaseTestingTableItem>();
			tableItemScript.Populate(checker.characterList[i]);
			tableItems.Add(tableItemScript);
			// Each row object is named after the character's online id.
			tableItem.name = checker.characterList[i].onlineID;
			NGUITools.SetActive(tableItem, true);
		}
		tableGrid.Reposition();
	}

	private void ClearTableItems()
	{
		for (int i = 0; i < tableItems.Count; i++)
		{
			NGUITools.Destroy(tableItems[i].gameObject);
		}
		tableItems.Clear();
		BetterList<Transform> gridList = tableGrid.GetChildList();
		gridList.Clear();
	}

	IEnumerator WaitForEndOfSearch()
	{
		// Polls every 0.25 seconds, then hides the loading indicator and builds the table once the
		// checker stops.
		while(checker.IsRunning)
		{
			yield return new WaitForSeconds(0.25f);
		}
		NGUITools.SetActive(tableLoadingObject, false);
		SetupTable();
	}
}
