/*
 * Forwards up, down and random presses to charTestPers, passing this button's feature value.
 */
using UnityEngine;

public class PersonalityButton : MonoBehaviour 
{
	public CharacterTestingPersonality charTestPers;

	public int feature = 0;
	
	public void UpButton()
	{
		charTestPers.Up(feature);
	}

	public void DownButton()
	{
		charTestPers.Down(feature);
	}

	public void RandomButton()
	{
		charTestPers.RandomFeature(feature);
	}
}
