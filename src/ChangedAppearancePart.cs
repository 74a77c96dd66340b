/// <summary>
/// None is 0, and the nine appearance parts take the values 1 to 9.
/// </summary>
public enum ChangedAppearancePart
{
    None,
    HairAccessory,
    Hair,
    HairColour,
    Glasses,
    Earring,
    MakeUp,
    FacialHair,
    InnerClothes,
    OuterClothes,
}
