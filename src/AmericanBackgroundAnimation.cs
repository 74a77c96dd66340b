/*
 * Blinks four neon sprites in two loops started from Start. The jukebox pair alternates, one lit
 * and one dark, while the two sign sprites switch on and off together. StopAnimations ends both
 * loops and darkens all four sprites. StartAnimations can start them again.
 */
using UnityEngine;
using System.Collections;

public class AmericanBackgroundAnimation : MonoBehaviour {
	
	public static AmericanBackgroundAnimation instance;
	
	public UISprite jukeboxNeonBlueSprite;
	public UISprite jukeboxNeonTopSprite;
	public UISprite neonRnRSprite;
	public UISprite neonOpenSprite;
	
	/// <summary>
	/// Each delay in seconds covers half a cycle, e.g. 1.1 gives a 2.2 s jukebox cycle.
	/// </summary>
	public float jukeboxSwitchDelay = 1.1f;
	public float signSwitchDelay = 1.5f;
	
	void Start () {
		if (!instance)
		{
			instance = this;
		}
		StartAnimations();
	}
	
	public void StartAnimations()
	{
		StartCoroutine(JukeboxAnimation());
		StartCoroutine(SignAnimation());
	}
	
	public void StopAnimations()
	{
		// Stopping leaves each loop wherever it was waiting, so all sprites are switched off
		// explicitly below.
		StopAllCoroutines();
		
		NGUITools.SetActive(jukeboxNeonBlueSprite.gameObject, false);
		NGUITools.SetActive(jukeboxNeonTopSprite.gameObject, false);
		NGUITools.SetActive(neonRnRSprite.gameObject, false);
		NGUITools.SetActive(neonOpenSprite.gameObject, false);
	}
	
	IEnumerator JukeboxAnimation()
	{
		while(true)
		{
			
			NGUITools.SetActive(jukeboxNeonBlueSprite.gameObject, false);
			NGUITools.SetActive(jukeboxNeonTopSprite.gameObject, true);
			
			yield return new WaitForSeconds(jukeboxSwitchDelay);
			
			NGUITools.SetActive(jukeboxNeonBlueSprite.gameObject, true);
			NGUITools.SetActive(jukeboxNeonTopSprite.gameObject, false);
			
			yield return new WaitForSeconds(jukeboxSwitchDelay);
		}
	}
	
	IEnumerator SignAnimation()
	{
		while(true)
		{
			
			NGUITools.SetActive(neonRnRSprite.gameObject, true);
			NGUITools.SetActive(neonOpenSprite.gameObject, true);
			
			yield return new WaitForSeconds(signSwitchDelay);
			
			NGUITools.SetActive(neonRnRSprite.gameObject, false);
			NGUITools.SetActive(neonOpenSprite.gameObject, false);
			
			yield return new WaitForSeconds(signSwitchDelay);
		}
	}
	
}
