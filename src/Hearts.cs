/*
 * Shows up to three heart icons after a game, either all at once through FillWithoutAnimation or
 * one at a time through Fill, which queues a heart animation per earned heart and lights the icons
 * in turn. Fill resets heartsShown and lights the first heart. CheckAnimationFinished must then be
 * called once per finished heart to light the next one, and it raises FillAnimationFinished when
 * heartsShown reaches noOfHearts. Broken-heart mode swaps every sprite and picks the bad audio
 * clip.
 */
using UnityEngine;

public class Hearts : MonoBehaviour {
	
	public delegate void EventHandler();
	
	public UISprite[] heartIcons;
	public int noOfHearts;
	
	public Animation heartAnim;
	public AudioClip goodHeartAudioClip;
	public AudioClip badHeartAudioClip;
	
	private int heartsShown;
	
	private bool inBrokenHeartMode;
	
	public EventHandler FillAnimationFinished;
	
	public bool InBrokenHeartMode {
		get {
			return inBrokenHeartMode;
		}
		set {
			inBrokenHeartMode = value;
		}
	}
	
	public void Fill() {
		FillWithoutAnimation();
		
		// Dims all three icons to quarter alpha, overriding the white that FillWithoutAnimation
		// just gave the earned hearts, so each heart only turns white when its turn comes.
		for (int i=0; i<3; i++) {
			heartIcons[i].color = new Color(1,1,1,0.25f);
		}
		
		if (noOfHearts >= 3) {
			heartAnim.Play("postGameHeart1");
			heartAnim.PlayQueued("postGameHeart2");
			heartAnim.PlayQueued("postGameHeart3");
		} else if (noOfHearts >= 2) {
			heartAnim.Play("postGameHeart1");
			heartAnim.PlayQueued("postGameHeart2");
		} else if (noOfHearts >= 1) {
			heartAnim.Play("postGameHeart1");
		}
		
		// With no hearts nothing animates, so CheckAnimationFinished is called directly.
		// heartsShown only ever grows from zero, so after its increment it is at least 1, which is
		// not below 0, and the finished event fires at once.
		if (noOfHearts == 0) {
			CheckAnimationFinished();
			
			NGUITools.SetActive(heartIcons[0].gameObject, false);
			NGUITools.SetActive(heartIcons[1].gameObject, false);
			NGUITools.SetActive(heartIcons[2].gameObject, false);
		} else {
			// heartsShown starts from zero on each call to Fill.
			heartsShown = 0;
			heartIcons[heartsShown].color = Color.white;
			PlayHeartAudio();
		}
	}
	
	public void FillWithoutAnimation() {
		heartAnim.Stop();
		
		heartIcons[0].transform.parent.localScale = new Vector3(1,1,1);
		heartIcons[1].transform.parent.localScale = new Vector3(1,1,1);
		heartIcons[2].transform.parent.localScale = new Vector3(1,1,1);
		
		if (inBrokenHeartMode) {
			for (int i=0; i<3; i++) {
				heartIcons[i].spriteName = "heart_broken";
				heartIcons[i].MakePixelPerfect();
			}
		}
		
		for (int i=0; i<3; i++) {
			if (i < noOfHearts) {
				heartIcons[i].color = Color.white;
			}
		}
		
	}
	
	public void CheckAnimationFinished() {
		// Example with noOfHearts 3: Fill lit icon 0, the next two calls raise heartsShown to 1
		// and 2 and light those icons, and the third call reaches 3 and raises
		// FillAnimationFinished.
		heartsShown++;
		if (heartsShown < noOfHearts) {
			heartIcons[heartsShown].color = new Color(1,1,1,1);
			
			PlayHeartAudio();
		} else if (heartsShown >= noOfHearts) {
			if (FillAnimationFinished != null) {
				FillAnimationFinished();
			}
		}
	}
	
	void PlayHeartAudio() {
		if (inBrokenHeartMode) {
			GetComponent<AudioSource>().PlayOneShot(badHeartAudioClip);
		} else {
			GetComponent<AudioSource>().PlayOneShot(goodHeartAudioClip);
		}
	}
}
