/*
 * Places a pair of good and bad number labels beside a chocolate and can later hide them or move
 * the bad one to the centre. Populate must run first: it attaches the chocolate, positions the
 * hint and resets both labels to active at full alpha. HideLabel and MoveLabelToCenter check for
 * exactly that state before acting.
 */
using UnityEngine;

public class ChocolateBoxScoringHint : MonoBehaviour {

	public UILabel goodLabel;
	public UILabel badLabel;

	public Vector3 positionOffset = new Vector3(-8,6,0);

	private ChocolateBoxChocolate chocolate;

	public ChocolateBoxChocolate Chocolate {
		get {return chocolate;}
	}

	public void Populate(ChocolateBoxChocolate chocolate) {
		this.chocolate = chocolate;
		transform.position = chocolate.transform.position;
		// The offset is added in local space after snapping to the chocolate's world position, so
		// (-8,6,0) shifts the hint relative to its parent.
		transform.localPosition += positionOffset;
		goodLabel.gameObject.SetActive(true);
		badLabel.gameObject.SetActive(true);
		goodLabel.alpha = 1f;
		badLabel.alpha = 1f;
	}

	public void UpdateValues(int goodNumber, int badNumber) {
		// A negative count leaves that label's current text as it was.
		if(goodNumber>=0) {
			goodLabel.text = goodNumber.ToString();
		} if(badNumber>=0) {
			badLabel.text = badNumber.ToString();
		}
	}

	public void ShowOnlyBadLabel(bool animate) {
		HideLabel(goodLabel, animate);
		MoveLabelToCenter(badLabel, animate);
	}

	public void ShowNoLabels(bool animate) {
		HideLabel(goodLabel, animate);
		HideLabel(badLabel, animate);
	}

	void HideLabel(UILabel label, bool animate) {
		// Acts only on a label that is still active at full alpha; any other label is left alone.
		if(label.gameObject.activeSelf && label.alpha==1f) {
			if(!animate) {
				label.gameObject.SetActive(false);
			} else {
				var fade = label.gameObject.AddComponent<TweenAlpha>();
				fade.from=1f;
				fade.to=0f;
				fade.duration = 0.4f;
				fade.PlayForward();
			}
		}
	}

	void MoveLabelToCenter(UILabel label, bool animate) {
		if(label.gameObject.activeSelf && label.alpha==1f) {
			if(!animate) {
				label.transform.localPosition = Vector3.zero;
			} else {
				var move = label.gameObject.AddComponent<TweenPosition>();
				move.worldSpace=false;
				move.from = label.transform.localPosition;
				move.to = Vector3.zero;
				move.duration = 0.4f;
				move.PlayForward();
			}
		}
	}
	

}
