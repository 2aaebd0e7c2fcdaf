/*
 * Shows one rank slot that can display either an honor rank or a god rank, plus the player's
 * avatar. Awake copies the slot position, the two rank-type objects, the avatar texture and the
 * animation delay from XDataPlayerRankItem. It then caches the Animation and loads the avatar.
 * SetHonorData and SetGodData turn a raw value into a total level, map it to this slot's level
 * through GetItemHonorLevel, and pass the resulting data to the matching PlayerRankType.
 * SwitchType flips between the two kinds by delayed animation or immediate reset, and each change
 * re-runs SetPlayerIconState, which shows the avatar only on the slot matching the player's level.
 */
using UnityEngine;
using System.Collections;

using xGameUtility;
using selneRo.Project.Helper;
using selneRo.DataManager.HonorData;
using selneRo.RemoteScript;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.DataManager;

public class PlayerRankItem : MonoBehaviour
{
    public const int MAX_STAR_COUNT = 3; //一个段位最多有3颗星

    //段位位置
    private PlayerRankPositionDefine mRankPosition;
    //段位按钮物体
    private GameObject mHonorRankTypeObj;
    /// <summary>
    /// Holds the god-rank display; its PlayerRankType is fetched lazily on the first SetGodData
    /// call.
    /// </summary>
    private GameObject mGodRankTypeObj;
    //玩家头像
    private UITexture mPlayerIcon;

    /// <summary>
    /// Seconds DelayPlayAnimation waits before playing a switch animation.
    /// </summary>
    private float mAnimataionDelayTime;
    //星星类型
    private PlayerRankType mHonorType;
    /// <summary>
    /// Null until resolved in SetHonorData or SetGodData; until then ResetHonor and ResetGod skip
    /// it.
    /// </summary>
    private PlayerRankType mGodType;
    /// <summary>
    /// Last data applied by the setters; while null, SetPlayerIconState leaves the avatar unchanged
    /// for that rank type.
    /// </summary>
    private PlayerHonorData mCurrentHonorData;
    private PlayerHonorData mCurrentGodData;
    /// <summary>
    /// Rank type last passed to SwitchType; until SwitchType runs it holds the enum's zero value.
    /// </summary>
    private PlayerRankTypeDefine mCurrentRankType;
    //动画
    private Animation mAnimation;

    /// <summary>
    /// Clip names played on mAnimation: switching to honor plays mGodToHonor, and switching to god
    /// plays mHonorToGod.
    /// </summary>
    private string mHonorToGod = "HonorToGodAnim";
    private string mGodToHonor = "GodToHonorAnim";


    void Awake()
    {
        // A missing data component leaves every field at its default, so the later null checks
        // skip the icon, type objects and animation.
        XDataPlayerRankItem data = gameObject.GetComponent<XDataPlayerRankItem>();
        if (null != data)
        {
            enabled = data.enabled;

            mRankPosition = data.rankPosition;
            mHonorRankTypeObj = data.honorRankType;
            mGodRankTypeObj = data.godRankType;
            mPlayerIcon = data.playerIcon;
            mAnimataionDelayTime = data.animataionDelayTime;
        }

        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        InitComponent();//初始化组件
        // Runs in Awake whatever the rank type; whether the avatar is visible is decided later in
        // SetPlayerIconState.
        SetPlayerIcon();//设置玩家头像
    }

    /// <summary>
    /// 初始化组件
    /// </summary>
    private void InitComponent()
    {
        Transform t = transform;
        // Uses the legacy Component.animation shortcut; the result may be null, which
        // DelayPlayAnimation checks.
        mAnimation = t.animation;
    }

    /// <summary>
    /// 转换类型（段位<->神衔） bAnim=true，有动画；false，无动画；
    /// </summary>
    /// <param name="type"></param>
    public void SwitchType(PlayerRankTypeDefine type, bool bAnim)
    {
        if (type == PlayerRankTypeDefine.HonorRank)
        {//段位
            if (bAnim)
            {//有动画
                // Unity cannot start a coroutine on an inactive object, so an inactive item gets
                // neither animation nor reset here. Stopping the pending coroutine first makes
                // only the latest switch request play.
                if (gameObject.activeSelf)
                {
                    StopCoroutine("DelayPlayAnimation");
                    StartCoroutine("DelayPlayAnimation", mGodToHonor);
                }
            }
            else
            {//无动画
                ResetHonor();
            }
        }
        else if (type == PlayerRankTypeDefine.GodRank)
        {//神衔
            if (bAnim)
            {//有动画
                if (gameObject.activeSelf)
                {
                    StopCoroutine("DelayPlayAnimation");
                    StartCoroutine("DelayPlayAnimation", mHonorToGod);
                }
            }
            else
            {//无动画
                ResetGod();
            }
        }

        // The type is recorded even when nothing played, and avatar visibility updates at once
        // rather than after the animation delay.
        mCurrentRankType = type;
        SetPlayerIconState(mCurrentRankType);
    }

