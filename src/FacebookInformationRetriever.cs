/*
 * Creates a test letter and adds it to Top.lettersFacebook only if no existing letter has the same
 * text.
 */
using UnityEngine;
using System;

public class FacebookInformationRetriever : MonoBehaviour
{
    #region Testing

    public void MakeDebugLetter()
    {
        FacebookInformation facebookInfo = ScriptableObject.CreateInstance<FacebookInformation>();

        // Because the constructor fixes the text, a second call finds the first letter and adds
        // nothing.
        bool alreadyHas = false;
        string newString = facebookInfo.letterText;
        foreach (FacebookInformation existingFB in Top.lettersFacebook)
        {
            if (existingFB.letterText.Equals(newString))
            {
                alreadyHas = true;
            }
        }

        if (!alreadyHas)
        {
            Top.lettersFacebook.Add(facebookInfo);

            Debug.Log("New FB Letter: " + facebookInfo.letterText);
        }
    }

    #endregion Testing
}
