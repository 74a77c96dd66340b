/*
 * Shows progress through a flow of segments. SetSegment marks earlier segments complete, the given
 * one active and later ones incomplete, then moves the title label under the active segment and
 * sets its text. Each frame the label's scale follows the active segment's tween factor.
 */
using UnityEngine;

public class AppearanceProgressBar : MonoBehaviour
{
		public CreateCharacterProgressBarSegment[] segments;
		public UILabel label;
		public Vector3 labelMaxScale = Vector3.one;
		private CreateCharacterProgressBarSegment currentSegment;
	
		public void SetSegment(int segmentIndex)
		{
				for(int i=0; i < segments.Length; i++){
						if(i == segmentIndex){
								segments[i].SetActive();
								currentSegment = segments[i];
								// The label sits 40 units below the active segment.
								label.transform.localPosition = segments[i].transform.localPosition + new Vector3(0,-40,0);
						}else if(i < segmentIndex){
							segments[i].SetComplete();
						}else{
								segments[i].SetIncomplete();
						}
				}

				SetSegmentTitle (segmentIndex);
		}

		private void SetSegmentTitle(int segmentIndex)
		{
				// Only indices 0 to 4 have a title; any other index leaves the previous text in
				// place.
				switch (segmentIndex){
				case 0:
						label.text = ConversationData.gameText["#avatarflow01"];
						break;
				case 1:
						label.text = ConversationData.gameText["#avatarflow02"];
						break;
				case 2:
						label.text = ConversationData.gameText["#avatarflow03"];
						break;
				case 3:
						label.text = ConversationData.gameText["#avatarflow04"];
						break;
				case 4:
						label.text = ConversationData.gameText["#avatarflow05"];
						break;
				}
		}

		void Update()
		{
				if (currentSegment != null) {
						// A TweenFactor of 0 gives scale one, 1 gives labelMaxScale and 0.5 gives
						// halfway between them.
						label.transform.localScale = Vector3.Lerp(Vector3.one, labelMaxScale, currentSegment.TweenFactor);
				}
		}
}
