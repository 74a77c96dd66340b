/*
 * Builds a still photo of two characters. MakePhoto assigns the client and candidate to the two
 * bodies and builds them. It then picks a background sprite, expressions, positions and scales
 * from the couple's relationship status, plus either the relationship level or a stored background
 * number. Finally it freezes idle motion and blinking and shows the object. The second MakePhoto
 * overload turns a finished date into a new MatchedCoupleInformation and passes it to the first.
 * The four random flags and photoBackground are copied from the info object rather than rolled
 * here, so the same record always gives the same picture.
 */
using UnityEngine;

public class LetterPhoto : MonoBehaviour
{
    public UISprite     background;
    /// <summary>
    /// A negative horizontal scale on either body mirrors it. The layouts use this to turn the pair
    /// toward or away from each other.
    /// </summary>
    public CharacterBody 	clientBody;
    public CharacterBody 	candidateBody;

    //Includes some small randomness, not much but a little to make the characters more alive
    private bool 			random1;
    /// <summary>
    /// Each flag picks one of two expressions, or one outfit variant, in the branches below.
    /// </summary>
    private bool 			random2;
    private bool 			random3;
    private bool 			random4;

    /// <summary>
    /// Selects a layout in OtherPositivePhotos and MakeNegativePhoto. Values outside their listed
    /// cases fall to the default layout.
    /// </summary>
    private int             photoBackground;
			
    public void MakePhoto(MatchedCoupleInformation coupleInfo)
    {
        random1 = coupleInfo.random1;
        random2 = coupleInfo.random2;
        random3 = coupleInfo.random3;
        random4 = coupleInfo.random4;
        photoBackground = coupleInfo.photoBackground;

        // Both bodies are generated here, before the branches set expressions and layouts. The
        // marriage branch regenerates them again after changing clothes.
        clientBody.character = coupleInfo.client;
        candidateBody.character = coupleInfo.candidate;

        clientBody.GenerateCharacter();
        candidateBody.GenerateCharacter();

        // Any status other than Positive, including both one-sided statuses, takes the negative
        // path.
        if(coupleInfo.relationshipStatus == CoupleRelationshipStatus.Positive)
        {
            MakePositivePhoto(coupleInfo);
        }
        else
        {
            MakeNegativePhoto(coupleInfo);
        }

        // Applied to both bodies after posing, which leaves them still for the photo.
        clientBody.charAnim.idleAnimate = false;
        clientBody.charAnim.DontBlink();

        candidateBody.charAnim.idleAnimate = false;
        candidateBody.charAnim.DontBlink();

        NGUITools.SetActive(gameObject, true);
    }
			
