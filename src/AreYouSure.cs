/*
 * Drives the confirmation screen shown before a date. Populate draws the chosen client and
 * candidate with their names, and shows or hides the panel of topics already discussed with the
 * candidate. The poke handlers replay a reaction with a voice line and one of two sounds, and
 * count pokes toward an achievement. Confirming marks the client as chosen, saves, clears the
 * client's conversation flags, settles the candidate's speech voice and hands off to the flow
 * object.
 */
using UnityEngine;

public class AreYouSure : MonoBehaviour {

	public FlowDatingAgency flowDatingAgency;
    public AreYouSureDiscussedUI alreadyDiscussedUI;
	public CharacterBody clientSprites;
	public CharacterBody candidateSprites;
	public UILabel clientName;
	public UILabel candidateName;

	public AudioSource audioSource;
	public AudioClip[] pokeSFX;

	/// <summary>
	/// Position in selectionAudioSFX of the value ChooseSFX returned last.
	/// </summary>
	int selectionSFXPlayed;
	int[] selectionAudioSFX = new int[] {0,1,2,3};

	public void Populate() {
		clientSprites.character = Top.client;
		clientSprites.GenerateCharacter();
		clientSprites.charAnim.SnapPlayer();
		clientSprites.charAnim.ChangeExpression("content player");
		candidateSprites.character = Top.candidate;
		candidateSprites.GenerateCharacter();
		candidateSprites.charAnim.SnapPlayer();
		candidateSprites.charAnim.ChangeExpression("content player");

		// Clients marked facebookFriend show their custom first name instead of the generated one.
		if (Top.client.facebookFriend) {
			clientName.text = Top.client.customFirstName;
		} else {
			clientName.text = Top.client.firstName;
		}
		if (Top.candidate.facebookFriend) {
			candidateName.text = Top.candidate.customFirstName;
		} else {
			candidateName.text = Top.candidate.firstName;
		}
        
        bool hadAnyConversation = false;
        // Uses the same filter as AreYouSureDiscussedUI.Populate, so the panel is shown exactly
        // when it will get at least one icon.
        for (int i = 0; i < Top.candidate.hadConversation.Length; i++) {
            // skip the age conversation when discussed
            if (i != 16 && Top.candidate.hadConversation[i]) {
                hadAnyConversation = true;
                break;
            }
        }
        
        if (hadAnyConversation) {
            alreadyDiscussedUI.Populate();
        } else {
            NGUITools.SetActive(alreadyDiscussedUI.gameObject, false);
        }
	}

	public void BackToDatabase() {
		flowDatingAgency.DateConfirmAudio(0);
		flowDatingAgency.Flow(1);
	}

	public void PokeClient() {
		// Stopping first makes the poke animation restart from its first frame, even if a poke is
		// already playing.
		clientSprites.charAnim.anim.Stop();
		clientSprites.charAnim.anim.Play("characterAnim_poked01");
		flowDatingAgency.vocalTools.PlayClient("characterAnim_poked_");
		if (ToolBox.RandomBool()) {
			audioSource.PlayOneShot(pokeSFX[0]);
		} else {
			audioSource.PlayOneShot(pokeSFX[1]);
		}
		Top.Stats.UpdateStat("Characters Poked");
		// The stat is bumped before the check, so the thousandth poke is the first to unlock the
		// achievement; every later poke calls UnlockAchievement again.
		if (Top.Stats.GetStatValue("Characters Poked") >= 1000) {
			Top.UnlockAchievement("#achievement25");
		}
	}

	public void PokeCandidate() {
		candidateSprites.charAnim.anim.Stop();
		candidateSprites.charAnim.anim.Play("characterAnim_poked01");
		flowDatingAgency.vocalTools.PlayCandidate("characterAnim_poked_");
		if (ToolBox.RandomBool()) {
			audioSource.PlayOneShot(pokeSFX[0]);
		} else {
			audioSource.PlayOneShot(pokeSFX[1]);
		}
		Top.Stats.UpdateStat("Characters Poked");
		if (Top.Stats.GetStatValue("Characters Poked") >= 1000) {
			Top.UnlockAchievement("#achievement25");
		}
	}

	/// <summary>
	/// Returns the next entry of a shuffled deck of four indices and reshuffles after the last one,
	/// never giving the same value twice in a row. Starting from {0,1,2,3}, calls give 1, 2 and 3.
	/// The next call passes the end and shuffles the deck; if the new first entry is 3, the call
	/// recurses and returns the second entry instead.
	/// </summary>
	public int ChooseSFX() {
		int SFXIndex = selectionAudioSFX[selectionSFXPlayed];
		
		selectionSFXPlayed++;
		
		if (selectionSFXPlayed > selectionAudioSFX.Length-1) {
			ToolBox.ShuffleThisArray(ref selectionAudioSFX);
			selectionSFXPlayed = 0;
		}
		
		if (selectionAudioSFX[selectionSFXPlayed] == SFXIndex) {
			return ChooseSFX();
		}
		
		return selectionAudioSFX[selectionSFXPlayed];
	}

	public void NextScreenInFlow() {
		Top.clientChosen = true;
		Top.skipLobby = true;
		// The save happens before the resets below, so it holds the conversation flags and voice
		// as they were at confirmation.
		Player.SaveGame();
		flowDatingAgency.DateConfirmAudio(1);
		for (int i=0;i<Top.client.hadConversation.Length;i++) {
			Top.client.hadConversation[i] = false;
		}

		if (!Top.candidate.usedInGame) {
			// A candidate's voice is re-rolled only on first use, until it differs from the
			// previous candidate's; the loop relies on CreateSpeechType changing speechVoice.
			// usedInGame then keeps that voice fixed on later dates.
			while (Top.lastCandidateSpeechType == Top.candidate.speechVoice) {
				SpeechType.CreateSpeechType(Top.candidate);
			}
			Top.candidate.usedInGame = true;
		}
		Top.lastCandidateSpeechType = Top.candidate.speechVoice;

		if (Top.client.IsKittyPowers()) {
			SmallKitty.kittyAway = true;
		}

		flowDatingAgency.NextScreen();
	}
    
    public void NextAreaInFlow() {
        flowDatingAgency.NextArea();
    }
}
