/*
 * Runs the occupation topic of a date conversation as a numbered state machine. dialogueSequence
 * picks a step in NextLine, and lineNumber walks through the array of line ids that the step hands
 * to SayLine. SayLine speaks one id per call through ConversationTools.NextLine; once the array is
 * used up it moves to the next step or to a detour step. StartDialogue must run first to reset
 * state; NextLine is public and speaks at most one line per call. Player choices come back through
 * Choice, and lie outcomes through GoodLie, BadLie or CancelLie. Both endings set
 * hadConversation[4] and hand control back to restaurantFlow.
 */
using UnityEngine;

public class OccupationConversation : MonoBehaviour {

    /// <summary>
    /// Set in Choice at step 5 from jobChoices. Steps 7 and 8 read it for the candidate's score and
    /// the wealth lookup.
    /// </summary>
    private string chosenClientJob = string.Empty;

    public RestaurantFlow restaurantFlow;

    /// <summary>
    /// Built at step 5 with the client's real occupation at index 0. Choice indexes it by the
    /// button number, in the same order as the labels.
    /// </summary>
    private string[] jobChoices;
    private int clientJobScore;
    private int candidateJobScore;

    /// <summary>
    /// Each array below lists line ids that SayLine speaks in order. The suffixes DR, R, Y, G and
    /// DG are used for scores -2, -1, 0, 1 and 2 in the switches at steps 3 and 7.
    /// </summary>
    private int[] start = new int[] { 1, 2 };
    private int[] askedAlready = new int[] { 3 };

    private int[] responceDR = new int[] { 5, 6 };
    private int[] responceR = new int[] { 7, 8 };
    private int[] responceY = new int[] { 9, 10 };
    private int[] responceG = new int[] { 11, 12 };
    private int[] responceDG = new int[] { 13, 14 };

    private int[] moreMoney = new int[] { 15 };
    private int[] loadsAMoney = new int[] { 16 };

    private int[] middle1 = new int[] { 17 };

    private int[] middle2 = new int[] { 19 };

    private int[] reactionDR = new int[] { 20, 21 };
    private int[] reactionR = new int[] { 22, 23 };
    private int[] reactionY = new int[] { 24, 25 };
    private int[] reactionG = new int[] { 26, 27 };
    private int[] reactionDG = new int[] { 28, 29 };

    private int[] sharedJob = new int[] { 30, 31 };

    private int[] money1 = new int[] { 32 };
    private int[] money2 = new int[] { 33 };
    private int[] money3 = new int[] { 34 };
    private int[] money4 = new int[] { 35 };

    private int[] lying = new int[] { 36 };

    /// <summary>
    /// These two are not spoken by SayLine. They are passed to choiceBubble.Populate at steps 2 and
    /// 5.
    /// </summary>
    private int choice1 = 4;
    private int choice2 = 18;

    /// <summary>
    /// Index into the array that the current step is reading. It is reset to 0 whenever the step
    /// changes.
    /// </summary>
    private int lineNumber = 0;
    /// <summary>
    /// Steps 0 to 9 form the main path. Steps 25, 50, 75 and 100 are detours reached by jumps.
    /// </summary>
    private int dialogueSequence = 0;

    public bool talkedAboutBefore = false;

    /// <summary>
    /// SayLine checks these flags only after a step's array is used up, in the order akwardSilence,
    /// skipToEnd, badLiar. The first flag that is true decides where the dialogue goes.
    /// </summary>
    private bool skipToEnd = false;
    private bool badLiar = false;
    private bool akwardSilence = false;

    /// <summary>
    /// Resets every step counter and flag so the same component can run the topic again. It then
    /// speaks the first line immediately.
    /// </summary>
    public void StartDialogue() {

        dialogueSequence = 0;
        lineNumber = 0;

        badLiar = false;
        skipToEnd = false;
        akwardSilence = false;

        // EndOfDialogue and AkwardSilence set this entry, so a repeat conversation with the same
        // candidate takes the short path at step 0.
        talkedAboutBefore = Top.candidate.hadConversation[4];

        ConversationTools.NewConversation(ref ConversationData.occupation, this.gameObject);

        ConversationTools.chosenCandidateJob = Top.candidate.occupation;
        // occupationDictionary maps a job key to its row in occupations. Column 16 of that row is
        // published as the job's article.
        int articleColumn = 16;
        ConversationTools.chosenCandidateJobArticle = CharacterData.occupations[(int) CharacterData.occupationDictionary[Top.candidate.occupation]][articleColumn];


        NextLine();
    }

    /// <summary>
    /// Example with start = {1, 2}: the first call says 1 and the second says 2. A third call finds
    /// lineNumber 2 past the end and, with no flag set, moves on to step 1.
    /// </summary>
    private void SayLine(int[] arrayUsed) {

        if (lineNumber < arrayUsed.Length) {
            ConversationTools.NextLine(arrayUsed[lineNumber]);
            lineNumber++;
        }
        else if (akwardSilence) {
            dialogueSequence = 75;
            lineNumber = 0;
            NextLine();
        }
        else if (skipToEnd) {
            dialogueSequence = 100;
            lineNumber = 0;
            NextLine();
        }
        else if (badLiar) {
            // badLiar is cleared before the jump so the lying detour fires only once. Step 50 then
            // sets skipToEnd so that its lines end the dialogue.
            badLiar = false;
            dialogueSequence = 50;
            lineNumber = 0;
            NextLine();
        }
        else {
            NextSequence();
        }

    }

