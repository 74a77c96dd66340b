/*
 * Drives the spider in a table-side minigame: it hangs on a web, falls onto the table, scampers
 * toward the candidate, and can be squashed or jump away. Update handles at most one of two
 * movement states per frame (falling, then running to the candidate). While the spider is on the
 * table and not squashed, Update also cycles sprite frames at an interval set by
 * SetDifficultyLevel. Calls are expected in the order Reset, Drop, DropSpiderOffWeb (which calls
 * HideWeb); landing then triggers OnTable, and MoveToCandidate only works 0.75 s later. Squash and
 * Jump hand control back to spiderGame through its squashed flag, and an unseen "#tutorial50"
 * message makes DropSpiderOffWeb wait until OnTutorialComplete.
 */
using UnityEngine;
using System.Collections;

public class Spider : MonoBehaviour {
	public UISprite spiderSprite;
    public UISprite webSprite;
	/// <summary>
	/// Cached in Reset from the restaurant flow's table sprite; Jump uses its depth to draw the
	/// spider behind it.
	/// </summary>
	private UISprite table;
	public UIButton spiderButton;
	public UIButton fullscreenButton;
	public UIButton candidateButton;
	public SpiderGame spiderGame;
	/// <summary>
	/// Downward speed in local units per second while falling.
	/// </summary>
	public float spiderFreefallSpeed = 900;
	public float moveToCandidateSpeed = 800;
	/// <summary>
	/// Landing point: the fall stops and snaps here once y drops below it.
	/// </summary>
	public Vector3 moveStartPosition;
	/// <summary>
	/// Destination of the run toward the candidate.
	/// </summary>
	public Vector3 jumpOffTablePosition;

	public Animation spiderAnim;
	public AudioSource fallAudioSource;
	public AudioSource runAudioSource;
	public AudioClip squashAudio;

	/// <summary>
	/// Seconds between scamper frames. It stays 0 until SetDifficultyLevel sets it, and at 0 a
	/// frame advances on every Update.
	/// </summary>
	private float animationInterval;
	
	private bool falling = false;
	private bool canMoveToCandidate = false;
	private bool movingToCandidate = false;
	private bool onTable = false;
	private bool showTutorial = false;
	
	/// <summary>
	/// Sprite names cycled in order while the spider is on the table.
	/// </summary>
	private string[] scamperAnimationFrames = {"spider01"
												,"spider02"
												,"spider03"
												,"spider04"};
	
	private int currentAnimationFrame = 0;
	private float animationTimer = 0f;

	void Update(){
		if(falling){
			// Straight down at speed times deltaTime, e.g. 900 units/s at 1/60 s moves 15 units
			// per frame.
			Vector3 newPosition = new Vector3(0, -spiderFreefallSpeed, 0);
			newPosition *= Time.deltaTime;
			spiderButton.transform.localPosition +=newPosition;
			// The last step usually overshoots, so the position is snapped back to
			// moveStartPosition before landing.
			if(spiderButton.transform.localPosition.y<moveStartPosition.y){
				falling = false;
				spiderButton.transform.localPosition = moveStartPosition;
				spiderAnim.Play("scamper");
				OnTable();
			}
		}else if(movingToCandidate){
			// Steps toward jumpOffTablePosition at a fixed speed along the normalised direction.
			Vector3 direction = jumpOffTablePosition - spiderButton.transform.localPosition;
			Vector3 newPosition = direction.normalized;
			newPosition *= moveToCandidateSpeed;
			newPosition *= Time.deltaTime;
			spiderButton.transform.localPosition += newPosition;
			// Uses twice this frame's step as the arrival tolerance so a step cannot jump past the
			// target and bounce back. At 800 units/s and 1/60 s the step is about 13.3, so
			// anything within about 26.7 units counts as arrived.
			if(Vector3.Distance(spiderButton.transform.localPosition, jumpOffTablePosition) < newPosition.magnitude*2){
				spiderButton.transform.localPosition = jumpOffTablePosition;
				movingToCandidate = false;
				spiderAnim.Play("runAtClient");
				NGUITools.SetActiveSelf(candidateButton.gameObject, false);
			}
		}
	    // Frame cycling runs apart from the movement states and stops as soon as spiderGame
	    // reports the spider squashed.
	    if (onTable && !spiderGame.squashed)
	    {
	        animationTimer += Time.deltaTime;
			// The timer is reset to 0 rather than reduced by the interval, so leftover time is
			// dropped and at most one frame advances per Update.
			if(animationTimer > animationInterval){
				currentAnimationFrame++;
				animationTimer = 0;
				// Wraps back to the first of the four frames.
				if(currentAnimationFrame >= scamperAnimationFrames.Length){
					currentAnimationFrame = 0;
				}
	            spiderSprite.spriteName = scamperAnimationFrames[currentAnimationFrame];
			}
	    }
	}

