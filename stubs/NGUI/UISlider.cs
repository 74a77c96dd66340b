// Stand-in for NGUI's UISlider: a progress bar the player can drag; holds its value and runs onChange.
public class UISlider : UIProgressBar
{
}
