/*
 * Runs an appearance topic for hairstyle, face or clothes with the same step and line pattern as
 * the other conversations. All line ids, scoring and the choice id come from a data provider
 * created for the chosen category. Before speaking, dialogueLineOffset is set from a character, so
 * that the face category can use the next line id for genderNumber 1. A same-style branch at steps
 * 10 to 12 runs when the provider reports matching styles. The ending marks the category's
 * hadConversation entry.
 */
using UnityEngine;

public class PhysicalAppearanceConversation : MonoBehaviour {

    public RestaurantFlow restaurantFlow;

    /// <summary>
    /// A new provider is created on each StartDialogue for the category in use.
    /// </summary>
    private PhysicalAppearanceDataProvider dataProvider;

    private int lineNumber = 0;
    private int dialogueSequence = 0;
    /// <summary>
    /// Drawn at random on each start. It chooses the positive or negative reaction at step 11.
    /// </summary>
    private bool likeSamePhysical;
    private bool talkedAboutBefore;

    private bool badLiar = false;
    private bool skipToEnd = false;

    /// <summary>
    /// clientTrueScore is the client's real score of the candidate. clientResponseScore is the
    /// score the player picked, so a difference between them means a lie.
    /// </summary>
    private int clientResponseScore;
    private int clientTrueScore;

    /// <summary>
    /// 14 for hairstyle, 13 for face and 15 for clothes.
    /// </summary>
    private int hadConversationIndex;

    private int currentCategory;

    /// <summary>
    /// Added to every line id in SayLine. It is 1 only in the face category for a character with
    /// genderNumber 1, and 0 otherwise.
    /// </summary>
    private int dialogueLineOffset;

    /// <summary>
    /// Resets state, sets up the category's conversation data and provider, reads whether this was
    /// discussed before, and speaks the first line.
    /// </summary>
    public void StartDialogue(int category) {

        likeSamePhysical = ToolBox.RandomBool();

        lineNumber = 0;
        dialogueSequence = 0;
        dialogueLineOffset = 0;

        badLiar = false;
        skipToEnd = false;

        currentCategory = category;

        // The face category also publishes facial hair and make-up texts before any line needs
        // them.
        switch (category) {
            case 1:
                ConversationTools.NewConversation(ref ConversationData.hairstyle, this.gameObject);
                dataProvider = new PhysicalAppearanceDataProviderHairstyle();
                hadConversationIndex = 14;
                break;
            case 2:
                ConversationTools.NewConversation(ref ConversationData.face, this.gameObject);
                dataProvider = new PhysicalAppearanceDataProviderFace();
                hadConversationIndex = 13;
                SetupFaceDecorationStrings();
                break;
            case 3:
                ConversationTools.NewConversation(ref ConversationData.clothes, this.gameObject);
                dataProvider = new PhysicalAppearanceDataProviderClothes();
                hadConversationIndex = 15;
                break;

            default:
                print("error in physical appearance convo");
                break;

        }

        //  Has the candidate talked about this before?
        talkedAboutBefore = Top.candidate.hadConversation[hadConversationIndex];

        NextLine();

    }


    /// <summary>
    /// Unlike the other conversations, badLiar is checked before skipToEnd here, and there is no
    /// awkward-silence branch.
    /// </summary>
    private void SayLine(int[] arrayUsed) {

        if (lineNumber < arrayUsed.Length) {

            // Example: in the face category with a genderNumber 1 character, id n is sent as n +
            // 1.
            int adjustedLine = arrayUsed[lineNumber] + dialogueLineOffset;
            ConversationTools.NextLine(adjustedLine);
            lineNumber++;
        }
        else if (badLiar) {

            // Cleared so step 50 runs once. Step 50 then sets skipToEnd so the dialogue ends after
            // it.
            badLiar = false;
            dialogueSequence = 50;
            lineNumber = 0;
            NextLine();

        }
        else if (skipToEnd) {

            dialogueSequence = 100;
            lineNumber = 0;
            NextLine();
        }
        else {
            NextSequence();
        }

    }

    private void NextSequence() {
        dialogueSequence++;
        lineNumber = 0;
        NextLine();
    }

