// Stand-in for NGUI's UIProgressBar: a 0..1 value shown by its foreground widget, telling its listeners when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public UIWidget foregroundWidget
    {
        get { return mFG; }
        set { mFG = value; }
    }

    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = Mathf.Clamp(value, 0f, 1f);
            if (mValue == clamped)
            {
                return;
            }
            mValue = clamped;
            ForceUpdate();
            if (NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
            {
                EventDelegate.Execute(onChange);
            }
        }
    }

    /// <summary>Shows the value on the foreground: a sprite foreground is filled to the value.</summary>
    public void ForceUpdate()
    {
        UISprite sprite = mFG as UISprite;
        if (sprite != null)
        {
            sprite.fillAmount = mValue;
        }
    }
}
