/*
 * A bonus coin released by a gold peg. Populate reads its value from the scoring table and Spawn
 * places it at the peg. StartAnimation floats it up 60 units while its "+N" label fades in and
 * out. Update then flies it to coinTargetTransform while spinning through 12 sprite frames, and on
 * arrival it hides itself and credits the player. Populate has to run before Spawn so the amount
 * and label match the venue difficulty.
 */
using UnityEngine;
using System.Collections;

public class SplitTheBillCoin : MonoBehaviour
{
	public SplitTheBillGame game;
	public UILabel label;
	public UISprite coinSprite;
	public TweenPosition tweenPosition;
	public TweenAlpha labelTweenAlpha;
	public Transform coinTargetTransform;
	private bool moveToTarget = false;
	private float animationTimer = 0;
	private int animationFrame = 1;
	private int coinAmount = 1;
	
	public void Populate()
	{
		string[] dateEventRow = ConversationData.GetRowFromID("#date_jackpot_split_bill", ConversationData.date_event_scoring);
		if(dateEventRow != null)
		{
		    // Column 1 holds difficulty 1, so difficulty 3 reads index 3; if the row is missing
		    // the coin is worth 2.
		    coinAmount = int.Parse(dateEventRow[1 + (Top.dateVenueDifficulty-1)]);
		}
		else
		{
		    coinAmount = 2;
		}
		
		label.text = "+"+coinAmount;
	}
	
	public void Spawn(Vector3 position)
	{
		NGUITools.SetActive(gameObject, true);
		
		GetComponent<Collider>().enabled = true;
		animationTimer = 0;
		animationFrame = 1;
		SetCoinSprite(animationFrame);
		tweenPosition.ResetToBeginning();
		labelTweenAlpha.PlayForward();
		// Playing forward and then resetting restarts the label fade from its start for this
		// spawn.
		labelTweenAlpha.ResetToBeginning();
		moveToTarget = false;
		transform.position = position;
		// Update stays idle until this coroutine sets moveToTarget after the rise and fade.
		StartCoroutine(StartAnimation());
		
		game.splitTheBill.restaurantFlow.PlaySoundEffect(game.bonusPinAudio);
	}
	
	void Update()
	{
		if(moveToTarget)
		{
			Vector3 dir = coinTargetTransform.position - transform.position;
			dir.Normalize();
			// Moves at 800 units per second toward the target.
			transform.localPosition += dir * 800 * Time.deltaTime;
			AnimateCoinSprite();
			
			// The coin is deactivated on arrival, which stops Update from adding the reward more
			// than once.
			if(Vector3.Distance(transform.position, coinTargetTransform.position) < 0.1f)
			{
				NGUITools.SetActive(gameObject, false);
				moveToTarget = false;
				Top.AddCoinsToPlayer((uint)coinAmount);
				game.splitTheBill.restaurantFlow.PlayMoneySoundEffect();
			}
		}
	}
	
	IEnumerator StartAnimation()
	{
		NGUITools.SetActive(label.gameObject, true);
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = transform.localPosition + new Vector3(0, 60, 0);
		tweenPosition.PlayForward();
		labelTweenAlpha.PlayForward();
		
		// Waits one rise duration, fades the label back, and 0.15 s later starts the flight.
		yield return new WaitForSeconds(tweenPosition.duration);
		
		labelTweenAlpha.PlayReverse();
		yield return new WaitForSeconds(0.15f);
		moveToTarget = true;
	}
	
	/// <summary>
	/// Advances about every 0.02 s, at most one frame per Update, cycling 1 through 12.
	/// </summary>
	void AnimateCoinSprite()
	{
		animationTimer += Time.deltaTime;
		
		if(animationTimer>0.02f)
		{
			animationFrame++;
			if(animationFrame > 12)
			{
				animationFrame = 1;
			}
			
			SetCoinSprite(animationFrame);
			animationTimer = 0;
		}
	}
	
	void SetCoinSprite(int spriteNumber)
	{
		// "00" pads to two digits, e.g. 7 gives "Frame-07".
		coinSprite.spriteName = "Frame-" + spriteNumber.ToString("00");
	}
}