    /// <summary>
    /// Calls NextLine straight away, so the next step's first line or action happens in the same
    /// call.
    /// </summary>
    private void NextSequence() {
        dialogueSequence++;
        lineNumber = 0;
        NextLine();
    }

    public void NextLine() {

        switch (dialogueSequence) {

            case 0:

                if (talkedAboutBefore && lineNumber > 0) {
                    dialogueSequence = 25;
                    lineNumber = 0;
                    NextLine();
                    break;
                }

                SayLine(start);

                break;

            case 1:

                // If both have the same job, sharedJob is spoken and skipToEnd makes it end the
                // dialogue. Otherwise a money line is spoken only for success level 3 or 4 when
                // the client is impressed by money. In every other case the dialogue goes straight
                // to step 2.
                if (Top.client.occupation == Top.candidate.occupation) {

                    SayLine(sharedJob);
                    skipToEnd = true;

                }
                else if (Top.candidate.successLevel == 3 && Top.client.impressedByMoney) {

                    SayLine(moreMoney);

                }
                else if (Top.candidate.successLevel == 4 && Top.client.impressedByMoney) {

                    SayLine(loadsAMoney);

                }
                else {

                    NextSequence();

                }

                break;

            case 2:

                // Scores the candidate's job from the client's side and opens the choice bubble.
                // The dialogue waits here until Choice is called.
                candidateJobScore = CharacterScoring.ScoreJob(Top.candidate.occupation, Top.client);
                ConversationTools.choiceBubble.Populate(candidateJobScore, this.gameObject, choice1);

                break;

            case 3:

                if (lineNumber == 1 && badLiar) {

                    SayLine(lying);

                }
                else {

                    // Uses the score of the button the player pressed, which can be a lie. Any
                    // value outside -2 to 2 only prints and leaves the step as it is.
                    switch (ConversationTools.choiceBubble.chosenButtonScore) {
                        case 2:
                            SayLine(responceDG);
                            break;
                        case 1:
                            SayLine(responceG);
                            break;
                        case 0:
                            SayLine(responceY);
                            break;
                        case -1:
                            SayLine(responceR);
                            break;
                        case -2:
                            SayLine(responceDR);
                            break;
                        default:
                            print("error in job category");
                            break;
                    }

                }

                break;

            case 4:

                // Three or more strikes end the topic before the client's half of the exchange.
                if (restaurantFlow.dateScoring.candidateStrikes >= 3) {
                    EndOfDialogue();
                }
                else {
                    SayLine(middle1);
                }

                break;

            case 5:

                // Offers the client's real job plus two random jobs, worded for the client's
                // gender. correctList marks only index 0 as the true answer.
                jobChoices = new string[3];

                jobChoices[0] = Top.client.occupation;

                // On the first call jobChoices[1] is still null, so only the client's and
                // candidate's jobs are excluded. The second call also excludes the first random
                // pick, so all three entries differ.
                jobChoices[1] = RandomJob(jobChoices);
                jobChoices[2] = RandomJob(jobChoices);

                bool[] correctList = { true, false, false };

                string[] jobString = new string[3];

                jobString[0] = InterestOccupation.GetOccupationString(jobChoices[0], (Gender)Top.client.genderNumber, false);
                jobString[1] = InterestOccupation.GetOccupationString(jobChoices[1], (Gender)Top.client.genderNumber, false);
                jobString[2] = InterestOccupation.GetOccupationString(jobChoices[2], (Gender)Top.client.genderNumber, false);
    

                ConversationTools.choiceBubble.Populate(ref jobString, ref correctList, this.gameObject, choice2);

                break;

            case 6:

                SayLine(middle2);

                break;

            case 7:

                // Scores the job the player picked, true or not, from the candidate's side.
                clientJobScore = CharacterScoring.ScoreJob(chosenClientJob, Top.candidate);

                switch (clientJobScore) {
                    case 2:
                        SayLine(reactionDG);
                        break;
                    case 1:
                        SayLine(reactionG);
                        break;
                    case 0:
                        SayLine(reactionY);
                        break;
                    case -1:
                        SayLine(reactionR);
                        break;
                    case -2:
                        SayLine(reactionDR);
                        break;
                    default:
                        print("error in job category");
                        break;
                }

                break;

            case 8:

                // Column 1 gives wealth. When the candidate is impressed by money and wealth is 3
                // or 4, a score of 1 or more picks money1 or money3, and a lower score picks
                // money2 or money4. Any other case goes straight to step 9.
                int clientWealth = WealthScore( chosenClientJob );

                if (clientJobScore >= 1) {

                    if (clientWealth == 3 && Top.candidate.impressedByMoney) {

                        SayLine(money1);

                    }
                    else if (clientWealth == 4 && Top.candidate.impressedByMoney) {

                        SayLine(money3);

                    }
                    else {

                        NextSequence();

                    }

                }
                else {

                    if (clientWealth == 3 && Top.candidate.impressedByMoney) {

                        SayLine(money2);

                    }
                    else if (clientWealth == 4 && Top.candidate.impressedByMoney) {

                        SayLine(money4);

                    }
                    else {

                        NextSequence();
                    
                    }
                }

                break;

            // Normal end of the main path.
            case 9:

                EndOfDialogue();

                break;

            // Reached only from step 0. skipToEnd is set after the first line, so once
            // askedAlready is used up the dialogue goes to step 100.
            case 25:

                SayLine(askedAlready);

                skipToEnd = true;

                break;

            case 50:

                SayLine(lying);

                skipToEnd = true;

                break;

            // Reached only from SayLine when akwardSilence is true.
            case 75:

                AkwardSilence();

                break;

            case 100:

                EndOfDialogue();

                break;

            default:
                print("error in conversation sequence");
                break;





        }

    }

