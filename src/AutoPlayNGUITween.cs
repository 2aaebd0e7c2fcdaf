/*
 * Restarts every UITweener on this GameObject from the beginning each time the object is
 * re-enabled after Start. Start caches the tweeners and enables them. An OnEnable that runs before
 * Start is skipped, because mStarted is still false and the cache is still empty.
 */
using UnityEngine;

public class AutoPlayNGUITween : MonoBehaviour
{
    bool mStarted = false;

    UITweener[] mTweeners;

    void Awake()
    {
        XDataAutoPlayNGUITween data = this.GetComponent<XDataAutoPlayNGUITween>();
        // When an XDataAutoPlayNGUITween component is present, its enabled flag decides whether
        // this component stays enabled.
        if(null != data)
        {
            this.enabled = data.enabled;
        }

    }

    void Start()
    {
        mStarted = true;

        mTweeners = this.GetComponents<UITweener>();

        for (int i = 0; i < mTweeners.Length; i++)
            mTweeners[i].enabled = true;
    }

    void OnEnable()
    {
        if (!mStarted) return;

        PlayFromBeginning();
    }

    private void PlayFromBeginning()
    {
        if (mTweeners == null)
            return;

        for (int i = 0; i < mTweeners.Length; i++)
        {
            mTweeners[i].ResetToBeginning();
            mTweeners[i].PlayForward();
        }
    }
}
