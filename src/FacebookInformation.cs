/*
 * Holds a letter that carries a bonus coin amount, with fixed text set in the constructor.
 * SaveImpl and LoadImpl round-trip only the coin count, alongside a version number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FacebookInformation : LetterInformationBase
{
    private static readonly int saveVersionNumber = 1;

    public int bonusCoins;


    private FacebookInformation()
    {
        typeOfLetter = TypeOfLetter.FacebookLetter;
        letterSendDateTime = System.DateTime.UtcNow;
        // FacebookInformationRetriever compares this text to detect duplicate letters.
        letterText = "Facebook Letter!";
        letterRead = false;
    }


    protected override Dictionary<string, object> SaveImpl()
    {
        Dictionary<string, object> saveDict = new Dictionary<string, object>();
        saveDict.Add("version_number", saveVersionNumber);
        saveDict.Add("bonusCoins", bonusCoins);

        return saveDict;
    }


    protected override void LoadImpl(Dictionary<string, object> loadDict)
    {
        int version_number = Convert.ToInt32(loadDict["version_number"]);
        
        bonusCoins = Convert.ToInt32(loadDict["bonusCoins"]);
    }
}
