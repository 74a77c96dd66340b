using UnityEngine;
using System.Collections;

/// <summary>
/// The FlyingDateItemCherub script controls the appearance and actions of the cherub.
/// The cherub slows down if the player has not yet clicked it, and shots arrows atthe candidate and miracle meter if the cherub arrives at the center
/// </summary>
public class FlyingDateItemCherub : FlyingDateItem 
{
	public UISprite cherubSprite;						//The sprite of the cherub. Used to animate it, and flip it left or right
	public GameObject rotationParent;					//The GameObject which has the rotating effect. Stopped once caught
	public GameObject arrowPivot;						//The parent of the arrow. Flips between positive and negative horizontal axis
	public ParticleSystem burstParticleSystem;			//Cherub Bust particles appears when it's caught and when cherub's arrow hit's the candidate

	public AudioClip catchAudio;
	public AudioClip shootArrowAudio;

	public float rotationSpeed = 5f;					//Rate at which the rotating effect spins around

	private float animationTimer;						//Change alpha between two cherub frames
	private bool moveToCenter;							//Only lerp the position of the cherub if this is true
	private int animationFrame = 1;						//The current alpha frame of the cherub sprite
	private bool shootAtClient = true;					//Determines whether the arrow is shot at the client or the candidate

	private Vector3 centerPosition = new Vector3(0, 50, 0);	//The position of the miracle meter

	void Update()
	{
		// Three states: crossing the screen, flying to the center after a tap, then neither while
		// shooting.
		if(movingAcrossScreen)
		{
			NormalPositionUpdate();
		}
		else if(moveToCenter)
		{
			//Move object toward y = 50; faster if it's far away, slower when getting close
			float distance = Vector3.Distance(transform.localPosition, centerPosition);
			//Arrive at center
			if(distance < (verticalOffsetSpeed * 2f))
			{
				// Lerp never reaches the target exactly, so arrival is a distance below
				// verticalOffsetSpeed * 2 (5 on easy, 7 on medium, 10 on hard), followed by a
				// snap.
				moveToCenter = false;
				transform.localPosition = centerPosition;

				//if there are any strikes present, shoot arrows at them. Otherwise signal for cherub to take Kitty message setup.
				if(flyingDateItemEvent.restaurantFlow.dateScoring.candidateStrikes > 0)
				{
					flyingDateItemEvent.CharactersLookAtPlayer();
					// The current strike count picks which arrow clip plays.
					StartCoroutine(ShootAtStrikesCoroutine(flyingDateItemEvent.restaurantFlow.dateScoring.candidateStrikes));
				}
				else
				{
					// With no strikes, the event's Kitty message takes over from here.
					flyingDateItemEvent.ShowKittyCherubMessage();
				}
			}
			else	//not there yet, keep getting closer
			{
				if(distance > 50f)
				{
					// Within 50 units the lerp factor doubles (2.5 to 5 times deltaTime on easy),
					// so the last stretch does not crawl.
					transform.localPosition = Vector3.Lerp(transform.localPosition, centerPosition, Time.deltaTime * verticalOffsetSpeed);
				}
				else	//slower movement when it gets close
				{
					transform.localPosition = Vector3.Lerp(transform.localPosition, centerPosition, Time.deltaTime * (verticalOffsetSpeed * 2f));
				}
			}
		}

		animationTimer += Time.deltaTime;
		//change the cherub sprite alpha every so often
		if(animationTimer > 0.05f)
		{
			animationFrame++;
			// Cycles frames 1 to 4, one step every 0.05 s, so a full loop takes about 0.2 s.
			if(animationFrame > 4)
			{
				animationFrame = 1;
			}

			SetCherubSprite(animationFrame);

			animationTimer = 0f;
		}

		//rotating state
		if(rotationParent.activeSelf == true)
		{
			// Reads the current angle and adds rotationSpeed degrees per second.
			float zRotation = rotationParent.transform.eulerAngles.z;
			
			zRotation += rotationSpeed * Time.deltaTime;
			
			rotationParent.transform.rotation = Quaternion.Euler(0, 0, zRotation);
		}
	}


	/// <summary>
	/// Initial prep of this scripts after being spawned.
	/// </summary>
	protected override void Setup()
	{
		base.Setup();

		//By default, HUD element moves from left to right
		if(direction == Direction.LeftToRight)
		{
			// A negative x scale mirrors the sprite so it faces its direction of travel.
			cherubSprite.transform.localScale = Vector3.one;
		}
		else
		{
			cherubSprite.transform.localScale = new Vector3(-1f, 1f, 1f);
		}

		//reset all object state
		NGUITools.SetActiveSelf(cherubSprite.gameObject, true);
		// Resets what a previous shot left shown or hidden, since the object may be reused.
		NGUITools.SetActiveSelf(rotationParent, false);
		NGUITools.SetActiveSelf(arrowPivot, false);
		NGUITools.SetActiveSelf(burstParticleSystem.gameObject, false);
		
		//make sure normal movement is active
		moveToCenter = false;
	}

