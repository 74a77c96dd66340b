/*
 * Animates a bonus coin in the find-in-picture game. A click lifts the coin and shows its value,
 * then Update flies it to a target and credits the coins on arrival. Populate runs before each
 * round to restore its parent, tweens, collider and value.
 */
using UnityEngine;
using System.Collections;

public class FindInPictureCoin : MonoBehaviour {

	public FindInPictureGame game;
	public UILabel label;
	public UISprite coinSprite;
	public Transform coinTargetTransform;
	public TweenPosition tweenPosition;
	public TweenScale tweenScale;
	public TweenAlpha labelTweenAlpha;
	public Transform gameParentTransform;
	
	/// <summary>
	/// Captured on the first Populate only, so later rounds return the coin to the parent it had
	/// before StartAnimation moved it.
	/// </summary>
	Transform startParent;
	bool moveToTarget = false;
	bool clicked = false;
	float animationTimer = 0.0f;
	int animationFrame = 1;
	
	int coinAmount = 1;
	
	public void Populate() {
		if(startParent == null) {
			startParent = transform.parent;
		}
		NGUITools.SetActive(this.gameObject, true); 
		NGUITools.SetActive(label.gameObject, false); 
		
		coinSprite.MakePixelPerfect();
		transform.parent = startParent;
		tweenPosition.ResetToBeginning(); 
		tweenScale.ResetToBeginning();
		// PlayForward first puts the tween back in the forward direction after StartAnimation's
		// PlayReverse, so the reset returns the label to its starting alpha.
		labelTweenAlpha.PlayForward();
		labelTweenAlpha.ResetToBeginning();
		moveToTarget = false;
		clicked = false;
		gameObject.GetComponent<Collider>().enabled = true;
		
		animationTimer = 0.0f;
		animationFrame = 1;
		SetCoinSprite(animationFrame);
		
		string[] coinInfo = ConversationData.GetRowFromID("#date_jackpot_find_pic",ConversationData.date_event_scoring);
		if(coinInfo != null) {
			// Reads column 1 + (difficulty - 1) of the scoring row, so difficulty 2 reads column
			// 2. If the row is missing, the previous amount stays, which is 1 at first.
			SetCoinAmount(int.Parse(coinInfo[1 + (Top.dateVenueDifficulty-1)]));
		}
	}
	
	public void SetPosition(Vector3 position) {
		transform.localPosition = position;
	}
	
	public void SetCoinAmount(int amount) {
		coinAmount = amount;
		label.text = "+"+amount;
	}
	
	void Update() {
		if(moveToTarget) {
			Vector3 dirVec = coinTargetTransform.position - transform.position;
			dirVec.Normalize();
			transform.localPosition += dirVec * 600.0f * Time.deltaTime;
			AnimateCoinSprite();
			//If the coin is close to the target, deactivate it.
			if(Vector3.Distance(transform.position, coinTargetTransform.position) < 0.1f) {
				NGUITools.SetActive(gameObject, false);
				moveToTarget = false;
				game.findInPicture.restaurantFlow.PlayMoneySoundEffect();
				// Coins are credited only here, on arrival, and not on click.
				Top.AddCoinsToPlayer((uint)coinAmount);
			}  
		}
	}
	
	void OnClick() {
		// The clicked flag and the disabled collider both stop a second click from restarting the
		// animation.
		if(!clicked) {
			StartCoroutine(StartAnimation());
			clicked = true;
			gameObject.GetComponent<Collider>().enabled = false;
		}
	}
	
	IEnumerator StartAnimation() {
		NGUITools.SetActive(label.gameObject, true); 
		transform.parent = gameParentTransform;
		NGUITools.MarkParentAsChanged(startParent.gameObject);
		NGUITools.MarkParentAsChanged(gameParentTransform.gameObject);
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = transform.localPosition + new Vector3(0, 60, 0);
		tweenPosition.PlayForward();
		tweenScale.PlayForward();
		labelTweenAlpha.PlayForward();
		yield return new WaitForSeconds(tweenPosition.duration);
		labelTweenAlpha.PlayReverse();
		yield return new WaitForSeconds(0.15f); //small extra wait
		// Set only after the lift tween and a short fade-out pause, so the flight in Update starts
		// after the label has shown.
		moveToTarget = true;
	}
	
	/// <summary>
	/// Advances one frame each time more than 0.02 s has built up and wraps from 12 back to 1, so
	/// frame 12 is followed by Frame-01.
	/// </summary>
	void AnimateCoinSprite() {
		animationTimer += Time.deltaTime;
		if(animationTimer > 0.02f) {
			animationFrame += 1;
			if(animationFrame > 12) {
				animationFrame = 1;
			}
			SetCoinSprite(animationFrame);
			animationTimer = 0.0f;
		}
	}
	
	void SetCoinSprite(int spriteNumber) {
		coinSprite.spriteName = "Frame-" + spriteNumber.ToString("00");
	}
}
