// Stand-in for NGUI's UIViewport: names the camera and the two UI corners between which its own camera draws (nothing is drawn).
using UnityEngine;

public class UIViewport : MonoBehaviour
{
    /// <summary>The camera that sees the two corners.</summary>
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
}
