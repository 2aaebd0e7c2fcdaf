// Stand-in for NGUI's UIButton: a clickable control that can be turned off, so that clicks no longer reach it.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    [SerializeField] bool mEnabled = true;

    public bool isEnabled
    {
        get { return enabled && mEnabled; }
        set { mEnabled = value; }
    }
}
