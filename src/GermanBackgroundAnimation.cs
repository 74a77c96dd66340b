/*
 * Shows a passing car at random moments: hidden at start, then each loop waits 5 to 15 seconds,
 * randomly mirrors it, plays its clip once and hides it.
 */
using UnityEngine;
using System.Collections;

public class GermanBackgroundAnimation : MonoBehaviour {
	
	public Animation carAnimation;
	public GameObject carParentObject;
	
	void Start () {
		NGUITools.SetActive(carParentObject, false);
		StartCoroutine(CarAnimation());
	}
	
	IEnumerator CarAnimation()
	{
		while(true)
		{
			
			yield return new WaitForSeconds(Random.Range(5f,15f));
			
			// The integer range excludes 2, so each direction has even odds.
			int random = Random.Range(0, 2);
			if (random == 0)
			{
				carParentObject.transform.localScale = Vector3.one;
			}
			else
			{
				carParentObject.transform.localScale = new Vector3(-1,1,1);
			}
			
			NGUITools.SetActive(carParentObject, true);
			carAnimation.Play();
			yield return new WaitForSeconds(carAnimation.clip.length);
			NGUITools.SetActive(carParentObject, false);
			
		}
	}
	
}