	/// <summary>
	/// Returns the spider to its start above the table (local y 500) with its collider off so it
	/// cannot be tapped. The web and full-screen button are shown and the candidate button hidden,
	/// and it decides whether the tutorial pause applies this round.
	/// </summary>
	public void Reset (){
		table = spiderGame.restaurantFlow.tableSprite;
		spiderSprite.spriteName = "spider_down";
		spiderSprite.color = Color.white;
		spiderSprite.depth = 100;
		spiderButton.GetComponent<Collider>().enabled = false;
		spiderButton.transform.localPosition = new Vector3(0,500,0);
		NGUITools.SetActive(webSprite.gameObject, true);
		NGUITools.SetActiveSelf(fullscreenButton.gameObject, true);
		NGUITools.SetActiveSelf(candidateButton.gameObject, false);
		// Scamper speed goes back to 1; a later SetDifficultyLevel call overrides it for levels 1
		// and 3.
		spiderAnim["scamper"].speed = 1;
		onTable = false;
		animationTimer = 0;
		currentAnimationFrame = 0;
		spiderSprite.transform.localScale = new Vector3(1, 1, 1);
		canMoveToCandidate = false;
		showTutorial = false;
		
		// showTutorial stays set until OnTutorialComplete clears it.
		if(!Player.tutorial.HasSeenMessage("#tutorial50"))
		{
			showTutorial = true;	
		}
	}
	
	/// <summary>
	/// Only plays the drop animation and fall sound; Update moves the spider down once
	/// DropSpiderOffWeb sets falling.
	/// </summary>
	public void Drop (){
		spiderAnim.Play("drop");
		fallAudioSource.Play();
	}

	/// <summary>
	/// Swaps the full-screen button for the candidate button and tells spiderGame to drop its
	/// second line.
	/// </summary>
	public void HideWeb (){
		NGUITools.SetActive(webSprite.gameObject, false);
		NGUITools.SetActiveSelf(fullscreenButton.gameObject, false);
		NGUITools.SetActiveSelf(candidateButton.gameObject, true);
		spiderGame.DropSpiderLine2();
		if(GetComponent<Animation>().isPlaying){
			spiderAnim.PlayQueued("scamper");
		}
	}

	/// <summary>
	/// Ignored while the tutorial is pending, so the spider stays on the web until
	/// OnTutorialComplete runs. Otherwise the collider is disabled for the fall and Update takes
	/// over the movement.
	/// </summary>
	public void DropSpiderOffWeb(){
		if(!showTutorial)
		{
			spiderButton.GetComponent<Collider>().enabled = false;
			spiderAnim.Stop();
			falling = true;
			HideWeb();
			fallAudioSource.Stop();
		}
	}

