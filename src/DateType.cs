/// <summary>
/// Eight date outcomes and line kinds, implicitly numbered 0 to 7.
/// </summary>
public enum DateType
{
    Failed,
    Sucessful,
    PairedOff,
    Rejected,
    LikedCandidate,
    DislikedCandidate,
    GenericLines,
    ReturnFromAreYouSure,
}
