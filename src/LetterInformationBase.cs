/*
 * Common base for stored letters. Save packs the shared fields and a version number into a
 * dictionary, with the subclass's own data nested under childData. Load reads them back under the
 * same key names, then hands the nested dictionary to LoadImpl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public abstract class LetterInformationBase : ScriptableObject {

	public DateTime letterSendDateTime;				// When the Letter was sent
	public int letterGiftID = -1;					// Any gift that is attached to it
	public bool letterRead = false;					// If the Letter has been read
	public string letterText = string.Empty;		// The Letter Text (from Online)

    public TypeOfLetter typeOfLetter;

    // SAVING
    private static readonly int saveVersionNumber = 1;
    public Dictionary<string, object> Save() {

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("version_number", saveVersionNumber);

		dict.Add("letterSendDateTime", letterSendDateTime.ToString());
		// The send time is stored both as text and as DateTime.ToBinary, and both keys are passed
		// to SaveHelper.LoadDateTimeFromJSON when loading.
		dict.Add("letterSendDateTime_ts", letterSendDateTime.ToBinary());
		dict.Add("letterRead", letterRead);
		dict.Add("letterGiftID", letterGiftID);
		dict.Add("letterText", letterText);

        dict.Add("childData", SaveImpl());

		return dict;

	}
	
	public void Load(Dictionary<string, object> dict) {
		
		int version = System.Convert.ToInt32(dict["version_number"]);

		letterSendDateTime = SaveHelper.LoadDateTimeFromJSON(dict, "letterSendDateTime", "letterSendDateTime_ts");
		letterRead = (bool)dict["letterRead"];
		letterGiftID = System.Convert.ToInt32(dict["letterGiftID"]);
		letterText = (string)dict["letterText"];
        // If childData is not a dictionary, the as cast yields null and LoadImpl receives null.
        Dictionary<string, object> childDict = dict["childData"] as Dictionary<string, object>;
        LoadImpl(childDict);
	}
    protected abstract Dictionary<string, object> SaveImpl();
    protected abstract void LoadImpl(Dictionary<string, object> loadDict);
}
