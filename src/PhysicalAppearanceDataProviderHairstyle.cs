/*
 * Supplies the hairstyle lines as fixed arrays of line ids 1 to 30 and delegates scoring to
 * CharacterScoring.ScoreHairstyle.
 */
using UnityEngine;

public class PhysicalAppearanceDataProviderHairstyle : PhysicalAppearanceDataProvider {

    /// <summary>
    /// Ids ascend in dialogue order: start, candidate opinions, already-asked, question, choice,
    /// client opinions, caught lying, same hair, and reactions.
    /// </summary>
    private int[] start = new int[] { 1 };

    private int[] candidateOpinionDR = new int[] { 2, 3 };
    private int[] candidateOpinionR = new int[] { 4, 5 };
    private int[] candidateOpinionY = new int[] { 6, 7 };
    private int[] candidateOpinionG = new int[] { 8, 9 };
    private int[] candidateOpinionDG = new int[] { 10, 11 };

    private int[] alreadyAsked = new int[] { 12 };

    private int[] candidateQuestion = new int[] { 13 };

    /// <summary>
    /// A single id for the choice bubble rather than a spoken array.
    /// </summary>
    private int choice = 14;

    private int[] clientOpinionDR = new int[] { 15, 16 };
    private int[] clientOpinionR = new int[] { 17, 18 };
    private int[] clientOpinionY = new int[] { 19, 20 };
    private int[] clientOpinionG = new int[] { 21, 22 };
    private int[] clientOpinionDG = new int[] { 23, 24 };

    private int[] caughtLying = new int[] { 25 };

    private int[] sameHair = new int[] { 26 };

    private int[] samePositive = new int[] { 27, 28 };
    private int[] sameNegative = new int[] { 29, 30 };

    public override int[] GetDialogueStart() {

        return start;

    }
    /// <summary>
    /// Scores 2 down to -2 map to DG, G, Y, R and DR. Any other value logs and returns the start
    /// array.
    /// </summary>
    public override int[] GetDialogueCandidateOpinion(int score) {

        switch (score) {
            case 2:
                return candidateOpinionDG;
            case 1:
                return candidateOpinionG;
            case 0:
                return candidateOpinionY;
            case -1:
                return candidateOpinionR;
            case -2:
                return candidateOpinionDR;
            default:
                Debug.Log("error with candidate opinion");
                return start;
        }
    }
    /// <summary>
    /// Uses the same score mapping for the client's lines. The fallback for other scores is also
    /// the start array.
    /// </summary>
    public override int[] GetDialogueClientOpinion(int score) {

        switch (score) {
            case 2:
                return clientOpinionDG;
            case 1:
                return clientOpinionG;
            case 0:
                return clientOpinionY;
            case -1:
                return clientOpinionR;
            case -2:
                return clientOpinionDR;
            default:
                Debug.Log("error with candidate opinion");
                return start;

        }
    }

    public override int[] GetDialogueCandidateQuestion() {

        return candidateQuestion;

    }

    public override int[] GetDialogueAlreadyAsked() {

        return alreadyAsked;

    }


    public override int[] GetDialogueCaughtLying() {

        return caughtLying;

    }

    /// <summary>
    /// The judge rates the subject's hairstyle. The result selects an opinion array through the
    /// switches above.
    /// </summary>
    public override int GetScore(Character judge, Character subject) {

        return CharacterScoring.ScoreHairstyle(judge, subject);

    }

    public override int GetChoice() {

        return choice;

    }

    /// <summary>
    /// Always false, so hairstyle conversations take the opinion path and never jump to the
    /// same-style steps.
    /// </summary>
    public override bool SameStyle() {

        return false;

    }

    public override int[] GetSameStyle() {

        return sameHair;

    }

    /// <summary>
    /// true returns samePositive and false returns sameNegative.
    /// </summary>
    public override int[] GetSameStyleReaction(bool positive) {

        if (positive) {

            return samePositive;

        }
        else {

            return sameNegative;

        }

    }




}
