/*
 * Runs the credits scene: a taxi drives in while the road, the two mountain layers and both
 * credits rolls scroll left each frame. Populate picks the mode. At the end of the game it
 * replaces the player's town with a newly generated name and locks input until the credits have
 * scrolled out and the taxi has left. In the other mode the credits loop and the player may leave
 * at once. ReturnToMainMenu, gated by canClick, sets up the new-game-plus state when the game was
 * finished, then returns to the title screen.
 */
using UnityEngine;
using System.Collections;

public class GameCompleteScreen : MonoBehaviour
{
	public Top flowTop;
	public UILabel tapToContinueLabel;
	public UISprite background;
	
	public UILabel oldTownSignLabelMobile;
	public UILabel newTownSignLabelMobile;
	public UILabel oldTownSignLabelPC;
	public UILabel newTownSignLabelPC;
	
	public UIAtlas creditsAtlas;
	
	public AudioClip[] music;
	
	public UISprite roadSprite;
	public Animation taxiAnim;
	public GameObject endCreditsMobile;
	public GameObject endCreditsPC;
	
	public GameObject mountains1;
	public GameObject mountains2;
	
	public UISprite blackoutSprite;
	
	/// <summary>
	/// Units per second; negative values move objects left. At -175 the credits cover the 10000
	/// units from startCreditsPositionX to the -8500 cut-off in about 57 seconds.
	/// </summary>
	public float roadMoveSpeed	    = -175f;
	public float mountains1MoveSpeed = -175f;
	public float mountains2MoveSpeed = -175f;
	
	private float startCreditsPositionX = 1500f;
	
	private bool canClick = false;
	private bool endOfGame = false;
	
	/// <summary>
	/// Guard so EndScene runs only once when the credits finish, even though Update reaches that
	/// branch every frame afterwards.
	/// </summary>
	private bool triggerEnd = true;
	
	private string oldTownName = string.Empty;
	
	public void Populate( bool isEndOfGame )
	{
		endOfGame = isEndOfGame;
		
		Top.musicAudiosource.Stop();
		Top.musicAudiosource.volume = 0.9f * Top.volumeMusic;
		Top.musicAudiosource.clip = Resources.Load( "audio/Assets_Music_Ambience/mu_exciting_gameshow" ) as AudioClip;
		Top.musicAudiosource.loop = true;
		Top.musicAudiosource.Play();
		
		Top.kittyButton.SetOffscreen();
		
		// Only the mobile credits are shown; the PC credits are still moved in step with them in
		// Update.
		NGUITools.SetActive( endCreditsPC, false );
		NGUITools.SetActive( endCreditsMobile, true );
		
		if( endOfGame )
		{
			oldTownName = Player.playerTown;
			
			oldTownSignLabelMobile.text = oldTownName;
			oldTownSignLabelPC.text		= oldTownName;
			
			// The old name is read before this call so the signs can show the old and new town
			// side by side.
			Player.playerTown = TownNameGenerator.GenerateTownName();
			
			newTownSignLabelMobile.text = Player.playerTown;
			newTownSignLabelPC.text		= Player.playerTown;
			
			NGUITools.SetActive( tapToContinueLabel.gameObject, false );
			NGUITools.SetActive( blackoutSprite.gameObject, false );
			
			canClick = false;
			triggerEnd = true;
		}
		else
		{
			NGUITools.SetActive( blackoutSprite.gameObject, true );
			NGUITools.SetActive( tapToContinueLabel.gameObject, true );
			
			canClick = true;
			triggerEnd = true;
		}
		
		StartScene();
	}
	
	private void StartScene()
	{
		taxiAnim.Play( "taxi Enter" );
	}
	
	private void EndScene()
	{
		taxiAnim.Play( "taxi Exit" );
		// The continue label and input come back three seconds after the exit animation starts.
		StartCoroutine( EnableContinue() );
	}
	
	public void Update()
	{
		float elapsedTime = Time.deltaTime;
		
		float newRoadOffset 		= roadSprite.transform.localPosition.x + elapsedTime * roadMoveSpeed;
		// The PC credits take this offset too, so both rolls stay at the mobile roll's x.
		float newEndCreditsOffset 	= endCreditsMobile.transform.localPosition.x + elapsedTime * roadMoveSpeed;
		float newMountains1Offset 	= mountains1.transform.localPosition.x + elapsedTime * mountains1MoveSpeed;
		float newMountains2Offset 	= mountains2.transform.localPosition.x + elapsedTime * mountains2MoveSpeed;
		
		// Once the credits pass -8500, end-of-game mode stops all scrolling; the other mode jumps
		// the credits back to startCreditsPositionX so they scroll again on the next frame.
		if( newEndCreditsOffset > -8500f )
		{
			roadSprite.transform.localPosition = new Vector3( newRoadOffset, roadSprite.transform.localPosition.y, 0f );
			endCreditsMobile.transform.localPosition  = new Vector3( newEndCreditsOffset, endCreditsMobile.transform.localPosition.y, 0f );
			endCreditsPC.transform.localPosition      = new Vector3( newEndCreditsOffset, endCreditsPC.transform.localPosition.y, 0f );
			mountains1.transform.localPosition 			= new Vector3( newMountains1Offset, mountains1.transform.localPosition.y, 0f );
			mountains2.transform.localPosition 			= new Vector3( newMountains2Offset, mountains2.transform.localPosition.y, 0f );
		}
		else
		{
			if( endOfGame )
			{
				if( triggerEnd )
				{
					triggerEnd = false;
					
					EndScene();
				}
			}
			else 
			{
				endCreditsMobile.transform.localPosition	= new Vector3( startCreditsPositionX, endCreditsMobile.transform.localPosition.y, 0f );
				endCreditsPC.transform.localPosition		= new Vector3( startCreditsPositionX, endCreditsPC.transform.localPosition.y, 0f );
			}
		}
	}
	
	public void ReturnToMainMenu()
	{
		if( canClick ) 
		{
			if( endOfGame )
			{
				// Only when leaving a finished game: records the completion, reports the new count
				// and replaces the client with a fresh random character before the title screen.
				Player.GameCompleted();
				
				Top.Stats.Analytics.Prestiged( Player.gameCompletedCount );
				
				Top.client = ScriptableObject.CreateInstance<Character>();
				Top.client.NewRandomCharacter();
				Top.client.ResetClientData();
				
				SmallKitty.kittyAway = false;
				Top.defeatedKitty = false;
				Top.startedNewGamePlus = true;
			}
			
			flowTop.BackToTitleScreen();
		}
	}
	
	private IEnumerator EnableContinue()
	{
		yield return new WaitForSeconds( 3f );
		
		NGUITools.SetActive( tapToContinueLabel.gameObject, true );
		
		canClick = true;
	}
}
