// Stand-in for NGUI 3's UIToggle (NGUI is not rebuilt): a check box holding its state; a click flips it.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	[SerializeField] bool mIsActive = false;

	public bool value { get { return mIsActive; } set { mIsActive = value; } }

	void OnClick()
	{
		if (enabled) value = !value;
	}
}
