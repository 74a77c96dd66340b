/*
 * Shows the win scene: the client and candidate appear naked and ecstatic while a congratulations
 * clip plays once. Each starts a new random kiss or happy animation, with its voice clip, whenever
 * the previous one ends.
 */
using UnityEngine;

public class WinScreen : MonoBehaviour
{
	public FlowDate flowDate;
	
	public CharacterBody clientBody;
	public CharacterBody candidateBody;
	
	public UISprite background;
	public Animation blueBirdAnim;
	public Animation unicornAnim;
	public UIButton nextButton;
	
	public void Populate()
	{
		clientBody.character = Top.client;
		candidateBody.character = Top.candidate;
		
		clientBody.GenerateCharacter();
		candidateBody.GenerateCharacter();
		
		// Idle animation is turned off; Update drives both bodies' animations instead.
		clientBody.charAnim.idleAnimate = false;
		candidateBody.charAnim.idleAnimate = false;
		
		clientBody.Naked();
		candidateBody.Naked();
		
		clientBody.charAnim.ChangeExpression( "ecstatic player" );
		candidateBody.charAnim.ChangeExpression( "ecstatic player" );
		
		blueBirdAnim.Play();
		
		Top.musicAudiosource.volume = 0.9f * Top.volumeMusic;
		// The clip is restarted unless it is already playing, so populating again does not cut it
		// off.
		if( !Top.musicAudiosource.isPlaying 
		 || Top.musicAudiosource.isPlaying && Top.musicAudiosource.clip.name != "sfx_congratulations_screen" )
		{
			Top.musicAudiosource.Stop();
			Top.musicAudiosource.clip = Resources.Load( "audio/Assets_Music_Ambience/sfx_congratulations_screen" ) as AudioClip;
			Top.musicAudiosource.loop = false;
			Top.musicAudiosource.Play();
		}
	}
	
	private void Update()
	{
		if( !clientBody.charAnim.anim.isPlaying )
		{
			ChooseRandomAnim( clientBody );
		}
			
		if( !candidateBody.charAnim.anim.isPlaying )
		{
			ChooseRandomAnim( candidateBody );
		}
	}
	
	private void ChooseRandomAnim( CharacterBody body )
	{
		// 0 to 49 picks kissing (half the time); 50 to 74 picks happy01 and 75 to 99 picks
		// happy03, a quarter each.
		int number = Random.Range( 0, 100 );
		
		string animationString = string.Empty;
		
		if( number < 50 ) 
		{
			animationString = "characterAnim_kissing";
		}
		else if( number < 75 ) 
		{
			animationString = "characterAnim_happy01";
		}
		else if( number < 100 ) 
		{
			animationString = "characterAnim_happy03";
		}
		
		body.charAnim.anim.Play( animationString );
		
		// The body's character is matched against the client and the candidate to choose whose
		// voice plays.
		if( body.character == Top.client )
		{
			flowDate.vocalTools.PlayClient( animationString );
		}
		else if( body.character == Top.candidate )
		{
			flowDate.vocalTools.PlayCandidate( animationString );
		}
	}
	
	public void NextScreenInFlow()
	{
		flowDate.NextScreen();
	}
}
