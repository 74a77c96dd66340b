/*
 * Plays the pre-date scene in which the client's taxi pulls up at the chosen restaurant. Populate
 * sets the sign and the client, may show rain, and starts the taxi animation. ShowCharacter then
 * brings the client out, waiting for the tutorial message first if needed, and shows a random
 * thought, after which the next button appears. NextScreenInFlow stops the rain sound and advances
 * the date flow.
 */
using UnityEngine;
using System.Collections;

public class TaxiToRestaurantScreen : MonoBehaviour
{
	public FlowDate flowDate;
	
	public CharacterBody client;
	
	public AudioClip taxiClip;
	public AudioClip taxiDoorClip;
	
	public AudioSource taxiAudio;
	public Animation taxiAnim;
	
	public UISprite signSprite;
	public UILabel translatedNameLabel;
	public UIButton nextButton;
	
	public GameObject rainParentObject;
	
	public SpeechBubble speechBubble;
	
	public AudioSource rainAudioSource;
	
	/// <summary>
	/// Inclusive range of pre_date rows a thought is drawn from.
	/// </summary>
	private const int dialogueStartIndex	= 1;
	private const int dialogueEndIndex		= 15;
	
	/// <summary>
	/// While this is true ShowCharacter does nothing; the tutorial callback clears it and calls
	/// ShowCharacter again.
	/// </summary>
	private bool tutorialShown = false;
	
	public void Populate()
	{
		speechBubble.Hide();
		
		client.character = Top.client;
		client.GenerateCharacter();
		
		SwitchRestaurantSign( Top.dateVenue );
		
		if( ConversationData.currentTranslationLanguage != GameLanguage.English )
		{
			NGUITools.SetActive( translatedNameLabel.gameObject, true );
			
			// Column 4 of the venue's restaurant_names row holds the gameText key of its
			// translated name.
			string restaurantNamekey = ConversationData.restaurant_names[Top.dateVenue][4];
			translatedNameLabel.text = ConversationData.gameText[restaurantNamekey];
		}
		else
		{
			NGUITools.SetActive( translatedNameLabel.gameObject, false );
		}
		
		NGUITools.SetActive( client.gameObject, false );
		
		NGUITools.SetActiveSelf( nextButton.gameObject, false );
		
		// Right after a loading screen the taxi starts one second late; the flag is then cleared
		// so later visits start at once.
		if( flowDate.PostLoadingScreen ) 
		{
			StartCoroutine( StartAnimation(1f) );
			
			flowDate.PostLoadingScreen = false;
		}
		else StartCoroutine( StartAnimation(0f) );
		
		if( !Player.tutorial.HasSeenMessage( "#tutorial20" ) ) 
		{
			Top.SetTutorialCallback( OnTutorialMessageFinished );
			
			tutorialShown = true;
		}
		
		taxiAudio.Stop();
		
		//rain is randomly apparent on the window
		int randomInt = Random.Range(0,2);//every once in a while, it's raining outside
		
		// Random.Range with ints excludes the top value, so this picks 0 or 1 and rain shows half
		// the time; the restaurant flow is told the result.
		if( randomInt == 0 ) 
		{
			NGUITools.SetActive( rainParentObject, true );
			flowDate.restaurantFlow.rainingOutside = true;
			rainAudioSource.Play();
		}
		else
		{
			NGUITools.SetActive( rainParentObject, false );
			flowDate.restaurantFlow.rainingOutside = false;
		}
	}
	
	public void TaxiArrived()
	{
		Top.ShowTutorialMessage( "#tutorial20" );
	}
	
	public void ShowCharacter()
	{
		// The active check stops the client from stepping out a second time within one visit.
		if( !tutorialShown && !client.gameObject.activeSelf )
		{
			NGUITools.SetActive( client.gameObject, true );
			
			client.charAnim.anim.Play( "characterAnim_taxi_exit" );
			flowDate.vocalTools.PlayClient( "characterAnim_taxi_exit" );
			
			// The thought appears 0.5 seconds after the client steps out, and the next button one
			// second after that.
			StartCoroutine( ShowCharacterThought(0.5f) );
			
			taxiAudio.PlayOneShot(taxiDoorClip);
		}
	}
	
