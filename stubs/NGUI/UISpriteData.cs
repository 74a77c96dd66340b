// Stand-in for NGUI's UISpriteData: one sprite's name, size and padding inside an atlas.
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}
