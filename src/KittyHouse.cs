/*
 * Reveals one part of a house picture in a timed sequence. AnimateHouse blackens the chosen part
 * and makes its own sprite transparent. A coroutine then starts a fade that Update drives up to
 * 0.35 alpha and back down to 0. PostFadeOut hands over to FinalReveal, which turns every sprite
 * white, plays the particles, shows the part fully and fires AnimationFinished. The component
 * enables itself at the start and disables itself at the end, so Update only runs during a reveal.
 * ChangeHouse sets the parts instantly without any of this.
 */
using UnityEngine;
using System.Collections;

public class KittyHouse : MonoBehaviour
{
	public UISprite[] 			housePart;
	public ParticleSystem  		houseRevealPS;

	private UISprite 			parentSprite;
	private UISprite[] 			childSprites;
	public AudioSource 			housePartAudio;

	private const float 		fadeRate 		= 0.6f;
	private int 				fadeInNumber 	= 0;

	private bool 				fadingIn 		= false;
	private bool 				fadingOut 		= false;
	
	public int house = 1;

	public delegate void AnimationHandler();
	public AnimationHandler AnimationFinished;

	/// <summary>
	/// Just changes the house to show without an animation
	/// </summary>
	public void ChangeHouse(int houseNumber)
	{
		house = houseNumber;

		// houseNumber counts parts here. With houseNumber = 3, parts 0, 1 and 2 are shown and the
		// rest are hidden; 0 hides all of them.
		for(int loop = 0; loop < houseNumber; loop++)
		{
            NGUITools.SetActive(housePart[loop].gameObject, true);
		}
		for(int loop = houseNumber; loop < housePart.Length; loop++)
		{
            NGUITools.SetActive(housePart[loop].gameObject, false);
		}
	}
	
	public void AnimateHouse(int houseNumber)
	{
		enabled = true;

		// houseNumber is 1-based here, so 1 picks the first part.
		GameObject part = housePart[houseNumber - 1].gameObject;
		parentSprite 	= part.GetComponent<UISprite>();
		// GetComponentsInChildren also returns the part's own sprite, so childSprites includes
		// parentSprite.
		childSprites 	= part.GetComponentsInChildren<UISprite>();

		NGUITools.SetActive(part, true);

		SetAllSpritesToColour(Color.black);
		parentSprite.alpha = 0;

		houseRevealPS.transform.localPosition = part.transform.localPosition;

		fadeInNumber 	= 0;
		fadingIn 		= false;
		fadingOut 		= false;

		StartCoroutine(StartAnimationSequence());
	}
	
	void Update()
	{
		if(fadingIn)
		{
			float alpha = parentSprite.alpha;
			
			// At 0.6 per second, the climb from 0 to 0.35 takes about 0.58 s, and the fall back to
			// 0 takes as long.
			alpha += (fadeRate * Time.deltaTime);
			
			if(alpha >= 0.35f)
			{
				alpha = 0.35f;
				
				fadingIn 	= false;
				fadingOut 	= true;
			}
			
			parentSprite.alpha = alpha;
		}
		else if(fadingOut)
		{
			float alpha = parentSprite.alpha;
			
			alpha -= (fadeRate * Time.deltaTime);
			
			if(alpha <= 0.0f)
			{
				alpha = 0.0f;
				
				fadingOut = false;
				
				//if not finished yet go back to fading in the sprites
				StartCoroutine(PostFadeOut());
			}
			
			parentSprite.alpha = alpha;
		}	
	}
	
	private void SetAllSpritesToColour(Color color)
	{
		parentSprite.color = color;

		for(int loop = 0; loop < childSprites.Length; loop++)
		{
			childSprites[loop].color = color;
		}
	}
	
	private IEnumerator StartAnimationSequence()
	{	
		yield return new WaitForSeconds(0.25f);
		
		housePartAudio.PlayDelayed(0.25f);
		fadingIn 	= true;
		
		yield break;
	}
	
	private IEnumerator FinalReveal()
	{
		SetAllSpritesToColour(Color.white);

		houseRevealPS.Play();
		
		yield return new WaitForSeconds(0.15f);
		parentSprite.alpha = 1.0f;
		yield return new WaitForSeconds(1.5f);
		
		if(AnimationFinished != null)
		{
			AnimationFinished();
		}
		
		enabled = false;
		yield break;
	}
	
	private IEnumerator PostFadeOut()
	{
		// AnimateHouse resets fadeInNumber to 0, so after this increment it is 1. The check below
		// then sends control to FinalReveal after the first fade-out.
		fadeInNumber++;
		yield return new WaitForSeconds(0.3f);
		
		if(fadeInNumber < 1)
		{
			fadingIn = true;
		}
		else
		{
			StartCoroutine(FinalReveal());
		}
		
		yield break;
	}
}
