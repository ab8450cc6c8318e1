// Stand-in for NGUI 3's UIProgressBar (NGUI is not rebuilt): holds its value, clamped to 0..1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] protected float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
