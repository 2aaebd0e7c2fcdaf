// Stand-in for NGUI's TweenAlpha: fades the widget or panel of its object from one alpha to another.
using UnityEngine;

public class TweenAlpha : UITweener
{
    [SerializeField] float from = 1f;
    [SerializeField] float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float value = Mathf.Lerp(from, to, factor);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = value;
            return;
        }
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.alpha = value;
        }
    }
}