    /// <summary>
    /// Marks the topic as discussed, then hands over to restaurantFlow's awkward-silence handling
    /// instead of MoveFlowOn.
    /// </summary>
    public void AkwardSilence() {
        print("Akward");
        Top.candidate.hadConversation[4] = true;
        restaurantFlow.AkwardSilence();
    }

    /// <summary>
    /// Setting hadConversation[4] is what makes the next StartDialogue for this candidate take the
    /// already-asked path.
    /// </summary>
    public void EndOfDialogue() {
        Top.candidate.hadConversation[4] = true;
        restaurantFlow.MoveFlowOn();
    }

    /// <summary>
    /// Moves from step 2 to step 3, where the reply uses the score of the chosen button.
    /// </summary>
    public void Truth() {

        NextSequence();

    }

    /// <summary>
    /// Does not advance the dialogue. The wheel of fortune is given this gameObject, and the
    /// dialogue resumes through GoodLie or BadLie.
    /// </summary>
    public void Lie() {

        restaurantFlow.wheelOfFortune.Populate(this.gameObject);

    }

    /// <summary>
    /// Continues as if the lie worked. Step 3 then reacts to the score the player chose, and step 7
    /// to the job the player chose.
    /// </summary>
    public void GoodLie() {

        NextSequence();

    }

    /// <summary>
    /// Sets badLiar before advancing. From step 2, the lying detour comes on step 3's second call.
    /// From step 5, it comes once middle2 is used up.
    /// </summary>
    public void BadLie() {

        badLiar = true;
        NextSequence();

    }

    /// <summary>
    /// Shows the choice bubble again at steps 2 and 5 so another answer can be picked. At any other
    /// step it does nothing.
    /// </summary>
    public void CancelLie() {

        switch (dialogueSequence) {

            case 2:

                NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);

                break;

            case 5:

                NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);

                break;

        }

    }

    /// <summary>
    /// At step 2, the truth button goes to Truth and any other button to Lie. At step 5, the picked
    /// job is recorded and only a wrong job goes through the wheel of fortune.
    /// </summary>
    public void Choice() {

        switch (dialogueSequence) {

            case 2:

                if (restaurantFlow.choiceBubble.chosenButtonTruth) {

                    Truth();

                }
                else {

                    Lie();

                }

                break;

            case 5:
                    // The article is looked up for the picked job the same way as in
                    // StartDialogue, so lines can name it.
                    chosenClientJob = jobChoices[restaurantFlow.choiceBubble.chosenButtonNumber];
                    ConversationTools.chosenClientJob = chosenClientJob;
                    int articleColumn = 16;
                    ConversationTools.chosenClientJobArticle = CharacterData.occupations[(int)CharacterData.occupationDictionary[chosenClientJob]][articleColumn];

                    if (chosenClientJob != Top.client.occupation) {

                        restaurantFlow.wheelOfFortune.Populate(this.gameObject);

                    }
                    else {

                        NextSequence();

                    }

                break;

        }

    }

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so rows 1 to Length-1 are drawn and row 0
    /// never is. For example, with 5 rows a value from 1 to 4 is drawn. The method recurses until
    /// the draw differs from the candidate's job and both entries of otherJobs.
    /// </summary>
    private string RandomJob(string[] otherJobs) {

        int random = UnityEngine.Random.Range(1, CharacterData.occupations.Length);

        string randomJob = CharacterData.occupations[random][0];

        if (randomJob == Top.candidate.occupation || randomJob == otherJobs[0] || randomJob == otherJobs[1]) {

            return RandomJob(otherJobs);

        }
        else {
            return randomJob;
        }

        

    }

    /// <summary>
    /// Parses column 1 of the job's row as an int. int.Parse throws FormatException if that text is
    /// not a number.
    /// </summary>
    private int WealthScore(string job) {

        int wealth = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[job]][1]);

        return wealth;

    }

}
