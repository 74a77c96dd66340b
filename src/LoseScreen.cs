/*
 * Shows the dumped screen: it builds the client in a distraught pose, plays the tumbleweed
 * animation and a non-looping ambience, and flashes lightning sprites on a random rhythm.
 */
using UnityEngine;

public class LoseScreen : MonoBehaviour {
	
	public FlowDate flowDate;
	
	public Animation tumbleWeedAnim;
	public Animation lightningAnim;
	public CharacterBody clientBody;
	public UISprite background;
	public UIButton nextButton;
	public UISprite[] lightningSprites;
	
	//strike vars
	public float blinkTime;
	
	int maxBetweenBlinks = 30;
	int minBetweenBlinks = 2;
	int maxBlinkLength = 20;
	int minBlinkLength = 10;
	
	public float timeBetweenBlinks = 0.31f;
	public float blinkLength = 0.5f;
	
	/// <summary>
	/// Sprites turn on once blinkTime reaches timeBetweenBlinks. They turn off, and the timer
	/// resets, blinkLength later.
	/// </summary>
	void Update() {
	
		blinkTime += Time.deltaTime;
		
		if (blinkTime >= timeBetweenBlinks)
			LightningStrike();
		
		if (blinkTime >= (timeBetweenBlinks+blinkLength))
			LightningOff();
	}
	
	void LightningStrike() {
		foreach(UISprite l in lightningSprites) {
			NGUITools.SetActive(l.gameObject, true);
		}
	}
	
	void LightningOff() {
		foreach(UISprite l in lightningSprites) {
			NGUITools.SetActive(l.gameObject, false);
		}
		blinkTime=0;
		// Integer Random.Range excludes its top value. blinkLength is therefore 10–19 divided by
		// 99, about 0.10–0.19 s, and the gap is 2–29 divided by 9, about 0.22–3.2 s.
		blinkLength = Random.Range(minBlinkLength,maxBlinkLength)/99.0f;
		timeBetweenBlinks = Random.Range(minBetweenBlinks,maxBetweenBlinks)/9.0f;
	}
	
	public void Populate() {
		clientBody.character = Top.client;
		clientBody.GenerateCharacter();
		clientBody.charAnim.anim.Play ("characterAnim_distraught_player");
		tumbleWeedAnim.Play ();
		Top.musicAudiosource.volume = 0.9f * Top.volumeMusic;
		// The clip is restarted unless the dumped ambience is already playing.
		if(!Top.musicAudiosource.isPlaying || (Top.musicAudiosource.isPlaying && Top.musicAudiosource.clip.name != "sfx_dumped_screen")) {
			Top.musicAudiosource.Stop();
			Top.musicAudiosource.clip = Resources.Load("audio/Assets_Music_Ambience/sfx_dumped_screen") as AudioClip;
			Top.musicAudiosource.loop = false;
			Top.musicAudiosource.Play();
		}
		// Resets the timer and draws the first random gap and blink length.
		LightningOff();
	}

	public void NextButton ()
	{
		flowDate.NextScreen();
	}
	
}
