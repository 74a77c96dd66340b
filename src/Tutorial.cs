/*
 * Tracks which tutorial messages have been seen, as a hash-to-bool table. Setup fills it with each
 * distinct hash from column 0 of ConversationData.kitty_tutorial, set to false. SetMessageSeen
 * flags a hash true, adding it if unknown, and HasSeenMessage returns false for unknown hashes.
 * Save and Load copy the table to and from a nested Dictionary under "data"; Load keeps only the
 * saved keys and does not re-run Setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial
{
    private Hashtable hashtable = new Hashtable();
    // This value will be stored in the save game
    // This way we can identify upgrades and keep backwards compatibility
    private static readonly int saveVersionNumber = 1;

    public Tutorial()
    {

    }

    // setup / reset
    public void Setup()
    {
        hashtable.Clear();
        for (int i = 0; i < ConversationData.kitty_tutorial.Length; i++)
        {
            string hash = ConversationData.kitty_tutorial[i][0];
            if (!hashtable.ContainsKey(hash))
            {
                // only add
                hashtable.Add(hash, false);
            }
        }
    }
    public void SetMessageSeen(string hash)
    {
        if (!hashtable.ContainsKey(hash))
        {
            hashtable.Add(hash, true);
        }
        else
        {
            hashtable[hash] = true;
        }
    }
    public bool HasSeenMessage(string hash)
    {
        if (hashtable.ContainsKey(hash))
        {
            return (bool)hashtable[hash];
        }
        else
        {
            // is it new hash
            return false;
        }
    }
    public void Reset()
    {
        hashtable.Clear();
        Setup();
    }

    public Dictionary<string, object> Save()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("version_number", saveVersionNumber);
        Dictionary<string, object> dict = new Dictionary<string, object>();
        foreach (string key in hashtable.Keys)
        {
            dict.Add(key, hashtable[key]);
        }
        data.Add("data", dict);
        return data;
    }

    public void Load(Dictionary<string, object> dict)
    {
        hashtable.Clear();
        int version_number = System.Convert.ToInt32(dict["version_number"]);
        Dictionary<string, object> data = dict["data"] as Dictionary<string, object>;
        foreach (string key in data.Keys)
        {
            // Each value is cast with (bool), so a non-bool entry throws InvalidCastException;
            // keys can't repeat because the source is a Dictionary.
            hashtable.Add(key, (bool)data[key]);
        }
    }
}
