/// <summary>
/// Handles relationship status between two people.
/// </summary>
public enum CoupleRelationshipStatus
{
    Positive, // 0 currently a couple
    ClientNegative, // 1 client has told candidate they don't like them
    CandidateNegative, // 2 candidate has told client they don't like them
    /// <summary>
    /// Value 3, continuing the numbered members above.
    /// </summary>
    BothNegative,
}
