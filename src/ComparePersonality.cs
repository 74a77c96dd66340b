/*
 * Colours the five personality trait backgrounds of the client and the candidate to show whether
 * each trait matches. Compare checks a trait only when it is revealed for both people. Equal
 * values turn both backgrounds green, and different values turn them red. Otherwise both get the
 * same translucent black that Empty applies to all five.
 */
using UnityEngine;

public class ComparePersonality : MonoBehaviour {

	/// <summary>
	/// Index i in both arrays is the same trait: 0 pActive, 1 pControl, 2 pIntro, 3 pOld, 4 pRom,
	/// matching the personalityRevealed indices.
	/// </summary>
	public UISprite[] clientPersonalityBackgrounds;
	public UISprite[] candidatePersonalityBackgrounds;

	public void Compare() {
	
		// A trait hidden on either side shows the neutral colour instead of giving away whether it
		// matches.
		if(Top.client.personalityRevealed[0] && Top.candidate.personalityRevealed[0]) {
			if(Top.client.pActive==Top.candidate.pActive) {
				clientPersonalityBackgrounds[0].color = Color.green;
				candidatePersonalityBackgrounds[0].color = Color.green;		
			} else {
				clientPersonalityBackgrounds[0].color = Color.red;
				candidatePersonalityBackgrounds[0].color = Color.red;	
			}
		} else {
			// The neutral background is black with partial alpha, the same value Empty uses.
			clientPersonalityBackgrounds[0].color = new Color(0,0,0,0.36078432f);
			candidatePersonalityBackgrounds[0].color = new Color(0,0,0,0.36078432f);
		}

		if(Top.client.personalityRevealed[1] && Top.candidate.personalityRevealed[1]) {
			if(Top.client.pControl==Top.candidate.pControl) {
				clientPersonalityBackgrounds[1].color = Color.green;
				candidatePersonalityBackgrounds[1].color = Color.green;		
			} else {
				clientPersonalityBackgrounds[1].color = Color.red;
				candidatePersonalityBackgrounds[1].color = Color.red;	
			}
		} else {
			clientPersonalityBackgrounds[1].color = new Color(0,0,0,0.36078432f);
			candidatePersonalityBackgrounds[1].color = new Color(0,0,0,0.36078432f);
		}

		if(Top.client.personalityRevealed[2] && Top.candidate.personalityRevealed[2]) {
			if(Top.client.pIntro==Top.candidate.pIntro) {
				clientPersonalityBackgrounds[2].color = Color.green;
				candidatePersonalityBackgrounds[2].color = Color.green;		
			} else {
				clientPersonalityBackgrounds[2].color = Color.red;
				candidatePersonalityBackgrounds[2].color = Color.red;	
			}
		} else {
			clientPersonalityBackgrounds[2].color = new Color(0,0,0,0.36078432f);
			candidatePersonalityBackgrounds[2].color = new Color(0,0,0,0.36078432f);
		}

		if(Top.client.personalityRevealed[3] && Top.candidate.personalityRevealed[3]) {
			if(Top.client.pOld==Top.candidate.pOld) {
				clientPersonalityBackgrounds[3].color = Color.green;
				candidatePersonalityBackgrounds[3].color = Color.green;		
			} else {
				clientPersonalityBackgrounds[3].color = Color.red;
				candidatePersonalityBackgrounds[3].color = Color.red;	
			}
		} else {
			clientPersonalityBackgrounds[3].color = new Color(0,0,0,0.36078432f);
			candidatePersonalityBackgrounds[3].color = new Color(0,0,0,0.36078432f);
		}

		// Both arrays need at least five entries, since every index up to 4 is written.
		if(Top.client.personalityRevealed[4] && Top.candidate.personalityRevealed[4]) {
			if(Top.client.pRom==Top.candidate.pRom) {
				clientPersonalityBackgrounds[4].color = Color.green;
				candidatePersonalityBackgrounds[4].color = Color.green;		
			} else {
				clientPersonalityBackgrounds[4].color = Color.red;
				candidatePersonalityBackgrounds[4].color = Color.red;	
			}
		} else {
			clientPersonalityBackgrounds[4].color = new Color(0,0,0,0.36078432f);
			candidatePersonalityBackgrounds[4].color = new Color(0,0,0,0.36078432f);
		}


	}

	/// <summary>
	/// Resets all five pairs to the neutral background, whatever has been revealed.
	/// </summary>
	public void Empty() {

		for(int i=0;i<5;i++) {
			clientPersonalityBackgrounds[i].color = new Color(0,0,0,0.36078432f);
			candidatePersonalityBackgrounds[i].color = new Color(0,0,0,0.36078432f);
		}

	}

}