	public void NextScreenInFlow()
	{
		if( rainAudioSource.isPlaying ) 
		{
			rainAudioSource.Stop();
		}
		
		flowDate.NextScreen();
	}
	
	private IEnumerator StartAnimation( float delay )
	{
		yield return new WaitForSeconds(delay);
		
		taxiAudio.Stop();
		
		taxiAudio.clip = taxiClip;
		taxiAudio.Play();
		
		taxiAnim.Play();
	}
	
	private void SwitchRestaurantSign( int restaurantNumber )
	{
		// Venue numbers 1 to 15 pick a sign sprite; any other value logs a warning and leaves the
		// previous sprite in place.
		switch( restaurantNumber )
		{
			case 1:
			{
				signSprite.spriteName = "Signs/British";
			}
			break;
			
			case 2:
			{
				signSprite.spriteName = "Signs/French";
			}
			break;
			
			case 3:
			{
				signSprite.spriteName = "Signs/American";
			}
			break;
			
			case 4:
			{
				signSprite.spriteName = "Signs/Italian";
			}
			break;
			
			case 5:
			{
				signSprite.spriteName = "Signs/Chinese";
			}
			break;
			
			case 6:
			{
				signSprite.spriteName = "Signs/Jamaican";
			}
			break;
			
			case 7:
			{
				signSprite.spriteName = "Signs/Spanish";
			}
			break;
			
			case 8:
			{
				signSprite.spriteName = "Signs/Indian";
			}
			break;
			
			case 9:
			{
				signSprite.spriteName = "Signs/German";
			}
			break;
			
			case 10:
			{
				signSprite.spriteName = "Signs/Japanese";
			}
			break;
			
			case 11:
			{
				signSprite.spriteName = "Signs/Greek";
			}
			break;
			
			case 12:
			{
				signSprite.spriteName = "Signs/Swedish";
			}
			break;
			
			case 13:
			{
				signSprite.spriteName = "Signs/Australian";
			}
			break;
			
			case 14:
			{
				signSprite.spriteName = "Signs/Southafrican";
			}
			break;
			
			case 15:
			{
				signSprite.spriteName = "Signs/Thai";
			}
			break;
			
			default:{ Debug.LogWarning( "Wrong Venue Number" ); } break;
		}
		
		// Resizes the sprite to the native size of whichever sign is now set.
		signSprite.MakePixelPerfect();
	}
	
	private IEnumerator ShowCharacterThought( float delay )
	{
		yield return new WaitForSeconds( delay );
		
		//random thought
		int dialogueRow = Random.Range( dialogueStartIndex, dialogueEndIndex + 1 );
		
		string voiceHash = string.Empty;
		// Voices 0 to 4 each add their own letter to the line key, so each voice reads its own
		// gameText entry; any other voice adds nothing.
		if( Top.client.speechVoice == 0 ) voiceHash = "a";
		else if( Top.client.speechVoice == 1 ) voiceHash = "b";
		else if( Top.client.speechVoice == 2 ) voiceHash = "c";
		else if( Top.client.speechVoice == 3 ) voiceHash = "d";
		else if( Top.client.speechVoice == 4 ) voiceHash = "e";
		
		string hash = ConversationData.pre_date[dialogueRow][0] + voiceHash;
		string line = ConversationData.gameText[hash];
		
		if( ConversationData.currentTranslationLanguage == GameLanguage.Spanish )
		{
            // Spanish lines have their gendered words swapped to match the client's gender.
            line = TranslationText.ReplaceSpanishGenderText( line, (Gender)Top.client.genderNumber );
		}
		
		speechBubble.NextThought( line );
		
		StartCoroutine( ShowNextButton(1f) );
	}
	
	private IEnumerator ShowNextButton( float delay )
	{
		yield return new WaitForSeconds( delay );
		
		NGUITools.SetActiveSelf( nextButton.gameObject, true );
	}
	
	//event hanlder
	private void OnTutorialMessageFinished( string tutorialHash )
	{
		tutorialShown = false;
		// The callback is cleared before the character is shown, so it does not fire for later
		// tutorial messages.
		Top.SetTutorialCallback( null );
		ShowCharacter();
	}
}
