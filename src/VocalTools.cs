/*
 * Plays short vocal clips for the client, candidate, other characters and the kitty, each on its
 * own AudioSource. SetupVoices runs first: it sets the source volumes from Top.volumeVox and makes
 * every source ignore listener volume and pause, so the voices follow volumeVox alone. The public
 * Play methods map an animation name to a clip-name fragment and pick the male or female set by
 * genderNumber. PlayCharacter then rolls against probability, chooses a random clip whose name
 * contains the fragment, and plays it at the given pitch. This cuts off whatever that source was
 * playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class VocalTools : MonoBehaviour {

	public AudioClip[] femaleVocalClips;
	public AudioClip[] maleVocalClips;
	public AudioClip[] kittyVocalClips;
	/// <summary>
	/// Built by SetupVoices from the first kitty clip; null until then.
	/// </summary>
	private AudioClip[] kittyVOClips;

	public AudioSource clientAudioSource;
	public AudioSource candidateAudioSource;
	public AudioSource kittyAudioSource;
	public AudioSource otherAudioSource;
    /// <summary>
    /// Chance from 0 to 1 that PlayCharacter plays anything; 1 always plays, while 0 plays only
    /// when Random.Range returns exactly 0.
    /// </summary>
    public float probability = 1.0f;

    /// <summary>
    /// Reused by GetClip so no new list is allocated per call.
    /// </summary>
    private List<AudioClip> temporaryClipList = new List<AudioClip>();

    private List<string> kittyVOHashes = new List<string>();

	public void SetupVoices()
    {
        // kittyVocalClips needs at least one element here, or this throws
        // IndexOutOfRangeException.
        kittyVOClips = new AudioClip[1];

        kittyVOClips[0] = kittyVocalClips[0];

        clientAudioSource.ignoreListenerVolume = true;
        clientAudioSource.ignoreListenerPause = true;
        
        candidateAudioSource.ignoreListenerVolume = true;
        candidateAudioSource.ignoreListenerPause = true;
        
        kittyAudioSource.ignoreListenerVolume = true;
        kittyAudioSource.ignoreListenerPause = true;
        
        otherAudioSource.ignoreListenerVolume = true;
        otherAudioSource.ignoreListenerPause = true;
        
		clientAudioSource.volume = 1.0f * Top.volumeVox;
		candidateAudioSource.volume = 1.0f * Top.volumeVox;
        // The kitty voice runs at three quarters of the vox volume; e.g. volumeVox 0.8 gives 0.6.
        kittyAudioSource.volume = 1.0f * Top.volumeVox * 0.75f;
		otherAudioSource.volume = 1.0f * Top.volumeVox;
	}
	
	public void PlayClient(string animation)
	{
		animation = FixCharacterAnimationName (animation);

		// genderNumber 0 selects the male set; any other value selects the female set.
		if (Top.client.genderNumber == 0) {
			PlayCharacter(clientAudioSource, maleVocalClips, animation, Top.client.speechPitch);
		}
		else {
			PlayCharacter(clientAudioSource, femaleVocalClips, animation, Top.client.speechPitch);
		}
	}

	public void PlayCandidate(string animation)
	{
		animation = FixCharacterAnimationName (animation);

		if (Top.candidate.genderNumber == 0) {
			PlayCharacter(candidateAudioSource, maleVocalClips, animation, Top.candidate.speechPitch);
		}
		else {
			PlayCharacter(candidateAudioSource, femaleVocalClips, animation, Top.candidate.speechPitch);
		}
	}

	public void PlayOther(string animation, Character character)
	{
		animation = FixCharacterAnimationName (animation);

		if (character.genderNumber == 0) {
			PlayCharacter(otherAudioSource, maleVocalClips, animation, character.speechPitch);
		}
		else {
			PlayCharacter(otherAudioSource, femaleVocalClips, animation, character.speechPitch);
		}
	}
	
	public void PlayKittyVO(string animation, string hash)
	{
        PlayKitty(animation);
	}

	public void PlayKitty(string animation)
	{
		string hash = null;
        // Each animation's bare and "01" forms map to the same fragment. Unknown names fall back
        // to kitty_condescending, so hash is never empty here.
        if (animation == "neutral" || animation == "neutral01")
        {
            hash = "kitty_condescending";
        }
        else if (animation == "positive" || animation == "positive01")
        {
            hash = "kitty_pleased";
        }
        else if (animation == "superpositive" || animation == "superpositive01")
        {
            hash = "kitty_supperpositive";
        }
        else if (animation == "negative" || animation == "negative01")
        {
            hash = "kitty_negative_grade01";
        }
        else if (animation == "supernegative" || animation == "supernegative01")
        {
            hash = "kitty_negative_grade02";
        }
        else if (animation == "ridiculous" || animation == "ridiculous01")
        {
            hash = "kitty_condescending";
        }
		else {
			hash = "kitty_condescending";
		}

		if (!string.IsNullOrEmpty(hash)) {
			// The kitty plays at pitch 1; the chosen clip's name must contain the hash, since
			// GetClip matches by substring.
			PlayCharacter(kittyAudioSource, kittyVocalClips, hash, 1.0f);
		}
	}

	public void PlayRandom()
	{
		otherAudioSource.ignoreListenerPause = true;
		AudioClip clip = null;
		
		// PlayRandom skips the probability roll and the name matching. Both arrays must be
		// non-empty: Random.Range(0, 0) returns 0, and indexing an empty array throws.
		if (ToolBox.RandomBool()) {
			clip = femaleVocalClips[Random.Range(0,femaleVocalClips.Length)];
		}
		else {
			clip = maleVocalClips[Random.Range(0,maleVocalClips.Length)];
		}

		if (otherAudioSource.isPlaying) {
			otherAudioSource.Stop();
		}
		otherAudioSource.clip = clip;
		otherAudioSource.Play();
	}

	public void StopAll()
	{
		clientAudioSource.Stop();
		candidateAudioSource.Stop();
		kittyAudioSource.Stop();
		otherAudioSource.Stop();
	}

    private void PlayKittyVO(string hash)
    {
        if (kittyAudioSource.isPlaying)
        {
            kittyAudioSource.Stop();
        }

        for (int i = 0; i < kittyVOClips.Length; i++)
        {
            if (kittyVOClips[i].name == hash)
            {
                kittyAudioSource.clip = kittyVOClips[i];
                kittyAudioSource.pitch = 1.0f;
                kittyAudioSource.PlayDelayed(0.35f);
                break;
            }
        }
    }
	private void PlayCharacter(AudioSource source, AudioClip[] clipArray, string animation, float pitch)
	{
        float result = UnityEngine.Random.Range(0.0f, 1.0f);

        if (probability >= result)
        {
            // A missing clip only logs a warning and leaves the source playing what it had.
            AudioClip clip = GetClip(animation, clipArray);
            if (clip != null)
            {
                if (source.isPlaying)
                {
                    source.Stop();
                }
                source.clip = clip;
                source.pitch = pitch;
                source.Play();
            }
            else
            {
                Debug.LogWarning("Cannot play vox for animation " + animation);
            }
        }
	}
	
	private AudioClip GetClip(string animation, AudioClip[] clipArray)
	{
        temporaryClipList.Clear();
        // Prefixes and suffixes are stripped, so "characterAnim_happy_speech" becomes "happy" and
        // matches every clip whose name contains "happy". The test is a case-sensitive substring
        // check, and an empty result matches every clip.
        animation = animation.Replace("characterAnim_", string.Empty);
        animation = animation.Replace("_speech", string.Empty);
        animation = animation.Replace("_speak", string.Empty);
        animation = animation.Replace("_player", string.Empty);

        for (int i = 0; i < clipArray.Length; i++)
        {
            if (clipArray[i].name.Contains(animation))
            {
                temporaryClipList.Add(clipArray[i]);
            }
        }
        if (temporaryClipList.Count > 0)
        {
            var result = UnityEngine.Random.Range(0, temporaryClipList.Count);
            return temporaryClipList[result];
        }
        return null;
	}

	private string FixCharacterAnimationName(string animation)
	{
        // Checks run in order and the first match wins; e.g.
        // "characterAnim_questioningPlayer_speak" becomes "worried". Names matching none of these
        // pass through unchanged for GetClip to strip.
        if (animation.Contains("disappointed"))
        {
            animation = "disappointed";
        }
        else if (animation.Contains("questioningPlayer"))
        {
            animation = "worried";
        }
        else if (animation.Contains("awkward"))
        {
            animation = "awkward";
        }
        else if (animation.Contains("happyPlayer"))
        {
            animation = "happy";
        }
        else if (animation.Contains("rollEyes"))
        {
            animation = "rolleyes";
        }
        else if (animation.Contains("somethingInEye"))
        {
            animation = "somethingineye";
        }
        else if (animation.Contains("shocked"))
        {
            animation = "shocked";
        }
		return animation;
	}

    public void UnloadAudioClips()
    {
        // unload
        for (int i = 0; i < femaleVocalClips.Length; i++)
        {
            Resources.UnloadAsset(femaleVocalClips[i]);
        }
        for (int i = 0; i < maleVocalClips.Length; i++)
        {
            Resources.UnloadAsset(maleVocalClips[i]);
        }
        for (int i = 0; i < kittyVocalClips.Length; i++)
        {
            Resources.UnloadAsset(kittyVocalClips[i]);
        }
        // kittyVOClips is null until SetupVoices runs, so SetupVoices must have been called before
        // this loop.
        for (int i = 0; i < kittyVOClips.Length; i++)
        {
            Resources.UnloadAsset(kittyVOClips[i]);
        }
    }
}
