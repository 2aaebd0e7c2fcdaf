/*
 * Shows the rewards at the end of a battle. On each Show it reads the current combat report and
 * marks the win or the loss. It then compares the player's current power with the power the battle
 * costs to decide whether rewards can be collected, fills the reward view, and runs a coroutine
 * that plays the panel's animations in order. Fields filled by _GetReporterInfo are shared by
 * UpdateRewardInfo, _SetReward and _PlayAnimation, so the order is _Init once, then
 * _GetReporterInfo, _SetResult and UpdateRewardInfo. Power-change, charge-result and get-award
 * events refresh the view, play the purchase animation, or close this panel and open the battle
 * end panel that matches the player count.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;
using xGameUtility;
using xGameEngine.Audio;
using selneRo.Project;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Helper;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.GameLogic.Others.PowerSystem;


namespace selneRo.Project.UIScript
{
    /// <summary>
    /// NGUI panel driven by an XDataBattleEndRewardPanel component on the same GameObject, which
    /// supplies the honour label, the audio IDs and an animation callback event.
    /// </summary>
    public class BattleEndRewardPanel : NGUIBasePanel
    {
        UILabel lbHonorValue;
        /// <summary>
        /// Data component read in Awake; _RemoveListener unsubscribes from it without a null check,
        /// so it must be present when the panel is destroyed.
        /// </summary>
        XDataBattleEndRewardPanel baseType = null;              //动态界面
        private bool bInit = false;                             //界面是否初始化
        private int iHonorValue = 0;                            //本次战斗荣誉值
        private int iGold = 0;                                  //本次战斗金币数
        /// <summary>
        /// Compared against the player's current power in _CheckIsCanGetReward; outside VS mode it
        /// is set to 0, so any non-negative power passes.
        /// </summary>
        private int iCostPower = 0;                             //本次获得奖励消耗的体力数
        /// <summary>
        /// Coin amount passed to the reward view instead of iGold when the reward cannot be
        /// collected; outside VS mode it equals iGold.
        /// </summary>
        private int iNoPowerGold = 0;                           //本次没有体力获得的金币数
        private int iFirstWinGold = 0;                          //本次战斗的首胜奖励
        private int iPromiseFirstWinGold = 0;                  //本场战斗没有胜利，如果胜利有的首胜奖励

        /// <summary>
        /// Set true only at the end of _PlayAnimation and reset by nothing shown here, so the
        /// animation sequence starts at most once per panel instance and power-change refreshes are
        /// ignored until it finishes.
        /// </summary>
        private bool bPlay = false;                             //战斗结束奖励是否播放完成
        private bool bGetAward = false;                         //是否可以领取战斗奖励
        private bool bHaveDouble = false;                       //是否播放2倍
        private bool bFirstWin = false;                         //是否播放首胜
        private bool bIdle = false;                             //是否是idle战斗
        private bool bHaveReward = false;                       //是否有奖励
        /// <summary>
        /// Makes _OnNotifyChargeResult react only to the first charge notification; nothing shown
        /// resets it.
        /// </summary>
        private bool bRevBuyResult = false;                     //收到购买结果

        /// <summary>
        /// The PVE, 1v1, 3v3 and Pro thresholds are read from global params in _Init and form the
        /// score bands in _SetHonorValueState.
        /// </summary>
        private int iMaxScorePVE = 0;                           //人机模式所需荣誉值
        private int iMaxScore1V1 = 0;                           //1v1所需荣誉值    
        private int iMaxScore2V2 = 0;                           //2v2所需荣誉值
        private int iMaxScore3V3 = 0;                           //3v3所需荣誉值
        private int iMaxScorePro = 0;                           //普通对战所需荣誉值

        GameObject objWinTag = null;                            //胜利标签
        GameObject objLoseTag = null;                           //失败标签
        GameObject objCanGetReward = null;                      //可以领取奖励状态
        GameObject objCannotGetReward = null;                   //不可以领取奖励状态
        GameObject objRewardRoot = null;                        //奖励父节点
        GameObject objHaveHonor = null;                         //有荣誉值状态
        GameObject objNoHonor = null;                           //没有荣誉值状态
        GameObject objActor = null;                             //角色
        Collider mBuyDoubleCollider = null;                     //购买双倍卡的碰撞体
        GameObject objBuyDoubleFrame = null;                    //购买双倍卡图框
        LoadingGrayPanel mLoadingPanel = null;                  //加载面板
        UILabel lbNoHonorWarn = null;                           //没有荣誉值警告文本
        UILabel lbGoOn = null;                                  //继续或放弃文本
        UILabel lbNoReward = null;                              //没有奖励描述
        UILabel lbDouleDesc = null;                             //购买双倍卡描述
        UILabel lbDouleTitle = null;                             //双倍描述

        string strGoOn = UIHelper.getString(155);          //"继续！";
        string strGiveUp = UIHelper.getString(156);          //"放弃！";

        private ChargeItemData mDoubleCardData;                 //双倍卡数据
        private Combat_Result mResult;                          //战斗结果 
        /// <summary>
        /// Replaced by the reporter's dictionary in VS mode only; other modes keep whatever it held
        /// before. Its Count limits how many item sounds PlayAnimationCallback plays.
        /// </summary>
        private Dictionary<int, int> mDropRewardDic = new Dictionary<int, int>();  //战斗掉落奖励
        private BattleEndRewardType CurrentRewardType;          //当前的奖励类型
        ////////////////////////////////////战斗动画名称///////////////////////////////
        private string strEnterAnimation = "BattleRewardAnimation";         //出生动画
        /// <summary>
        /// Each name must match a clip on the panel's Animation, because _PlayAnimation indexes
        /// mAnimation by these names to read clip lengths.
        /// </summary>
        private string strDoubleAnimation = "BattleDoubleAnimation";        //显示2倍动画
        private string strNoPowerAnimation = "BattleNoPowerAnimation";      //没有体力动画
        private string strBuyPowerAnimation = "BattleBuyPowerAnimation";    //购买体力成功动画
        private string strFirstWinAnimation = "BattleFirstWinAnimation";    //首胜动画
        private string strChangeAnimation = "BattleChangeAnimation";        //切换动画
        private string strDoubleCardAnimation = "BattleCardAnimation";      //购买卡动画
        private string strBuyDoubleCardAnimation = "BattleBuyCardAnimation";//购买双倍卡动画
        private string strNoRewardAnimation = "BattleOffLineAnimation";      //没有收益动画
        private Animation mAnimation = null;    
        /// <summary>
        /// Reset to 0 in every Show, so the item sounds replay each time the panel opens.
        /// </summary>
        private int index = 0;                                  //已播放的奖励物品音效数
        private int WinAudioID = 0;                             //胜利音效
        private int LoseAudioID = 0;                            //失败音效
        private int AwardItemAudioID = 0;                       //领取物品音效

        /// <summary>
        /// Copies the data component's settings before base.Awake runs, so the panel's enabled
        /// state mirrors that component and the animation callback is subscribed before anything
        /// else happens.
        /// </summary>
        protected override void Awake()
        {
            baseType = GetComponent<XDataBattleEndRewardPanel>();
            if (baseType != null)
            {
                enabled = baseType.enabled;
                lbHonorValue = baseType.HonorValue;

                WinAudioID = baseType.WinAudioID;               //胜利音效
                LoseAudioID = baseType.LoseAudioID;             //失败音效
                AwardItemAudioID = baseType.AwardItemAudioID;   //领取物品音效

                baseType.AnimationCallback += PlayAnimationCallback;
            }

            base.Awake();
        }


        /// <summary>
        /// Disables both joysticks while the panel is up. The coroutine starts only if the
        /// GameObject is active; otherwise nothing is refreshed on this Show. StopAllCoroutines
        /// also cancels a running _PlayAnimation or DelayHideLoading from a previous showing.
        /// </summary>
        public override void Show()
        {
            base.Show();
            EasyJoystickNGUI.Instance("0").enabled = false;
            EasyJoystickNGUI.Instance("1").enabled = false;
            if (!bInit)
            {
                _Init();
            }
            index = 0;

            if (gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
                StartCoroutine("_InitWhenShow");
            }
        }

        /// <summary>
        /// Deactivates the main hero's GameObject, looked up by GetMainHeroID, before the base
        /// class hides the panel.
        /// </summary>
        public override bool Hide()
        {
            int iID = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
            DynamicCharactor acceptDamageobj = DynamicCharactorMgr.GetInstance().FindCharactor(iID);
            if (acceptDamageobj != null)
            {
                acceptDamageobj.gameObject.SetActive(false);
            }
            return base.Hide();
        }

        /// <summary>
        /// Disposes the CapitulateSystem singleton and detaches every listener added in
        /// _InitListener, plus the animation callback added in Awake.
        /// </summary>
        protected override void OnDestroy()
        {
            TSingleton<CapitulateSystem>.GetInstance().Dispose();
            _RemoveListener();
            base.OnDestroy();
        }

        #region 事件初始化
        /// <summary>
        /// Runs only once per instance, guarded by bInit. The out parameters fill the honour
        /// thresholds used by _SetHonorValueState.
        /// </summary>
        void _Init()
        {
            _InitComponent();
            _InitListener();
            bInit = true;

            TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_MAX_SCORE_PVE, out iMaxScorePVE);
            TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_MAX_SCORE_1V1, out iMaxScore1V1);
            TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_MAX_SCORE_2V2, out iMaxScore2V2);
            TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_MAX_SCORE_3V3, out iMaxScore3V3);
            TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_MAX_SCORE_PRO, out iMaxScorePro);
        }
        
        /// <summary>
        /// The Victory, Failure, Content/Center2, Content/Left and Content/Left2 nodes and the
        /// three labels are dereferenced directly and must exist. The double card, double reward,
        /// ToHero and ToCard nodes are optional and checked for null.
        /// </summary>
        void _InitComponent()
        {
            Transform myTransform = transform;
            mAnimation = myTransform.animation;

            objRewardRoot = myTransform.Find("Content/Center2").gameObject;
            objWinTag = myTransform.Find("Victory").gameObject;
            objLoseTag = myTransform.Find("Failure").gameObject;
            objHaveHonor = myTransform.Find("Content/Left").gameObject;
            objNoHonor = myTransform.Find("Content/Left2").gameObject;
            lbGoOn = myTransform.Find("Bottom/Button_Return/Label").GetComponent<UILabel>();
            lbNoHonorWarn = myTransform.Find("Content/Left2/Label").GetComponent<UILabel>();
            lbNoReward = myTransform.Find("Content/Center2/OffLine").GetComponent<UILabel>();
            GameObject btnGoOn = myTransform.Find("Bottom/Button_Return").gameObject;
            if (btnGoOn != null)
            {
                UIEventListener.Get(btnGoOn).onClick = _OnClickGoOn;
            }
            //双倍卡说明
            Transform objBuyDoubleCard = myTransform.Find("Content/DoubleCard/BuyCardBtn");
            if (objBuyDoubleCard != null)
            {
                mBuyDoubleCollider = objBuyDoubleCard.collider;
                objBuyDoubleFrame = objBuyDoubleCard.Find("Frame").gameObject;
                lbDouleDesc = objBuyDoubleCard.Find("Label").GetComponent<UILabel>();
                //购买双倍卡
                UIEventListener.Get(objBuyDoubleCard.gameObject).onClick = _OnClickBuyDoubleCard;
            }

            //双倍描述
            Transform objDoubleReward = myTransform.Find("Content/DoubleReward");
            if (objDoubleReward != null)
            {
                lbDouleTitle = objDoubleReward.Find("Label").GetComponent<UILabel>();
            }

            //切换到英雄
            Transform objHero = myTransform.Find("Content/ToHero");
            if (objHero != null)
            {
                UIEventListener.Get(objHero.gameObject).onClick = _OnClickToHero;
            }

            //切换到卡片
            Transform objCard = myTransform.Find("Content/ToCard");
            if (objCard != null)
            {
                UIEventListener.Get(objCard.gameObject).onClick = _OnClickToCard;
            }

            // Sets the double card text and the buy button state right away; _SetResult calls this
            // again on every showing to refresh it.
            _SetDoubleCardInfo();
        }

        /// <summary>
        /// Subscriptions made here must stay paired with the removals in _RemoveListener, which
        /// OnDestroy calls.
        /// </summary>
        void _InitListener()
        {
            //体力
            TSingleton<UserData>.GetInstance().AddUserPropertyListener(UserData.USERDATETYPE.PROPERTY_CHAR_POWER, _OnNotifyPowerChanged);
            //充值
            TSingleton<ChargeSystem>.GetInstance().OnNotifyChargeResult += _OnNotifyChargeResult;
            //奖励获取
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.LOGIC_EVENT_BATTLE_GETAWARD, _OnNotifyGetAwardResult);

        }

        void _RemoveListener()
        {
            //体力
            TSingleton<UserData>.GetInstance().RemoveUserPropertyListener(UserData.USERDATETYPE.PROPERTY_CHAR_POWER, _OnNotifyPowerChanged);

            baseType.AnimationCallback -= PlayAnimationCallback;

            //充值
            TSingleton<ChargeSystem>.GetInstance().OnNotifyChargeResult -= _OnNotifyChargeResult;
            //奖励获取
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.LOGIC_EVENT_BATTLE_GETAWARD, _OnNotifyGetAwardResult);
        }

        /// <summary>
        /// Runs as a coroutine so that Show can stop and restart it by name. It loads the report
        /// first because _SetResult and UpdateRewardInfo read the fields it fills.
        /// </summary>
        IEnumerator _InitWhenShow()
        {
            if (!bInit)
            {
                yield return new WaitForEndOfFrame();
            }
            _GetReporterInfo();
            _SetResult(mResult);
            UpdateRewardInfo();
        }

        /// <summary>
        /// _SetGetAwardState must run before _SetReward and the animation, because bGetAward
        /// chooses which coin amount is shown and which animation branch plays. The honour label
        /// shows a plus sign for zero or more, so 15 becomes "+15", 0 becomes "+0" and -3 stays
        /// "-3".
        /// </summary>
        public void UpdateRewardInfo()
        {
            _SetGetAwardState();
            if (lbHonorValue)
            {
                if (iHonorValue >= 0)
                {
                    lbHonorValue.text = string.Format("+{0}", iHonorValue);
                }
                else
                {
                    lbHonorValue.text = string.Format("{0}", iHonorValue);
                }
            }
            _SetReward(objRewardRoot, mDropRewardDic);
            _SetHonorValueState(iHonorValue);

            // Also called from the power-change handler; once bPlay is true it only refreshes the
            // data without replaying the sequence.
            if (!bPlay && gameObject.activeInHierarchy)
            {
                StartCoroutine(_PlayAnimation(bHaveDouble, bGetAward, bFirstWin));
            }
        }

        /// <summary>
        /// Fired by the data component's AnimationCallback. It plays the item sound once per entry
        /// in mDropRewardDic, so with 3 drops the first three callbacks play a sound and later ones
        /// are silent until Show resets index.
        /// </summary>
        public void PlayAnimationCallback()
        {
            int sum = mDropRewardDic.Count;
            if (index < sum)
            {
                AudioController.GetInstance().PlayAudio(AwardItemAudioID);
                index++;
            }
        }

        #endregion
        
        #region 赋值函数
        /// <summary>
        /// Only player_win and player_lose toggle the tags and play a sound; any other result
        /// leaves the tags as they were. bHaveReward is computed here, before UpdateRewardInfo
        /// starts the animation that reads it.
        /// </summary>
        void _SetResult(Combat_Result result)
        {
            if (result == Combat_Result.player_win)
            {
                objWinTag.SetActive(true);
                objLoseTag.SetActive(false);
                AudioController.GetInstance().PlayAudio(WinAudioID);
            }
            else if (result == Combat_Result.player_lose)
            {
                objWinTag.SetActive(false);
                objLoseTag.SetActive(true);
                AudioController.GetInstance().PlayAudio(LoseAudioID);
            }
            bHaveReward = _IsHaveReward();
            _SetDoubleCardInfo();
        }

        /// <summary>
        /// No reward for PVE battles, for single-map one-versus-many battles, or for idle battles.
        /// _SetNoRewardReason checks the same cases in the same order to pick its message.
        /// </summary>
        bool _IsHaveReward()
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.CM_PVE || (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CM_SINGLE 
                && TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode == CombatTeamMode.CTM_ONEVSMORE) || bIdle)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Looks up the double-reward card in the charge data. If the card is priced in silver, its
        /// buy button collider and frame are turned off; any other price type turns them on. When
        /// the lookup fails the description and button are left unchanged. The title is written
        /// only when its UI string is non-empty.
        /// </summary>
        void _SetDoubleCardInfo()
        {
            bool bSuccess = TSingleton<ChargeDataManager>.GetInstance().GetDataByFunc((ChargeItemData item) =>
            {
                return item.chargeType == ChargeType.DOUBLEREWARDCARD;
               
            }, out mDoubleCardData);
            string strDoubleTitle = UIStringHelper.GetUIStringInfo(565);
            if (lbDouleTitle != null && strDoubleTitle != string.Empty)
            {
                lbDouleTitle.text = strDoubleTitle;
            }
            if (bSuccess)
            {
                string strDoubleDesc = string.Empty;
                if (mDoubleCardData.PriceType == ChargePriceType.CPT_SILVER)
                {
                    strDoubleDesc = UIStringHelper.GetUIStringInfo(441);
                    if (mBuyDoubleCollider != null)
                    {
                        mBuyDoubleCollider.enabled = false;
                    }

                    if (objBuyDoubleFrame != null)
                    {
                        objBuyDoubleFrame.SetActive(false);
                    }
                }
                else
                {
                    strDoubleDesc = UIStringHelper.GetUIStringInfo(442);
                    if (mBuyDoubleCollider != null)
                    {
                        mBuyDoubleCollider.enabled = true;
                    }

                    if (objBuyDoubleFrame != null)
                    {
                        objBuyDoubleFrame.SetActive(true);
                    }
                }
                if (lbDouleDesc != null)
                {
                    lbDouleDesc.text = strDoubleDesc;
                }
            }
        }
        /// <summary>
        /// Sets both the button text (continue or give up) and bGetAward from the current power
        /// check, so it must run again whenever power changes.
        /// </summary>
        void _SetGetAwardState()
        {
            if (_CheckIsCanGetReward())
            {
                if (lbGoOn)
                {
                    lbGoOn.text = strGoOn;
                }
                bGetAward = true;
            }
            else
            {
                if (lbGoOn)
                {
                    lbGoOn.text = strGiveUp;
                }
                bGetAward = false;
            }
        }

        //创建没有收益的原因
        void _SetNoRewardReason()
        {
            string strReason = string.Empty;
            //副本
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.CM_PVE)
            {
                strReason = UIStringHelper.GetUIStringInfo(1011);
            }
            //乱斗
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CM_SINGLE
                && TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode == CombatTeamMode.CTM_ONEVSMORE) 
            {
                strReason = UIStringHelper.GetUIStringInfo(1012);
            }
            //挂机
            else if (bIdle)
            {
                strReason = UIStringHelper.GetUIStringInfo(1009);
            }

            if (lbNoReward != null)
            {
                lbNoReward.text = strReason;
            }
        }

        /// <summary>
        /// Only a win with zero honour in a non-idle battle shows the no-honour state. In that case
        /// it reports the player's total honour to GameCenter and picks a warning by score band.
        /// For example, with PVE=100, 1V1=500, 3V3=1000 and Pro=2000, a score of 700 falls in
        /// [500,1000) and gets string 26, while 2500 matches no band and leaves the warning empty.
        /// Losses always show the honour state.
        /// </summary>
        void _SetHonorValueState(int honorValue)
        {
            if (mResult == Combat_Result.player_win)
            {
                if (honorValue == 0 && !bIdle)
                {
                    objNoHonor.SetActive(true);
                    objHaveHonor.SetActive(false);

                    //没有获得荣誉值，上传到GameCenter
                    int score = TSingleton<UserData>.GetInstance().charHonorValue;
                    GameCenter.ReportScore("test_aoa_leaderboard", score);

                    string strShowReason = string.Empty;
                    if (score >= iMaxScorePVE && score < iMaxScore1V1)
                    {
                        strShowReason = UIStringHelper.GetUIStringInfo(27);
                    }
                    else if (score >= iMaxScore1V1 && score < iMaxScore3V3)
                    {
                        strShowReason = UIStringHelper.GetUIStringInfo(26);
                    }
                    else if (score >= iMaxScore3V3 && score < iMaxScorePro)
                    {
                        strShowReason = UIStringHelper.GetUIStringInfo(25);
                    }
                    if (lbNoHonorWarn != null)
                    {
                        lbNoHonorWarn.text = strShowReason;
                    }
                }
                else
                {
                    objNoHonor.SetActive(false);
                    objHaveHonor.SetActive(true);
                }
            }
            else if (mResult == Combat_Result.player_lose)
            {
                objNoHonor.SetActive(false);
                objHaveHonor.SetActive(true);
            }
        }

        /// <summary>
        /// When the reward can be collected it passes iGold, otherwise iNoPowerGold, along with the
        /// double flag, both first-win amounts and the drop dictionary.
        /// </summary>
        void _SetReward(GameObject root, Dictionary<int, int> rewardDic)
        {
            CurrentRewardType = root.GetComponent<BattleEndRewardType>();
            if (bGetAward)
            {
                CurrentRewardType.UpdateRewardInfo(bGetAward, bHaveDouble, iFirstWinGold, iPromiseFirstWinGold, iGold, rewardDic);
            }
            else
            {
                CurrentRewardType.UpdateRewardInfo(bGetAward, bHaveDouble, iFirstWinGold, iPromiseFirstWinGold, iNoPowerGold, rewardDic);
            }
        }

        /// <summary>
        /// With a reward, the enter clip plays first. If doubled, the double clip follows, then
        /// either a 0.6 s pause and the first-win clip when collectable, or the no-power clip. If
        /// not doubled and collectable, the first-win clip plays without the pause, then the hero
        /// is hidden and the card purchase clip plays, except in VS many-versus-many. Clips with no
        /// wait after them end the coroutine right away. bPlay is set even when mAnimation is null.
        /// </summary>
        IEnumerator _PlayAnimation(bool bDouble, bool bCanGet, bool bFirstWin)
        {
            if (mAnimation != null)
            {
                if (bHaveReward)
                {
                    UIAnimationHelper.Instance.PlayAnimation(mAnimation, strEnterAnimation, true);
                    float enterAnimLength = mAnimation[strEnterAnimation].length;
                    yield return new WaitForSeconds(enterAnimLength);

                    if (bDouble)
                    {
                        UIAnimationHelper.Instance.PlayAnimation(mAnimation, strDoubleAnimation, true);
                        float doubleAnimLength = mAnimation[strDoubleAnimation].length;
                        yield return new WaitForSeconds(doubleAnimLength);

                        if (bCanGet)
                        {
                            //播放首胜
                            if (bFirstWin)
                            {
                                yield return new WaitForSeconds(0.6f);
                                UIAnimationHelper.Instance.PlayAnimation(mAnimation, strFirstWinAnimation, true);
                                float firstWinAnimLength = mAnimation[strFirstWinAnimation].length;
                                yield return new WaitForSeconds(firstWinAnimLength);
                            }
                        }
                        else
                        {
                            UIAnimationHelper.Instance.PlayAnimation(mAnimation, strNoPowerAnimation, true);
                        }
                    }
                    else
                    {
                        if (bCanGet)
                        {
                            //播放首胜
                            if (bFirstWin)
                            {
                                UIAnimationHelper.Instance.PlayAnimation(mAnimation, strFirstWinAnimation, true);
                                float firstWinAnimLength = mAnimation[strFirstWinAnimation].length;
                                yield return new WaitForSeconds(firstWinAnimLength);
                            }

                            //多人乱斗不显示购买战斗时间卡
                            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.CM_VS
                                && TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode == CombatTeamMode.CTM_MOREVSMORE)
                            {
                            }
                            else
                            {
                                _SetCharactorState(false);
                                UIAnimationHelper.Instance.PlayAnimation(mAnimation, strDoubleCardAnimation, true);
                            }
                        }
                        else
                        {
                            UIAnimationHelper.Instance.PlayAnimation(mAnimation, strNoPowerAnimation, true);
                        }
                    }
                }
                else
                {
                    _SetNoRewardReason();
                    UIAnimationHelper.Instance.PlayAnimation(mAnimation, strNoRewardAnimation, true);
                    float NoRewardAnimLength = mAnimation[strNoRewardAnimation].length;
                    yield return new WaitForSeconds(NoRewardAnimLength);
                    
                    // This branch checks only iFirstWinGold; a promised first-win amount alone
                    // does not play the first-win clip here.
                    if (iFirstWinGold > 0)
                    {
                        yield return new WaitForSeconds(0.6f);
                        UIAnimationHelper.Instance.PlayAnimation(mAnimation, strFirstWinAnimation, true);
                        float firstWinAnimLength = mAnimation[strFirstWinAnimation].length;
                        yield return new WaitForSeconds(firstWinAnimLength);
                    }
                }
            }
            bPlay = true;
        }
        #endregion

        #region 数据获取和校验
        /// <summary>
        /// In VS mode everything comes from the combat reporter, and the control ID value is cast
        /// straight to Combat_Result. In other modes the step is 1 when the PVE report's winning
        /// team equals the player's team and 2 otherwise, with no cost, no doubling and no idle.
        /// The log line runs before _SetResult, so it prints the previous bHaveReward.
        /// </summary>
        void _GetReporterInfo()
        {
            int iStep = 0;
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.CM_VS)
            {
                CombatReporterData pCombatReporterINfo = TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData;
                iStep = pCombatReporterINfo.GetValue((int)EnumReporterInfoType.COMBATEND_PLAYER_CONTROLID);
                iHonorValue = pCombatReporterINfo.GetValue((int)EnumReporterInfoType.COMBATEND_PLAYER_HARMVALUME);     //荣誉
                iGold = pCombatReporterINfo.GetValue((int)EnumReporterInfoType.COMBATREPORTERINFO_COIN);
                iCostPower = pCombatReporterINfo.GetValue((int)EnumReporterInfoType.COMBATREPORTERINFO_COST_POWER);        //消耗体力
                iNoPowerGold = pCombatReporterINfo.NoPowerCoinCount;          // 没有体力获得的金币
                iFirstWinGold = pCombatReporterINfo.FirstWinCoinCount;
                mDropRewardDic = pCombatReporterINfo.DropRewardDataDic;
                iPromiseFirstWinGold = pCombatReporterINfo.PromiseFirstWinCoinCount;
                // First win counts as true if either the earned or the promised first-win coins
                // are positive, e.g. 0 earned and 50 promised gives true.
                bFirstWin = iFirstWinGold > 0 || iPromiseFirstWinGold > 0 ? true : false;
                bHaveDouble = pCombatReporterINfo.IsDouble;
                bIdle = pCombatReporterINfo.IsIdle;
            }
            else
            {
                CombatReporterData pCombatReporterINfo = TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData;
                iHonorValue = pCombatReporterINfo.GetValue((int)EnumReporterInfoType.COMBATEND_PLAYER_HARMVALUME);     //荣誉
                iGold = pCombatReporterINfo.GetValue((int)EnumReporterInfoType.COMBATREPORTERINFO_COIN);
                CombatEndArgs oPVE = TSingleton<LevelInfoManager>.GetInstance().PVECombatReport;
                if (oPVE.WinTeam == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                {
                    iStep = 1;
                }
                else
                {
                    iStep = 2;
                }
                iNoPowerGold = iGold;   //多人没有体力也会给金币
                iCostPower = 0;


                iFirstWinGold = pCombatReporterINfo.FirstWinCoinCount;
                iPromiseFirstWinGold = pCombatReporterINfo.PromiseFirstWinCoinCount;
                bFirstWin = iFirstWinGold > 0 || iPromiseFirstWinGold > 0 ? true : false;
                bHaveDouble = false;//多人不给双倍
                bIdle = false;
            }
            mResult = (Combat_Result)iStep;
            Debug.Log("bIdle =" + bIdle + "bHaveReward =" + bHaveReward + "Coin =" + iGold + "  NoPower=" + iNoPowerGold + "  FirstGold =" + iFirstWinGold);
        }

        /// <summary>
        /// Compares current power with the battle's cost. For example, 5 power against a cost of 6
        /// gives false, so the button reads give up and iNoPowerGold is shown; 6 against 6 gives
        /// true.
        /// </summary>
        bool _CheckIsCanGetReward()
        {
            bool bCanGetReward = false;
            int iCurPower = TSingleton<UserData>.GetInstance().charGodPower;     
            int iNeedPower = iCostPower;                          //每场战斗消耗的体力
            if (iCurPower >= iNeedPower)
            {
                bCanGetReward = true;
            }
            else
            {
                bCanGetReward = false;
            }

            return bCanGetReward;
        }

        //切换角色状态
        void _SetCharactorState(bool bActive)
        {
            if (objActor == null)
            {
                DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID());
                if (actor != null)
                {
                    objActor = actor.gameObject;
                }
            }
            if (objActor != null)
            {
                objActor.SetActive(bActive);
            }
        }

        //结算界面
        void _ShowBattleEndPanel()
        {
            GameObjectCacheMgr.GetInstance().WashSome();
            if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.CPNM_ONE)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<BattleEndPanel>(UIDefine.BattleEnd_1v1_Prefab).Show();
            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.CPNM_TWO)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<BattleEndPanel>(UIDefine.BattleEnd_2v2_Prefab).Show();
            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.CPNM_THREE)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<BattleEndPanel>(UIDefine.BattleEnd_3v3_Prefab).Show();
            }
        }
        #endregion

        #region 事件回调
        /// <summary>
        /// Acts only while shown and after the animation sequence finishes. It re-evaluates
        /// collectability and plays the buy-power clip whenever the reward is now collectable, even
        /// if it already was.
        /// </summary>
        void _OnNotifyPowerChanged(int iCur, int iLast)
        {
            if (IsShow && bPlay)
            {
                UpdateRewardInfo();
                if (bGetAward)
                {
                    UIAnimationHelper.Instance.PlayAnimation(mAnimation, strBuyPowerAnimation, true);
                }
            }
        }

        /// <summary>
        /// The result code is not inspected; the first notification re-shows the hero and plays the
        /// card purchase clip, and later ones are ignored.
        /// </summary>
        void _OnNotifyChargeResult(int resultCode)
        {
            if (!bRevBuyResult)
            {
                bRevBuyResult = true;
                _SetCharactorState(true);
                if (mAnimation != null)
                {
                    UIAnimationHelper.Instance.PlayAnimation(mAnimation, strBuyDoubleCardAnimation, true);
                }
            }
        }

        #endregion
        
        #region 控件响应

        /// <summary>
        /// Shows the loading panel with a 10 second fallback hide, then always requests the battle
        /// award. Power is consumed only when the reward is collectable. The panel closes later,
        /// when the award result event arrives.
        /// </summary>
        void _OnClickGoOn(GameObject go)
        {
            if (mLoadingPanel == null)
            {
                mLoadingPanel = PlayerUIManager.UIManager.Instance.GetPanel<LoadingGrayPanel>(UIDefine.LoadingGrayPanel);
            }

            if (mLoadingPanel != null)
            {
                mLoadingPanel.Show();
                StartCoroutine(DelayHideLoading(10f));
            }

            
            TSingleton<PowerSystem>.GetInstance().RequestGetBattleAward();
            if (bGetAward)
            {
                TSingleton<PowerSystem>.GetInstance().BattleConsumePower(iCostPower);     //体力
            }
            
        }

        /// <summary>
        /// Opens the purchase panel only for a found card (ID above 0) that is not priced in
        /// silver, the same case in which _SetDoubleCardInfo enables the button.
        /// </summary>
        void _OnClickBuyDoubleCard(GameObject go)
        {
            if (mDoubleCardData.ID > 0 && mDoubleCardData.PriceType != ChargePriceType.CPT_SILVER)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<BuyMonthCardPanel>(UIDefine.BuyMonthCardPrb).Show(mDoubleCardData.ID);
            }
        }

        /// <summary>
        /// Shows the hero and plays the change clip with true as the third argument; _OnClickToCard
        /// hides the hero and plays the same clip with false.
        /// </summary>
        void _OnClickToHero(GameObject go)
        {
            if (mAnimation != null)
            {
                _SetCharactorState(true);
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, strChangeAnimation, true);
            }
        }

        void _OnClickToCard(GameObject go)
        {
            if (mAnimation != null)
            {
                _SetCharactorState(false);
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, strChangeAnimation, false);
            }
        }

        /// <summary>
        /// The event parameter must be a boxed int, or the cast throws before the panel closes. It
        /// hides the loading panel and this panel, which also deactivates the main hero, then opens
        /// the battle end panel.
        /// </summary>
        void _OnNotifyGetAwardResult(object param)
        {
            int result = (int)param;
            if (mLoadingPanel != null)
            {
                mLoadingPanel.Hide();
            }
            Hide();

            _ShowBattleEndPanel();
        }
        /// <summary>
        /// Fallback from _OnClickGoOn that hides the loading panel after t seconds if the award
        /// result has not hidden it already.
        /// </summary>
        IEnumerator DelayHideLoading(float t)
        {
            yield return new WaitForSeconds(t);
            if (mLoadingPanel != null)
            {
                mLoadingPanel.Hide();
            }
        }


        #endregion
    }
}
