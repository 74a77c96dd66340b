/*
 * Retries DownloadMessage from one coroutine until a response has been parsed or ten attempts have
 * been counted across all calls. Any response without a transport error ends with Destroy(this),
 * whether or not its JSON parsed.
 */
using UnityEngine;
using System.Collections;

using MiniJSON;
using System.Collections.Generic;

/// <summary>
/// Downloads the news letter in the current language, adds it to Top.lettersValteLin if its text is
/// new, then removes itself.
/// </summary>
public class ValteLinInformationRetriever : MonoBehaviour {

    private bool isDownloaded = false;
    /// <summary>
    /// Counted before each request, so failed and successful tries both use up the limit of ten.
    /// </summary>
    private int downloadAttempts = 0;

    public void RetrieveMessage()
    {
        StartCoroutine(TryToDownloadMessage());
    }

    private IEnumerator TryToDownloadMessage()
    {
        // With no internet, a non-genuine build or the limit reached, nothing is requested and the
        // component removes itself at once.
        if (Top.hasInternet && Application.genuine && downloadAttempts < 10)
        {
            while (!isDownloaded && downloadAttempts < 10)
            {
                yield return StartCoroutine(DownloadMessage());
            }
        }
        else
        {
            Debug.LogWarning("Can't download");
            Destroy(this);
        }
    }

    private IEnumerator DownloadMessage()
    {
        downloadAttempts++;

        Debug.Log("Trying to get ValteLin Letter");

        string url = "https://letters.example/messages/message";

        if(ConversationData.currentTranslationLanguage == GameLanguage.Spanish)
        {
            url = "https://letters.example/messages/message-es";
        }

        WWW www = new WWW(url);
        yield return www;

        // On a transport error the component stays and the loop in TryToDownloadMessage tries
        // again.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning(www.error);
        }
        else
        {
            string text = www.text;
            try
            {
                Dictionary<string, object> dict = 
                    Json.Deserialize(text) as Dictionary<string, object>;

                bool newMessage = true;

                // A reply that is not a JSON object or lacks text throws here; the empty catch
                // swallows the exception and isDownloaded stays false.
                string messageText = (string)dict["text"];

                // Check that we don't already have this letter
                foreach (ValteLinInformation loopLetterInformation in Top.lettersValteLin)
                {
                    // Duplicates are detected by exact text equality against every stored letter.
                    if (loopLetterInformation.letterText.Equals(messageText))
                    {
                        newMessage = false;
                    }
                }

                if(newMessage)
                {
                    // The letter's fine, add it to the list
                    ValteLinInformation letterInformation = ScriptableObject.CreateInstance<ValteLinInformation>();
                    letterInformation.letterText = (string)dict["text"];
                    letterInformation.letterRead = false;
                    Top.lettersValteLin.Add(letterInformation);
                    Debug.Log("New Letter: " + letterInformation.letterText);
                }
                
                // Set only after parsing and the duplicate check succeed, which ends the retry
                // loop.
                isDownloaded = true;
                Debug.Log("Checked ValteLin Letters");
            }
            catch
            {
            }

            Destroy(this);
        }
    }
}
