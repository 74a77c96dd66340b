/*
 * Gives a character a speech voice number from 0 to 4, with weights set by its stereotype, and a
 * random pitch. Each weight adds that many copies of a voice number to a list. The list is then
 * shuffled and its first entry is taken, so the chance of each voice is its weight over the list
 * length.
 */
using System;
using System.Linq;
using UnityEngine;
public class SpeechType : MonoBehaviour 
{
    /// <summary>
    /// These weights are static, so a stereotype number outside 0 to 9 keeps the weights from the
    /// previous call.
    /// </summary>
    static int normalProb = 0;//0
    static int poshProb = 0;//1
    static int earthyProb = 0;//2
    static int trendyProb = 0;//3
    static int nerdyProb = 0;//4

    public static void CreateSpeechType(Character character)
    {
        // A new list per call, so the counts from earlier calls never carry over.
        BetterList<int> speechList = new BetterList<int>();

        // In each of stereotypes 0 to 9 the weights add up to 6. Normal always has weight 2, which
        // gives it a one in three chance.
        if (character.stereotypeNumber == 0)
        {
            normalProb = 2;
            poshProb = 0;
            earthyProb = 2;
            trendyProb = 1;
            nerdyProb = 1;
        }

        if (character.stereotypeNumber == 1)
        {
            normalProb = 2;
            poshProb = 2;
            earthyProb = 1;
            trendyProb = 0;
            nerdyProb = 1;
        }

        if (character.stereotypeNumber == 2)
        {
            normalProb = 2;
            poshProb = 1;
            earthyProb = 2;
            trendyProb = 1;
            nerdyProb = 0;
        }

        if (character.stereotypeNumber == 3)
        {
            normalProb = 2;
            poshProb = 2;
            earthyProb = 1;
            trendyProb = 0;
            nerdyProb = 1;
        }

        if (character.stereotypeNumber == 4)
        {
            normalProb = 2;
            poshProb = 2;
            earthyProb = 0;
            trendyProb = 1;
            nerdyProb = 1;
        }
        
        if (character.stereotypeNumber == 5)
        {
            normalProb = 2;
            poshProb = 1;
            earthyProb = 2;
            trendyProb = 0;
            nerdyProb = 1;
        }

        if (character.stereotypeNumber == 6)
        {
            normalProb = 2;
            poshProb = 2;
            earthyProb = 1;
            trendyProb = 1;
            nerdyProb = 0;
        }

        if (character.stereotypeNumber == 7)
        {
            normalProb = 2;
            poshProb = 1;
            earthyProb = 1;
            trendyProb = 2;
            nerdyProb = 0;
        }

        if (character.stereotypeNumber == 8)
        {
            normalProb = 2;
            poshProb = 0;
            earthyProb = 1;
            trendyProb = 1;
            nerdyProb = 2;
        }

        if (character.stereotypeNumber == 9)
        {
            normalProb = 2;
            poshProb = 1;
            earthyProb = 0;
            trendyProb = 2;
            nerdyProb = 1;
        }

        // For stereotype 0 the loops build {0,0,2,2,3,4}. Earthy then has a 2/6 chance, trendy and
        // nerdy 1/6 each, and posh never appears.
        for (int i = 0; i < normalProb; i++)
        {
            speechList.Add(0);
        }

        for (int i = 0; i < poshProb; i++)
        {
            speechList.Add(1);
        }

        for (int i = 0; i < earthyProb; i++)
        {
            speechList.Add(2);
        }

        for (int i = 0; i < trendyProb; i++)
        {
            speechList.Add(3);
        }

        for (int i = 0; i < nerdyProb; i++)
        {
            speechList.Add(4);
        }

        // After shuffling, reading index 0 is the same as a weighted random draw.
        ToolBox.Shuffle(speechList);

        character.speechVoice = speechList[0];
        // Unity's float Range includes both ends, so pitch falls between 1 and 1.15.
        character.speechPitch = UnityEngine.Random.Range(1f, 1.15f);
    }
}