    public void NextLine() {

        switch (dialogueSequence) {

            case 0:

                // The offset is refreshed from the relevant character before each SayLine. The
                // client is used for the start and the candidate's opinion, and the candidate for
                // the question and the client's opinion.
                SetDialogueLineOffset(Top.client);
                SayLine(dataProvider.GetDialogueStart());

                break;

            case 1:

                if (talkedAboutBefore) {

                    SetDialogueLineOffset(Top.client);
                    SayLine(dataProvider.GetDialogueAlreadyAsked());

                    skipToEnd = true;

                }
                else {

                    // Matching styles skip the opinion exchange and jump to the same-style path at
                    // step 10.
                    if (dataProvider.SameStyle()) {

                        dialogueSequence = 10;
                        lineNumber = 0;
                        NextLine();
                        break;

                    }

                    // The candidate judges the client, and that score picks the opinion array.
                    SetDialogueLineOffset(Top.client);

                    int candidateScore = dataProvider.GetScore(Top.candidate, Top.client);

                    SayLine(dataProvider.GetDialogueCandidateOpinion(candidateScore));

                }

                break;

            case 2:

                // Three or more strikes end the topic before the client is asked.
                if (restaurantFlow.dateScoring.candidateStrikes >= 3) {
                    EndOfDialogue();
                }
                else {
                    SetDialogueLineOffset(Top.candidate);
                    SayLine(dataProvider.GetDialogueCandidateQuestion());
                }

                break;

            case 3:

                // The client's real opinion is fixed before the bubble opens. Choice compares the
                // picked score against it.
                clientTrueScore = dataProvider.GetScore( Top.client, Top.candidate);

                restaurantFlow.choiceBubble.Populate(clientTrueScore, this.gameObject, dataProvider.GetChoice());

                break;

            case 4:

                // After BadLie, the first line still comes from the client-opinion array. For the
                // hairstyle provider, caughtLying has one entry, so the call at lineNumber 1 goes
                // through the badLiar branch to step 50.
                if (lineNumber == 1 && badLiar) {

                    SayLine(dataProvider.GetDialogueCaughtLying());

                }
                else {

                    SetDialogueLineOffset(Top.candidate);
                    SayLine(dataProvider.GetDialogueClientOpinion(clientResponseScore));

                }

                break;

            case 5:

                EndOfDialogue();

                break;

            case 10:

                // No offset is set on this path, so the value from step 0 still applies.
                SayLine(dataProvider.GetSameStyle());

                break;

            case 11:

                // likeSamePhysical was drawn in StartDialogue.
                SayLine(dataProvider.GetSameStyleReaction(likeSamePhysical));

                break;

            case 12:

                EndOfDialogue();

                break;


            case 50:

                // The offset is reset to 0, so the caught-lying ids are sent unchanged.
                skipToEnd = true;

                dialogueLineOffset = 0;

                SayLine(dataProvider.GetDialogueCaughtLying());

                break;

            case 100:

                EndOfDialogue();

                break;

        }

    }

    /// <summary>
    /// Marks this category as discussed so a later StartDialogue takes the already-asked path.
    /// </summary>
    public void EndOfDialogue() {

        Top.candidate.hadConversation[hadConversationIndex] = true;
        restaurantFlow.MoveFlowOn();

    }

    public void GoodLie() {

        NextSequence();

    }

    public void BadLie() {

        badLiar = true;
        NextSequence();

    }

    /// <summary>
    /// Reshows the choice bubble at whatever step the dialogue is in.
    /// </summary>
    public void CancelLie() {

        NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);

    }


    /// <summary>
    /// Only a score that differs from the client's true score is treated as a lie and sent to the
    /// wheel of fortune.
    /// </summary>
    public void Choice() {

        clientResponseScore = restaurantFlow.choiceBubble.chosenButtonScore;

        if (clientResponseScore == clientTrueScore) {

            NextSequence();

        }
        else {

            restaurantFlow.wheelOfFortune.Populate(this.gameObject);

        }

    }

    /// <summary>
    /// genderNumber 0 uses column 20 of the facial hair row, and 1 uses column 22 of the make-up
    /// row, each as a text key. Any other gender publishes nothing for that side.
    /// </summary>
    private void SetupFaceDecorationStrings() {

        if (Top.client.genderNumber == 0) {

            string hairHash = CharacterData.facial_hair[Top.client.facial_hair][20];

            ConversationTools.clientFacialHair = ConversationData.gameText[hairHash];

        }
        else if (Top.client.genderNumber == 1) {

            string makeupHash = CharacterData.make_up[Top.client.make_up][22];

            ConversationTools.clientMakeUp = ConversationData.gameText[makeupHash];

        }

        if (Top.candidate.genderNumber == 0) {

            string hairHash = CharacterData.facial_hair[Top.candidate.facial_hair][20];

            ConversationTools.candidateFacialHair = ConversationData.gameText[hairHash];

        }
        else if (Top.candidate.genderNumber == 1) {

            string makeupHash = CharacterData.make_up[Top.candidate.make_up][22];

            ConversationTools.candidateMakeUp = ConversationData.gameText[makeupHash];

        }

    }

    /// <summary>
    /// A null character gives offset 0, and categories other than 2 also give 0.
    /// </summary>
    private void SetDialogueLineOffset(Character character) {

        if (character == null) {

            dialogueLineOffset = 0;

        }
        else if (currentCategory == 2) {


            // Only genderNumber 0 and 1 are handled. Any other value keeps the previous offset.
            if (character.genderNumber == 0) {

                dialogueLineOffset = 0;

            }
            else if (character.genderNumber == 1) {

                dialogueLineOffset = 1;

            }
        }
        else{
            
           dialogueLineOffset = 0;

        }


    }



}