	/// <summary>
	/// Called from Update on landing: enables tapping, restarts the scamper frames at 0 and the run
	/// sound, and allows MoveToCandidate after 0.75 s.
	/// </summary>
	public void OnTable(){
		spiderButton.GetComponent<Collider>().enabled = true;
		onTable = true;
		StartCoroutine(EnableForcedMovementToCandidate(0.75f));
		spiderSprite.spriteName = scamperAnimationFrames[0];
		currentAnimationFrame = 0;
		runAudioSource.Play();
	}

	/// <summary>
	/// Does nothing during the first 0.75 s after landing; after that it stops the animation and
	/// lets Update move the spider.
	/// </summary>
	public void MoveToCandidate(){
		if(canMoveToCandidate){
			spiderAnim.Stop();
			movingToCandidate = true;
		}
	}
	
	public void Spotted()
	{
		NGUITools.SetActive(webSprite.gameObject, false);
	}
	
	/// <summary>
	/// One depth below the table sprite puts the spider behind it. Then squashed is cleared and
	/// control passes to spiderGame.SpiderJump.
	/// </summary>
	public void Jump()
	{
		spiderSprite.depth = table.depth-1;
		spiderButton.GetComponent<Collider>().enabled = false;
		spiderGame.squashed = false;
		spiderGame.SpiderJump();
		runAudioSource.Stop();
	}
	
	/// <summary>
	/// Setting squashed also stops the frame cycle in Update, and clearing movingToCandidate halts
	/// the run. The splash sprite shows for 0.5 s before spiderGame.SpiderSquash is called.
	/// </summary>
	public void Squash()
	{
		print("Squash");
		Top.Stats.UpdateStat("spiders squashed");	
		spiderAnim.Stop();
		spiderGame.squashed = true;
		movingToCandidate = false;
		
		spiderButton.GetComponent<Collider>().enabled = false;
		spiderSprite.spriteName = "splash";
		NGUITools.SetActiveSelf(candidateButton.gameObject, false);
		
		// Stop ends the run sound before the squash clip plays as a one-shot on the same source.
		runAudioSource.Stop();
		runAudioSource.PlayOneShot(squashAudio);
		StartCoroutine(EndGame(0.5f));
	}
	
	/// <summary>
	/// Freezes the drop animation at speed 0 and shows the tutorial message; OnTutorialComplete
	/// resumes it. Has no effect if Reset found the message already seen.
	/// </summary>
	public void TutorialPause()
	{
		if (showTutorial)
		{
			GetComponent<Animation>()["drop"].speed = 0;	
			
			Top.ShowTutorialMessage("#tutorial50");
			
			Top.SetTutorialCallback(OnTutorialComplete);			
		}
	}
	
	/// <summary>
	/// Clamps to 1..3, e.g. 0 becomes 1 and 5 becomes 3. Frame intervals give about 16, 20 and 25
	/// frames per second. Level 2 leaves the scamper speed as it was (1 after Reset).
	/// </summary>
	public void SetDifficultyLevel(int level){
		if(level<1){
			level = 1;
		}else if(level>3){
			level = 3;
		}
		switch (level){
			case 1:
				spiderAnim["scamper"].speed = 0.7f;
				animationInterval = 0.0625f;
				break;
			case 2:
				animationInterval = 0.05f;
				break;
			case 3:
				animationInterval = 0.04f;
				spiderAnim["scamper"].speed = 1.35f;
				break;
		}
	}

	
	/// <summary>
	/// Unregisters itself and clears showTutorial so DropSpiderOffWeb works again. It also restores
	/// the drop animation's normal speed.
	/// </summary>
	void OnTutorialComplete(string hash)
	{
		Top.SetTutorialCallback(null);
		showTutorial = false;
		GetComponent<Animation>()["drop"].speed = 1;
	}
	
	IEnumerator EnableForcedMovementToCandidate(float delay){
		yield return new WaitForSeconds(delay);
		canMoveToCandidate = true;
	}
	
	IEnumerator EndGame(float delay){
		yield return new WaitForSeconds(delay);
		spiderGame.SpiderSquash();
	}
}
