// Stand-in for NGUI's UISpriteAnimation: plays the atlas sprites whose names share a prefix on its object's sprite, frame by frame.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start collects the atlas sprites whose names begin with the prefix, in ordinal order. Update
/// then shows one per 1/FPS seconds, stops after the last unless looping, and does nothing with
/// fewer than two.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] int mFPS = 30;
    [SerializeField] string mPrefix = "";
    [SerializeField] bool mLoop = true;

    UISprite mSprite;
    List<string> mFrames = new List<string>();
    int mIndex;
    float mDelta;
    bool mActive = true;

    /// <summary>The first part of the names of the sprites played.</summary>
    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
            }
        }
    }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (!mActive || mFrames.Count < 2 || mFPS <= 0)
        {
            return;
        }
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        while (rate < mDelta)
        {
            mDelta -= rate;
            if (++mIndex >= mFrames.Count)
            {
                mIndex = 0;
                mActive = mLoop;
            }
            if (mActive)
            {
                mSprite.spriteName = mFrames[mIndex];
            }
        }
    }

    /// <summary>Starts again from the first frame.</summary>
    public void ResetToBeginning()
    {
        if (mSprite == null)
        {
            RebuildSpriteList();
        }
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        if (mSprite != null && mFrames.Count > 0)
        {
            mSprite.spriteName = mFrames[0];
        }
    }

    void RebuildSpriteList()
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        mFrames.Clear();
        if (mSprite != null && mSprite.atlas != null)
        {
            mFrames = mSprite.atlas.GetListOfSprites(mPrefix);
        }
    }
}
