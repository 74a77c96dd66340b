/*
 * Runs a personality-question topic for one of five categories, each tied to one trait flag on
 * client and candidate. StartDialogue picks the category table, draws a random question, and
 * derives the candidate's answer from its flag. It also builds voice-specific reply texts,
 * publishes everything to ConversationTools, and sets up the personality icons. NextLine then
 * steps through a numbered state machine, where SayLine speaks one line id per call. When the two
 * traits differ, the player picks the client's answer in the choice bubble. A false answer goes
 * through the wheel of fortune and returns through GoodLie or BadLie. Both endings hide the icons
 * and set hadConversation[7 + category].
 */
using UnityEngine;

public class PersonalityConversation : MonoBehaviour {

    /// <summary>
    /// Ranges from 1 to 5. It is used minus one to index talkedAboutBefore, personalityRevealed and
    /// the icons, and plus seven to index hadConversation.
    /// </summary>
    public int personalityCategory;

    

    /// <summary>
    /// Each row holds a question key in column 0. Row 0 is never drawn.
    /// </summary>
    private string[][] categoryData;

    private string question = string.Empty;
    private string answerA = string.Empty;
    private string answerB = string.Empty;


    /// <summary>
    /// A true trait flag corresponds to answer A and false to answer B, for both sides.
    /// </summary>
    private bool clientPersonality = false;
    /// <summary>
    /// The answer the client gives in this conversation. It equals clientPersonality unless the
    /// player lied in Choice.
    /// </summary>
    private bool clientPersonalityChoice = false;
    private string clientAnswer = string.Empty;

    private bool candidatePersonality = false;
    private string candidateAnswer = string.Empty;

    /// <summary>
    /// Reply texts in the candidate's voice. Which pair is built depends on the candidate's own
    /// answer.
    /// </summary>
    private string positiveResponce = string.Empty;
    private string negativeResponce = string.Empty;

    /// <summary>
    /// Suffixes a, b and c on this key give the question, answer A and answer B.
    /// </summary>
    private string questionHash = string.Empty;

    /// <summary>
    /// The A keys are used when the candidate answers A, and the B keys otherwise. Each key gets a
    /// voice letter appended in getResponce.
    /// </summary>
    private string responceAPosHash = string.Empty;
    private string responceANegHash = string.Empty;
    private string responceBPosHash = string.Empty;
    private string responceBNegHash = string.Empty;

    public RestaurantFlow restaurantFlow;

    /// <summary>
    /// Line id arrays that SayLine reads in order.
    /// </summary>
    private int[] start1 = new int[] { 1, 2, 3 };
    private int[] start2 = new int[] { 4 };
    private int[] start3 = new int[] { 5, 6 };

    private int[] answer = new int[] { 8 };

    private int choice1 = 7;

    private int[] personalityPositive = new int[] { 9 };
    private int[] personalityNegative = new int[] { 11 };

    /// <summary>
    /// Only one entry of each is chosen per call, at random, at step 6.
    /// </summary>
    private int[] clientReactionG = new int[] { 10, 15, 16, 17, 18 };

    private int[] clientReactionR = new int[] { 12, 19, 20, 21, 22 };

    /// <summary>
    /// Mirrors hadConversation[8] to [12], with index personalityCategory - 1.
    /// </summary>
    public bool[] talkedAboutBefore = new bool[5];

    private int[] sharedBefore = new int[] { 13 };

    private int[] lying = new int[] { 14 };

    private int lineNumber = 0;
    private int dialogueSequence = 0;

    private bool badLiar = false;
    private bool skipToEnd = false;
    private bool akwardSilence = false;
    /// <summary>
    /// Once set, every SayLine call also moves the step forward afterwards without speaking from
    /// the new step.
    /// </summary>
    private bool forceNextSequence = false;

