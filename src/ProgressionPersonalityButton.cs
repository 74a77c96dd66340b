/*
 * Hides its tick on start, and when clicked reports its buttonNumber to the personality
 * progression screen.
 */
using UnityEngine;

public class ProgressionPersonalityButton : MonoBehaviour
{
	public PersonalityProgressionSubscreen personalityScreen;

	public GameObject tickObject;

	public int buttonNumber;

	private void Start()
	{
		NGUITools.SetActive(this.tickObject, false);
	}

	private void OnClick()
	{
		this.personalityScreen.ButtonSelected(this.buttonNumber);
	}
}
