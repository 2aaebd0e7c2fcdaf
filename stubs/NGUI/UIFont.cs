// Stand-in for NGUI's UIFont: a bitmap font a label can use (nothing is drawn, so it holds no glyphs).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
