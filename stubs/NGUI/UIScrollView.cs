// Stand-in for NGUI 3's UIScrollView (NGUI is not rebuilt): marks the panel that scrolls; dragging is not
// reproduced, the content moves by SpringPanel and UICenterOnChild.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
