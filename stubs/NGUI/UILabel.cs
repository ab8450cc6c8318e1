// Stand-in for NGUI 3's UILabel (NGUI is not rebuilt): a widget holding its text (null becomes "").
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}