    /// <summary>
    /// Must run before NextLine. It resets flags, loads the category data, prepares the texts and
    /// icons, and speaks the first line.
    /// </summary>
    public void StartDialogue(int category) {

        dialogueSequence = 0;
        lineNumber = 0;

        badLiar = false;
        skipToEnd = false;
        akwardSilence = false;
        forceNextSequence = false;

        // Category 1 reads index 8 and category 5 reads index 12. This matches the index that
        // EndOfDialogue writes, 7 + category.
        talkedAboutBefore[0] = Top.candidate.hadConversation[8];
        talkedAboutBefore[1] = Top.candidate.hadConversation[9];
        talkedAboutBefore[2] = Top.candidate.hadConversation[10];
        talkedAboutBefore[3] = Top.candidate.hadConversation[11];
        talkedAboutBefore[4] = Top.candidate.hadConversation[12];
        

        ConversationTools.NewConversation(ref ConversationData.personality, this.gameObject);

        personalityCategory = category;
        Debug.LogWarning("Category: " + category);

        // Each category sets its question table, the trait flag of both sides, and the four reply
        // key prefixes.
        switch (category) {
            case 1:
                categoryData = ConversationData.active_relaxed;

                clientPersonality = Top.client.pActive;
                candidatePersonality = Top.candidate.pActive;

                responceAPosHash = "#presponse01";
                responceANegHash = "#presponse02";
                responceBPosHash = "#presponse03";
                responceBNegHash = "#presponse04";
                break;
            case 2:
                categoryData = ConversationData.controlled_carefree;

                clientPersonality = Top.client.pControl;
                candidatePersonality = Top.candidate.pControl;

                responceAPosHash = "#presponse05";
                responceANegHash = "#presponse06";
                responceBPosHash = "#presponse07";
                responceBNegHash = "#presponse08";
                break;
            case 3:
                categoryData = ConversationData.introvert_extrovert;

                clientPersonality = Top.client.pIntro;
                candidatePersonality = Top.candidate.pIntro;

                responceAPosHash = "#presponse09";
                responceANegHash = "#presponse10";
                responceBPosHash = "#presponse11";
                responceBNegHash = "#presponse12";
                break;
            case 4:
                categoryData = ConversationData.oldschool_newschool;

                clientPersonality = Top.client.pOld;
                candidatePersonality = Top.candidate.pOld;

                responceAPosHash = "#presponse13";
                responceANegHash = "#presponse14";
                responceBPosHash = "#presponse15";
                responceBNegHash = "#presponse16";
                break;
            case 5:
                categoryData = ConversationData.romantic_spicy;

                clientPersonality = Top.client.pRom;
                candidatePersonality = Top.candidate.pRom;

                responceAPosHash = "#presponse17";
                responceANegHash = "#presponse18";
                responceBPosHash = "#presponse19";
                responceBNegHash = "#presponse20";

                Debug.LogWarning("Rom/Spicy: " + Top.candidate.hadConversation[12]);

                break;
            default:
                Debug.LogWarning("error in category");
                break;
        }

        // Int Random.Range excludes the maximum, so a table of 4 rows yields row 1, 2 or 3.
        int selection = UnityEngine.Random.Range(1, categoryData.Length);

        questionHash = categoryData[selection][0];

        question = ConversationData.gameText[questionHash + "a"];
        answerA = ConversationData.gameText[questionHash + "b"];
        answerB = ConversationData.gameText[questionHash + "c"];

        // The candidate always answers truthfully from its own flag. Only the reply pair matching
        // that answer is built.
        if (candidatePersonality) {

            candidateAnswer = answerA;

            positiveResponce = getResponce(responceAPosHash);

            negativeResponce = getResponce(responceANegHash);

        }
        else {

            candidateAnswer = answerB;

            positiveResponce = getResponce(responceBPosHash);

            negativeResponce = getResponce(responceBNegHash);

        }

        ConversationTools.personalityQuestion = question;
        ConversationTools.personalityAnswerA = answerA;
        ConversationTools.personalityAnswerB = answerB;
        ConversationTools.personalityCandidateAnswer = candidateAnswer;
        ConversationTools.personalityPositive = positiveResponce;
        ConversationTools.personalityNegative = negativeResponce;

        // Icons are filled and set up before Enter. Enter runs only for a side not already
        // displayed, so a second topic does not replay it.
        restaurantFlow.clientPersIcons.Fill(Top.client);
        restaurantFlow.candidatePersIcons.Fill(Top.candidate);

        InitialIconSetup();

        if (!restaurantFlow.clientPersIcons.Displayed) {
            restaurantFlow.clientPersIcons.Enter();
        }
        if (!restaurantFlow.candidatePersIcons.Displayed) {
            restaurantFlow.candidatePersIcons.Enter();
        }

        NextLine();

    }