	/// <summary>
	/// Begin shooting the arrow at the player. Stop the rotating effect, orient the arroew
	/// </summary>
	/// <param name="isClient">If set to <c>true</c> shoot at the client. Otherwise shoot at the candidate</param>
	public void ShootAtCharacter(bool isClient)
	{
		//flip the arrow toward the appropriate target
		shootAtClient = isClient;
		if(shootAtClient)
		{
			// The cherub and the arrow pivot are flipped together, so the arrow leaves the way the
			// cherub faces.
			cherubSprite.transform.localScale = new Vector3(-1f, 1f, 1f);
			
			arrowPivot.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		else
		{
			cherubSprite.transform.localScale = Vector3.one;
			
			arrowPivot.transform.localScale = Vector3.one;
		}

		//end the rotation
		NGUITools.SetActiveSelf(rotationParent, false);

		StartCoroutine(ShootAtCharacterCoroutine());
	}

	/// <summary>
	/// This is the callback to handle the end of the arrow animation, which controls what happens after the cherub has struck its target (candidate or client)
	/// </summary>
	public void ArrowAnimationFinished()
	{
		if(shootAtClient)
		{
			flyingDateItemEvent.CherubHitClient();
		}
		else
		{
			flyingDateItemEvent.CherubHitCandidate();
		}
		
		NGUITools.SetActiveSelf(arrowPivot, false);
		
		// The event ends 2.2 s later through EndCoroutine, not here.
		StartCoroutine(EndCoroutine());
	}

	/// <summary>
	/// The handler for the arrow striking the candidate's strike icon. Executes accordingly ending the cherub's event.
	/// </summary>
	public void StrikeArrowAnimationFinished()
	{
		// Removes exactly one strike however many there were, then ends the event at once.
		flyingDateItemEvent.restaurantFlow.dateScoring.RemoveAStrike();

		NGUITools.SetActiveSelf(arrowPivot, false);

		EndOfEvent(true);
	}

	/// <summary>
	/// Handler for when the cherub is tapped. Updates stats, the direction of the cherub, state of the cherub, and audio accordingly
	/// </summary>
	protected override void Clicked()
	{	
		movingAcrossScreen = false;
		moveToCenter = true;
		NGUITools.SetActiveSelf(rotationParent, true);

		//face cherub toward the center
		if(transform.localPosition.x > centerPosition.x)
		{
			// At exactly the center x the scale is left as it was.
			cherubSprite.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		else if(transform.localPosition.x < centerPosition.x)
		{
			cherubSprite.transform.localScale = Vector3.one;
		}

        flyingDateItemEvent.PlaySoundEffect(catchAudio);

		Top.Stats.UpdateStat("Cherubs caught");
	}

	/// <summary>
	/// Sets the name of the cherub sprite used to animate effect preceding the arrow movement
	/// </summary>
	/// <param name="spriteNumber">Sprite number.</param>
	private void SetCherubSprite(int spriteNumber)
	{
		// Produces the names cherubs_frame01 to cherubs_frame04.
		cherubSprite.spriteName = "cherubs_frame" + spriteNumber.ToString("00");
	}
	
	/// <summary>
	/// Coroutine for prepping and finalizing the shoot whole in response to shooting arrow at the player and the candidate
	/// </summary>
	/// <returns></returns>
	private IEnumerator ShootAtCharacterCoroutine()
	{
		yield return new WaitForSeconds(.5f);
		
		//reset the arrow to play
		NGUITools.SetActiveSelf(arrowPivot, true);
		// The Animation component on this object must hold a clip with this name.
		GetComponent<Animation>().Play("flyingArrow");
		
		NGUITools.SetActiveSelf(burstParticleSystem.gameObject, true);
		burstParticleSystem.Play();

		// The cherub is hidden while the arrow flies; Setup shows it again on reuse.
		flyingDateItemEvent.PlaySoundEffect(shootArrowAudio);

		//hide the cherub
		NGUITools.SetActiveSelf(cherubSprite.gameObject, false);
	}
	
	/// <summary>
	/// Coroutine for prepping and finalizing the shoot whole in response to arrow striking the candidate's strike icon
	/// </summary>
	/// <returns></returns>
	private IEnumerator ShootAtStrikesCoroutine(int strikeNumber)
	{
		//turn the cherub around to face the strikes
		cherubSprite.transform.localScale = Vector3.one;
		
		arrowPivot.transform.localScale = Vector3.one;
		
		NGUITools.SetActiveSelf(rotationParent, false);
		
		yield return new WaitForSeconds(.5f);
		
		//reset the arrow to play
		NGUITools.SetActiveSelf(arrowPivot, true);
		
		// A count of 1 uses the Strike1 clip, and any other count uses the Strike2 clip.
		if(strikeNumber == 1)
		{
			GetComponent<Animation>().Play("flyingArrowToStrike1");
		}
		else
		{
			GetComponent<Animation>().Play("flyingArrowToStrike2");
		}
		
		NGUITools.SetActiveSelf(burstParticleSystem.gameObject, true);
		burstParticleSystem.Play();
		
		flyingDateItemEvent.PlaySoundEffect(shootArrowAudio);

		//hide the cherub
		NGUITools.SetActiveSelf(cherubSprite.gameObject, false);
	}

	/// <summary>
	/// Coroutine which hads a necessary delay for the cherub to retreat to its starting point from the arrow-strike event
	/// </summary>
	/// <returns></returns>
	private IEnumerator EndCoroutine()
	{
		// Delay between the arrow hit and the end of the event.
		yield return new WaitForSeconds(2.2f);
		
		flyingDateItemEvent.EndOfEvent(true);
	}
}
