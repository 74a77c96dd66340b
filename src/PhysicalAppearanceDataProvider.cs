/*
 * Defines what each appearance category supplies to the conversation: line-id arrays per step, a
 * judge-to-subject score, the choice line id and a same-style test with its lines.
 */
using UnityEngine;

public abstract class PhysicalAppearanceDataProvider {

    public abstract int[] GetDialogueStart();
    public abstract int[] GetDialogueCandidateOpinion(int score);
    public abstract int[] GetDialogueClientOpinion(int score);
    public abstract int[] GetDialogueCandidateQuestion();
    public abstract int[] GetDialogueAlreadyAsked();
    public abstract int[] GetDialogueCaughtLying();
    /// <summary>
    /// The conversation calls this both ways round, as candidate judging client and as client
    /// judging candidate.
    /// </summary>
    public abstract int GetScore(Character judge, Character subject);
    public abstract int GetChoice();
    public abstract bool SameStyle();
    public abstract int[] GetSameStyle();
    public abstract int[] GetSameStyleReaction(bool positive);


}
