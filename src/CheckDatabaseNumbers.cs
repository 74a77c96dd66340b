/*
 * Counts characters in the online matchmaker database by gender, sexuality and stereotype, and
 * writes the counts to local files. Two button handlers each start a coroutine chain. They share
 * the checkingDB flag, so neither check can start while either is running, and each sets its label
 * and button sprite to a checking state, then to complete at the end. Every request uses a query
 * from GetCharacterMsg, and only the reply's total_rows value is used. Requests run one after
 * another because each coroutine waits on the one it starts.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;

public class CheckDatabaseNumbers : MonoBehaviour
{
    public UIButton timePeriodButton;
    public UILabel timePeriodLabel;

    public UIButton stereotypeCountButton;
    public UILabel stereotypeCountLabel;

    /// <summary>
    /// True while either check runs; cleared only at the end of the running chain.
    /// </summary>
    bool checkingDB;

    public void StartTimePeriodCheck()
    {
        if (!checkingDB)
        {
            StartCoroutine(CheckTimePeriodDBCoroutine());    
            checkingDB = true;
            timePeriodLabel.text = "Checking...";
            timePeriodButton.GetComponentInChildren<UISprite>().spriteName = "button_yellow";
        }
    }

    /// <summary>
    /// Writes online-character-count.txt relative to the working directory, truncating any old
    /// file. For stereotypes 0 to 9 it checks six gender and sexuality pairs over three windows
    /// each, 180 requests in all, and ends each stereotype block with two blank lines. The writer
    /// stays open across yields and is disposed before the label reports Complete.
    /// </summary>
    IEnumerator CheckTimePeriodDBCoroutine()
    {
        using (FileStream fileStream = new FileStream("online-character-count.txt", FileMode.Create, FileAccess.Write))
        using (StreamWriter fileWriter = new StreamWriter(fileStream))
        {
            for (int i = 0; i < 10; i++)
            {
                yield return StartCoroutine(CheckTimePeriodConfiguration(Gender.Male, Sexuality.Straight, (StereoType) i, fileWriter));
                yield return StartCoroutine(CheckTimePeriodConfiguration(Gender.Male, Sexuality.Gay, (StereoType) i, fileWriter));
                yield return StartCoroutine(CheckTimePeriodConfiguration(Gender.Male, Sexuality.Bisexual, (StereoType) i, fileWriter));
                yield return StartCoroutine(CheckTimePeriodConfiguration(Gender.Female, Sexuality.Straight, (StereoType) i, fileWriter));
                yield return StartCoroutine(CheckTimePeriodConfiguration(Gender.Female, Sexuality.Gay, (StereoType) i, fileWriter));
                yield return StartCoroutine(CheckTimePeriodConfiguration(Gender.Female, Sexuality.Bisexual, (StereoType) i, fileWriter));
                fileWriter.WriteLine();
                fileWriter.WriteLine();
            }
        }
        timePeriodLabel.text = "Complete";
        timePeriodButton.GetComponentInChildren<UISprite>().spriteName = "button_green";
        checkingDB = false;
    }

    /// <summary>
    /// Requests three counts for one configuration, over the last 30, 14 and 7 days counted back
    /// from now in UTC. Each count is written as one line in the form "Male-Gay-Edgy (14 days) =
    /// 12". A request that returns an error writes nothing, and the next window is still tried.
    /// </summary>
    IEnumerator CheckTimePeriodConfiguration(Gender gender, Sexuality sexuality, StereoType stereotype, StreamWriter sw)
    {
        string baseURL = URL.matchmakerDB + "_design/StereoType/_search/avatar_search?q=";
        Dictionary<string, string> hashtable = new Dictionary<string, string>();
        // Authorization header from OnlineHelper, sent with all three requests.
        hashtable["Authorization"] = OnlineHelper.GetMatchmakerDBAuthString();

        WWW www = new WWW(baseURL + GetCharacterMsg(gender, stereotype, sexuality, DateTime.UtcNow - TimeSpan.FromDays(30)), null, hashtable);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            WriteToFile(www.text, string.Format("{0}-{1}-{2} ({3})", gender, sexuality, stereotype, "Month"), sw);
        }

        www = new WWW(baseURL + GetCharacterMsg(gender, stereotype, sexuality, DateTime.UtcNow - TimeSpan.FromDays(14)), null, hashtable);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            WriteToFile(www.text, string.Format("{0}-{1}-{2} ({3})", gender, sexuality, stereotype, "14 days"), sw);
        }

        www = new WWW(baseURL + GetCharacterMsg(gender, stereotype, sexuality, DateTime.UtcNow - TimeSpan.FromDays(7)), null, hashtable);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            WriteToFile(www.text, string.Format("{0}-{1}-{2} ({3})", gender, sexuality, stereotype, "7 days"), sw);
        }

    }

    public void StartStereotypeCountCheck()
    {
        if (!checkingDB)
        {
            StartCoroutine(CheckStereotypeCountDBCoroutine());
            checkingDB = true;
            stereotypeCountLabel.text = "Checking...";
            stereotypeCountButton.GetComponentInChildren<UISprite>().spriteName = "button_yellow";
        }
    }

    /// <summary>
    /// Runs the count for the six gender and sexuality pairs in sequence, each into its own file.
    /// </summary>
    IEnumerator CheckStereotypeCountDBCoroutine()
    {
        yield return StartCoroutine(CheckStereotypeCountDBForGenderSexualityCoroutine(Gender.Male, Sexuality.Straight));
        yield return StartCoroutine(CheckStereotypeCountDBForGenderSexualityCoroutine(Gender.Male, Sexuality.Gay));
        yield return StartCoroutine(CheckStereotypeCountDBForGenderSexualityCoroutine(Gender.Male, Sexuality.Bisexual));
        yield return StartCoroutine(CheckStereotypeCountDBForGenderSexualityCoroutine(Gender.Female, Sexuality.Straight));
        yield return StartCoroutine(CheckStereotypeCountDBForGenderSexualityCoroutine(Gender.Female, Sexuality.Gay));
        yield return StartCoroutine(CheckStereotypeCountDBForGenderSexualityCoroutine(Gender.Female, Sexuality.Bisexual));
        stereotypeCountLabel.text = "Complete";
        stereotypeCountButton.GetComponentInChildren<UISprite>().spriteName = "button_green";
        checkingDB = false;
    }

    /// <summary>
    /// Writes one CSV per pair, named from the enum names, for example
    /// online-stereotype-count-for-Female-Gay.csv. It has one "stereotype,count," row per
    /// stereotype over the last 30 days. The first failed request ends the loop, leaving later
    /// stereotypes out of that file, but the next pair still runs.
    /// </summary>
    IEnumerator CheckStereotypeCountDBForGenderSexualityCoroutine(Gender gender, Sexuality sexuality)
    {
        string baseURL = URL.matchmakerDB + "_design/StereoType/_search/avatar_search?q=";
        Dictionary<string, string> hashtable = new Dictionary<string, string>();
        hashtable["Authorization"] = OnlineHelper.GetMatchmakerDBAuthString();
        
        using (FileStream fileStream = new FileStream(string.Format("online-stereotype-count-for-{0}-{1}.csv", gender, sexuality), 
                                                        FileMode.Create, FileAccess.Write))
        using (StreamWriter fileWriter = new StreamWriter(fileStream))
        {
            for (int i = 0; i < 10; i++)
            {
                StereoType stereotype = (StereoType) i;
                WWW www = new WWW(baseURL + GetCharacterMsg(gender, stereotype, sexuality, DateTime.UtcNow - TimeSpan.FromDays(30)), null, hashtable);
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    break;
                }
                Dictionary<string, object> dict = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
                // MiniJSON returns JSON integers as a boxed long, and unboxing must name that
                // exact type before narrowing to int.
                int totalRows = (int)(long) dict["total_rows"];

                fileWriter.WriteLine(GetStereotypeAsString(stereotype) + "," + totalRows + ",");
            }
        }
    }

    /// <summary>
    /// Reads total_rows from a JSON reply and writes "detail = count". A reply without that key
    /// makes the dictionary indexer throw.
    /// </summary>
    void WriteToFile(string wwwText, string detail, StreamWriter sw)
    {
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(wwwText) as Dictionary<string, object>;
        int totalRows = (int)(long)dict["total_rows"];

        sw.WriteLine(detail + " = " + totalRows);
    }

    /// <summary>
    /// Builds the percent-encoded query: gender, sexuality and stereotype terms joined with AND,
    /// plus a last_accessed range from startDate to Infinity, with limit=0 appended. Month and day
    /// are zero-padded, so month 3 and day 7 become 03 and 07, and the hyphens between them are
    /// sent escaped with a backslash (%5C). A gender or sexuality outside the switch cases logs a
    /// warning and leaves that term empty.
    /// </summary>
    string GetCharacterMsg(Gender requiredGender, StereoType requiredStereotype, Sexuality requiredSexuality, DateTime startDate)
    {
        string gender = string.Empty;
        string sexuality = string.Empty;
        string stereotype = GetStereotypeAsString(requiredStereotype);

        switch (requiredGender)
        {
            case Gender.Male:
                gender = "Male";
                break;
            case Gender.Female:
                gender = "Female";
                break;
            default:
                Debug.LogWarning("Error with required gender: " + requiredGender);
                break;
        }

        switch (requiredSexuality)
        {
            case Sexuality.Straight:
                sexuality = "Straight";
                break;
            case Sexuality.Gay:
                sexuality = "Gay";
                break;
            case Sexuality.Bisexual:
                sexuality = "Bisexual";
                break;
            default:
                Debug.LogWarning("Error with required sexuality: " + requiredSexuality);
                break;
        }

        string dateCheck = "%5B" + startDate.Year + "%5C-" + startDate.Month.ToString("00") + "%5C-" + startDate.Day.ToString("00") + "%20TO%20Infinity%5D";
        
        string theCharacteRequired = "gender%3A" + gender + "%20AND%20sexuality%3A" + sexuality + "%20AND%20stereotype%3A" + stereotype + "%20AND%20last_accessed%3A" + dateCheck + "&limit=0";
        return theCharacteRequired;
    }

    /// <summary>
    /// Maps each stereotype to its query name. An unlisted value logs a warning and returns an
    /// empty string.
    /// </summary>
    string GetStereotypeAsString(StereoType stereoType)
    {
        string stereotype = string.Empty;
        switch (stereoType)
        {
            case StereoType.Edgy:
                stereotype = "Edgy";
                break;
            case StereoType.Vintage:
                stereotype = "Vintage";
                break;
            case StereoType.Hippy:
                stereotype = "Hippy";
                break;
            case StereoType.Chic:
                stereotype = "Chic";
                break;
            case StereoType.Arty:
                stereotype = "Arty";
                break;
            case StereoType.Practical:
                stereotype = "Practical";
                break;
            case StereoType.Sporty:
                stereotype = "Sporty";
                break;
            case StereoType.Glam:
                stereotype = "Glam";
                break;
            case StereoType.Geeky:
                stereotype = "Geeky";
                break;
            case StereoType.Hipster:
                stereotype = "Hipster";
                break;
            default:
                Debug.LogWarning("Error with required stereotype: " + stereoType);
                break;
        }

        return stereotype;
    }
}