    private IEnumerator DelayPlayAnimation(string animName)
    {
        // If a later SwitchType stops this coroutine during the wait, its animation never plays.
        yield return new WaitForSeconds(mAnimataionDelayTime);

        if (mAnimation != null)
        {
            UIAnimationHelper.Instance.PlayAnimation(mAnimation, animName, true, 1f);
        }
    }
    /// <summary>
    /// 设置段位数据
    /// </summary>
    /// <param name="honorValue"></param>
    public void SetHonorData(int honorValue)
    {
        // The total level is narrowed to this slot's level before lookup; null data logs an error
        // and leaves the slot's display and mCurrentHonorData as they were.
        int totalLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelByHonorValue(honorValue);
        int maxLevel = TSingleton<PlayerHonorDataManager>.GetInstance().MaxLevel;
        PlayerHonorData data = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelData(GetItemHonorLevel(totalLevel, maxLevel));
        if (null == data)
        {
            Debug.LogError("The Honor Data is Null!");
            return;
        }

        // Unity-object null check; the PlayerRankType is looked up once and then reused.
        if ((UnityEngine.Object)null == mHonorType && null != mHonorRankTypeObj)
        {
            mHonorType = mHonorRankTypeObj.GetComponent<PlayerRankType>();
        }
        if (null != mHonorType)
        {
            mHonorType.SetHonorData(data);
        }

        mCurrentHonorData = data;

        SetPlayerIconState(mCurrentRankType);
    }

    /// <summary>
    /// 设置神衔数据
    /// </summary>
    /// <param name="godValue"></param>
    public void SetGodData(int godValue)
    {
        // Mirrors SetHonorData, using the god level tables and MaxGodLevel.
        int totalLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetGodLevelByValue(godValue);
        int maxLevel = TSingleton<PlayerHonorDataManager>.GetInstance().MaxGodLevel;
        PlayerHonorData data = TSingleton<PlayerHonorDataManager>.GetInstance().GetGodDataByLevel(GetItemHonorLevel(totalLevel, maxLevel));
        if (null == data)
        {
            Debug.LogError("The God Data is Null!");
            return;
        }

        if ((UnityEngine.Object)null == mGodType && null != mGodRankTypeObj)
        {
            mGodType = mGodRankTypeObj.GetComponent<PlayerRankType>();
        }
        if (null != mGodType)
        {
            mGodType.SetHonorData(data);
        }

        mCurrentGodData = data;

        SetPlayerIconState(mCurrentRankType);
    }

    /// <summary>
    /// Immediate switch to honor that shows the honor type and hides the god type; either step is
    /// skipped if that type has not been resolved yet.
    /// </summary>
    public void ResetHonor()
    {
        if (null != mHonorType)
        {
            mHonorType.ResetShow();
        }
        if (null != mGodType)
        {
            mGodType.ResetHide();
        }
    }

    /// <summary>
    /// Inverse of ResetHonor: hides honor and shows god.
    /// </summary>
    public void ResetGod()
    {
        if (null != mHonorType)
        {
            mHonorType.ResetHide();
        }
        if (null != mGodType)
        {
            mGodType.ResetShow();
        }
    }

