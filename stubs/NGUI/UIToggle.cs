// Stand-in for NGUI's UIToggle: an on/off control that flips when clicked.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    [SerializeField] bool mIsActive = false;

    public bool value
    {
        get { return mIsActive; }
        set { mIsActive = value; }
    }

    void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }
}
