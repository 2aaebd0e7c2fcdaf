// Stand-in for NGUI's UISlider: a progress bar the player drags; its foreground is also reachable as a transform.
using UnityEngine;

public class UISlider : UIProgressBar
{
    public Transform foreground
    {
        get { return mFG != null ? mFG.cachedTransform : null; }
    }
}
