/*
 * Runs a bonus-coin popup. Populate shows it and poses the coin at the start of its flight. A
 * coroutine then bounces the popup in, plays the kitty button's intro and starts the flight. When
 * CoinFlyAnimationComplete is called it hides the coin, credits the coins, plays a sound and
 * bounces the popup out, then returns to the main screen and hides the popup. Update keeps the
 * coin sprite spinning the whole time.
 */
using UnityEngine;
using System.Collections;

public class CoinBonusPopup : MonoBehaviour
{
		public MainMenu1 mainMenu;
		public UILabel coinLabel;
		public UISprite coinSprite;
		public GameObject coinParentObject;
		public AudioClip moneyAudio;
		private float animationTimer;
		private int animationFrame = 1;
		private int bonusCoins;

		public void Populate(int coinAmount)
		{
				SetActive (true);	//top level for the popup
				NGUITools.SetActive (coinParentObject, true);

				bonusCoins = coinAmount;

				coinLabel.text = coinAmount.ToString ();

				// Playing the clip, rewinding it to time 0, sampling it and then disabling the
				// state poses the object at the clip's first frame without letting it run.
				GetComponent<Animation> ().Play ("coinBonusFly");
				AnimationState state = GetComponent<Animation> () ["coinBonusFly"];
				state.time = 0;
				GetComponent<Animation> ().Sample ();
				state.enabled = false;

				StartCoroutine (IntroAnimateCoroutine ());
		}

		public void CoinFlyAnimationComplete()
		{
				NGUITools.SetActive (coinParentObject, false);

				// bonusCoins holds the amount from the latest Populate.
				Top.AddCoinsToPlayer ((uint)bonusCoins);

		 		mainMenu.audioSource.PlayOneShot (moneyAudio);

				StartCoroutine (ExitAnimateCoroutine ());
		}

		void Update()
		{
				AnimateSprite ();
		}

		private void AnimateSprite()
		{
				animationTimer += Time.deltaTime;
				// The frame advances once the timer passes 0.01 s, at most once per Update, and
				// wraps from 12 back to 1.
				if (animationTimer > .01f) {
						animationFrame++;
						if (animationFrame > 12) {
								animationFrame = 1;
						}

						SetCoinSprite (animationFrame);

						animationTimer = 0;
				}
		}

		private void SetCoinSprite(int spriteNumber)
		{
				// Frame numbers are padded to two digits, so 7 gives "Frame-07".
				coinSprite.spriteName = "Frame-" + spriteNumber.ToString ("00");
		}

		private void SetActive(bool active)
		{
				// The parent's own active flag is set as well, because the popup's top level is
				// one level up.
				NGUITools.SetActiveSelf (gameObject.transform.parent.gameObject, active);

				NGUITools.SetActive (gameObject, active);
		}

		private IEnumerator IntroAnimateCoroutine()
		{
				GetComponent<Animation> ().Play ("generalBounceIn");

				yield return new WaitForSeconds (1f);

				Top.kittyButton.PlayAnimateIn ();

				yield return new WaitForSeconds (1.5f);

				GetComponent<Animation> ().Play ("coinBonusFly");
		}

		private IEnumerator ExitAnimateCoroutine()
		{
				GetComponent<Animation> ().Play ("generalBounceOut");

				yield return new WaitForSeconds (.5f);

				// Hiding comes last because deactivating this object stops the coroutine running
				// on it.
				mainMenu.BackToMainScreen (true);

				SetActive (false);
		}
}
