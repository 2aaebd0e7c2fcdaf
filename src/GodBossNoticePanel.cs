/*
 * Shows a warning banner when a god boss appears or dies. It listens for BattleNotice events from
 * UILogicManager and plays the born or dead clip and sounds for those two notice types. A
 * coroutine deactivates the banner once the played clip's length has passed. Audio ids come from
 * an editor data component read in Awake.
 */
using System.Collections;
using UnityEngine;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Helper;
using xGameEngine.Audio;
using xGameUtility;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using BattleNoticeSystem = selneRo.GameLogic.Others.BattleNoticeSystem;

public class GodBossNoticePanel : MonoBehaviour
{
    #region 变量
    private int mShowAudio;     // 显示音频
    private int mHideAudio;     // 隐藏音频
    private int mGodBossBornAudio;  // 神出现音频

    private GameObject mObj;    // 自己对象
    private Animation mAnimation;   // 动画组件

    private string mBornAnim = "BattleNoticeWarnAnim";  // 神出现时动画
    private string mDeadAnim = "BattleNoticeWarnAnim2"; // 神消失时动画
    #endregion

    #region 函数
    /// <summary>
    /// 获得编辑器参数
    /// </summary>
    void Awake()
    {
        XDataGodBossNoticePanel xData = GetComponent<XDataGodBossNoticePanel>();
        if (xData != null)
        {
            // Audio ids stay 0 when the editor data component is absent.
            enabled = xData.enabled;
            mGodBossBornAudio = xData.godBossBirthAudio;
            mShowAudio = xData.showAudio;
            mHideAudio = xData.hideAudio;
        }
        Init();
    }
    void OnDestroy()
    {
        RemoveListener();
    }
    private void Init()
    {
        InitComponent();
        InitListener();
        // The banner node starts hidden and only becomes active when a notice arrives.
        if (mObj)
        {
            mObj.SetActive(false);
        }
    }
    private void InitComponent()
    {
        Transform xMyTransform = transform;
        Transform xTemp = xMyTransform.Find("Animation");
        if (xTemp != null)
        {
            mObj = xTemp.gameObject;
            mAnimation = xTemp.animation;
        }
    }
    private void InitListener()
    {
        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.BattleNotice, OnNotifyBattleNotice);
    }
    private void RemoveListener()
    {
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.BattleNotice, OnNotifyBattleNotice);
    }
    #endregion

    #region 回调
    /// <summary>
    /// 战斗通知
    /// </summary>
    /// <param name="param"></param>
    private void OnNotifyBattleNotice(object param)
    {
        // param must be a BattleNoticeContent; any other type throws on this cast.
        var xContent = (BattleNoticeSystem.BattleNoticeContent)param;
        if (mObj)
        {
            // The banner is activated for every notice before its type is checked.
            mObj.SetActive(true);
        }
        if (xContent.defineID == BattleNoticeDefine.DefineID.GodBossBorn)
        {   // 进入危险区域
            TSingleton<BattleNoticeSystem.BattleNoticeMgr>.GetInstance().GetNotice();
            if (mAnimation != null)
            {
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mBornAnim, true, 1.0f);
                float length = mAnimation.animation[mBornAnim].length;
                // Coroutines cannot start on an inactive object. Any pending hide is stopped so
                // the banner stays up for the full length of the newly played clip.
                if (gameObject.activeInHierarchy)
                {
                    StopCoroutine("FinishAnimation");
                    StartCoroutine("FinishAnimation", length);
                }
            }
            TSingleton<AudioController>.GetInstance().PlayAudio(mGodBossBornAudio);
            TSingleton<AudioController>.GetInstance().PlayAudio(mShowAudio);
        }
        else if (xContent.defineID == BattleNoticeDefine.DefineID.GodBossDead)
        {   // 离开危险区域
            TSingleton<BattleNoticeSystem.BattleNoticeMgr>.GetInstance().GetNotice();
            if (mAnimation != null)
            {
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mDeadAnim, true, 1.0f);
                float length = mAnimation.animation[mDeadAnim].length;
                if (gameObject.activeInHierarchy)
                {
                    StopCoroutine("FinishAnimation");
                    // Restarting here means a dead notice arriving during the born clip hides the
                    // banner after the dead clip's length, not the earlier one.
                    StartCoroutine("FinishAnimation", length);
                }
            }
            TSingleton<AudioController>.GetInstance().PlayAudio(mHideAudio); 
        }
    }
    /// <summary>
    /// 播放完动画后，关闭面板
    /// </summary>
    /// <param name="length"></param>
    /// <returns></returns>
    IEnumerator FinishAnimation(float length)
    {
        // The wait equals the clip length passed in by the caller; there is no callback from the
        // animation itself.
        yield return new WaitForSeconds(length);
        if (mObj)
        {
            mObj.SetActive(false);
        }
    }
    #endregion
}
