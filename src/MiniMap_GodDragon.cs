/*
 * Minimap dragon-head marker. Show activates its GameObject and loops one of two clips chosen by
 * direction, and Hide deactivates it. Awake caches the legacy Animation component so Show can play
 * clips.
 */
using UnityEngine;

using selneRo.Project.Helper;
using selneRo.Project.UIScript;

public class MiniMap_GodDragon : MonoBehaviour
{
    public enum DirectionDefine : int
    {
        Left = 0,
        Right,
    }

    private bool mIsInit;

    private Animation mAnimation;

    /// <summary>
    /// These are the clip names Show plays for Left and Right respectively.
    /// </summary>
    private string mLeftAnim = "DragonHeadAnim";

    private string mRightAnim = "DragonHeadAnim2";

    private void Awake()
    {
        XDataMiniMap_GodDragon data = this.GetComponent<XDataMiniMap_GodDragon>();
        if (null != data)
        {
            this.enabled = data.enabled;
        }
        Init();
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    private void Init()
    {
        InitComponent();
        mIsInit = true;
    }

    /// <summary>
    /// Inits the component.
    /// </summary>
    private void InitComponent()
    {
        Transform myselfTrans = this.transform;

        Transform selfTrans = myselfTrans;

        if (selfTrans)
        {
            // mAnimation may be null when no Animation component exists. In that case Show only
            // activates the object.
            mAnimation = selfTrans.animation;
        }
    }

    /// <summary>
    /// Shows my head.
    /// </summary>
    public void Show(DirectionDefine dir)
    {
        this.gameObject.SetActive(true);
        if(DirectionDefine.Left == dir)
        {
            if(null != mAnimation)
            {
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mLeftAnim, true);
            }
        }
        else if(DirectionDefine.Right == dir)
        {
            if (null != mAnimation)
            {
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mRightAnim, true);
            }
        }
    }

    /// <summary>
    /// Hides my head.
    /// </summary>
    public void Hide()
    {
        // This deactivates the whole GameObject. The next Show reactivates it.
        this.gameObject.SetActive(false);
    }
}