    private void SetPlayerIcon()
    {
        if ((UnityEngine.Object)null != mPlayerIcon)
        {
            int serverId = TSingleton<UserData>.GetInstance().serverId;
            // Tries the cached icon first, keyed by server id and head id. On a miss it requests
            // the head id plus .jpg, and the callback retries the same lookup, assigning the
            // texture only if it now succeeds.
            Texture2D icon = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverId, TSingleton<UserData>.GetInstance().charHead.ToString());
            if ((UnityEngine.Object)null != icon)
            {
                mPlayerIcon.mainTexture = icon;
            }
            else
            {
                TSingleton<SummonerIconMgr>.GetInstance().requestGetSummonerIcon(serverId, TSingleton<UserData>.GetInstance().charHead + ".jpg",
                delegate(System.Object obj)
                {
                    Texture2D iconTex = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverId, TSingleton<UserData>.GetInstance().charHead.ToString());
                    if ((UnityEngine.Object)null != iconTex)
                    {
                        mPlayerIcon.mainTexture = iconTex;
                    }
                }
                );
            }
        }
    }

    /// <summary>
    /// Below max level, the avatar shows on any slot whose level equals the player's. At max level
    /// it shows only on the Success slot at that level. Example: at max level with First and
    /// Success both at the player's level, only Success shows it.
    /// </summary>
    private void SetPlayerIconState(PlayerRankTypeDefine type)
    {
        if (type == PlayerRankTypeDefine.HonorRank)
        {
            if (null != mCurrentHonorData)
            {
                if (PlayerRankPanel.GetPlayerHonorData().HonorLevel < TSingleton<PlayerHonorDataManager>.GetInstance().MaxLevel)
                {
                    if (mCurrentHonorData.HonorLevel == PlayerRankPanel.GetPlayerHonorData().HonorLevel)
                    {
                        if ((UnityEngine.Object)null != mPlayerIcon)
                        {
                            NGUITools.SetActive(mPlayerIcon.cachedGameObject, true);
                        }
                    }
                    else
                    {
                        if ((UnityEngine.Object)null != mPlayerIcon)
                        {
                            NGUITools.SetActive(mPlayerIcon.cachedGameObject, false);
                        }
                    }
                }
                else
                {
                    if (mCurrentHonorData.HonorLevel == PlayerRankPanel.GetPlayerHonorData().HonorLevel && mRankPosition == PlayerRankPositionDefine.Success)
                    {//如果满级了，玩家段位 == 当前段位， 只有最后一个进度满了才显示（其他进度不显示）
                        if ((UnityEngine.Object)null != mPlayerIcon)
                        {
                            NGUITools.SetActive(mPlayerIcon.cachedGameObject, true);
                        }
                    }
                    else
                    {
                        if ((UnityEngine.Object)null != mPlayerIcon)
                        {
                            NGUITools.SetActive(mPlayerIcon.cachedGameObject, false);
                        }
                    }
                }
            }
        }
        else if (type == PlayerRankTypeDefine.GodRank)
        {
            // Same rules, using god data and MaxGodLevel.
            if (null != mCurrentGodData)
            {
                if (PlayerRankPanel.GetPlayerGodData().HonorLevel < TSingleton<PlayerHonorDataManager>.GetInstance().MaxGodLevel)
                {
                    if (mCurrentGodData.HonorLevel == PlayerRankPanel.GetPlayerGodData().HonorLevel)
                    {
                        if ((UnityEngine.Object)null != mPlayerIcon)
                        {
                            NGUITools.SetActive(mPlayerIcon.cachedGameObject, true);
                        }
                    }
                    else
                    {
                        if ((UnityEngine.Object)null != mPlayerIcon)
                        {
                            NGUITools.SetActive(mPlayerIcon.cachedGameObject, false);
                        }
                    }
                }
                else
                {
                    if (mCurrentGodData.HonorLevel == PlayerRankPanel.GetPlayerGodData().HonorLevel && mRankPosition == PlayerRankPositionDefine.Success)
                    {//如果满级了，玩家段位 == 当前段位， 只有最后一个进度满了才显示（其他进度不显示）
                        if ((UnityEngine.Object)null != mPlayerIcon)
                        {
                            NGUITools.SetActive(mPlayerIcon.cachedGameObject, true);
                        }
                    }
                    else
                    {
                        if ((UnityEngine.Object)null != mPlayerIcon)
                        {
                            NGUITools.SetActive(mPlayerIcon.cachedGameObject, false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 根据段位的位置上的值转换成数值
    /// </summary>
    /// <returns></returns>
    private int GetItemHonorLevel(int level, int maxLevel)
    {
        // Each slot position maps to a (curDegree, highestDegree) pair handed to
        // PlayerRankPanel.GetHonorLevel with the total and max level; for example, Third gives (1,
        // 1) and Forth gives (2, 1). An unlisted position passes (0, 0).
        int curDegree = 0;
        int highestDegree = 0;
        switch (mRankPosition)
        {
            case PlayerRankPositionDefine.Success:
                curDegree = 0;
                highestDegree = 1;
                break;
            case PlayerRankPositionDefine.First:
                curDegree = 0;
                highestDegree = 2;
                break;
            case PlayerRankPositionDefine.Second:
                curDegree = 0;
                highestDegree = 3;
                break;
            case PlayerRankPositionDefine.Third:
                curDegree = 1;
                highestDegree = 1;
                break;
            case PlayerRankPositionDefine.Forth:
                curDegree = 2;
                highestDegree = 1;
                break;
        }

        return PlayerRankPanel.GetHonorLevel(level, curDegree, highestDegree, maxLevel);
    }
}
