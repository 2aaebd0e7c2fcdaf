/*
 * Drives the free-equipment offer shown while the hero is dead, together with the relive
 * countdown. Start copies editor-set references and then calls Init, which finds child nodes,
 * subscribes to level and UI events, and hides the panel. A receive notice resets and fills the
 * panel from BattleFreeEquipSystem and starts a countdown coroutine. Later notices swap the
 * accepted item or close the offer. The flags mIsAlive, mIsGet and mIsFreeEquip decide whether an
 * ending offer hides only the equipment parts, so the relive timer stays visible, or hides the
 * whole panel.
 */
using System;
using System.Collections;
using UnityEngine;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using selneRo.Project;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Helper;
using xGameEngine.Audio;
using xGameUtility;

public class DeathFreeEquip : MonoBehaviour
{
    #region 变量
    // 选择装备的个数
	public const int MAX_OPT_COUNT = 6;

    private BattleEquipItem[] mEquipItems; // 随机装备的节点数组（UI）
    private BattleEquipItem mAcceptEquip;	// 目标装备的节点数组（需要接受的装备UI）

    private UILabel mCostMoneyLabel;	// 更身要花费的金钱
    private UISprite mGetTimer;	// 倒计时工具
    private int mChangeTime;	// 更换次数

    private ReliveCD mReliveCD;     // 复活CD
    private UIWidget mTitleWgt;     // 更换字体
    private UIWidget mMoneyWgt;     // 更换金钱
    private GameObject mLeftObj;    // 装备
    private GameObject mRightObj;   // 更换
    private GameObject mReliveTimeObj;  // 死亡界面
    private GameObject mObj;    // 整个面板
    /// <summary>
    /// Holds the countdown's starting seconds; GetTimer divides by it to fill mGetTimer.
    /// </summary>
    private int[] mRandomEquipArray;
    private int mMaxChangeTime;

    private bool mIsAlive;  // 是否活着
    private bool mIsGet;    // 是否领取奖励
    private bool mIsFreeEquip;  // 是否显示

    private Animation mGetAnimation;    // 特效动画
    /// <summary>
    /// Alpha applied to the cost label, title and coin widgets by SetChangeState(false), whether
    /// money is short or the change limit is reached.
    /// </summary>
    private float mNoMoneyAlpha = 0.5f;    // 钱不够时字3体的颜色  
    private string mGetAnim = "BattleSellEquipAnim";    // 特效动画
    #endregion
    #region 属性
    /// <summary>
    /// Set only when a change notice arrives, to the item id that notice carried.
    /// </summary>
    public int receiveEquipID { get; private set; }
    #endregion

