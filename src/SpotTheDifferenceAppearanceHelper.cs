/*
 * Makes one random change to a character's appearance for the spot-the-difference round and
 * reports what changed. ChangeAppearanceForType routes to a per-feature method. That method
 * records the character's current values in previousPartInfo and asks UpdatePart for a new pick.
 * It then either tags partInfo with the matching ChangedAppearancePart or writes the recorded
 * values back onto the character. UpdatePart assigns no character fields itself; it fills partInfo
 * only when its pick counts as a change. A caller sees a rejected attempt as partInfo.partID still
 * -1 and can retry with the same two objects.
 */
using UnityEngine;

public class SpotTheDifferenceAppearanceHelper
{
    /// <summary>
    /// Must be assigned before any change method runs, because every method reads and writes
    /// characterBody.character directly.
    /// </summary>
    public CharacterBody characterBody;

    /// <summary>
    /// Any type outside the six cases does nothing and leaves partInfo as it was, which the caller
    /// handles the same way as a rejected change.
    /// </summary>
    public void ChangeAppearanceForType(SpotTheDifferenceGame.AppearanceType appearanceType, AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
    {
        switch (appearanceType)
        {
            case SpotTheDifferenceGame.AppearanceType.HairAccessory:
                ChangeHairAccessory(partInfo, previousPartInfo);
                break;

            case SpotTheDifferenceGame.AppearanceType.Hair:
                ChangeHairstyle(partInfo, previousPartInfo);
                break;

            case SpotTheDifferenceGame.AppearanceType.HairColour:
                ChangeHairColour(partInfo, previousPartInfo);
                break;

            case SpotTheDifferenceGame.AppearanceType.GlassesEarring:
                ChangeGlassesOrEarring(partInfo, previousPartInfo);
                break;

            case SpotTheDifferenceGame.AppearanceType.MakeupFaceHair:
                ChangeFacialHairOrMakeup(partInfo, previousPartInfo);
                break;

            case SpotTheDifferenceGame.AppearanceType.Clothes:
                ChangeClothes(partInfo, previousPartInfo);
                break;
            default:
                break;
        }
    }

    private void ChangeHairAccessory(AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
    {
        // Recorded before UpdatePart so that both the comparison inside it and the restore below
        // use the values from before the change.
        previousPartInfo.partID = characterBody.character.accessories_hair;
        previousPartInfo.partColourID = characterBody.character.colour_hair_accessory;

        bool usePrevious = true;

        // From difficulty 2 the accessory id may stay the same with only its colour differing; at
        // difficulty 1 the accessory itself must change.
        if (Top.dateVenueDifficulty > 1)
        {
            usePrevious = false;
        }

        UpdatePart(15, 21, usePrevious, true, partInfo, previousPartInfo);

        // -1 means UpdatePart rejected its pick, so the recorded values are written back and this
        // attempt leaves the character as it started.
        if (partInfo.partID == -1)
        {
            characterBody.character.accessories_hair = previousPartInfo.partID;
            characterBody.character.colour_hair_accessory = previousPartInfo.partColourID;
        }
        else
        {
            partInfo.part = ChangedAppearancePart.HairAccessory;
        }
    }

    private void ChangeHairstyle(AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
    {
        previousPartInfo.partID = characterBody.character.hairstyle;
        previousPartInfo.partColourID = characterBody.character.colour_hair;

        // Column 5 of the hairstyle table row is captured before the update so that a different
        // value afterwards can be detected.
        string previousHairPrice = null;

        if (characterBody.character.genderNumber == 0)
        {
            // genderNumber 0 reads the male table and any other value reads the female one; the
            // same split is repeated below.
            previousHairPrice = CharacterData.hairstyles_male[characterBody.character.hairstyle][5];
        }
        else
        {
            previousHairPrice = CharacterData.hairstyles_female[characterBody.character.hairstyle][5];
        }

        // Part feature 9 with no colour feature: the hairstyle id must differ, and the colour
        // falls back to the recorded colour_hair.
        UpdatePart(9, -1, true, false, partInfo, previousPartInfo);

        // A hairstyle change only stands when accessories_hair is exactly 1; otherwise the pick is
        // discarded.
        if (characterBody.character.accessories_hair != 1)
        {
            partInfo.partID = -1;
            partInfo.partColourID = -1;
        }

        // From difficulty 2 a pick is also discarded when column 5 for the character's current
        // hairstyle no longer matches the value captured at the start.
        if (Top.dateVenueDifficulty > 1)
        {
            if (characterBody.character.genderNumber == 0)
            {
                if (CharacterData.hairstyles_male[characterBody.character.hairstyle][5] != previousHairPrice)
                {
                    partInfo.partID = -1;
                    partInfo.partColourID = -1;
                }
            }
            else
            {
                if (CharacterData.hairstyles_female[characterBody.character.hairstyle][5] != previousHairPrice)
                {
                    partInfo.partID = -1;
                    partInfo.partColourID = -1;
                }
            }
        }

        // Either rejection above lands here and restores both hairstyle and hair colour.
        if (partInfo.partID == -1)
        {
            characterBody.character.hairstyle = previousPartInfo.partID;
            characterBody.character.colour_hair = previousPartInfo.partColourID;
        }
        else
        {
            partInfo.part = ChangedAppearancePart.Hair;
        }
    }

    private void ChangeHairColour(AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
    {
        // Hair colour is treated as a part of its own: the colour id travels in partID, and
        // partColourID is not recorded here.
        previousPartInfo.partID = characterBody.character.colour_hair;

        // updatePart is true, so the new hair colour id must differ from the recorded one.
        UpdatePart(8, -1, true, false, partInfo, previousPartInfo);

        if (partInfo.partID == -1)
        {
            characterBody.character.colour_hair = previousPartInfo.partID;
        }
        else
        {
            partInfo.part = ChangedAppearancePart.HairColour;
        }
    }

    private void ChangeGlassesOrEarring(AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
    {
        // Below difficulty 2 nothing happens and partInfo is left untouched, so this type can
        // never succeed at difficulty 1.
        if (Top.dateVenueDifficulty > 1)
        {
            bool usePrevious = true;

            // At difficulty 2 a colour-only change counts; above 2 the glasses or earring itself
            // must change.
            if (Top.dateVenueDifficulty > 2)
            {
                usePrevious = false;
            }

            // The int overload of Random.Range excludes the upper bound, giving 0 or 1 with equal
            // chance.
            int chosenGlassesOrEarring = Random.Range(0, 2);

            if (chosenGlassesOrEarring == 0)
            {
                previousPartInfo.partID = characterBody.character.glasses;
                previousPartInfo.partColourID = characterBody.character.colour_glasses;

                UpdatePart(16, 22, usePrevious, true, partInfo, previousPartInfo);

                if (partInfo.partID == -1)
                {
                    characterBody.character.glasses = previousPartInfo.partID;
                    characterBody.character.colour_glasses = previousPartInfo.partColourID;
                }
                else
                {
                    partInfo.part = ChangedAppearancePart.Glasses;
                }
            }
            else if (chosenGlassesOrEarring == 1)
            {
                previousPartInfo.partID = characterBody.character.earring;
                previousPartInfo.partColourID = characterBody.character.colour_earring;

                UpdatePart(17, 23, usePrevious, true, partInfo, previousPartInfo);

                if (partInfo.partID == -1)
                {
                    characterBody.character.earring = previousPartInfo.partID;
                    characterBody.character.colour_earring = previousPartInfo.partColourID;
                }
                else
                {
                    partInfo.part = ChangedAppearancePart.Earring;
                }
            }
        }
    }

    private void ChangeFacialHairOrMakeup(AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
    {
        // genderNumber 0 changes facial hair at any difficulty, genderNumber 1 changes make-up
        // only from difficulty 2, and any other case changes nothing.
        if (characterBody.character.genderNumber == 0)
        {
            previousPartInfo.partID = characterBody.character.facial_hair;

            // Feature 10 has no colour feature, so only a different facial hair id is accepted.
            UpdatePart(10, -1, true, true, partInfo, previousPartInfo);

            if (partInfo.partID == -1)
            {
                characterBody.character.facial_hair = previousPartInfo.partID;
            }
            else
            {
                partInfo.part = ChangedAppearancePart.FacialHair;
            }
        }
        else if (characterBody.character.genderNumber == 1 && Top.dateVenueDifficulty >= 2)
        {
            previousPartInfo.partID = characterBody.character.make_up;

            UpdatePart(11, -1, true, true, partInfo, previousPartInfo);

            if (partInfo.partID == -1)
            {
                characterBody.character.make_up = previousPartInfo.partID;
            }
            else
            {
                partInfo.part = ChangedAppearancePart.MakeUp;
            }
        }
    }

    private void ChangeClothes(AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
    {
        // A clothing_outer of 2 or more means the outer layer is changed, otherwise the inner one;
        // only the outer layer allows a colour-only change, and only from difficulty 2.
        if (characterBody.character.clothing_outer >= 2)
        {
            previousPartInfo.partID = characterBody.character.clothing_outer;
            previousPartInfo.partColourID = characterBody.character.colour_clothes_outer;

            bool usePrevious = true;

            if (Top.dateVenueDifficulty > 1)
            {
                usePrevious = false;
            }

            UpdatePart(13, 18, usePrevious, true, partInfo, previousPartInfo);

            if (partInfo.partID == -1)
            {
                characterBody.character.clothing_outer = previousPartInfo.partID;
                characterBody.character.colour_clothes_outer = previousPartInfo.partColourID;
            }
            else
            {
                partInfo.part = ChangedAppearancePart.OuterClothes;
            }
        }
        else
        {
            previousPartInfo.partID = characterBody.character.clothing_inner;
            previousPartInfo.partColourID = characterBody.character.colour_clothes_inner;

            UpdatePart(12, 19, true, true, partInfo, previousPartInfo);

            if (partInfo.partID == -1)
            {
                characterBody.character.clothing_inner = previousPartInfo.partID;
                characterBody.character.colour_clothes_inner = previousPartInfo.partColourID;
            }
            else
            {
                partInfo.part = ChangedAppearancePart.InnerClothes;
            }
        }

        // After any accepted clothing change accessories_body is forced to 1.
        if (partInfo.partID != -1)
        {
            characterBody.character.accessories_body = 1;
        }
    }

    /// <summary>
    /// Picks a candidate part and colour and copies them into partInfo only if they count as a
    /// change against previousPartInfo. updatePart true demands a different part id; false also
    /// accepts the same part with a new colour. Example: recorded part 4, colour 2, updatePart
    /// false, more than two colours, so the part stays 4. A roll of colour 5 gives partInfo 4/5,
    /// while a roll of colour 2 is rejected.
    /// </summary>
    private void UpdatePart(int featurePartNumber, int featureColourNumber, bool updatePart, bool updateColour, AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
    {
        int selectionOfPart = -1;
        int selectionOfColour = -1;
        if (!updatePart)
        {
            // With updatePart false the part is held at the recorded id when the colour feature is
            // 8 or offers more than two colours; otherwise a new part is rolled anyway.
            if (featureColourNumber == 8 || CharacterAssets.GetNumberOfColoursForAccessory(featureColourNumber, characterBody.character) > 2)
            {
                selectionOfPart = previousPartInfo.partID;
            }
            else
            {
                selectionOfPart = CharacterAssets.RandomiseCharacterAssets(featurePartNumber, characterBody.character);
            }
        }
        else
        {
            selectionOfPart = CharacterAssets.RandomiseCharacterAssets(featurePartNumber, characterBody.character);
        }

        // With no colour feature (-1) or with updateColour false, the recorded colour is carried
        // over unchanged.
        if (featureColourNumber > -1 && updateColour)
        {
            selectionOfColour = CharacterAssets.RandomiseCharacterAssets(featureColourNumber, characterBody.character);
        }
        else
        {
            selectionOfColour = previousPartInfo.partColourID;
        }

        // When the part matches the old one it is rejected outright if updatePart is true, and
        // only when the colour also matches if it is false.
        if (selectionOfPart == previousPartInfo.partID)
        {
            if (!updatePart)
            {
                if (previousPartInfo.partColourID == selectionOfColour)
                {
                    selectionOfPart = -1;
                }
            }
            else
            {
                selectionOfPart = -1;
            }
        }

        // On rejection partInfo is not written, so the caller's -1 check sees whatever partID it
        // held before the call.
        if (selectionOfPart > -1)
        {
            partInfo.partID = selectionOfPart;
            partInfo.partColourID = selectionOfColour;
        }
    }
}
