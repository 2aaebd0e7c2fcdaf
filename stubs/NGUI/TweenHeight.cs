// Stand-in for NGUI's TweenHeight: changes the height of its object's widget from one value to another.
using UnityEngine;

public class TweenHeight : UITweener
{
    [SerializeField] int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.height = Mathf.RoundToInt(from * (1f - factor) + to * factor);
        }
    }
}
