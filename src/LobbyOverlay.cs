/*
 * Plays the reputation change over the lobby as a chain in which each public completion method
 * starts the next step. Populate applies the change and starts the badge animation.
 * BadgeAnimateInComplete fades in the number, and RepFadeComplete waits 0.75 seconds and plays the
 * rep animation. RepAnimationFinished hands the meter to nameBadge, and the chain ends in
 * AnimateRepOut. BadgeAnimateOutComplete then calls Lobby.OverlayFinished, which reruns Setup.
 */
using System.Collections;
using UnityEngine;

public class LobbyOverlay : MonoBehaviour {
    public Lobby lobby;
    public NameBadge nameBadge;
    public UILabel reputationLabel;
    public UILabel informationLabel;
    public TweenAlpha reputationTweenAlpha;

    private int reputation;
    private int previousPlayerLevel;

    /// <summary>
    /// The field keeps the raw amount while the parameter is clamped so the total can't drop below
    /// zero: with a total of 30 and -50, the change becomes -30 and the total 0. The level is saved
    /// before the update so OnReputationChanged can compare.
    /// </summary>
    public void Populate(int reputation) {
        this.reputation = reputation;
        NGUITools.SetActive(gameObject, true);
        GetComponent<Animation>().Play("lobbyAnimateInBadge");

        if(reputation < 0 && Mathf.Abs(reputation) > Player.reputationTotal) {
            reputation = -Player.reputationTotal;
        }

        previousPlayerLevel = Player.reputationLevel;

        nameBadge.Populate();

        Player.reputationTotal = Player.reputationTotal + reputation;
        Player.UpdateReputation();

        reputationLabel.text = reputation.ToString();
        reputationLabel.color = Color.red;
    }

    public void BadgeAnimateInComplete() {
        AnimateRepIn();
    }

    public void BadgeAnimateOutComplete() {
        lobby.OverlayFinished();
    }

    public void AnimateRepIn() {
        NGUITools.SetActive(reputationTweenAlpha.gameObject, true);
        reputationTweenAlpha.transform.localPosition = new Vector3(0f, 80f, 0f);
        reputationTweenAlpha.transform.localScale = Vector3.one;
        reputationTweenAlpha.ResetToBeginning();
        reputationTweenAlpha.PlayForward();
    }

    public void RepFadeComplete() {
        StartCoroutine(RepFadeCompleteCoroutine());
    }

    private IEnumerator RepFadeCompleteCoroutine() {
        yield return new WaitForSeconds(0.75f);
        gameObject.GetComponent<Animation>().Play("lobbyAnimateRep");
    }

    public void RepAnimationFinished() {
        nameBadge.FillRepMeter(true);
        nameBadge.ReputationAnimationFinished = AnimateRepOut;
        nameBadge.ReputationChanged = OnReputationChanged;

        NGUITools.SetActive(reputationTweenAlpha.gameObject, false);
    }

    /// <summary>
    /// Any result other than a level rise, including no change, shows the down text in red. Both
    /// badge callbacks are cleared, leaving AnimateRepOut to the label's fade.
    /// </summary>
    private void OnReputationChanged() {
        NGUITools.SetActive(informationLabel.gameObject, true);
        FadeOutWidget fadeOutWidget = informationLabel.GetComponent<FadeOutWidget>();
        fadeOutWidget.FadeOutFinished = AnimateRepOut;
        fadeOutWidget.GetComponent<Animation>().Play("letterAnimateInfoText");

        if(previousPlayerLevel < Player.reputationLevel) {
            informationLabel.text = ConversationData.gameText["#reputationup"];
        } else {
            informationLabel.text = ConversationData.gameText["#reputationdown"];
            informationLabel.color = Color.red;
        }

        // Tracking
        Top.Stats.UpdateStat("Reputation", reputation);

        // remove events if coming from repFade
        nameBadge.ReputationAnimationFinished = null;
        nameBadge.ReputationChanged = null;
    }

    private void AnimateRepOut() {
        StartCoroutine(RepHoldAndAnimateOut());
    }

    private IEnumerator RepHoldAndAnimateOut() {
        NGUITools.SetActive(reputationTweenAlpha.gameObject, false);
        NGUITools.SetActive(informationLabel.gameObject, false);
        yield return new WaitForSeconds(0.2f);
        gameObject.GetComponent<Animation>().Play("lobbyAnimateOutBadge");
    }
}
