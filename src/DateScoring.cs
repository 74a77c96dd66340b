/*
 * Tracks the client's and candidate's running date scores, the lie count and the candidate's
 * strike count, and shows them on two love bars and a lie label. Populate resets everything, seeds
 * scores and lies from Top.client and Top.candidate, then hides the bars and the label. Each Add
 * or Remove method changes a score or counter and redraws through UpdateScoring. Score changes
 * also pick an effect strength and a sound from the size of the change. Three or more strikes set
 * badDate, and Reset clears all state including the strikes display.
 */
using UnityEngine;

public class DateScoring : MonoBehaviour
{
	public DebugLoveBar clientTotalBar;
	public DebugLoveBar candidateTotalBar;

	public Strikes strikes;

	public UILabel noOfLies;

	public int clientScore;
	public int candidateScore;
	public int lies;
	public int startingLies;
	public int candidateStrikes;
	
	public bool badDate;
	public bool extremelyLate;

	public PositiveScoringEffect clientPositiveEffect;
	public PositiveScoringEffect candidatePositiveEffect;
	
	public NegativeScoringEffect clientNegativeEffect;
	public NegativeScoringEffect candidateNegativeEffect;

	//AUDIO
	public AudioClip[] clientPositiveScoringAudio;
	public AudioClip[] candidatePositiveScoringAudio;
	public AudioClip[] clientNegativeScoringAudio;
	public AudioClip[] candidateNegativeScoringAudio;
	
	public AudioClip strikeAddedAudio;
	public AudioClip strikeRemovedAudio;

	public void Populate()
	{
		Reset();

		clientScore = Top.client.clientDateScoreTotal;
		candidateScore = Top.candidate.candidateDateScoreTotal;
		lies = Top.candidate.candidateLiesNumber;
		// startingLies records the count as loaded; AddALie raises lies but never this field.
		startingLies = lies;
		UpdateScoring();

		NGUITools.SetActive(clientTotalBar.gameObject, false);
		NGUITools.SetActive(candidateTotalBar.gameObject, false);
		NGUITools.SetActive(noOfLies.gameObject, false);
	}

	public void AddClientScore(int score)
	{
		clientScore += score;
		UpdateScoring();

		// Bands are checked from largest down and the first match wins: 30 and up plays level 4
		// with clip 2, 20 to 29 level 3 with clip 1, 10 to 19 level 2 with clip 1, 1 to 9 level 1
		// with clip 0; for example 25 fails the first test and matches >= 20. For negatives, -20
		// or less plays level 3, -19 to -10 level 2 and -9 to -1 level 1. Zero plays nothing. Each
		// audio array needs at least three clips.
		if(score >= 30)
		{
			clientPositiveEffect.Play(4);
			GetComponent<AudioSource>().PlayOneShot(clientPositiveScoringAudio[2]);
		}
		else if(score >= 20)
		{
			clientPositiveEffect.Play(3);
			GetComponent<AudioSource>().PlayOneShot(clientPositiveScoringAudio[1]);
		}
		else if(score >= 10)
		{
			clientPositiveEffect.Play(2);
			GetComponent<AudioSource>().PlayOneShot(clientPositiveScoringAudio[1]);
		}
		else if(score > 0)
		{
			clientPositiveEffect.Play(1);
			GetComponent<AudioSource>().PlayOneShot(clientPositiveScoringAudio[0]);
		}
		else if(score <= -20)
		{
			clientNegativeEffect.Play(3);
			GetComponent<AudioSource>().PlayOneShot(clientNegativeScoringAudio[2]);
		}
		else if(score <= -10)
		{
			clientNegativeEffect.Play(2);
			GetComponent<AudioSource>().PlayOneShot(clientNegativeScoringAudio[1]);
		}
		else if(score < 0)
		{
			clientNegativeEffect.Play(1);
			GetComponent<AudioSource>().PlayOneShot(clientNegativeScoringAudio[0]);	
		}
	}

	public void AddCandidateScore(int score)
	{
		candidateScore += score;
		UpdateScoring();

		// Same banding as AddClientScore, applied to the candidate's effects and clips.
		if(score >= 30)
		{
			candidatePositiveEffect.Play(4);
			GetComponent<AudioSource>().PlayOneShot(candidatePositiveScoringAudio[2]);
		}
		else if(score >= 20)
		{
			candidatePositiveEffect.Play(3);
			GetComponent<AudioSource>().PlayOneShot(candidatePositiveScoringAudio[1]);
		}
		else if(score >= 10)
		{
			candidatePositiveEffect.Play(2);
			GetComponent<AudioSource>().PlayOneShot(candidatePositiveScoringAudio[1]);
		}
		else if(score > 0)
		{
			candidatePositiveEffect.Play(1);
			GetComponent<AudioSource>().PlayOneShot(candidatePositiveScoringAudio[0]);
		}
		else if(score <= -20)
		{
			candidateNegativeEffect.Play(3);
			GetComponent<AudioSource>().PlayOneShot(candidateNegativeScoringAudio[2]);
		}
		else if(score <= -10)
		{
			candidateNegativeEffect.Play(2);
			GetComponent<AudioSource>().PlayOneShot(candidateNegativeScoringAudio[1]);
		}
		else if(score < 0)
		{
			candidateNegativeEffect.Play(1);
			GetComponent<AudioSource>().PlayOneShot(candidateNegativeScoringAudio[0]);	
		}
	}

	public void AddALie()
	{
		// Sets the shared ConversationTools.clientLying flag and increments both the local count
		// and the count stored on Top.candidate, so the two stay in step.
		ConversationTools.clientLying = true;

		lies++;
		Top.candidate.candidateLiesNumber++;
		UpdateScoring();
	}

	public void AddAStrike()
	{
		strikes.AddStrike();
		GetComponent<AudioSource>().PlayOneShot(strikeAddedAudio);
		candidateStrikes++;

		// Any count of three or more marks the date as bad, and the counter keeps rising on
		// further strikes.
		if(candidateStrikes >= 3)
		{
			//if they already have 3 this should NEVER happen
			//These should only add if they are below 3
			badDate = true;
		}


		UpdateScoring();
	}

	public void RemoveAStrike()
	{
		strikes.RemoveStrike();
		GetComponent<AudioSource>().PlayOneShot(strikeRemovedAudio);
		candidateStrikes --;
		
		
		// Clamps at zero, so removing a strike when there are none leaves 0. RemoveStrike still
		// runs and the sound still plays. badDate is not cleared when the count drops below three.
		if(candidateStrikes < 0)
		{
			candidateStrikes = 0;
		}
		
		UpdateScoring();
	}
	void UpdateScoring()
	{
		// Pushes the current totals to both bars and rewrites the label, for example "Lies Told:
		// 2"; the Add and Remove methods, Populate and Reset refresh the UI only through this
		// method.
		clientTotalBar.FillBar(clientScore);
		candidateTotalBar.FillBar(candidateScore);
		noOfLies.text = "Lies Told: "+ lies;
	}
	
	/// <summary>
	/// startingLies is not cleared here; Populate reassigns it right after calling Reset.
	/// </summary>
	public void Reset()
	{
		badDate = false;
		extremelyLate = false;
		clientScore = 0;
		candidateScore = 0;
		lies = 0;
		candidateStrikes = 0;
		strikes.Reset();

		UpdateScoring();

	}
}
