/*
 * Shows the town map on which the player picks a stereotype building. Populate lays the buildings
 * out in the player's town order and lights only the unlocked ones. A click selects a building and
 * fires StereotypeVenueClicked, Continue confirms the choice through StereotypeSelected, and Back
 * fires Closed and hides the map. In display mode the prompt stays up and no continue button is
 * shown.
 */
using UnityEngine;

public class MapSubscreen : MonoBehaviour
{
	public delegate void StereotypeHandler( int stereotypeIndex );
	public delegate void EventHandler();
	
	public StereotypeHandler StereotypeSelected;
	public StereotypeHandler StereotypeVenueClicked;
	public EventHandler Closed;
	
	public MapBuilding[] buildings;
	
	public UILabel townNameLabel;
	
	public GameObject continueButtonObject;
	public UIButton closeButton;
	
	public TweenRotation selectedTweenRotation;
	
	public UILabel callToActionLabel;
	
	public AudioClip appearAudio;
	public AudioClip confirmAudio;
	public AudioClip[] selectAudio;
	
	/// <summary>
	/// The buildings' original scene positions, captured on the first Populate and used as slots
	/// for every later layout.
	/// </summary>
	private Vector3[] buildingPositions;
	
	private bool inDisplayMode = false;
	/// <summary>
	/// -1 means nothing is selected; Populate clears it each time.
	/// </summary>
	private int selectedStereotypeIndex = -1;
	private bool firstPopulate = true;
	
	public void Populate()
	{
		NGUITools.SetActive( gameObject, true );
		NGUITools.SetActive( callToActionLabel.gameObject, true );
		
		NGUITools.SetActive( continueButtonObject, false );
		NGUITools.SetActive( closeButton.gameObject, false );
		
		NGUITools.SetActive( selectedTweenRotation.gameObject, false );
		
		if( firstPopulate )
		{
			buildingPositions = new Vector3[ buildings.Length ];
			for( int i = 0; i < buildingPositions.Length; ++i )
			{
				buildingPositions[i] = buildings[i].transform.localPosition;
			}
			firstPopulate = false;
		}
		
		for( int i = 0; i < buildingPositions.Length; ++i )
		{
			buildings[i].transform.localPosition = 
				buildingPositions[ Player.playerTownOrder[ i ] ];
			SetupBuilding( i, buildings[i] );
		}
		
		townNameLabel.text = Player.playerTown;
		
		selectedStereotypeIndex = -1;
		
		GetComponent<Animation>().Play( "mapAnimateIn" );
		GetComponent<AudioSource>().PlayOneShot( appearAudio );
	}
	
	public void AnimateInFinished()
	{
	}
	
	public void StereotypeClicked( int stereotypeIndex )
	{
		if( !inDisplayMode )
		{
			NGUITools.SetActive( callToActionLabel.gameObject, false );
		}
		
		// Clicking the building already selected does nothing, so the sound and the venue event
		// fire once per change.
		if( stereotypeIndex != selectedStereotypeIndex )
		{
			if( selectedStereotypeIndex >= 0 && selectedStereotypeIndex < buildings.Length )
			{
				SetStereotypeSelectable( selectedStereotypeIndex );
			}
			
			selectedStereotypeIndex = stereotypeIndex;
			
			// The field is set first because SetStereotypeSelected places the rotating marker by
			// selectedStereotypeIndex, not by its argument.
			SetStereotypeSelected( selectedStereotypeIndex );
			GetComponent<AudioSource>().PlayOneShot( selectAudio[ Random.Range( 0, selectAudio.Length ) ] );
			
			if( !inDisplayMode )
			{
				NGUITools.SetActive( continueButtonObject, true );
			}
			
			if( StereotypeVenueClicked != null ) 
			{
				StereotypeVenueClicked( selectedStereotypeIndex );
			}
		}
	}
	
	public void ContinueButtonClicked()
	{
		// Does nothing until a building has been selected.
		if( selectedStereotypeIndex >= 0 && 
			selectedStereotypeIndex < buildings.Length )
		{
			if( StereotypeSelected != null ) StereotypeSelected( selectedStereotypeIndex );
			
			for( int i = 0; i < buildings.Length; ++i )
			{
				// Buildings whose pointer is still showing are switched off once the choice is
				// confirmed.
				if( buildings[i].pointer.gameObject.activeSelf ) 
				{
					buildings[i].TurnOff();
				}
			}
			
			GetComponent<AudioSource>().PlayOneShot( confirmAudio );
		}
	}
	
	public void BackButtonClicked()
	{
		if( Closed != null ) Closed();
		NGUITools.SetActive( gameObject, false );
	}
	
	public void ShowBackButton()
	{
		NGUITools.SetActive( closeButton.gameObject, true );
	}
	
	public void SetToDisplayMode()
	{
		inDisplayMode = true;
		ShowBackButton();
	}
	
	public void SetAllStereotypesSelectable()
	{
		for( int i = 0; i < buildings.Length; ++i )
		{
			SetStereotypeSelectable( i );
		}
	}
	
	public void SetStereotypeSelectable( int stereotypeIndex )
	{
		buildings[ stereotypeIndex ].SetSelectable();
	}
	
	public void SetStereotypeSelected( int stereotypeIndex )
	{
		buildings[ stereotypeIndex ].SetSelected();
		
		NGUITools.SetActive( selectedTweenRotation.gameObject, true );
		selectedTweenRotation.transform.position = buildings[ selectedStereotypeIndex ].buildingBaseTransform.position;
		
		selectedTweenRotation.enabled = true;
	}
	
	private void SetupBuilding( int stereotypeIndex, MapBuilding building )
	{
		// Any index missing from the unlocked list is turned off; the rest are turned on.
		if( !Progression.stereotypesUnlocked.Contains( stereotypeIndex ) )
		{
			building.TurnOff();
		}
		else 
		{
			building.TurnOn();
		}
	}
}
