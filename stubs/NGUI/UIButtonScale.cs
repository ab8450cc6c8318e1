// Stand-in for NGUI 3's UIButtonScale (NGUI is not rebuilt): the press/hover scaling is art feedback and
// is not reproduced; the game only switches the component on and off.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
