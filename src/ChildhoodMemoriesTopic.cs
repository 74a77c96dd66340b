/// <summary>
/// Ten memory topics, implicitly numbered 0 to 9 from Pets to Holiday.
/// </summary>
public enum ChildhoodMemoriesTopic
{
    Pets,
    Vehicles,
    Talent,
    Nature,
    Music,
    Adventures,
    School,
    Sport,
    Spooky,
    Holiday,
}
