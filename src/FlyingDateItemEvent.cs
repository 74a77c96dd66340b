/*
 * Drives one fly-by interruption on a date. Each Populate shows either the coin or the cherub,
 * puts both characters into a distracted pose and starts the fly loop audio. Each kind appears at
 * most once, because the counters that CanSpawn checks only ever go up. For the cherub,
 * ShowKittyCherubMessage turns on character choice, SelectClient or SelectCandidate then shoots,
 * and the hit callbacks add cherubScoreToGive to that side's date score. EndOfEvent finishes the
 * event, either after a short delay or by waiting for the next button, and EndEvent hands control
 * back to restaurantFlow.
 */
using System.Collections;
using UnityEngine;

public class FlyingDateItemEvent : MonoBehaviour 
{
	public RestaurantFlow restaurantFlow;

	public FlyingDateItemCoin flyingDateItemCoin;

	public FlyingDateItemCherub flyingDateItemCherub;

	public GameObject nextButtonGameObject;

	public AudioSource flyLoopAudioSource;

	private int cherubScoreToGive = 5;

	private bool canChooseCharacter;

	private int numberOfCherubs;

	private int numberOfCoins;

	private KittyMessageUI kittyMessageUI;

	public void Populate()
	{
		NGUITools.SetActive(gameObject, true);
		int choice;

		// If the cherub has already appeared the coin is shown, and if the coin has appeared the
		// cherub is shown; otherwise the integer Random.Range(0, 2) picks 0 (coin) or 1 (cherub)
		// with equal chance. If both have appeared the coin branch is taken, so callers check
		// CanSpawn first.
		if (CanSpawnCherub() == false) {
			choice = 0;
		} else if (CanSpawnCoin() == false) {
			choice = 1;
		} else {
			choice = Random.Range(0, 2);
		}
		if (choice == 0) {
			NGUITools.SetActiveSelf(flyingDateItemCherub.gameObject, false);
			NGUITools.SetActiveSelf(flyingDateItemCoin.gameObject, true);
			flyingDateItemCoin.Populate();
			numberOfCoins++;
		}
		else {
			NGUITools.SetActiveSelf(flyingDateItemCherub.gameObject, true);
			NGUITools.SetActiveSelf(flyingDateItemCoin.gameObject, false);
			flyingDateItemCherub.Populate();
			numberOfCherubs++;
			string[] rowFromID = ConversationData.GetRowFromID("#date_score_flyby_cherub", ConversationData.date_event_scoring);
			if (rowFromID != null) {
				// This uses the same difficulty-indexed lookup as the coin reward; without a row,
				// the last value is used, which is 5 at first.
				cherubScoreToGive = int.Parse(rowFromID[1 + Top.dateVenueDifficulty - 1]);
			}
		}

		NGUITools.SetActive(nextButtonGameObject, false);

		kittyMessageUI = KittyMessageUI.MakeHUD();
		kittyMessageUI.position = KittyMessageScreenPosition.TopCenter;

		restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_distracted");
		restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_distracted");

		flyLoopAudioSource.Play();
	}

	public bool CanSpawn()
	{
		return CanSpawnCherub() || CanSpawnCoin();
	}

	public void SelectCandidate()
	{
		// This acts only after ShowKittyCherubMessage has set the flag; hiding the message clears
		// it, so a second tap does not shoot again.
		if (canChooseCharacter == true) {
			flyingDateItemCherub.ShootAtCharacter(false);
			HideKittyCherubMessage();
		}
	}

	public void SelectClient()
	{
		if (canChooseCharacter == true) {
			flyingDateItemCherub.ShootAtCharacter(true);
			HideKittyCherubMessage();
		}
	}

	public void ShowKittyCherubMessage()
	{
		canChooseCharacter = true;

		string message = ConversationData.gameText["#kittycherub01"];
		string expr = Top.Kitty.GetHUDExpression("#kittycherub01");
		Top.Kitty.ShowTitleMessage(message, expr, TopKittyMessage.TopCenterPosition);
		Top.Kitty.MakeCurrentMessageGlitzy();

		CharactersLookAtPlayer();
	}

	public void CharactersLookAtPlayer()
	{
		restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happyPlayer01");
		restaurantFlow.clientBody.charAnim.HeadForward();
		restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happyPlayer01");
		restaurantFlow.candidateBody.charAnim.HeadForward();
	}

	public void HideKittyCherubMessage()
	{
		canChooseCharacter = false;

		Top.Kitty.ForceHide(true);
	}

	public void CherubHitClient()
	{
		restaurantFlow.dateScoring.AddClientScore(cherubScoreToGive);

		restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happy03");
		restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happy01");
	}

	public void CherubHitCandidate()
	{
		restaurantFlow.dateScoring.AddCandidateScore(cherubScoreToGive);

		restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happy01");
		restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happy03");
	}

	public void PlayMissedAnimation()
	{
		restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_indifferent");
		restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_indifferent");
	}

	public void PlayGrabbedAnimation()
	{
		restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happy02");
		restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happy02");
	}

	public void EndOfEvent(bool didCollect)
	{
		if (didCollect == true) {

			// With kitty powers the kitty comment is never shown, and the event always ends after
			// the delay.
			if (Top.client.IsKittyPowers() == true) {
				StartCoroutine(EndOfEventCoroutine());
				return;
			}

			// The float Random.Range includes both ends, so roughly a quarter of collections show
			// a kitty comment and wait for NextButtonClicked instead of ending after half a
			// second.
			float f = Random.Range(0f, 1f);
			if (f <= 0.25f) {
				Top.Kitty.ShowComment("#kitty_date_flyby", kittyMessageUI);
				NGUITools.SetActive(nextButtonGameObject, true);
			}
			else {
				StartCoroutine(EndOfEventCoroutine());
			}
		}
		else {
			PlayMissedAnimation();
			StartCoroutine(EndOfEventCoroutine());
		}
	}

	public void NextButtonClicked()
	{
		EndEvent();
	}

	public void PlaySoundEffect(AudioClip clip)
	{
		restaurantFlow.GetComponent<AudioSource>().PlayOneShot(clip);
	}

	private void EndEvent()
	{
		Top.Kitty.ForceHide();
		NGUITools.SetActive(gameObject, false);
		restaurantFlow.MoveFlowOnToNextStage();
	}

	private IEnumerator EndOfEventCoroutine()
	{
		// The half-second pause lets the end animations and sounds start before the event object
		// is deactivated.
		yield return new WaitForSeconds(0.5f);
		EndEvent();
	}

	private bool CanSpawnCherub()
	{
		return numberOfCherubs == 0;
	}

	private bool CanSpawnCoin()
	{
		return numberOfCoins == 0;
	}
}
