/*
 * Runs the salon screen, where the player spends coins and clock time to restyle the client before
 * a date, picks a gift and inspects the candidate. Populate must run first because it allocates
 * the cost arrays and three mannequin Characters cloned from the client. Each option screen
 * re-imports the client into those mannequins, rerolls one feature toward currentStereotypeNumber
 * with CharacterScoring as the filter, shows them on mannequinBody and prices them through
 * FillPrices. A Choice method or the public ShowFinalChoice overload then stages a preview, and
 * Confirm charges for it, copies it into Top.client and resets the mannequins. choiceScreen and
 * resetConversationNumber carry the chosen option screen through to the Kitty tip, the analytics
 * label and the conversation reset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity component whose public fields are serialized references; the screen's flow is driven
/// entirely by the public methods below being called from UI events.
/// </summary>
public class SalonScreen : MonoBehaviour
{
    /// <summary>
    /// Used here only for its audio source, money sound, vocal tools and NextScreen.
    /// </summary>
    public FlowDatingAgency flowDatingAgency;

    /// <summary>
    /// Reset in Populate, charged time in Confirm, and read through timeLeft in NextAreaInFlow; its
    /// parent object is hidden while the gift list is open.
    /// </summary>
    public SalonClock clock;

    // Audio
    public AudioSource audioSource;
    /// <summary>
    /// PokeClient picks index 0 or 1 at random, so this array needs at least two clips.
    /// </summary>
    public AudioClip[] pokeSFX;
    /// <summary>
    /// Indexed through ClipSFX, which returns values from clips, so this array needs at least three
    /// entries.
    /// </summary>
    public AudioClip[] selectSFX;
    public AudioClip[] sortSFX;
    public AudioClip backSFX;
    public AudioClip tipSFX;
    public AudioClip chooseSFX;
    public AudioClip removeSFX;
    /// <summary>
    /// Also indexed through ClipSFX, so it needs at least three entries as well.
    /// </summary>
    public AudioClip[] bioTabAudio;
    /// <summary>
    /// Position in clips; because it starts at 0 and ClipSFX increments before reading, the first
    /// call returns clips[1].
    /// </summary>
    private int clipNo;
    /// <summary>
    /// Play order of the three sound indices, reshuffled each time clipNo runs past its end.
    /// </summary>
    private int[] clips = new int[] { 0, 1, 2 };

    // Bodies
    public CharacterBody clientBody;
    /// <summary>
    /// Holds the staged preview; Confirm exports this body's character into Top.client, so whatever
    /// is assigned here is what gets bought.
    /// </summary>
    public CharacterBody newClientBody;
    /// <summary>
    /// Three Character instances created in Populate; every option screen overwrites them from the
    /// client's export before rolling, so a previous roll never carries over. Choice1-3 hand these
    /// objects to newClientBody by reference, not as copies.
    /// </summary>
    private Character[] mannequinClient;
    /// <summary>
    /// Indexed in step with mannequinClient, coinCost, timeCost and the three label arrays.
    /// </summary>
    public CharacterBody[] mannequinBody;
    public CharacterBody candidateBody;
    public Bio candidateBio;
    public HotSeatHearts candidateHearts;
    /// <summary>
    /// Shown only by CandidateButton; every other screen switch hides each of these elements.
    /// </summary>
    public GameObject[] candidateGUI;
    public UITexture candidateBioFBTexture;

    // Screens
    public GameObject[] questionButtons;
    public UISprite background;
    public UISprite giftShopBackground;
    public GameObject homeGUI;
    public GameObject acceptGUI;
    public GameObject optionsGUI;
    public GiftScreen giftScreenGUI;
    public SalonColouristScreen colouristScreen;

    // Buttons
    public UIButton hairColourButton;
    public UIButton hairStyleButton;
    public UIButton facialButton;
    public UIButton outfitsButton;
    public UIButton giftsButton;
    public UIButton giftRemoveButton;

    /// <summary>
    /// 0 until an option screen opens, then 1 colour, 2 hairstyle, 3 facial, 4 clothes.
    /// ReturnToHomeScreen leaves it unchanged, so it still names the last option screen visited.
    /// </summary>
    private int choiceScreen;

    /// <summary>
    /// Index into every database character's hadConversation array that Confirm clears; each option
    /// screen sets its own value (16 colour, 14 hairstyle, 13 facial, 15 clothes).
    /// </summary>
    private int resetConversationNumber = -1;

    // Hair, Makeup & Clothing Options
    public UILabel[] coinCostLabel;
    /// <summary>
    /// Like coinCostLabel, one label per mannequin, written by FillPrices.
    /// </summary>
    public UILabel[] timeCostLabel;
    public UILabel[] hairColourLabel;
    /// <summary>
    /// Three entries each, allocated in Populate and refilled by FillPrices for the current
    /// category.
    /// </summary>
    private int[] coinCost;
    private int[] timeCost;

    public GameObject mainOptionsGUI;
    public GameObject gridOptionsGUI;
    public UISprite changeStyleButtonSprite;
    /// <summary>
    /// Button i stands for stereotype i, except that 4 and 6 are swapped; the same swap appears in
    /// StereotypeGridButtonPressed.
    /// </summary>
    public SalonStereotypeButton[] salonStereotypeButtons;
    
    
    public UILabel finalCoinCostLabel;
    public UILabel finalTimeCostLabel;

    /// <summary>
    /// Costs of the staged preview; Confirm charges exactly these values.
    /// </summary>
    private int finalCoinCost;
    private int finalTimeCost;

    public UILabel giftsLabel;
    public UISprite giftsBoxSprite;
    public UIGiftImageController giftsImageController;

    public UISprite candidateIcon;
    public UILabel candidateName;

    public UISprite clientStereotypeSprite;
    public UISprite candidateStereotypeSprite;
    public UILabel clientStereotypeLabel;
    public UILabel candidateStereotypeLabel;
    public UILabel candidateStereotypeRevealCostLabel;
    public UIButton candidateStereotypeRevealButton;
    public Animation candidateStereotypeUIAnimation;

    /// <summary>
    /// Read once in Populate from the price table and charged by StereotypeRevealButton.
    /// </summary>
    uint revealStereotypeCost;
    /// <summary>
    /// This class only ever sets it to true, in Populate, when more than one stereotype is
    /// unlocked.
    /// </summary>
    bool showCandidateStereotype;

    /// <summary>
    /// Remembers each icon sprite's own sprite name the first time SetHomeButtonState locks it, so
    /// unlocking can put it back.
    /// </summary>
    private Dictionary<UISprite, string> homeButtonIconNames = new Dictionary<UISprite, string>();

    /// <summary>
    /// The client's own stereotype, captured in Populate; NewRandomFeature and NewRandomClothes
    /// restore characters to it after rolling.
    /// </summary>
    int clientStereotypeNumber;
    /// <summary>
    /// Stereotype the rolls aim for; grid buttons change it and ReturnToHomeScreen resets it to the
    /// client's.
    /// </summary>
    int currentStereotypeNumber;

    /// <summary>
    /// Prepares the screen for Top.client and Top.candidate, clearing per-visit state such as
    /// clientUsedSalon and the clock before any option screen can be opened.
    /// </summary>
    public void Populate()
    {
        timeCost = new int[3];
        coinCost = new int[3];

        // The custom first name is used only when the candidate is both a Facebook friend and has
        // a real avatar; otherwise the stock first name is shown.
        if (Top.candidate.facebookFriend && Top.candidate.realAvatar)
        {
            candidateName.text = Top.candidate.customFirstName;
        }
        else
        {
            candidateName.text = Top.candidate.firstName;
        }
        candidateIcon.atlas = Top.PortraitMaker.atlas;
        // The portrait sprite name is "{firstName}_{lastName}"; it is also stored on the candidate
        // as databasePortraitName.
        string namePortrait = string.Format("{0}_{1}", Top.candidate.firstName, Top.candidate.lastName);
        Top.candidate.databasePortraitName = namePortrait;
        candidateIcon.spriteName = namePortrait;
        candidateIcon.MakePixelPerfect();

        // Cleared here so the flag only becomes true through a Confirm during this visit.
        Top.client.clientUsedSalon = false;

        clock.Reset();

        clientBody.character = Top.client;
        clientBody.GenerateCharacter();
        clientBody.charAnim.SnapPlayer();

        // Both stereotype fields must be set before UpdateStereotypeGridButtons runs below, since
        // it highlights currentStereotypeNumber.
        clientStereotypeNumber = Top.client.stereotypeNumber;
        currentStereotypeNumber = clientStereotypeNumber;

        // Exporting once and importing into three fresh instances makes every mannequin start as
        // an exact copy of the client.
        string clientString = Top.client.CharacterExport();

        mannequinClient = new Character[3];
        for (int c = 0; c < 3; c++)
        {
            mannequinClient[c] = ScriptableObject.CreateInstance<Character>();
            mannequinClient[c].CharacterImport(clientString);
        }

        UpdateStereotypeGridButtons();
        // Also resets currentStereotypeNumber and sets up the home buttons for the unlocked
        // progression.
        ReturnToHomeScreen();

        if (Top.client.stereotypeRevealed == false)
        {
            Top.client.stereotypeRevealed = true;
        }

        // The client's icon is prepared here, but its parent panel is hidden until CandidateButton
        // decides whether to show stereotypes.
        SetupStereotypeUI(Top.client.stereotypeNumber, clientStereotypeSprite, clientStereotypeLabel);
        revealStereotypeCost = PriceHelper.GetPriceFromHash("#price_reveal_stereotype_candidate");
        candidateStereotypeRevealCostLabel.text = revealStereotypeCost.ToString();
        NGUITools.SetActive(clientStereotypeSprite.transform.parent.gameObject, false);
        if (Progression.stereotypesUnlocked.Count > 1)
        {
            showCandidateStereotype = true;
        }

        Top.ShowTutorialMessage("#tutorial22");
    }

    /// <summary>
    /// Fills coinCost, timeCost and their labels for all three mannequins; category follows
    /// choiceScreen (1 colour, 2 hairstyle, 3 facial, 4 clothes). Coin prices are read as text from
    /// a fixed column of the CharacterData row indexed by the mannequin's feature and parsed with
    /// int.Parse, which throws on non-numeric text. Time comes from one price hash per category. An
    /// unknown category only logs, then still rewrites the labels from whatever the arrays held.
    /// </summary>
    void FillPrices(int category)
    {
        for (int n = 0; n < 3; n++)
        {
            // genderNumber 0 uses the male tables and facial hair; any other value uses the female
            // tables and make-up.
            if (Top.client.genderNumber == 0)
            {
                switch (category)
                {
                case 1:
                    coinCost[n] = int.Parse(CharacterData.colour_hair_male[mannequinBody[n].character.colour_hair][14]);
                    timeCost[n] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_hair_colour");
                    break;
                case 2:
                    coinCost[n] = int.Parse(CharacterData.hairstyles_male[mannequinBody[n].character.hairstyle][7]);
                    timeCost[n] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_hairstyle");
                    break;
                case 3:
                    coinCost[n] = int.Parse(CharacterData.facial_hair[mannequinBody[n].character.facial_hair][6]);
                    timeCost[n] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_facial_hair");
                    break;
                case 4:
                    // Outfit cost is the sum of six items, e.g. inner 10 + outer 5 + body
                    // accessory 0 + glasses 0 + earring 0 + hair accessory 2 gives 17.
                    coinCost[n] = int.Parse(CharacterData.clothing_inner_male[mannequinBody[n].character.clothing_inner][7]);
                    coinCost[n] += int.Parse(CharacterData.clothing_outer_male[mannequinBody[n].character.clothing_outer][6]);
                    coinCost[n] += int.Parse(CharacterData.accessories_body_male[mannequinBody[n].character.accessories_body][7]);
                    coinCost[n] += int.Parse(CharacterData.glasses_male[mannequinBody[n].character.glasses][6]);
                    coinCost[n] += int.Parse(CharacterData.earrings_male[mannequinBody[n].character.earring][6]);
                    coinCost[n] += int.Parse(CharacterData.accessories_hair_male[mannequinBody[n].character.accessories_hair][6]);
                    timeCost[n] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_clothes");
                    break;
                default:
                    Debug.LogWarning("Wrong category: " + category);
                    break;
                }
            }
            else
            {
                switch (category)
                {
                case 1:
                    coinCost[n] = int.Parse(CharacterData.colour_hair_female[mannequinBody[n].character.colour_hair][14]);
                    timeCost[n] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_hair_colour");
                    break;
                case 2:
                    coinCost[n] = int.Parse(CharacterData.hairstyles_female[mannequinBody[n].character.hairstyle][7]);
                    timeCost[n] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_hairstyle");
                    break;
                case 3:
                    coinCost[n] = int.Parse(CharacterData.make_up[mannequinBody[n].character.make_up][6]);
                    timeCost[n] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_makeup");
                    break;
                case 4:
                    coinCost[n] = int.Parse(CharacterData.clothing_inner_female[mannequinBody[n].character.clothing_inner][7]);
                    coinCost[n] += int.Parse(CharacterData.clothing_outer_female[mannequinBody[n].character.clothing_outer][6]);
                    coinCost[n] += int.Parse(CharacterData.accessories_body_female[mannequinBody[n].character.accessories_body][7]);
                    coinCost[n] += int.Parse(CharacterData.glasses_female[mannequinBody[n].character.glasses][6]);
                    coinCost[n] += int.Parse(CharacterData.earrings_female[mannequinBody[n].character.earring][6]);
                    coinCost[n] += int.Parse(CharacterData.accessories_hair_female[mannequinBody[n].character.accessories_hair][6]);
                    timeCost[n] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_clothes");
                    break;
                default:
                    Debug.LogWarning("Wrong category: " + category);
                    break;
                }
            }
            // Time is shown as a deduction, e.g. a cost of 30 is labelled "-30".
            timeCostLabel[n].text = "-" + timeCost[n].ToString();
            coinCostLabel[n].text = coinCost[n].ToString();
        }
    }

    /// <summary>
    /// Hair colour is handled by colouristScreen using the real client; this path does not touch
    /// the mannequins or call FillPrices.
    /// </summary>
    public void ShowHairColourOptions()
    {
        Top.ShowTutorialMessage("#tutorial23");
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        choiceScreen = 1;

        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        NGUITools.SetActive(optionsGUI, false);
        foreach (GameObject candidateGUIElement in candidateGUI)
        {
            NGUITools.SetActive(candidateGUIElement, false);
        }

        NGUITools.SetActive(colouristScreen.gameObject, true);
        colouristScreen.Populate(Top.client);
        // Stays set so a later Confirm clears this conversation slot.
        resetConversationNumber = 16;
    }

    /// <summary>
    /// Shows three hairstyle alternatives aimed at currentStereotypeNumber, on mannequins that
    /// otherwise match the client.
    /// </summary>
    public void ShowHairStyleOptions()
    {
        NGUITools.SetActive(gridOptionsGUI, false);
        NGUITools.SetActive(mainOptionsGUI, true);
        UpdateCurrentStereotypeButton();

        Top.ShowTutorialMessage("#tutorial24");
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        choiceScreen = 2;

        // copy the client into the mannequins, then pick 3 random new hairstyles
        string clientString = Top.client.CharacterExport();
        for (int j = 0; j < mannequinClient.Length; j++)
        {
            mannequinClient[j].CharacterImport(clientString);
        }

        // all characters with hair
        mannequinClient[0].accessories_hair = 1;
        mannequinClient[1].accessories_hair = 1;
        mannequinClient[2].accessories_hair = 1;

        // choose new intial hair style number
        int[] hairstyles = new int[4];
        // Slot 0 holds the client's own style so it is never offered; slots 1-3 are filled as each
        // mannequin is rolled, so later mannequins avoid styles already picked.
        hairstyles[0] = Top.client.hairstyle;
        for (int j = 1; j < 4; j++)
        {
            int mannequinNumber = j - 1;

            int j2 = 0;
            // Clearing the list guarantees at least one roll. Rolling repeats while the scored
            // list lacks the target stereotype, at most 10 times, and the tenth roll is kept
            // whether or not it matched.
            CharacterScoring.stereotypeList.Clear();
            while (!CharacterScoring.stereotypeList.Contains(currentStereotypeNumber) && j2 < 10)
            {
                // Overwriting the same slot on each reroll means only the latest roll for this
                // mannequin blocks later mannequins.
                hairstyles[j] = NewRandomFeature(9, hairstyles);
                mannequinClient[mannequinNumber].hairstyle = hairstyles[j];

                CharacterScoring.ScoreHairstyle(Top.client, mannequinClient[mannequinNumber]);

                j2++;
            }
        }

        // Binds each mannequin to its body, freezes blinking and idle motion so the three previews
        // stay still, then frames them.
        for (int j = 0; j < 3; j++)
        {
            mannequinBody[j].character = mannequinClient[j];
            mannequinBody[j].GenerateCharacter();
            mannequinBody[j].charAnim.SnapPlayer();
            mannequinBody[j].charAnim.DontBlink();
            mannequinBody[j].charAnim.idleAnimate = false;

            // Head-and-shoulders framing; the negative x scale mirrors the figure. The outfit
            // screen uses a lower position and smaller scale.
            mannequinBody[j].transform.localPosition = new Vector3(35f, 70f, 0f);
            mannequinBody[j].transform.localScale = new Vector3(-0.9f, 0.9f, 1f);
        }

        // get prices
        FillPrices(2);

        // The colour labels are not used on the style, facial or outfit screens.
        NGUITools.SetActive(hairColourLabel[0].gameObject, false);
        NGUITools.SetActive(hairColourLabel[1].gameObject, false);
        NGUITools.SetActive(hairColourLabel[2].gameObject, false);

        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        NGUITools.SetActive(colouristScreen.gameObject, false);
        foreach (GameObject candidateGUIElement in candidateGUI)
        {
            NGUITools.SetActive(candidateGUIElement, false);
        }
        NGUITools.SetActive(optionsGUI, true);
        resetConversationNumber = 14;
    }

    /// <summary>
    /// Same flow as ShowHairStyleOptions, but rolls facial hair (feature 10) for genderNumber 0 and
    /// make-up (feature 11) otherwise, and scores with ScoreFace.
    /// </summary>
    public void ShowFacialStyleOptions()
    {
        NGUITools.SetActive(gridOptionsGUI, false);
        NGUITools.SetActive(mainOptionsGUI, true);
        UpdateCurrentStereotypeButton();

        Top.ShowTutorialMessage("#tutorial27");
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        choiceScreen = 3;

        string clientString = Top.client.CharacterExport();
        for (int j = 0; j < mannequinClient.Length; j++)
        {
            mannequinClient[j].CharacterImport(clientString);
        }

        // Slot 0 holds the client's current facial hair or make-up so that value is never offered.
        int[] makeUps = new int[4];
        if (Top.client.genderNumber == 0)
        {
            // male, get facial hair
            makeUps[0] = Top.client.facial_hair;
        }
        else
        {
            // female, get makeup
            makeUps[0] = Top.client.make_up;
        }

        for (int j = 1; j < 4; j++)
        {
            int mannequinNumber = j - 1;

            int j2 = 0;
            CharacterScoring.stereotypeList.Clear();
            // Same rule as the hairstyle loop: at most 10 rolls per mannequin, stopping early once
            // scoring lists the target stereotype.
            while (!CharacterScoring.stereotypeList.Contains(currentStereotypeNumber) && j2 < 10)
            {
                if (Top.client.genderNumber == 0)
                {
                    makeUps[j] = NewRandomFeature(10, makeUps);
                    mannequinClient[mannequinNumber].facial_hair = makeUps[j];
                }
                else
                {
                    makeUps[j] = NewRandomFeature(11, makeUps);
                    mannequinClient[mannequinNumber].make_up = makeUps[j];
                }
            
                CharacterScoring.ScoreFace(Top.client, mannequinClient[mannequinNumber]);

                j2++;
            }
        }

        for (int j = 0; j < 3; j++)
        {
            mannequinBody[j].character = mannequinClient[j];
            mannequinBody[j].GenerateCharacter();
            mannequinBody[j].charAnim.SnapPlayer();
            mannequinBody[j].charAnim.DontBlink();
            mannequinBody[j].charAnim.idleAnimate = false;

            mannequinBody[j].transform.localPosition = new Vector3(35f, 70f, 0f);
            mannequinBody[j].transform.localScale = new Vector3(-0.9f, 0.9f, 1f);
        }

        // get prices
        FillPrices(3);

        NGUITools.SetActive(hairColourLabel[0].gameObject, false);
        NGUITools.SetActive(hairColourLabel[1].gameObject, false);
        NGUITools.SetActive(hairColourLabel[2].gameObject, false);

        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        NGUITools.SetActive(colouristScreen.gameObject, false);
        foreach (GameObject candidateGUIElement in candidateGUI)
        {
            NGUITools.SetActive(candidateGUIElement, false);
        }
        NGUITools.SetActive(optionsGUI, true);
        resetConversationNumber = 13;
    }

    /// <summary>
    /// Starts the search with no failed attempts.
    /// </summary>
    private int NewRandomFeature(int featureNumber, int[] alreadyUsedArray)
    {
        return NewRandomFeature(featureNumber, alreadyUsedArray, 0);
    }

    /// <summary>
    /// Asks CharacterAssets for a random asset of kind featureNumber on a throwaway copy of the
    /// client, and recurses with one more attempt whenever the result is already in
    /// alreadyUsedArray. The first 25 attempts roll for currentStereotypeNumber; from the 25th
    /// failure on, each attempt uses a random stereotype 0-9, widening the pool of candidates.
    /// </summary>
    private int NewRandomFeature(int featureNumber, int[] alreadyUsedArray, int attemptsOfCurrentStereotype)
    {
        // A fresh copy per attempt keeps the stereotype change off Top.client.
        Character tempClient = ScriptableObject.CreateInstance<Character>();
        
        string clientString = Top.client.CharacterExport();
        tempClient.CharacterImport(clientString);

        // we try and find the right feature for this stereotype
        // after a few attempts, we may try others
        if (attemptsOfCurrentStereotype < 25)
        {
            tempClient.stereotypeNumber = currentStereotypeNumber;
        }
        else
        {
            // break out of it and pick a random stereotype for this one
            tempClient.stereotypeNumber = Random.Range(0, 10);
        }

        int tempFeatureNumber = CharacterAssets.RandomiseCharacterAssets(featureNumber, tempClient);

        bool featureUsed = false;
        // Linear scan; a match anywhere in the array, including unfilled zero slots, counts as
        // used.
        for (int i = 0; i < alreadyUsedArray.Length; i++)
        {
            if (tempFeatureNumber == alreadyUsedArray[i])
            {
                featureUsed = true;
            }
        }

        tempClient.stereotypeNumber = clientStereotypeNumber;

        if (featureUsed)
        {
            attemptsOfCurrentStereotype++;
            return NewRandomFeature(featureNumber, alreadyUsedArray, attemptsOfCurrentStereotype);
        }
        else
        {
            return tempFeatureNumber;
        }
    }

    /// <summary>
    /// Rolls a complete outfit for each mannequin toward currentStereotypeNumber; unlike hair and
    /// face, there is no check against duplicates between mannequins or the client.
    /// </summary>
    public void ShowClothesStyleOptions()
    {   
        NGUITools.SetActive(gridOptionsGUI, false);
        NGUITools.SetActive(mainOptionsGUI, true);
        UpdateCurrentStereotypeButton();

        Top.ShowTutorialMessage("#tutorial25");
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        choiceScreen = 4;

        string clientString = Top.client.CharacterExport();
        for (int j = 0; j < mannequinClient.Length; j++)
        {
            mannequinClient[j].CharacterImport(clientString);
        }

        for (int j2 = 0; j2 < 3; j2++)
        {
            int j3 = 0;
            CharacterScoring.stereotypeList.Clear();
            // Up to 10 full outfit rolls per mannequin, stopping once ScoreClothes lists the
            // target stereotype.
            while (!CharacterScoring.stereotypeList.Contains(currentStereotypeNumber) && j3 < 10)
            {
                // Passing the array element by ref lets NewRandomClothes write straight into the
                // mannequin slot.
                NewRandomClothes(ref mannequinClient[j2]);
                CharacterScoring.ScoreClothes(Top.client, mannequinClient[j2]);

                j3++;
            }
        }

        for (int j2 = 0; j2 < 3; j2++)
        {
            mannequinBody[j2].character = mannequinClient[j2];
            mannequinBody[j2].GenerateCharacter();
            mannequinBody[j2].charAnim.SnapPlayer();
            mannequinBody[j2].charAnim.DontBlink();
            mannequinBody[j2].charAnim.idleAnimate = false;

            // Full-body framing, lower and smaller than the hair and facial screens.
            mannequinBody[j2].transform.localPosition = new Vector3(35f, 130f, 0f);
            mannequinBody[j2].transform.localScale = new Vector3(-0.8f, 0.8f, 1f);
        }

        // get prices
        FillPrices(4);

        NGUITools.SetActive(hairColourLabel[0].gameObject, false);
        NGUITools.SetActive(hairColourLabel[1].gameObject, false);
        NGUITools.SetActive(hairColourLabel[2].gameObject, false);

        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        NGUITools.SetActive(colouristScreen.gameObject, false);
        foreach (GameObject candidateGUIElement in candidateGUI)
        {
            NGUITools.SetActive(candidateGUIElement, false);
        }
        NGUITools.SetActive(optionsGUI, true);
        resetConversationNumber = 15;
    }

    /// <summary>
    /// Randomises every clothing item and then each clothing colour for the given character, with
    /// currentStereotypeNumber set so the asset roll follows it.
    /// </summary>
    private void NewRandomClothes(ref Character character)
    {
        // Temporary; the character's stereotype is restored at the end.
        character.stereotypeNumber = currentStereotypeNumber;

        character.clothing_inner = CharacterAssets.RandomiseCharacterAssets(12, character);
        character.clothing_outer = CharacterAssets.RandomiseCharacterAssets(13, character);
        character.accessories_body = CharacterAssets.RandomiseCharacterAssets(14, character);
        character.glasses = CharacterAssets.RandomiseCharacterAssets(16, character);
        character.accessories_hair = CharacterAssets.RandomiseCharacterAssets(15, character);
        character.earring = CharacterAssets.RandomiseCharacterAssets(17, character);

        // Colours are rolled after the items they apply to, with the same stereotype in place.
        character.colour_clothes_inner = CharacterAssets.RandomiseCharacterAssets(19, character);
        character.colour_clothes_outer = CharacterAssets.RandomiseCharacterAssets(18, character);
        character.colour_clothes_accessory = CharacterAssets.RandomiseCharacterAssets(20, character);
        character.colour_hair_accessory = CharacterAssets.RandomiseCharacterAssets(21, character);
        character.colour_glasses = CharacterAssets.RandomiseCharacterAssets(22, character);
        character.colour_earring = CharacterAssets.RandomiseCharacterAssets(23, character);

        // Restoring matters because Confirm exports the chosen mannequin into Top.client, which
        // would otherwise take on the browsed stereotype.
        character.stereotypeNumber = clientStereotypeNumber;
    }

    /// <summary>
    /// Stages mannequin 0 with its prices; Choice2 and Choice3 do the same for mannequins 1 and 2.
    /// </summary>
    public void Choice1()
    {
        finalTimeCost = timeCost[0];
        finalCoinCost = coinCost[0];
        newClientBody.character = mannequinClient[0];

        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        ShowFinalChoice();
    }

    public void Choice2()
    {
        finalTimeCost = timeCost[1];
        finalCoinCost = coinCost[1];
        newClientBody.character = mannequinClient[1];

        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        ShowFinalChoice();
    }

    public void Choice3()
    {
        finalTimeCost = timeCost[2];
        finalCoinCost = coinCost[2];
        newClientBody.character = mannequinClient[2];

        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        ShowFinalChoice();
    }

    // Gifts Screen

    public void ShowGiftsList()
    {
        Top.ShowTutorialMessage("#tutorial26");
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        foreach (GameObject candidateGUIElement in candidateGUI)
        {
            NGUITools.SetActive(candidateGUIElement, false);
        }
        NGUITools.SetActive(optionsGUI, false);
        NGUITools.SetActive(clock.transform.parent.gameObject, false);

        NGUITools.SetActive(giftScreenGUI.gameObject, true);

        if (Progression.salonCheapGiftsUnlocked == true && Progression.salonExpensiveGiftsUnlocked == true)
        {
            giftScreenGUI.PopulateCategories();
        }
        else if (Progression.salonExpensiveGiftsUnlocked == true)
        {
            giftScreenGUI.GoToExpensiveGiftList();
        }
        else if (Progression.salonCheapGiftsUnlocked == true)
        {
            giftScreenGUI.GoToCheapGiftList();
        }
    }

    /// <summary>
    /// Entry point for a preview built elsewhere, with its own costs; the character object is used
    /// directly as the preview.
    /// </summary>
    public void ShowFinalChoice(Character previewCharacter, int timeCost, int coinCost)
    {
        newClientBody.character = previewCharacter;
        finalCoinCost = coinCost;
        finalTimeCost = timeCost;

        ShowFinalChoice();
    }

    /// <summary>
    /// Renders the staged preview, shows its costs on the accept panel, and asks Kitty for a
    /// comment on the feature just changed.
    /// </summary>
    public void ShowFinalChoice()
    {
        newClientBody.GenerateCharacter();
        newClientBody.charAnim.SnapPlayer();
        newClientBody.charAnim.DontBlink();

        // Concatenating with string.Empty turns the int into its plain text.
        finalCoinCostLabel.text = string.Empty + finalCoinCost;
        finalTimeCostLabel.text = "-" + finalTimeCost;

        NGUITools.SetActive(optionsGUI, false);
        NGUITools.SetActive(homeGUI, false);
        NGUITools.SetActive(colouristScreen.gameObject, false);
        foreach (GameObject candidateGUIElement in candidateGUI)
        {
            NGUITools.SetActive(candidateGUIElement, false);
        }
        NGUITools.SetActive(acceptGUI, true);

        KittyMessageUI kittyMessageUI = KittyMessageUI.MakeHUD();
        kittyMessageUI.position = KittyMessageScreenPosition.BottomLeft;

        // Clearing the callback stops a handler left from an earlier message from running when
        // this comment ends.
        Top.Kitty.MessageFinished = null;
        int stereoCount = 0;
        // Colour (and 0) gets no comment. For the others, the number of stereotypes matched by the
        // preview picks the message: 1 and 2 have their own keys, any other count uses the third.
        switch (choiceScreen)
        {
            case 0:
            case 1:
                // colour
                break;
            case 2:
                // style
                stereoCount = KittyFashonTip(newClientBody.character, 2);
                if (stereoCount == 1)
                {
                    Top.Kitty.ShowComment("#kitty_mirror_salon_hairStyle1", kittyMessageUI);
                }
                else if (stereoCount == 2)
                {
                    Top.Kitty.ShowComment("#kitty_mirror_salon_hairStyle2", kittyMessageUI);
                }
                else
                {
                    Top.Kitty.ShowComment("#kitty_mirror_salon_hairStyle3", kittyMessageUI);
                }
                break;
            case 3:
                // facial
                stereoCount = KittyFashonTip(newClientBody.character, 3);
                if (stereoCount == 1)
                {
                    Top.Kitty.ShowComment("#kitty_mirror_salon_facial1", kittyMessageUI);
                }
                else if (stereoCount == 2)
                {
                    Top.Kitty.ShowComment("#kitty_mirror_salon_facial2", kittyMessageUI);
                }
                else
                {
                    Top.Kitty.ShowComment("#kitty_mirror_salon_facial3", kittyMessageUI);
                }
                break;
            case 4:
                // outfit
                stereoCount = KittyFashonTip(newClientBody.character, 4);
                if (stereoCount == 1)
                {
                    Top.Kitty.ShowComment("#kitty_mirror_salon_outfits1", kittyMessageUI);
                }
                else if (stereoCount == 2)
                {
                    Top.Kitty.ShowComment("#kitty_mirror_salon_outfits2", kittyMessageUI);
                }
                else
                {
                    Top.Kitty.ShowComment("#kitty_mirror_salon_outfits3", kittyMessageUI);
                }
                break;
            default:
                Debug.Log("Choice Screen : " + choiceScreen);
                break;
        }
    }

    //
    // End of hair, makeup & clothing options
    //

    // Reset to the start of screen

    public void Reset()
    {
        audioSource.PlayOneShot(backSFX);

        string clientSTring = Top.client.CharacterExport();
        for (int j = 0; j < mannequinClient.Length; j++)
        {
            mannequinClient[j].CharacterImport(clientSTring);
        }

        ReturnToHomeScreen();
    }

    /// <summary>
    /// Returns to the home panel, hides Kitty, and locks or unlocks each home button from
    /// Progression. Question button 0 follows the hairstyle unlock, 1 the facial unlock for the
    /// client's gender, 2 the outfit unlock. It also resets the target stereotype to the client's
    /// own and shows the extra-time button that CandidateButton hides.
    /// </summary>
    public void ReturnToHomeScreen()
    {       
        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(optionsGUI, false);
        NGUITools.SetActive(giftScreenGUI.gameObject, false);
        NGUITools.SetActive(colouristScreen.gameObject, false);
        foreach (GameObject candidateGUIElement in candidateGUI)
        {
            NGUITools.SetActive(candidateGUIElement, false);
        }
        NGUITools.SetActive(homeGUI, true);

        Top.Kitty.ForceHide();

        SetHomeButtonState(hairColourButton, Progression.salonColouristUnlocked);
        SetHomeButtonState(hairStyleButton, Progression.salonHairStylistUnlocked);
        SetHomeButtonState(outfitsButton, Progression.salonStylistUnlocked);
        // The gift button is usable when either gift tier is unlocked.
        SetHomeButtonState(giftsButton, Progression.salonCheapGiftsUnlocked || Progression.salonExpensiveGiftsUnlocked);

        NGUITools.SetActive(questionButtons[0], Progression.salonHairStylistUnlocked);
        NGUITools.SetActive(questionButtons[2], Progression.salonStylistUnlocked);

        if (Top.client.genderNumber == 0)
        {
            // male
            SetHomeButtonState(facialButton, Progression.salonBarberUnlocked);
            NGUITools.SetActive(questionButtons[1], Progression.salonBarberUnlocked);
        }
        else
        {
            // female
            SetHomeButtonState(facialButton, Progression.salonMakeupArtistUnlocked);
            NGUITools.SetActive(questionButtons[1], Progression.salonMakeupArtistUnlocked);
        }

        NGUITools.SetActive(clock.transform.parent.gameObject, true);

        UpdateGiftButton();

        // Next option screen will roll toward the client's own stereotype again.
        currentStereotypeNumber = clientStereotypeNumber;
        clientBody.charAnim.characterAnimation.Default();
        clientBody.charAnim.characterAnimation.LookAtPlayer();

        NGUITools.SetActive(clock.extraTimeButton.gameObject, true);
    }

    /// <summary>
    /// Leaves the accept panel for the panel that produced the preview: the colourist for hair
    /// colour, the mannequin options otherwise. The mannequins are not rerolled, so the same three
    /// choices reappear.
    /// </summary>
    public void BackToOptionsScreen()
    {
        Top.Kitty.ForceHide();
        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        foreach (GameObject candidateGUIElement in candidateGUI)
        {
            NGUITools.SetActive(candidateGUIElement, false);
        }

        if (choiceScreen == 1)
        {
            NGUITools.SetActive(optionsGUI, false);
            NGUITools.SetActive(colouristScreen.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(colouristScreen.gameObject, false);
            NGUITools.SetActive(optionsGUI, true);
        }

        audioSource.PlayOneShot(backSFX);
    }

    /// <summary>
    /// Reopens the current option screen, which rerolls its previews; called after the target
    /// stereotype changes. With choiceScreen 0 it only logs a warning.
    /// </summary>
    public void Refresh()
    {
        switch (choiceScreen)
        {
            case 1:
                ShowHairColourOptions();
                break;
            case 2:
                ShowHairStyleOptions();
                break;
            case 3:
                ShowFacialStyleOptions();
                break;
            case 4:
                ShowClothesStyleOptions();
                break;
            default:
                Debug.LogWarning("Incorrect screen number");
                break;
        }
    }

    /// <summary>
    /// The button's GameObject name must be an integer 1-10 (int.Parse throws otherwise). It is
    /// shifted to 0-9 and 4 and 6 are swapped, so a button named "7" gives 6 and then 4, matching
    /// the grid's mapping.
    /// </summary>
    public void StereotypeGridButtonPressed(GameObject buttonGO)
    {
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        int stereotypeNo = int.Parse(buttonGO.name);
        currentStereotypeNumber = stereotypeNo - 1;// 1 - 10 to 0 - 9

        // swap over feminine & girly
        if (currentStereotypeNumber == 4)
        {
            currentStereotypeNumber = 6;
        }
        else if (currentStereotypeNumber == 6)
        {
            currentStereotypeNumber = 4;
        }
        
        UpdateCurrentStereotypeButton();

        // Rerolls immediately so the previews reflect the newly picked stereotype.
        Refresh();
    }

    /// <summary>
    /// Switches from the main options panel to the stereotype grid, refreshing lock and highlight
    /// state first.
    /// </summary>
    public void ChangeStereotypeButtonPressed()
    {
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        NGUITools.SetActive(gridOptionsGUI, true);
        NGUITools.SetActive(mainOptionsGUI, false);
        UpdateStereotypeGridButtons();
    }

    /// <summary>
    /// Buys the staged preview if the player has enough coins, otherwise Kitty says so and nothing
    /// changes. On purchase: time comes off the clock, coins are removed, stats are logged, the
    /// preview is copied into Top.client via export and import (so the client keeps its own
    /// object), the mannequins are reset to the new look, and the category is sent to analytics.
    /// </summary>
    public void Confirm()
    {
        if (Player.HasEnoughCoins(finalCoinCost))
        {
            // subtract the time spent from the clock
            clock.SubtractTime(finalTimeCost);
            Top.Stats.UpdateStat("Time Spent in Salon", ((float)finalTimeCost));
            Top.Stats.UpdateStat("Coins spent in Salon", ((float)finalCoinCost));

            // decrease coins
            Top.RemoveCoinsFromPlayer((uint)finalCoinCost);

            // send the style back to the client
            string characterString = newClientBody.character.CharacterExport();
            Top.client.CharacterImport(characterString);

            // set the client to the actual
            clientBody.character = Top.client;
            clientBody.GenerateCharacter();
            clientBody.charAnim.SnapPlayer();

            // Mannequins are re-synced so the next option screen starts from the purchased look.
            string resetString = Top.client.CharacterExport();
            for (int j2 = 0; j2 < mannequinClient.Length; j2++)
            {
                mannequinClient[j2].CharacterImport(resetString);
            }

            Top.client.clientUsedSalon = true;

            string analyticsSalonCategory = null;
            // The label follows choiceScreen, with "Unknown" for anything outside 1-4.
            switch (choiceScreen)
            {
                case 1:
                    analyticsSalonCategory = "Hair Colour";
                     break;
                case 2:
                    analyticsSalonCategory = "Hairstyle";
                     break;
                case 3:
                    analyticsSalonCategory = "Facial";
                     break;
                case 4:
                    analyticsSalonCategory = "Clothes";
                     break;
                default:
                    analyticsSalonCategory = "Unknown";
                     break;
            }

            if (!string.IsNullOrEmpty(analyticsSalonCategory))
            {
                Top.Stats.Analytics.SalonUsed(analyticsSalonCategory);
            }

            // conversations offer a chance for optout if client has already had it and new makeover hasnt occurred
            for (int i = 0; i < Top.databaseList.Count; i++)
            {
                Character temp = Top.databaseList[i];
                temp.hadConversation[resetConversationNumber] = false;
            }

            // Money sound plays before returning home; the happy animation starts after
            // ReturnToHomeScreen, which resets the client's animation to default.
            flowDatingAgency.audioSource.PlayOneShot(flowDatingAgency.moneyAudio);

            ReturnToHomeScreen();
            clientBody.charAnim.anim.Play("characterAnim_happyPlayer02");
            flowDatingAgency.vocalTools.PlayClient("characterAnim_happyPlayer02");
        }
        else
        {
            Top.Kitty.ShowComment("#kitty_not_enough_coins");
        }
    }

    /// <summary>
    /// Shows the chosen gift on the gift button, or an empty box. Top.dateGiftNumber of 0 or more
    /// means a gift is chosen, and its gift_information row is offset by one, e.g. gift 0 reads row
    /// 1. Column 4 gives the sprite and column 5 a z rotation in degrees.
    /// </summary>
    public void UpdateGiftButton()
    {
        if (Top.dateGiftNumber >= 0)
        {
            NGUITools.SetActive(giftsImageController.gameObject, true);

            int finalDateGiftNumber = Top.dateGiftNumber + 1;
            giftsImageController.giftSprite.spriteName = ConversationData.gift_information[finalDateGiftNumber][4];
            giftsImageController.ForceUpdate();
            float angle = 0.0f;
            // When the angle text does not parse, the image is shown unrotated.
            if (ToolBox.TryParseFloat( ConversationData.gift_information[finalDateGiftNumber][5], out angle) == true)
            {
                giftsImageController.transform.rotation = Quaternion.Euler(0.0f,0.0f,angle);
            }
            else
            {
                giftsImageController.transform.rotation = Quaternion.identity;
            }
            

            giftsLabel.text = ConversationData.gameText["#shopGiftButton1"].ToString();

            // change borders
            NGUITools.SetActive(giftsBoxSprite.gameObject, false);
            NGUITools.SetActive(giftRemoveButton.gameObject, true);
            UISprite temp = giftsButton.GetComponent<UISprite>();
            // Green marks a chosen gift; with no gift the button is pink when any gift tier is
            // unlocked and grey otherwise.
            temp.spriteName = "button_green";
        }
        else
        {
            NGUITools.SetActive(giftsBoxSprite.gameObject, true);
            
            giftsLabel.text = ConversationData.gameText["#shopGiftButton2"].ToString();

            NGUITools.SetActive(giftsImageController.gameObject, false);
            NGUITools.SetActive(giftRemoveButton.gameObject, false);
            UISprite temp = giftsButton.GetComponent<UISprite>();
            if (Progression.salonCheapGiftsUnlocked == true || Progression.salonExpensiveGiftsUnlocked == true)
            {
                temp.spriteName = "button_pink";
            }
            else
            {
                temp.spriteName = "button_grey";
            }
        }
    }

    /// <summary>
    /// -1 is the no-gift value that UpdateGiftButton checks for.
    /// </summary>
    public void RemoveGift()
    {
        Top.dateGiftNumber = -1;
        audioSource.PlayOneShot(removeSFX);

        UpdateGiftButton();
    }

    /// <summary>
    /// Shows the candidate view: the candidate's body and bio compared with the client, hearts when
    /// above zero, and a Facebook picture only for friends whose picture is available. All other
    /// panels and the extra-time button are hidden, and the client plays a thinking animation.
    /// </summary>
    public void CandidateButton()
    {
        candidateBody.character = Top.candidate;
        candidateBody.GenerateCharacter();
        candidateBody.charAnim.SnapPlayer();
        candidateBody.charAnim.DontBlink();
        candidateBody.charAnim.idleAnimate = false;

        candidateBio.Populate(Top.candidate);
        candidateBio.Compare(Top.candidate, Top.client);
        candidateBio.bioTabs.TabOne();

        if (Top.candidate.candidateHearts > 0)
        {
            candidateHearts.noOfHearts = Top.candidate.candidateHearts;
            candidateHearts.Fill();
            NGUITools.SetActive(candidateHearts.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(candidateHearts.gameObject, false);
        }

        // For friends with no picture available, the picture frame is hidden as it is for
        // non-friends.
        if (Top.candidate.facebookFriend)
        {
            Texture2D fbAvatar = OnlineHighScores.Instance.GetPictureForOnlineID(Top.candidate.onlineID);
            if (fbAvatar != null)
            {
                candidateBioFBTexture.mainTexture = fbAvatar;
                NGUITools.SetActive(candidateBioFBTexture.transform.parent.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(candidateBioFBTexture.transform.parent.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(candidateBioFBTexture.transform.parent.gameObject, false);
        }

        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(optionsGUI, false);
        NGUITools.SetActive(giftScreenGUI.gameObject, false);
        NGUITools.SetActive(homeGUI, false);
        foreach (GameObject candidateGUIElement in candidateGUI)
        {
            NGUITools.SetActive(candidateGUIElement, true);
        }

        clientBody.charAnim.anim.Play("characterAnim_thinking");
        flowDatingAgency.vocalTools.PlayClient("characterAnim_thinking");

        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        NGUITools.SetActive(clock.extraTimeButton.gameObject, false);

        // Set up every time so the icon is ready when the reveal animation shows it.
        SetupStereotypeUI(Top.candidate.stereotypeNumber, candidateStereotypeSprite, candidateStereotypeLabel);

        // The shared stereotype panel appears only once more than one stereotype is unlocked; the
        // candidate's icon is then either behind the paid reveal button or already revealed and
        // animated.
        if (showCandidateStereotype)
        {
            NGUITools.SetActive(clientStereotypeSprite.transform.parent.gameObject, true);
            if (Top.candidate.stereotypeRevealed == false)
            {
                NGUITools.SetActive(candidateStereotypeUIAnimation.gameObject, false);
                NGUITools.SetActive(candidateStereotypeRevealButton.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(candidateStereotypeUIAnimation.gameObject, true);
                NGUITools.SetActive(candidateStereotypeRevealButton.gameObject, false);
                candidateStereotypeUIAnimation.Play();
            }
        }
        else
        {
            NGUITools.SetActive(clientStereotypeSprite.transform.parent.gameObject, false);
            NGUITools.SetActive(candidateStereotypeUIAnimation.gameObject, false);
            NGUITools.SetActive(candidateStereotypeRevealButton.gameObject, false);
        }
    }

    /// <summary>
    /// Reacts only while the home or accept panel is active: restarts the poked animation, plays
    /// one of two poke sounds at random, and counts the poke. The achievement unlock is requested
    /// on every poke from the 1000th on.
    /// </summary>
    public void PokeClient()
    {
        if (homeGUI.activeSelf || acceptGUI.activeSelf)
        {
            // deal with poke
            clientBody.charAnim.anim.Stop();
            clientBody.charAnim.anim.Play("characterAnim_poked01");
            flowDatingAgency.vocalTools.PlayClient("characterAnim_poked_");

            if (ToolBox.RandomBool() == true)
            {
                audioSource.PlayOneShot(pokeSFX[0]);
            }
            else
            {
                audioSource.PlayOneShot(pokeSFX[1]);
            }

            Top.Stats.UpdateStat("Characters Poked");
            if (Top.Stats.GetStatValue("Characters Poked") >= 1000)
            {
                Top.UnlockAchievement("#achievement25");
            }
        }
    }

    /// <summary>
    /// Advice buttons 2, 3 and 4 give hairstyle, facial and outfit tips through QuestionButton 1, 2
    /// and 3.
    /// </summary>
    public void AdviceButton2()
    {
        QuestionButton(1);
        audioSource.PlayOneShot(tipSFX);
    }

    public void AdviceButton3()
    {
        QuestionButton(2);
        audioSource.PlayOneShot(tipSFX);
    }

    public void AdviceButton4()
    {
        QuestionButton(3);
        audioSource.PlayOneShot(tipSFX);
    }

    /// <summary>
    /// Charges the reveal price and marks the candidate revealed, so later CandidateButton calls
    /// show the icon without the button. Without enough coins, Kitty's warning is shown in the
    /// middle of the screen.
    /// </summary>
    public void StereotypeRevealButton()
    {
        if (Player.HasEnoughCoins((int)revealStereotypeCost))
        {
            NGUITools.SetActive(candidateStereotypeUIAnimation.gameObject, true);
            NGUITools.SetActive(candidateStereotypeRevealButton.gameObject, false);
            candidateStereotypeUIAnimation.Play();
            Top.candidate.stereotypeRevealed = true;
            Top.RemoveCoinsFromPlayer(revealStereotypeCost);
            flowDatingAgency.audioSource.PlayOneShot(flowDatingAgency.moneyAudio);
        }
        else
        {
            KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
            kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
            Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageUI);
        }
    }

    /// <summary>
    /// Gives Kitty advice about the client's current look, not a preview: buttonNumber 1 hairstyle,
    /// 2 facial, 3 outfit, and the matched-stereotype count picks the message as in
    /// ShowFinalChoice. Other numbers do nothing.
    /// </summary>
    private void QuestionButton(int buttonNumber)
    {
        KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
        kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;

        Top.Kitty.MessageFinished = null;
        int stereoCount = 0;
        switch (buttonNumber)
        {
            case 1:
                stereoCount = KittyFashonTip(Top.client, 2);
                if (stereoCount == 1)
                {
                    Top.Kitty.ShowComment("#kitty_advice_salon_hairStyle1", kittyMessageUI);
                }
                else if (stereoCount == 2)
                {
                    Top.Kitty.ShowComment("#kitty_advice_salon_hairStyle2", kittyMessageUI);
                }
                else
                {
                    Top.Kitty.ShowComment("#kitty_advice_salon_hairStyle3", kittyMessageUI);
                }
                break;
            case 2:
                stereoCount = KittyFashonTip(Top.client, 3);
                if (stereoCount == 1)
                {
                    Top.Kitty.ShowComment("#kitty_advice_salon_facial1", kittyMessageUI);
                }
                else if (stereoCount == 2)
                {
                    Top.Kitty.ShowComment("#kitty_advice_salon_facial2", kittyMessageUI);
                }
                else
                {
                    Top.Kitty.ShowComment("#kitty_advice_salon_facial3", kittyMessageUI);
                }
                break;
            case 3:
                stereoCount = KittyFashonTip(Top.client, 4);
                if (stereoCount == 1)
                {
                    Top.Kitty.ShowComment("#kitty_advice_salon_outfits1", kittyMessageUI);
                }
                else if (stereoCount == 2)
                {
                    Top.Kitty.ShowComment("#kitty_advice_salon_outfits2", kittyMessageUI);
                }
                else
                {
                    Top.Kitty.ShowComment("#kitty_advice_salon_outfits3", kittyMessageUI);
                }
                break;
        }
    }

    /// <summary>
    /// Scores character against the client for one feature (2 hair, 3 face, 4 clothes), copies the
    /// names of the matched stereotypes into TopKittyMessage for use in Kitty's text, and returns
    /// how many matched. Names are looked up as "#stereo0" plus the stereotype number, e.g. 3 gives
    /// "#stereo03". Only the first three matches are copied.
    /// </summary>
    private int KittyFashonTip(Character character, int salonFeature)
    {
        // score the salonFeature
        switch (salonFeature)
        {
            case 2:
                CharacterScoring.ScoreHairstyle(Top.client, character);
                break;
            case 3:
                CharacterScoring.ScoreFace(Top.client, character);
                break;
            case 4:
                CharacterScoring.ScoreClothes(Top.client, character);
                break;
            default:
                Debug.Log("Incorrect salon feature " + salonFeature);
                break;
        }
        // read the stereotype score list
        if (CharacterScoring.stereotypeList.Count == 1)
        {
            TopKittyMessage.stereotypeText1 = ConversationData.gameText["#stereo0" + CharacterScoring.stereotypeList[0]].ToString();
        }
        else if (CharacterScoring.stereotypeList.Count == 2)
        {
            TopKittyMessage.stereotypeText1 = ConversationData.gameText["#stereo0" + CharacterScoring.stereotypeList[0]].ToString();
            TopKittyMessage.stereotypeText2 = ConversationData.gameText["#stereo0" + CharacterScoring.stereotypeList[1]].ToString();
        }
        else
        {
            TopKittyMessage.stereotypeText1 = ConversationData.gameText["#stereo0" + CharacterScoring.stereotypeList[0]].ToString();
            TopKittyMessage.stereotypeText2 = ConversationData.gameText["#stereo0" + CharacterScoring.stereotypeList[1]].ToString();
            TopKittyMessage.stereotypeText3 = ConversationData.gameText["#stereo0" + CharacterScoring.stereotypeList[2]].ToString();
        }

        return CharacterScoring.stereotypeList.Count;
    }

    /// <summary>
    /// Refreshes every grid button's lock and highlight, using the same 4-and-6 swap as
    /// StereotypeGridButtonPressed so each button shows the stereotype it selects.
    /// </summary>
    private void UpdateStereotypeGridButtons()
    {
        for (int i = 0; i < salonStereotypeButtons.Length; i++)
        {
            int ii = i;
            if (i == 4)
            {
                ii = 6;
            }
            else if (i == 6)
            {
                ii = 4;
            }

            bool unlocked = Progression.stereotypesUnlocked.Contains(ii);
            salonStereotypeButtons[i].Populate(unlocked, ii == currentStereotypeNumber);
        }
    }

    /// <summary>
    /// Sets the change-style button icon for currentStereotypeNumber; values outside 0-9 leave the
    /// previous icon in place.
    /// </summary>
    private void UpdateCurrentStereotypeButton()
    {
        switch (currentStereotypeNumber)
        {
            case 0:
                changeStyleButtonSprite.spriteName = "shop_edgy";
                break;
            case 1:
                changeStyleButtonSprite.spriteName = "shop_vintage";
                break;
            case 2:
                changeStyleButtonSprite.spriteName = "shop_hippy";
                break;
            case 3:
                changeStyleButtonSprite.spriteName = "shop_chic";
                break;
            case 4:
                changeStyleButtonSprite.spriteName = "shop_arty";
                break;
            case 5:
                changeStyleButtonSprite.spriteName = "shop_practical";
                break;
            case 6:
                changeStyleButtonSprite.spriteName = "shop_sporty";
                break;
            case 7:
                changeStyleButtonSprite.spriteName = "shop_glam";
                break;
            case 8:
                changeStyleButtonSprite.spriteName = "shop_geeky";
                break;
            case 9:
                changeStyleButtonSprite.spriteName = "shop_hipster";
                break;
        }
    }

    /// <summary>
    /// When locked, the button's collider is turned off and its child named "icon sprite" shows the
    /// lock. The unlocked path turns the collider back on and restores the icon shown before the
    /// lock.
    /// </summary>
    private void SetHomeButtonState(UIButton button, bool unlocked)
    {
        // The button's own sprite is the background that turns pink or grey.
        UISprite sprite = button.GetComponent<UISprite>();
        if (unlocked == true)
        {
            sprite.spriteName = "button_pink";
            sprite.GetComponent<Collider>().enabled = true;

            UISprite[] iconSprites = sprite.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < iconSprites.Length; i++)
            {
                // An icon is restored only if a name was saved when it was locked; only the first
                // child named "icon sprite" is handled.
                if (iconSprites[i].name == "icon sprite" && homeButtonIconNames.ContainsKey(iconSprites[i]))
                {
                    iconSprites[i].spriteName = homeButtonIconNames[iconSprites[i]];
                    iconSprites[i].MakePixelPerfect();
                    break;
                }
            }
        }
        else
        {
            sprite.spriteName = "button_grey";
            sprite.GetComponent<Collider>().enabled = false;

            UISprite[] uiSprites = sprite.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < uiSprites.Length; i++)
            {
                if (uiSprites[i].name == "icon sprite")
                {
                    // Only the first lock records the name, so locking again cannot overwrite it
                    // with the lock icon.
                    if (!homeButtonIconNames.ContainsKey(uiSprites[i]))
                    {
                        homeButtonIconNames[uiSprites[i]] = uiSprites[i].spriteName;
                    }
                    uiSprites[i].spriteName = "locked_icon";
                    uiSprites[i].MakePixelPerfect();

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Records lateness as the negative of the time left, so 5 minutes left gives -5 and -3 left
    /// gives 3, then moves the flow on.
    /// </summary>
    public void NextAreaInFlow()
    {
        Top.client.clientMinutesLate = -clock.timeLeft;
        flowDatingAgency.DateSelectAudio();
        flowDatingAgency.NextScreen();
    }

    // audio

    public int ClipSFX()
    {
        clipNo++;
        if (clipNo >= clips.Length)
        {
            ToolBox.ShuffleThisArray(ref clips);
            clipNo = 0;
        }

        return clips[clipNo];
    }

    /// <summary>
    /// Bio tab sounds use the same rotating order as the select sounds.
    /// </summary>
    public void PlayBioTabAudio()
    {
        audioSource.PlayOneShot(bioTabAudio[ClipSFX()]);
    }

    /// <summary>
    /// Sets the stereotype icon and a small per-icon offset for numbers 0-9, then the label text
    /// from "#stereo0" plus the number. A number outside 0-9 leaves the icon unchanged but still
    /// looks up the label.
    /// </summary>
    private void SetupStereotypeUI(int stereotypeNumber, UISprite iconSprite, UILabel stereotypeLabel)
    {
        switch (stereotypeNumber)
        {
            case 0:
                // edgy
                iconSprite.spriteName = "shop_edgy";
                iconSprite.transform.localPosition = new Vector3(0f, -6f, 0f);
                break;
            case 1:
                // vintage
                iconSprite.spriteName = "shop_vintage";
                iconSprite.transform.localPosition = new Vector3(0f, 4f, 0f);
                break;
            case 2:
                // hippie
                iconSprite.spriteName = "shop_hippy";
                iconSprite.transform.localPosition = new Vector3(0f, 0f, 0f);
                break;
            case 3:
                // chic
                iconSprite.spriteName = "shop_chic";
                iconSprite.transform.localPosition = new Vector3(-1f, -2f, 0f);
                break;
            case 4:
                // artsy
                iconSprite.spriteName = "shop_arty";
                iconSprite.transform.localPosition = new Vector3(-1f, 0f, 0f);
                break;
            case 5:
                // practical
                iconSprite.spriteName = "shop_practical";
                iconSprite.transform.localPosition = new Vector3(0f, 3f, 0f);
                break;
            case 6:
                // sporty
                iconSprite.spriteName = "shop_sporty";
                iconSprite.transform.localPosition = new Vector3(-1f, 2f, 0f);
                break;
            case 7:
                // glam
                iconSprite.spriteName = "shop_glam";
                iconSprite.transform.localPosition = new Vector3(0f, 1f, 0f);
                break;
            case 8:
                // geeky
                iconSprite.spriteName = "shop_geeky";
                iconSprite.transform.localPosition = new Vector3(-2f, 0f, 0f);
                break;
            case 9:
                // hipster
                iconSprite.spriteName = "shop_hipster";
                iconSprite.transform.localPosition = new Vector3(0f, 0f, 0f);
                break;
        }

        string stereotypeLabelIndex = string.Format("#stereo0{0}", stereotypeNumber);
        stereotypeLabel.text = ConversationData.gameText[stereotypeLabelIndex];
    }
}
