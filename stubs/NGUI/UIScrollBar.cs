// Stand-in for NGUI's UIScrollBar: a slider that shows a scroll position; holds its value and runs onChange.
public class UIScrollBar : UISlider
{
}
