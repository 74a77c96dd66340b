/*
 * Shows usage statistics for avatars stored in the matchmaker database. Start hides the stats
 * panel, prepares the data assets and fetches the total document count from _all_docs. The up and
 * down buttons step the gender, sexuality and stereotype indices, and PopulateSelectionLabels
 * wraps them and marks an ALL position one step past either end of each range. DownloadStats
 * queries only when no axis is on ALL: it names a view after the three choices, and
 * DownloadAvatarInfo reads each row's key as a use count to show the count, minimum, maximum and
 * rounded mean. Both requests send the Authorization header from GetAuthDict.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DatabaseMonitorScene : MonoBehaviour 
{
	public GameObject stats;
	public CharacterData charData;
	public ConversationData convData;
	public ProbabilityData probData;
	public UILabel urlLabel;
	public UIInput urlInput;

	public UIButton checkButton;

	public UILabel genderLabel;
	public UILabel sexualityLabel;
	public UILabel stereotypeLabel;
	public UILabel totalAvatarsLabel;
	public UILabel NoOfAvatarsLabel;
	public UILabel minTimesUsedLabel;
	public UILabel maxTimesUsedLabel;
	public UILabel averageTimesUsedLabel;


	/// <summary>
	/// Selector indices; -1 or one past the top value stands for ALL, and PopulateSelectionLabels
	/// keeps them in range.
	/// </summary>
	int genderNumber;
	int sexualityNumber;
	int stereotypeNumber;
	/// <summary>
	/// Set by PopulateSelectionLabels and read by DownloadStats to decide whether a query can be
	/// made.
	/// </summary>
	bool allGender;
	bool allSexuality;
	bool allStereotype;

	int numberOfAvatars;
	int minTimesUsed;
	int maxTimesUsed;

	void Start () 
	{
		NGUITools.SetActive(stats.gameObject, false);
		charData.Initialize();
		convData.Initialize();
		probData.Initialize();

		Top.hasInternet = true;

		// All axes start at their first value, and PopulateSelectionLabels is called so the labels
		// match before any button is pressed.
		genderNumber = 0;
		sexualityNumber = 0;
		stereotypeNumber = 0;

		allGender = false;
		allSexuality = false;
		allStereotype = false;

		PopulateSelectionLabels();

		StartCoroutine(DownloadTotals());


	}

	void PopulateSelectionLabels()
	{
		// ALL sits between the two ends of each range and keeps its raw value, so the next step
		// leaves it. For gender, going up gives 0, 1, 2 (ALL), then 3 wraps to 0; going down gives
		// 1, 0, -1 (ALL), then -2 wraps to 1.
		if (genderNumber == -1 || genderNumber == 2)
		{
			genderLabel.text = "ALL";
			allGender = true;
		}
		else
		{
			allGender = false;
			if (genderNumber < 0)
			{
				genderNumber = 1;
			}
			if (genderNumber > 1)
			{
				genderNumber = 0;
			}
			genderLabel.text = ((Gender)genderNumber).ToString();
		}

		// Same scheme for sexuality over 0 to 2, with -1 or 3 meaning ALL.
		if (sexualityNumber == -1 || sexualityNumber == 3)
		{
			sexualityLabel.text = "ALL";
			allSexuality = true;
		}
		else
		{
			allSexuality = false;
			if (sexualityNumber < 0)
			{
				sexualityNumber = 2;
			}
			if (sexualityNumber > 2)
			{
				sexualityNumber = 0;
			}
			sexualityLabel.text = ((Sexuality)sexualityNumber).ToString();
		}

		// Same scheme for stereotype over 0 to 9, with -1 or 10 meaning ALL.
		if (stereotypeNumber == -1 || stereotypeNumber == 10)
		{
			stereotypeLabel.text = "ALL";
			allStereotype = true;
		}
		else
		{
			allStereotype = false;
			if (stereotypeNumber < 0)
			{
				stereotypeNumber = 9;
			}
			if (stereotypeNumber > 9)
			{
				stereotypeNumber = 0;
			}
			stereotypeLabel.text = ((StereoType)stereotypeNumber).ToString();
		}
	}

	public void GenderUp()
	{
		genderNumber++;
		PopulateSelectionLabels();
	}
	public void GenderDown()
	{
		genderNumber--;
		PopulateSelectionLabels();
	}
	public void SexualityUp()
	{
		sexualityNumber++;
		PopulateSelectionLabels();
	}
	public void SexualityDown()
	{
		sexualityNumber--;
		PopulateSelectionLabels();
	}
	public void StereotypeUp()
	{
		stereotypeNumber++;
		PopulateSelectionLabels();
	}
	public void StereotypeDown()
	{
		stereotypeNumber--;
		PopulateSelectionLabels();
	}
	public void DownloadStats()
	{
		Debug.Log("Downloading Stats!");
		// The stats panel is hidden while a request runs and shown again only when a view download
		// succeeds.
		NGUITools.SetActive(stats.gameObject, false);
		if (!allGender && !allSexuality && !allStereotype)
		{
			// With ALL excluded, each index is in range here. For example, gender 0, stereotype 0
			// and sexuality 0 give the view name Edgy-Male-Straight.
			string characterString = GetCharacterMsg(genderNumber, stereotypeNumber, sexualityNumber);
			string databasemsg = "_design/StereoType/_view/" + characterString;
			StartCoroutine(DownloadAvatarInfo(databasemsg));
		}
		else
		{
			// If any axis is on ALL, the choice is only logged; nothing is requested and the panel
			// stays hidden.
			if (allGender)		Debug.Log("Both Genders");
			if (allSexuality)	Debug.Log("All Sexualities");
			if (allStereotype)	Debug.Log("All Stereotypes");
		}
	}


	IEnumerator DownloadTotals()
	{
		// The total document count from total_rows fills the total avatars label; on error only a
		// warning is logged.
		WWW request = new WWW(URL.matchmakerDBUnsecure + "_all_docs/", null, GetAuthDict());
		yield return request;

		//Any errors
		if (!string.IsNullOrEmpty(request.error))
		{
			Debug.LogWarning(request.error);
		}
		else
		{
			var dict = MiniJSON.Json.Deserialize(request.text) as Dictionary<string, object>;
			List<object> rows = (List<object>)dict["rows"];
			int total_rows = int.Parse(dict["total_rows"].ToString());
			totalAvatarsLabel.text = total_rows + string.Empty;

		}
	}

	IEnumerator DownloadAvatarInfo(string databaseMsg)
	{
		WWW request = new WWW(URL.matchmakerDB + databaseMsg, null, GetAuthDict());
		yield return request;


		//Any errors
		if (!string.IsNullOrEmpty(request.error))
		{
			Debug.LogWarning(request.error);
		}
		else
		{
			var dict = MiniJSON.Json.Deserialize(request.text) as Dictionary<string, object>;
			// Each row's key is parsed as an integer use count. A key that does not parse throws,
			// which ends the coroutine and leaves the panel hidden.
			List<object> rows = (List<object>)dict["rows"];
			int[] results = new int[rows.Count];
			Dictionary<string,object>[] resultDictionary = new Dictionary<string, object>[rows.Count];
			for (int i = 0; i < rows.Count; i ++)
			{
				resultDictionary[i] = (Dictionary<string,object>)rows[i];
				results[i] = int.Parse(resultDictionary[i]["key"].ToString());
			}
			// The avatar count shown is the response's total_rows value, not the number of rows
			// returned.
			numberOfAvatars = int.Parse(dict["total_rows"].ToString());
			NoOfAvatarsLabel.text = numberOfAvatars.ToString();
			// A view with no rows shows 0 for each figure.
			minTimesUsed = results.DefaultIfEmpty().Min();
			minTimesUsedLabel.text = minTimesUsed + string.Empty;
			maxTimesUsed = results.DefaultIfEmpty().Max();
			maxTimesUsedLabel.text = maxTimesUsed + string.Empty;

			// The mean is rounded to the nearest whole use: keys 1, 2, 2 give 5 / 3, shown as 2.
			int average = Mathf.RoundToInt((float)results.DefaultIfEmpty().Average());
			averageTimesUsedLabel.text = average + string.Empty;
			NGUITools.SetActive(stats.gameObject, true);
		}
	}

	public Dictionary<string,string> GetAuthDict()
	{
		
		Dictionary<string, string> headers = new Dictionary<string, string>();
		// Every request in this class sends this single Authorization header, taken from
		// OnlineHelper.
		headers.Add("Authorization", OnlineHelper.GetMatchmakerDBAuthString());
		
		
		return headers;
	}

	/// <summary>
	/// Builds a view name in the order stereotype, gender, sexuality, joined by hyphens. An unknown
	/// index logs a warning and leaves an empty segment, giving names such as Edgy--Straight.
	/// </summary>
	private static string GetCharacterMsg(int requiredGender, int requiredStereotype, int requiredSexuality)
	{
		string requiredGenderString = string.Empty;
		string requiredSexualityString = string.Empty;
		string requiredStereotypeString = string.Empty;
		
		switch (requiredGender)  
		{  
		case 0:
			requiredGenderString = "Male";
			break;  
		case 1:  
			requiredGenderString = "Female";
			break;  
		default:  
			Debug.LogWarning("Error with required gender: " + requiredGender);
			break;  
		} 
		switch (requiredSexuality)
		{
		case 0:
			requiredSexualityString = "Straight";
			break;
		case 1:
			requiredSexualityString = "Gay";
			break;
		case 2:
			requiredSexualityString = "Bisexual";
			break;
		default:
			Debug.LogWarning("Error with required sexuality: " + requiredSexuality);
			break;
		}  
		switch (requiredStereotype)  
		{  
		case 0:  
			requiredStereotypeString = "Edgy";
			break;  
		case 1:  
			requiredStereotypeString = "Vintage";
			break;  
		case 2:  
			requiredStereotypeString = "Hippy";
			break;  
		case 3:  
			requiredStereotypeString = "Chic";
			break;  
		case 4:  
			requiredStereotypeString = "Arty";
			break;  
		case 5:  
			requiredStereotypeString = "Practical";
			break;  
		case 6:  
			requiredStereotypeString = "Sporty";
			break;  
		case 7:  
			requiredStereotypeString = "Glam";
			break;  
		case 8:  
			requiredStereotypeString = "Geeky";
			break;  
		case 9:  
			requiredStereotypeString = "Hipster";
			break;  
		default:  
			Debug.LogWarning("Error with required stereotype: " + requiredStereotypeString);
			break;  
		}
		return requiredStereotypeString + "-" + requiredGenderString + "-" + requiredSexualityString;
	}
}