    /// <summary>
    /// Appends a to e for speechVoice 0 to 4. For example, "#presponse01" with voice 2 becomes
    /// "#presponse01c". Any other voice adds no letter.
    /// </summary>
    private string getResponce(string responceHash) {

        string tone = string.Empty;

        if (Top.candidate.speechVoice == 0) {

            tone = "a";

        }
        else if (Top.candidate.speechVoice == 1) {

            tone = "b";

        }
        else if (Top.candidate.speechVoice == 2) {

            tone = "c";

        }
        else if (Top.candidate.speechVoice == 3) {

            tone = "d";

        }
        else if (Top.candidate.speechVoice == 4) {

            tone = "e";

        }

        return ConversationData.gameText[responceHash + tone];

    }


    /// <summary>
    /// Same flow as in the other conversations. The forceNextSequence check runs after whichever
    /// branch executed.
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
            badLiar = false;
            dialogueSequence = 50;
            lineNumber = 0;
            NextLine();
        }
        else {
            NextSequence();
        }

        // Only step 6 sets this flag, and there lineNumber is always inside the array. So the
        // speaking branch has already run and no jump is doubled.
        if (forceNextSequence) {
            print("force next");
            dialogueSequence++;
            lineNumber = 0;
        }

    }

    private void NextSequence() {
        dialogueSequence++;
        lineNumber = 0;
        NextLine();
    }

    public void NextLine() {

        switch (dialogueSequence) {

            // Each start array is spoken in full before the next step.
            case 0:

                SayLine(start1);

                break;

            case 1:

                // A category discussed before gets sharedBefore and then ends through skipToEnd,
                // so it never reaches the question.
                if (talkedAboutBefore[personalityCategory - 1]) {

                    SayLine(sharedBefore);
                    skipToEnd = true;

                }
                else {

                    SayLine(start2);

                }

                break;

            case 2:

                // Reveals the candidate's trait for this category and compares both icons before
                // start3 is spoken.
                restaurantFlow.candidatePersIcons.Reveal(Top.candidate, personalityCategory);
                restaurantFlow.clientPersIcons.ComparePersonality(personalityCategory - 1);
                restaurantFlow.candidatePersIcons.ComparePersonality(personalityCategory - 1);

                restaurantFlow.clientPersIcons.StopPulse();
                restaurantFlow.candidatePersIcons.StopPulse();

                SayLine(start3);

                break;

            case 3:

                // When both traits match, there is nothing to lie about, so the client's answer is
                // set directly and the bubble is skipped. Otherwise the dialogue waits for Choice.
                if (clientPersonality == candidatePersonality) {

                    clientPersonalityChoice = clientPersonality;

                    if (clientPersonalityChoice) {
                        clientAnswer = answerA;
                        ConversationTools.personalityClientAnswer = clientAnswer;
                    }
                    else {
                        clientAnswer = answerB;
                        ConversationTools.personalityClientAnswer = clientAnswer;
                    }

                    NextSequence();

                }
                else {
                     // The choice bubble receives the category, the client's real trait and the
                     // question key so it can offer both answers.
                     restaurantFlow.choiceBubble.Populate(personalityCategory, clientPersonality, questionHash, this.gameObject, choice1);
                }
                 

                break;

            case 4:

                SayLine(answer);

                break;

            case 5:

                // Compares the candidate with the answer the client gave, not the client's real
                // trait, so a successful lie can turn a mismatch positive.
                if (candidatePersonality == clientPersonalityChoice) {
                    SayLine(personalityPositive);
                }
                else {
                    SayLine(personalityNegative);
                }

                break;

            case 6:

                // Example: the first call at this step speaks one random reaction and only then
                // sets forceNextSequence. The second call speaks another random reaction and the
                // flag moves the step to 7, so a third call ends the dialogue.
                int[] reactionArray = null;

                if (candidatePersonality == clientPersonalityChoice) {
                    reactionArray = clientReactionG;
                }
                else {
                    reactionArray = clientReactionR;
                }

                // Picks the start index at random, so SayLine speaks that single entry.
                lineNumber = UnityEngine.Random.Range(0, reactionArray.Length);

                SayLine(reactionArray);

                // Set after SayLine, so it takes effect from the next SayLine call.
                forceNextSequence = true;

                break;

            case 7:

                EndOfDialogue();

                break;

            // After BadLie from step 3, the answer line at step 4 is spoken first. Once that array
            // is used up, the badLiar branch lands here, and skipToEnd sends the dialogue to step
            // 100 after the lying line.
            case 50:

                skipToEnd = true;

                SayLine(lying);

                break;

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
    /// Hides both icon sets and marks the category as discussed before handing over to
    /// restaurantFlow.
    /// </summary>
    public void AkwardSilence() {
        print("Akward");
        restaurantFlow.clientPersIcons.Exit();
        restaurantFlow.candidatePersIcons.Exit();
        // Category 1 writes index 8, matching what StartDialogue reads into talkedAboutBefore[0].
        Top.candidate.hadConversation[7 + personalityCategory] = true;
        restaurantFlow.AkwardSilence();
    }

    /// <summary>
    /// Same bookkeeping as AkwardSilence, but the flow continues through MoveFlowOn.
    /// </summary>
    public void EndOfDialogue() {
        print("EndOfDialogue");
        restaurantFlow.clientPersIcons.Exit();
        restaurantFlow.candidatePersIcons.Exit();
        Top.candidate.hadConversation[7 + personalityCategory] = true;
        restaurantFlow.MoveFlowOn();
    }

    /// <summary>
    /// Continues from step 3 to step 4 with the false answer already stored by Choice.
    /// </summary>
    public void GoodLie() {

        NextSequence();

    }

    /// <summary>
    /// Sets badLiar so the end of step 4's line array diverts to the lying detour at step 50.
    /// </summary>
    public void BadLie() {

        badLiar = true;
        NextSequence();

    }

    /// <summary>
    /// Reshows the choice bubble only at step 3, where the question choice was made.
    /// </summary>
    public void CancelLie() {

        switch (dialogueSequence) {

            case 3:

                NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);

                break;

        }

    }

    /// <summary>
    /// The truth button gives the client's real answer and advances. Any other button stores the
    /// opposite answer and waits on the wheel of fortune.
    /// </summary>
    public void Choice() {

        if (restaurantFlow.choiceBubble.chosenButtonTruth) {

            clientPersonalityChoice = clientPersonality;

            if (clientPersonalityChoice) {
                clientAnswer = answerA;
                ConversationTools.personalityClientAnswer = clientAnswer;
            }
            else {
                clientAnswer = answerB;
                ConversationTools.personalityClientAnswer = clientAnswer;
            }

            NextSequence();

        }
        else {

            // The false answer is stored before the wheel opens, so step 4 and step 5 use it if
            // GoodLie follows.
            clientPersonalityChoice = !clientPersonality;

            if (clientPersonalityChoice) {
                clientAnswer = answerA;
                ConversationTools.personalityClientAnswer = clientAnswer;
            }
            else {
                clientAnswer = answerB;
                ConversationTools.personalityClientAnswer = clientAnswer;
            }

            restaurantFlow.wheelOfFortune.Populate(this.gameObject);

        }

    }

    /// <summary>
    /// Clears the icon backings on both sides before marking this category.
    /// </summary>
    private void InitialIconSetup() {

        restaurantFlow.clientPersIcons.TurnOffBackings();
        restaurantFlow.candidatePersIcons.TurnOffBackings();

        // An unrevealed trait makes the category's icons pulse until step 2 stops them. An already
        // revealed trait is compared straight away.
        if (!Top.candidate.personalityRevealed[personalityCategory - 1]) {

            restaurantFlow.clientPersIcons.PulseIcon(personalityCategory - 1);
            restaurantFlow.candidatePersIcons.PulseIcon(personalityCategory - 1);

        }
        else {

            restaurantFlow.clientPersIcons.ComparePersonality(personalityCategory - 1);
            restaurantFlow.candidatePersIcons.ComparePersonality(personalityCategory - 1);

        }

    }

}
