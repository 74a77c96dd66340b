/*
 * Shows debug text by writing it straight into an assigned UI label.
 */
using UnityEngine;

public class CharacterGenerator : MonoBehaviour 
{
	public UILabel debugLabel;

	public void DebugPrint(string text)
	{
		debugLabel.text = text;
	}
}
