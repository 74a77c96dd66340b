/// <summary>
/// Callback that receives a transition's stage, In or Out.
/// </summary>
public delegate void TransitionEventHandler(TransitionStage stage);

public enum TransitionStage
{
	None,
	In,
	Out,
}
