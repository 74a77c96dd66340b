/*
 * Shows a gift reveal in order: Populate hides the box and the present, BringInBox plays the box
 * animation, and BringInPresent sets the present sprite and starts particles. About 0.8 seconds
 * later the box bounces out and the present appears.
 */
using UnityEngine;
using System.Collections;
using KKCharAnim;

public class GiftEvent : MonoBehaviour {
	
	public GameObject boxParent;
	public GameObject presentParent;
	
	public ParticleSystem giftParticles;
	
	public UISprite presentSprite;

	
	public void Populate()
	{
		NGUITools.SetActive(gameObject,true);
		NGUITools.SetActive(boxParent,false);
		NGUITools.SetActive(presentParent,false);
	}
	
	public void BringInBox()
	{
		NGUITools.SetActive(boxParent,true);
		boxParent.GetComponent<Animation>().Play();
	}
	
	public void BringInPresent(string spriteName)
	{

		giftParticles.Play();
		presentSprite.spriteName = spriteName;		
		StartCoroutine(ShowPresent());
	}
	
	/// <summary>
	/// The 0.6 s wait lets the particles play before the box leaves. The present is shown 0.2 s
	/// after the bounce-out starts.
	/// </summary>
	private IEnumerator ShowPresent()
	{
		yield return new WaitForSeconds (0.6f);
		boxParent.GetComponent<Animation>().Play("generalBounceOut");
		yield return new WaitForSeconds (0.2f);
		NGUITools.SetActive(presentParent,true);
		presentParent.GetComponent<Animation>().Play();
		
		presentSprite.MakePixelPerfect();
	}
		
}
