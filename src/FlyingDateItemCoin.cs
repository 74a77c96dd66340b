/*
 * Runs a coin that flies across the date screen and, once tapped, rises, shows its reward and then
 * flies to the coin counter. Setup reads the reward from the scoring table, resets the sprite and
 * label, and starts the trail. Clicked tweens the item up 70 units. When that tween finishes it
 * calls OnCoinEnd, which fades the label, and when the fade finishes OnCoinAlphaEnd sets
 * flyToCoinTally. Update then moves the sprite toward clickedTargetCoinTransform and, on arrival,
 * pays the coins and ends the event.
 */
using UnityEngine;

public class FlyingDateItemCoin : FlyingDateItem
{
	public UISprite coinSprite;
	
	public UILabel coinLabel;
	
	public Transform clickedTargetCoinTransform;

	public ParticleSystem trailPS;

	public ParticleSystem burstPS;
	
	private EventDelegate tweenPositionEventDelegate;

	private EventDelegate tweenAlphaEventDelegate;

	private float animationTimer;

	private int animationFrame = 1;

	private bool flyToCoinTally;

	public AudioClip catchAudio;

	private int coins = 5;

	protected override void Setup()
	{
		base.Setup();

		if (tweenPositionEventDelegate == null) {
			// The delegate is created only once, so calling Setup again on a reused item does not
			// register OnCoinEnd on the tween a second time.
			tweenPositionEventDelegate = new EventDelegate(OnCoinEnd);
			TweenPosition component = GetComponent<TweenPosition>();
			component.AddOnFinished(tweenPositionEventDelegate);
		}

		if (tweenAlphaEventDelegate == null) {
			tweenAlphaEventDelegate = new EventDelegate(OnCoinAlphaEnd);
		}
		string[] rowFromID = ConversationData.GetRowFromID("#date_score_flyby_coin", ConversationData.date_event_scoring);
		if (rowFromID != null) {
			// The column read equals the difficulty value, so difficulty 2 reads rowFromID[2]; if
			// the row is missing, coins keeps its last value, which is 5 at first.
			coins = int.Parse(rowFromID[1 + Top.dateVenueDifficulty - 1]);
		}
		coinLabel.text = "+" + coins;
		NGUITools.SetActive(coinSprite.gameObject, true);
		NGUITools.SetActive(coinLabel.gameObject, false);
		coinLabel.alpha = 1f;
		coinSprite.transform.localPosition = Vector3.zero;

		trailPS.Play();

		flyToCoinTally = false;
	}

	void Update()
	{
		if (movingAcrossScreen == true) {
			NormalPositionUpdate();
			AnimateSprite();
		}
		else if (flyToCoinTally == true) {
			// The direction is taken from the item's own position rather than the sprite's, so the
			// sprite keeps one heading; at 1000 units per second it moves about 17 units per frame
			// at 60 fps.
			Vector3 diffVec = clickedTargetCoinTransform.localPosition - transform.localPosition;
			diffVec.Normalize();
			coinSprite.transform.localPosition += (diffVec * 1000) * Time.deltaTime;
			AnimateSprite();
			// Positions are compared in world space, so 0.15 is a world-unit threshold.
			if (Vector3.Distance(coinSprite.transform.position, clickedTargetCoinTransform.position) < 0.15f) {
				NGUITools.SetActive(coinSprite.gameObject, false);
				Top.AddCoinsToPlayer((uint)coins);
				flyToCoinTally = false;
				EndOfEvent(true);
				flyingDateItemEvent.restaurantFlow.PlayMoneySoundEffect();
			}
		}
	}

	protected override void Clicked()
	{
		trailPS.Stop();
		trailPS.Clear();
		burstPS.Play();

		animationFrame = 1;
		SetCoinSprite(animationFrame);
		NGUITools.SetActive(coinLabel.gameObject, true);
		TweenPosition component = GetComponent<TweenPosition>();
		component.from = transform.localPosition;
		component.to = transform.localPosition + new Vector3(0, 70, 0);
		component.ResetToBeginning();
		component.PlayForward();
		movingAcrossScreen = false;
		flyingDateItemEvent.PlayGrabbedAnimation();
		flyingDateItemEvent.PlaySoundEffect(catchAudio);
		Top.Stats.UpdateStat("Coins caught");
	}	

	void OnCoinEnd()
	{
		TweenAlpha tweenAlpha = TweenAlpha.Begin(coinLabel.gameObject, 0.8f, 0);
		tweenAlpha.AddOnFinished(tweenAlphaEventDelegate);
	}

	void OnCoinAlphaEnd()
	{
		flyToCoinTally = true;
	}

	private void AnimateSprite()
	{
		animationTimer += Time.deltaTime;
		// This advances at most one frame per Update, and with a 0.01 s threshold that is nearly
		// every frame; resetting the timer to 0 drops any leftover time.
		if (animationTimer > 0.010f) {
			animationFrame += 1;
			if (animationFrame > 12) {
				animationFrame = 1;
			}
			SetCoinSprite(animationFrame);
			animationTimer = 0;
		}
	}

	private void SetCoinSprite(int spriteNumber)
	{
		// The number is padded to two digits, so frame 3 becomes "Frame-03".
		coinSprite.spriteName = "Frame-" + spriteNumber.ToString("00");
	}
}
