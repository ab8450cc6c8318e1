// Stand-in for NGUI 3's UISpriteData (NGUI is not rebuilt): an atlas sprite's size and padding in pixels.
public class UISpriteData
{
	public int width = 0;
	public int height = 0;
	public int paddingLeft = 0;
	public int paddingRight = 0;
	public int paddingTop = 0;
	public int paddingBottom = 0;
}
