/// <summary>
/// None is an alias of Unspecified, so both hold 0 and compare equal.
/// </summary>
public enum ConversationSubjectCharacter
{
    Unspecified,
    Male,
    Female,
    Client,
    Candidate,
    Customers,
    Waiter,
    Ex,
    Chef,
    Manager,
    Player,
    LastSpeaker,
    Custom,
    NoTranslation,
    MaleExpert,
    FemaleExpert,
    None = Unspecified,
}
