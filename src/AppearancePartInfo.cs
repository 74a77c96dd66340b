/// <summary>
/// Pairs a changed appearance part with part and colour IDs, both defaulting to -1.
/// </summary>
public class AppearancePartInfo {
    public ChangedAppearancePart part;
    public int partID = -1;
    public int partColourID = -1;
}