    #region 函数
    /// <summary>
    /// 加载编辑器下面脚本的参数
    /// </summary>
    void Start()
    {
        XDataDeathFreeEquip xData = GetComponent<XDataDeathFreeEquip>();
        // Without this component mEquipItems stays null, and Reset and HideSelectEquipItem index
        // it without a check, so the panel depends on it being present.
        if (xData != null)
        {
            enabled = xData.enabled;
            mAcceptEquip = xData.acceptEquip.GetComponent<BattleEquipItem>();
            if (mAcceptEquip == null)
                Debug.LogError("The Component can not get!");
            int xCount = xData.equipItems.Length;
            mEquipItems = new BattleEquipItem[xCount];
            for (int i = 0; i < xCount; i++)
            {
                mEquipItems[i] = xData.equipItems[i].GetComponent<BattleEquipItem>();
                if (mEquipItems[i]==null)
                    Debug.LogError("The Component can not get!");
            }
            mCostMoneyLabel = xData.costMoney;
            mGetTimer = xData.getTimer;
        }
        // Init runs after the references are copied because SetEquipState and the listeners use
        // the nodes it finds.
        Init();
    }
    /// <summary>
    /// 获得FreeEquip界面, 需要外部调用
    /// </summary>
    public void Show()
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 显示复活倒计时
    /// </summary>
    public void ShowReliveCD()
    {
        SetReliveCDState(true);
    }
    /// <summary>
    /// 显示领取装备的界面, 需要外部调用
    /// </summary>
    public void ShowFreeEquip()
    {
        Reset();
        // Reset runs first so slots hidden by earlier changes reappear and the flags from a
        // previous offer are cleared before new data is shown.
        InitData();
    }
    private void OnDestroy()
    {
        RemoveListener();
    }
    private void Hide()
    {
        mIsFreeEquip = false;
        // The change count is cleared here, not in Reset, so it only restarts after the panel has
        // been hidden.
        mChangeTime = 0;
        StopAllCoroutines();
        SetEquipState(false);

        gameObject.SetActive(false);
    }
    private void Init()
    {
        // InitComponent must come before InitListener, which subscribes to the ReliveCD component
        // that InitComponent looks up.
        InitComponent();
        InitListener();

        SetEquipState(false);
        // Leaves the object inactive; the singleton event listeners stay registered until
        // OnDestroy.
        Hide();
    }
    private void InitComponent()
    {
        Transform xMyTransform = this.transform;
        Transform xTemp = xMyTransform.Find("Left/Component");
        if (xTemp != null)
        {
            UIEventListener.Get(xTemp.gameObject).onClick = OnClickGet;
        }
        xTemp = xMyTransform.Find("Right/Bg");
		if(xTemp)
		{
            UIEventListener.Get(xTemp.gameObject).onClick = OnClickChange;
		}
        xTemp = xMyTransform.Find("Right/Label");
        if (xTemp)
        {
            mTitleWgt = xTemp.GetComponent<UIWidget>();
        }
        xTemp = xMyTransform.Find("Right/Coin");
        if (xTemp)
        {
            mMoneyWgt = xTemp.GetComponent<UIWidget>();
        }
        xTemp = xMyTransform.Find("Left");
        if (xTemp)
        {
            mLeftObj = xTemp.gameObject;
            mGetAnimation = xTemp.animation;
        }
        xTemp = xMyTransform.Find("Right");
        if (xTemp)
        {
            mRightObj = xTemp.gameObject;
        }
        xTemp = xMyTransform.Find("Time");
        if (xTemp)
        {
            mReliveTimeObj = xTemp.gameObject;
            mReliveCD = xTemp.GetComponent<ReliveCD>();
        }
        xTemp = xMyTransform.Find("Arrow");
        if (xTemp)
        {
            mObj = xTemp.gameObject;
        }
    }
    private void InitListener()
    {
        // 金褂领取完之后，需要该消息，以便关闭界面
        TSingleton<LevelEventManager>.GetInstance().AddEventListener("level_event_combat_end", OnBattleEnd);
        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.FreeEquipReceiveNotice, OnNotifyShow);
        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.FreeEquipChangeNotice, OnNotifyChangeEquip);
        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.FreeEquipGetNotice, OnNotifyGetEquip);
        if (mReliveCD != null)
        {
            mReliveCD.OnHeroAlive += OnNotifyHeroAlive;
            mReliveCD.OnReliveCD += OnNotifyReliveCD;
        }
    }
    private void InitData()
    {
        // Marks an offer as open, which OnNotifyHeroAlive checks to decide between hiding the
        // panel and keeping the offer up.
        mIsFreeEquip = true;

        // 当前领取的装备
        ShowGetEquip(TSingleton<BattleFreeEquipSystem>.GetInstance().equipItemID);
        // 领取的随机装备
        ShowRandomEquips(TSingleton<BattleFreeEquipSystem>.GetInstance().GetRandonmEquipArray());
        // 金钱改变
        ShowChangeEquipButtonInfo(TSingleton<BattleFreeEquipSystem>.GetInstance().costMoney);

        // 金钱倒计时
        if (gameObject.activeSelf)
        {
            int second = TSingleton<BattleFreeEquipSystem>.GetInstance().getTime;
            // Started by name so StopAllCoroutines in Hide can end it. Each open stops any
            // earlier timer before starting a new one.
            StopCoroutine("GetTimer");
            StartCoroutine("GetTimer", second);
        }
    }
    private void RemoveListener()
    {
        TSingleton<LevelEventManager>.GetInstance().RemoveEventListener("level_event_combat_end", OnBattleEnd);
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.FreeEquipReceiveNotice, OnNotifyShow);
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.FreeEquipChangeNotice, OnNotifyChangeEquip);
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.FreeEquipGetNotice, OnNotifyGetEquip);
        if (mReliveCD != null)
        {
            mReliveCD.OnHeroAlive -= OnNotifyHeroAlive;
            mReliveCD.OnReliveCD -= OnNotifyReliveCD;
        }
    }
    #endregion
    #region 回调
    /// <summary>
    /// 领取装备的回调
    /// </summary>
    /// <param name="param"></param>
    private void OnNotifyShow(object param)
    {
        // Equipment parts are switched on before ShowFreeEquip, which resets the rest of the panel
        // and loads its data.
        SetEquipState(true);
        ShowFreeEquip();
    }
    /// <summary>
    /// 复活倒计时
    /// </summary>
    /// <param name="cur"></param>
    private void OnNotifyReliveCD(int cur)
    {
        // Only a positive countdown value on a hidden panel opens it, so repeated ticks do not
        // re-run ShowReliveCD.
        if (cur > 0 && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            ShowReliveCD(); 
            if (mReliveCD)
            {
                mReliveCD.ShowMillisecond();
            }
        }
    }
    /// <summary>
    /// 英雄重生消息回调
    /// </summary>
    private void OnNotifyHeroAlive()
    {
        mIsAlive = true;
        // If the item was already taken or no offer is open, nothing is left to show. Otherwise
        // only the relive timer is hidden and the offer stays until it ends.
        if (mIsGet || !mIsFreeEquip)
        {
            Hide();
        }
        else
        {
            SetReliveCDState(false);
        }
    }
    /// <summary>
    /// 领取装备
    /// </summary>
    /// <param name="go"></param>
    private void OnClickGet(GameObject go)
    {
        TSingleton<BattleFreeEquipSystem>.GetInstance().RequestGetEquip();
    }
    /// <summary>
    /// 更身装备
    /// </summary>
    /// <param name="go"></param>
    private void OnClickChange(GameObject go)
    {
        // Requests are sent while fewer than 5 changes have been confirmed by OnNotifyChangeEquip.
        // After that, clicks dim the button and show a warning instead.
        if (mChangeTime < 5)
        {
            TSingleton<BattleFreeEquipSystem>.GetInstance().RequestChangedEquip();
        }
        else
        {
            SetChangeState(false);
            WarnTips(UIStringHelper.GetUIStringInfo(566));	// 灰金次数达到上限
        }
    }
    private void WarnTips(string warn)
    {
        // With no tips instance in the scene, the warning is dropped.
        if (BattleViewTips.Instance == null)
            return;

        BattleViewTips.Instance.OutputTips(BattleViewTips.TipsSource.Default, warn, Color.red);
    }
    /// <summary>
    /// 更换装备
    /// </summary>
    /// <param name="param"></param>
    private void OnNotifyChangeEquip(object param)
    {
        // The count rises on the server's confirmation, not on the click, so a failed request does
        // not use up a change.
        mChangeTime++;
        // param must be a boxed int holding the new equipment id.
        int xEquipId = (int)param;
        receiveEquipID = xEquipId;
        // The chosen item leaves the random list and appears in the accept slot.
        HideSelectEquipItem(xEquipId);
        ShowGetEquip(xEquipId);

        // 播放动画
        if (gameObject.activeSelf && mGetAnimation != null)
        {
            if (mGetAnimation.isPlaying)
            {
                // The clip is stopped first so each change replays the effect from its start.
                mGetAnimation.Stop();
            }
            UIAnimationHelper.Instance.PlayAnimation(mGetAnimation, mGetAnim, true, 1.0f);
        }

        // The cost is shown again after every change, and the money check runs on it again.
        ShowChangeEquipButtonInfo(TSingleton<BattleFreeEquipSystem>.GetInstance().costMoney);
    }
    /// <summary>
    /// 领取装备
    /// </summary>
    /// <param name="param"></param>
    private void OnNotifyGetEquip(object param)
    {
        // param must be a boxed int; any nonzero result counts as success.
        int xResult = (int)param;
        // A result of 0 only shows the not-enough-money warning and leaves the offer open.
        if (xResult == 0)
        {
            WarnTips(UIStringHelper.GetUIStringInfo(567));	// 灰金购买钱不够		
            return;
        }

        mIsGet = true;
        // While the hero is still dead only the equipment parts close and the relive timer stays.
        // Once alive, the whole panel hides.
        if (!mIsAlive)
        {
            SetEquipState(false);
        }
        else
        {
            Hide();
        }
    }
    /// <summary>
    /// 结束倒计时
    /// </summary>
    /// <param name="param"></param>
    private void OnBattleEnd(object sender, EventArgs param)
    {
        Hide();
    }
    /// <summary>
    /// 显示装备倒计时, 时间用尽，关闭界面
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator GetTimer(int time)
    {
        mMaxChangeTime = time;
        float tempTime = time;
        // Ticks every half second and ends once tempTime drops below zero. With time = 3, the bar
        // fills at 2.5/3, 2/3 and so on down to 0/3. One more tick reaches -0.5, so the offer
        // closes after about 3.5 seconds.
        while (tempTime >= 0.0f)
        {
            yield return new WaitForSeconds(0.5f);
            tempTime -= 0.5f;
            // A time of 0 leaves mMaxChangeTime at 0, which skips the fill update and avoids
            // dividing by zero.
            if (mGetTimer && mMaxChangeTime > 0)
                mGetTimer.fillAmount = (float)tempTime / (float)mMaxChangeTime;
        }

        if (tempTime <= 0.0f)
        {
            // Same close rule as a successful pick: a dead hero keeps the relive timer visible.
            if (!mIsAlive)
            {
                SetEquipState(false);
            }
            else
            {
                Hide();
            }
        }
    }
    #endregion
    /// <summary>
    /// 将移动的那个装备隐藏起来
    /// </summary>
    /// <param name="equipId"></param>
    private void HideSelectEquipItem(int equipId)
    {
        for (int i = 0, iCount = mEquipItems.Length; i < iCount; i++)
        {
            // Only the first slot with a matching itemID is hidden; with no match nothing changes.
            if (mEquipItems[i].itemID == equipId)
            {
                mEquipItems[i].gameObject.SetActive(false);
                break;
            }
        }
    }
    /// <summary>
    /// 显示复活面板
    /// </summary>
    /// <param name="bActived"></param>
    private void SetReliveCDState(bool bActived)
    {
        if (mReliveTimeObj)
        {
            mReliveTimeObj.SetActive(bActived);
        }
    }
    /// <summary>
    /// 显示接受的装备
    /// </summary>
    /// <param name="equipIds"></param>
    private void ShowRandomEquips(int[] equipIds)
    {
        if (equipIds != null)
        {
            for (int j = 0, jCount = equipIds.Length; j < jCount; j++)
            {
                int itemId = equipIds[j];
                // Ids beyond the slot count are ignored, so 8 ids on 6 slots show the first 6.
                // Slots past the end of a shorter array keep whatever they showed before.
                if (j >= mEquipItems.Length)
                    break;

                mEquipItems[j].ShowEquipItem(itemId);
            }
        }
    }
    /// <summary>
    /// 显示接受装备
    /// </summary>
    /// <param name="itemId"></param>
    private void ShowGetEquip(int itemId)
    {
        if (mAcceptEquip)
        {
            mAcceptEquip.ShowEquipItem(itemId);
        }
    }
    /// <summary>
    /// 显示替换装备按钮的显示信息
    /// </summary>
    /// <param name="cost"></param>
    private void ShowChangeEquipButtonInfo(int cost)
    {
        if (mCostMoneyLabel)
        {
            mCostMoneyLabel.text = cost.ToString();
        }
        // 钱是否够
        CheckMoneyIsEnough(cost);
    }
    /// <summary>
    /// 显示左右界面
    /// </summary>
    /// <param name="bActived"></param>
    private void SetEquipState(bool bActived)
    {
        if (mLeftObj)
        {
            mLeftObj.SetActive(bActived);
        }
        if (mRightObj)
        {
            mRightObj.SetActive(bActived);
        }
        if (mObj)
        {
            mObj.SetActive(bActived);
        }
    }
    /// <summary>
    /// 检测钱是否够了
    /// </summary>
    /// <param name="money"></param>
    private void CheckMoneyIsEnough(int money)
    {
        // The comparison is strict, so credit equal to the cost counts as not enough: cost 100
        // with credit 100 dims the button.
        SetChangeState(TSingleton<UserData>.GetInstance().charCredit > money);
    }
    /// <summary>
    /// 设置钱是否不够的状态
    /// </summary>
    /// <param name="bCan"></param>
    private void SetChangeState(bool bCan)
    {
        if (bCan)
        {
            if (mCostMoneyLabel)
            {
                mCostMoneyLabel.alpha = 1.0f;
            }
            if (mTitleWgt)
            {
                mTitleWgt.alpha = 1.0f;
            }
            if (mMoneyWgt)
            {
                mMoneyWgt.alpha = 1.0f;
            }
        }
        else
        {
            if (mCostMoneyLabel)
            {
                mCostMoneyLabel.alpha = mNoMoneyAlpha;
            }
            if (mTitleWgt)
            {
                mTitleWgt.alpha = mNoMoneyAlpha;
            }
            if (mMoneyWgt)
            {
                mMoneyWgt.alpha = mNoMoneyAlpha;
            }
        }
    }
    /// <summary>
    /// 重置面板
    /// </summary>
    private void Reset()
    {
        for (int j = 0, jCount = mEquipItems.Length; j < jCount; j++)
        {
            // Brings back slots that HideSelectEquipItem hid during the previous offer.
            mEquipItems[j].gameObject.SetActive(true);
        }
        if (mLeftObj != null)
        {
            mLeftObj.SetActive(true);
            // Restores the left node's scale.
            mLeftObj.transform.localScale = Vector3.one;
        }
        if (mRightObj)
        {
            mRightObj.SetActive(true);
        }

        SetReliveCDState(true);
        mMaxChangeTime = 0;
        // Opening an offer treats the hero as dead until OnHeroAlive arrives.
        mIsAlive = false;
        mIsGet = false;
    }
}
