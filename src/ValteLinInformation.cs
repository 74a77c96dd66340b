/*
 * Letter type for the downloaded news letter; its subclass save data holds only a version number,
 * and loading restores nothing beyond the base fields.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using MiniJSON;


// LETTER FROM THE VALTELIN
public class ValteLinInformation : LetterInformationBase {

    private static readonly int saveVersionNumber = 1;

    private ValteLinInformation()
	{
		typeOfLetter = TypeOfLetter.ValteLinLetter;
		letterSendDateTime = DateTime.UtcNow;
		letterText = "Empty!";
		letterRead = false;
    }

    /// <summary>
    /// True for any non-empty text, including the constructor's placeholder.
    /// </summary>
    public bool IsDownloaded()
    {
        return !string.IsNullOrEmpty(letterText);
    }

    protected override Dictionary<string, object> SaveImpl()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict.Add("version_number", saveVersionNumber);

        return dict;
    }

    protected override void LoadImpl(Dictionary<string, object> loadDict)
    {
    }
}
