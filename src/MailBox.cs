/*
 * Keeps the flag sprite shown or hidden in step with flagUp: FlagUp forces the flag up and
 * ToggleFlag flips it.
 */
using UnityEngine;

public class MailBox : MonoBehaviour
{
	public UISprite flag;
	public bool flagUp = false;
	
	public void FlagUp()
	{
		flagUp = true;
		NGUITools.SetActive(flag.gameObject, true);
	}
	
	public void ToggleFlag()
	{
		print("FlagUp: "+flagUp);
		flagUp = !flagUp;
		NGUITools.SetActive(flag.gameObject, flagUp);
	}
}