    /// <summary>
    /// Overload for a finished date. It works out status and levels from the date entry, then calls
    /// the first overload with the result.
    /// </summary>
    public void MakePhoto( AvatarDateInformation dateInfo)
    {
        // A fresh ScriptableObject is created on each call, and only the fields the first overload
        // reads are filled.
        MatchedCoupleInformation coupleInfo = ScriptableObject.CreateInstance<MatchedCoupleInformation>();

        // When wasClient is set, the player is the client and the other date character is the
        // candidate; otherwise the two sides swap.
        coupleInfo.client = dateInfo.DateEntry.wasClient ? Player.character : dateInfo.GetOtherCharacter();
        coupleInfo.candidate = dateInfo.DateEntry.wasClient ? dateInfo.GetOtherCharacter() : Player.character;

        // Only a paired-off date with visible final compatibility uses the real levels. For
        // example, levels 2 and -1 give CandidateNegative, and -3 and 4 give ClientNegative. Any
        // zero, such as 2 and 0, falls through to BothNegative.
        if(dateInfo.DateEntry.showFinalCompatibility && dateInfo.DateEntry.dateResult == DateType.PairedOff)
        {
            coupleInfo.clientRelationshipLevel = dateInfo.DateEntry.clientCompatibility;
            coupleInfo.candidateRelationshipLevel = dateInfo.DateEntry.candidateCompatibility;

            if(coupleInfo.clientRelationshipLevel > 0 && coupleInfo.candidateRelationshipLevel > 0)
            {
                coupleInfo.relationshipStatus = CoupleRelationshipStatus.Positive;
            }
            else if(coupleInfo.clientRelationshipLevel > 0 && coupleInfo.candidateRelationshipLevel < 0)
            {
                coupleInfo.relationshipStatus = CoupleRelationshipStatus.CandidateNegative;
            }
            else if(coupleInfo.clientRelationshipLevel < 0 && coupleInfo.candidateRelationshipLevel > 0)
            {
                coupleInfo.relationshipStatus = CoupleRelationshipStatus.ClientNegative;
            }
            else
            {
                coupleInfo.relationshipStatus = CoupleRelationshipStatus.BothNegative;
            }
        }
        else
        {
            // Without shown compatibility, a walkout or any result other than PairedOff counts as
            // both negative. A plain paired-off date counts as positive, with both levels set to
            // 1.
            if(dateInfo.DateEntry.walkout || dateInfo.DateEntry.dateResult != DateType.PairedOff)
            {
                coupleInfo.relationshipStatus = CoupleRelationshipStatus.BothNegative;
            }
            else
            {
                coupleInfo.relationshipStatus = CoupleRelationshipStatus.Positive;
                coupleInfo.clientRelationshipLevel = 1;
                coupleInfo.candidateRelationshipLevel = 1;
            }
        }

        // Copied across so the pose choices and background come from the date record.
        coupleInfo.random1 = dateInfo.random1;
        coupleInfo.random2 = dateInfo.random2;
        coupleInfo.random3 = dateInfo.random3;
        coupleInfo.random4 = dateInfo.random4;
        coupleInfo.photoBackground = dateInfo.photoBackground;

        MakePhoto(coupleInfo);
    }
			
