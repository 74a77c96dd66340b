/*
 * Sets the text of the UILabel on the same object to the ConversationData.gameText entry for key.
 * The text is left unchanged when either the label or the entry is missing.
 */
using UnityEngine;

public class LabelLocalise : MonoBehaviour
{
	public string key;
			
	void Start()
	{
		UILabel label = GetComponent<UILabel>();
		
		if(label != null && ConversationData.gameText.ContainsKey(key))
		{
			label.text = ConversationData.gameText[key];
		}
	}
	
	private void SwapLanguageText()
	{
		UILabel label = GetComponent<UILabel>();
		
		if(label != null && ConversationData.gameText.ContainsKey(key))
		{
			label.text = ConversationData.gameText[key];
		}
	}
}
