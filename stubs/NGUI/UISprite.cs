// Stand-in for NGUI 3's UISprite (NGUI is not rebuilt): holds the name of its atlas sprite. The atlases
// (art) are not rebuilt, so a sprite's atlas data is its current size with no padding.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName = "";

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public UISpriteData GetAtlasSprite()
	{
		UISpriteData sd = new UISpriteData();
		sd.width = mWidth;
		sd.height = mHeight;
		return sd;
	}
}