    /// <summary>
    /// Only deactivates the object. The bodies and background keep their last settings until the
    /// next MakePhoto.
    /// </summary>
    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }
			
    private void MakePositivePhoto(MatchedCoupleInformation coupleInfo)
    {
        // Levels 5 down to 2 each have a fixed background and pose. Any other value, including 1,
        // uses the general layouts chosen by photoBackground.
        switch(coupleInfo.GetRelationshipLevelForCouple())
        {
            case 5://baby
                {
                    background.spriteName = "Baby";

                    if(random1)
                    {
                        clientBody.charAnim.ChangeExpression("scared down");
                    }
                    else
                    {
                        clientBody.charAnim.ChangeExpression("ecstatic down");
                    }

                    if(random2)
                    {
                        candidateBody.charAnim.ChangeExpression("ecstatic down");
                    }
                    else
                    {
                        candidateBody.charAnim.ChangeExpression("ooh down");
                    }

                    // Neither horizontal scale is negative here, so both bodies face the same way.
                    clientBody.transform.localPosition 		= new Vector3(-140, 65, 0);
                    clientBody.transform.localScale 		= new Vector3(0.45f, 0.45f, 1.0f);
                    candidateBody.transform.localPosition 	= new Vector3(-25, 50, 0);
                    candidateBody.transform.localScale 		= new Vector3(0.45f, 0.45f, 0.0f);
                    break;
                }

            case 4://marriage
                {
                    // Clothing is replaced and both bodies are regenerated before the expressions
                    // below are set.
                    SetupWeddingClothes();

                    background.spriteName = "Marrige";

                    if(random1)
                    {
                        clientBody.charAnim.ChangeExpression("ecstatic player");
                    }
                    else
                    {
                        clientBody.charAnim.ChangeExpression("content player");
                    }

                    if(random2)
                    {
                        candidateBody.charAnim.ChangeExpression("happy player");
                    }
                    else
                    {
                        candidateBody.charAnim.ChangeExpression("ecstatic player");
                    }

                    clientBody.transform.localPosition 		= new Vector3(-100, 50, 0);
                    clientBody.transform.localScale 		= new Vector3(0.45f, 0.45f, 1.0f);
                    // The candidate's negative x scale mirrors it relative to the client.
                    candidateBody.transform.localPosition  = new Vector3(130, 50, 0);
                    candidateBody.transform.localScale 		= new Vector3(-0.45f, 0.45f, 0.0f);
                    break;
                }

            case 3://engagement
                {
                    background.spriteName = "Engaged";

                    if(random1)
                    {
                        clientBody.charAnim.ChangeExpression("worried up");
                    }
                    else
                    {
                        clientBody.charAnim.ChangeExpression("happy up");
                    }

                    if(random2)
                    {
                        candidateBody.charAnim.ChangeExpression("ecstatic down");
                    }
                    else
                    {
                        candidateBody.charAnim.ChangeExpression("surprised down");
                    }

                    clientBody.transform.localPosition 		= new Vector3(-100, 0, 0);
                    clientBody.transform.localScale 		= new Vector3(0.45f, 0.45f, 1.0f);
                    candidateBody.transform.localPosition 	= new Vector3(120, 80, 0);
                    candidateBody.transform.localScale 		= new Vector3(-0.45f, 0.45f, 0.0f);
                    break;
                }

            case 2://house
                {
                    background.spriteName = "House";

                    if(random1)
                    {
                        clientBody.charAnim.ChangeExpression("ecstatic");
                    }
                    else
                    {
                        clientBody.charAnim.ChangeExpression("happy");
                    }

                    if(random2)
                    {
                        candidateBody.charAnim.ChangeExpression("happy");
                    }
                    else
                    {
                        candidateBody.charAnim.ChangeExpression("ecstatic");
                    }

                    clientBody.transform.localPosition 		= new Vector3(-120, 30, 0);
                    clientBody.transform.localScale 		= new Vector3(0.35f, 0.35f, 1.0f);
                    candidateBody.transform.localPosition 	= new Vector3(130, 30, 0);
                    candidateBody.transform.localScale 		= new Vector3(-0.35f, 0.35f, 0.0f);
                    break;
                }

            default:
                OtherPositivePhotos();
                break;
        }

        // Pupils are snapped after every branch has set its expressions and layout, including the
        // general layouts.
        clientBody.charAnim.SnapPupilsIntoPosition();
        candidateBody.charAnim.SnapPupilsIntoPosition();
    }
			
    private void OtherPositivePhotos()
    {
        if(random1)
        {
            clientBody.charAnim.ChangeExpression("happy");
        }
        else
        {
            clientBody.charAnim.ChangeExpression("content");
        }

        if(random2)
        {
            candidateBody.charAnim.ChangeExpression("happy");
        }
        else
        {
            candidateBody.charAnim.ChangeExpression("content");
        }

        // photoBackground values 1 to 4 pick General1 to General4, and every other value, 0
        // included, uses General5. The expressions are chosen before the switch and are the same
        // for every background.
        switch(photoBackground)
        {
            case 1:// standard background moved
                {

                    background.spriteName = "General1";


                    clientBody.transform.localPosition 		= new Vector3(-75, 30, 0);
                    clientBody.transform.localScale 		= new Vector3(0.4f, 0.4f, 1.0f);
                    candidateBody.transform.localPosition 	= new Vector3(100, 30, 0);
                    candidateBody.transform.localScale 		= new Vector3(-0.4f, 0.4f, 0.0f);
                    break;
                }

            case 2://banner
                {
                    background.spriteName = "General2";


                    clientBody.transform.localPosition 		= new Vector3(-75, 30, 0);
                    clientBody.transform.localScale 		= new Vector3(0.4f, 0.4f, 1.0f);
                    candidateBody.transform.localPosition 	= new Vector3(70, 30, 0);
                    candidateBody.transform.localScale 		= new Vector3(-0.4f, 0.4f, 0.0f);
                    break;
                }

            case 3:
                {
                    background.spriteName = "General3";


                    clientBody.transform.localPosition 		= new Vector3(-90, 45, 0);
                    clientBody.transform.localScale 		= new Vector3(0.45f, 0.45f, 1.0f);
                    candidateBody.transform.localPosition	= new Vector3(50, 40, 0);
                    // In this layout both bodies keep a positive scale, so neither is mirrored
                    // against the other.
                    candidateBody.transform.localScale 		= new Vector3(0.43f, 0.43f, 0.0f);
                    break;
                }

            case 4:
                {
                    background.spriteName = "General4";


                    clientBody.transform.localPosition 		= new Vector3(-90, 40, 0);
                    clientBody.transform.localScale 		= new Vector3(0.4f, 0.4f, 1.0f);
                    candidateBody.transform.localPosition 	= new Vector3(130, 40, 0);
                    candidateBody.transform.localScale 		= new Vector3(-0.4f, 0.4f, 0.0f);
                    break;
                }

            //moon
            default:
                {
                    background.spriteName = "General5";


                    clientBody.transform.localPosition 		= new Vector3(-80, 55, 0);
                    clientBody.transform.localScale 		= new Vector3(0.45f, 0.45f, 1.0f);
                    candidateBody.transform.localPosition 	= new Vector3(100, 55, 0);
                    candidateBody.transform.localScale 		= new Vector3(-0.45f, 0.45f, 0.0f);
                    break;
                }
        }
    }

    private void SetupWeddingClothes()
    {
        // Only gender numbers 0 and 1 are handled. Any other pair keeps its clothes, though both
        // bodies are still regenerated. In a mixed pair, the gender-0 body always gets the black
        // suit and the gender-1 body the non-black dress, whichever side each is on.
        if(clientBody.character.genderNumber == 0 && candidateBody.character.genderNumber == 1)
        {
            MaleSuit(clientBody.character, true);
            FemaleDress(candidateBody.character, false);
        }
        else if(clientBody.character.genderNumber == 1 && candidateBody.character.genderNumber == 0)
        {
            FemaleDress(clientBody.character, false);
            MaleSuit(candidateBody.character, true);
        }
        else if(clientBody.character.genderNumber == 0 && candidateBody.character.genderNumber == 0)
        {
            // For two gender-0 characters, each suit's colour comes from its own flag.
            MaleSuit(clientBody.character, random1);
            MaleSuit(candidateBody.character, random2);
        }
        else if(clientBody.character.genderNumber == 1 && candidateBody.character.genderNumber == 1)
        {
            // For two gender-1 characters, random1 picks suit or dress for the client and random2
            // picks its colour. random3 and random4 do the same for the candidate, except that a
            // true random3 gives the dress there.
            if(random1)
            {
                FemaleSuit(clientBody.character, random2);
            }
            else
            {
				FemaleDress(clientBody.character, random2);
            }

            if(random3)
            {
                FemaleDress(candidateBody.character, random4);
            }
            else
            {
				FemaleSuit(candidateBody.character, random4);
            }
        }

        clientBody.GenerateCharacter();
        candidateBody.GenerateCharacter();
    }

    /// <summary>
    /// Each outfit fixes the clothing and accessory indices; the black flag changes only the three
    /// colour indices.
    /// </summary>
    private void MaleSuit(Character character, bool black)
    {
        character.clothing_inner 			= 10;
        character.clothing_outer 			= 16;
        character.accessories_body 		= 15;

        if(black)
        {
            character.colour_clothes_inner 		= 5;
            character.colour_clothes_outer 		= 3;
            character.colour_clothes_accessory 	= 3;
        }
        else
        {
            character.colour_clothes_inner 		= 5;
            character.colour_clothes_outer 		= 22;
            character.colour_clothes_accessory 	= 22;
        }
    }

    private void FemaleSuit(Character character, bool black)
    {
        character.clothing_inner 			= 12;
        character.clothing_outer 			= 19;
        character.accessories_body 		= 18;

        if(black)
        {
            character.colour_clothes_inner 		= 15;
            character.colour_clothes_outer 		= 3;
            character.colour_clothes_accessory 	= 3;
        }
        else
        {
            character.colour_clothes_inner 		= 5;
            character.colour_clothes_outer 		= 22;
            character.colour_clothes_accessory 	= 22;
        }
    }

    private void FemaleDress(Character character, bool black)
    {
        character.clothing_inner 			= 5;
        character.clothing_outer 			= 1;
        character.accessories_body 		= 25;

        if(black)
        {
            character.colour_clothes_inner 		= 3;
            character.colour_clothes_outer 		= 3;
            character.colour_clothes_accessory 	= 3;
        }
        else
        {
            character.colour_clothes_inner 		= 5;
            character.colour_clothes_outer 		= 5;
            character.colour_clothes_accessory 	= 22;
        }
    }

    private void MakeNegativePhoto(MatchedCoupleInformation coupleInfo)
    {
        // ClientNegative shows the client sad and the candidate distraught, and CandidateNegative
        // shows the reverse. Any other status, which here is normally BothNegative, shows both
        // sad.
        if(coupleInfo.relationshipStatus == CoupleRelationshipStatus.ClientNegative)
        {
            clientBody.charAnim.ChangeExpression("sad");
            candidateBody.charAnim.ChangeExpression("distraught");
        }
        else if(coupleInfo.relationshipStatus == CoupleRelationshipStatus.CandidateNegative)
        {
            clientBody.charAnim.ChangeExpression("distraught");
            candidateBody.charAnim.ChangeExpression("sad");
        }
        else
        {
            clientBody.charAnim.ChangeExpression("sad");
            candidateBody.charAnim.ChangeExpression("sad");
        }

        // Here the pupils are snapped before the layout switch; the positive path snaps them after
        // it.
        clientBody.charAnim.SnapPupilsIntoPosition();
        candidateBody.charAnim.SnapPupilsIntoPosition();


        // photoBackground values 1 to 3 pick Negative1 to Negative3, and every other value picks
        // Negative4.
        switch(photoBackground)
        {
            case 1://object moved
                {
                    background.spriteName = "Negative1";


                    clientBody.transform.localPosition 		= new Vector3(-75, 25, 0);
                    // In this layout the client's negative x scale mirrors it, while the candidate
                    // is not mirrored. This is the reverse of the other layouts.
                    clientBody.transform.localScale 		= new Vector3(-0.4f, 0.4f, 1.0f);
                    candidateBody.transform.localPosition 	= new Vector3(100, 25, 0);
                    candidateBody.transform.localScale 		= new Vector3(0.4f, 0.4f, 0.0f);
                    break;
                }

            case 2://fence
                {
                    background.spriteName = "Negative2";


                    clientBody.transform.localPosition 		= new Vector3(-100, 55, 0);
                    clientBody.transform.localScale 		= new Vector3(0.4f, 0.4f, 1.0f);
                    candidateBody.transform.localPosition 	= new Vector3(130, 55, 0);
                    candidateBody.transform.localScale 		= new Vector3(-0.4f, 0.4f, 0.0f);
                    break;
                }

            case 3://couch
                {
                    background.spriteName = "Negative3";


                    clientBody.transform.localPosition 		= new Vector3(-35, 0, 0);
                    // Both bodies are mirrored here, so they keep the same facing as each other.
                    clientBody.transform.localScale 		= new Vector3(-0.35f, 0.35f, 1.0f);
                    candidateBody.transform.localPosition 	= new Vector3(120, 45, 0);
                    candidateBody.transform.localScale 		= new Vector3(-0.425f, 0.425f, 0.0f);
                    break;
                }

            // This default includes photoBackground 4, which has its own layout in the positive
            // path.
            default://convertible car
                {
                    background.spriteName = "Negative4";


                    clientBody.transform.localPosition 		= new Vector3(-100, 55, 0);
                    clientBody.transform.localScale 		= new Vector3(0.4f, 0.4f, 1.0f);
                    candidateBody.transform.localPosition 	= new Vector3(120, 55, 0);
                    candidateBody.transform.localScale 		= new Vector3(-0.4f, 0.4f, 0.0f);
                    break;
                }
        }

    }
}
