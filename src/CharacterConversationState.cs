/// <summary>
/// Whether the player's character has already been pressed. Nothing presses it yet, so the flag
/// stays false; the one instance always exists.
/// </summary>
public class CharacterConversationState
{
	public static readonly CharacterConversationState instance = new CharacterConversationState();

	public bool hasBeenPressedAlready;
}
