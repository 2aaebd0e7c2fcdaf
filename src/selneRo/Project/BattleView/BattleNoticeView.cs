/*
 * Turns battle events into queued notices for a BattleNoticePanel on the same GameObject. On Awake
 * it adds a BattleNoticeSystem component, caches the panel, reads an interval parameter and
 * subscribes its handlers to the battle notice event manager and the level event manager;
 * OnDestroy unsubscribes the same handlers. Each handler looks up description text by the event's
 * sub-notice ID and builds a NoticeContent with attacker, defender, team and optional count
 * fields. It appends that to m_listNotice and calls NotifyShow so the panel can read NoticeList.
 * Hero kill and equipment notices first pass the attacker through _GetRealAttackID, which in score
 * mode may credit the last recent damager instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.GameStrategy.Combat;
using xGameData.Charactor.ConcreteCharactor;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using selneRo.DataManager.BattleNotice;
using selneRo.GameLogic.UILogic;
using DynamicCharactorData = xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
/// <summary>
/// 由BattleNoticeView负责负责管理提示内容
/// 当某种类型的提示产生的时候，调用对应的回调
/// </summary>
namespace selneRo.Project.BattleView
{
    public class BattleNoticeView : MonoBehaviour
    {
        /// <summary>
        /// Guards _Init so component and listener setup runs only once per instance, even if Awake
        /// were reached again.
        /// </summary>
        private bool _bInit;

        /// <summary>
        /// 信息
        /// </summary>
        private List<NoticeContent> m_listNotice = new List<NoticeContent>();

        /// <summary>
        /// 显示组件
        /// </summary>
        private BattleNoticePanel m_NoticePanel;

        /// <summary>
        /// Defaults to zero until _InitComponent fills it from the level's combat global
        /// parameters; _GetRealAttackID uses it as the largest gap for crediting the last damager.
        /// </summary>
        private int _iIndirectKillIntervalTime;

        public BattleNoticeView()
        {
        }


        /// <summary>
        /// Unity calls Awake before the component's first use, so listeners are registered as soon
        /// as the object is active.
        /// </summary>
        void Awake()
        {
            if (_bInit == false)
            {
                _Init();
            }
        }

        /// <summary>
        /// Unsubscribing here keeps the singleton event managers from calling handlers on a
        /// destroyed view and its destroyed panel.
        /// </summary>
        void OnDestroy()
        {
            _RemoveListener();
        }


        /// <summary>
        /// 初始化
        /// </summary>
        private void _Init()
        {
            // Components come first because the interval value and panel they set up are what the
            // handlers rely on once events start arriving.
            _InitComponent();
            _InitListener();
            _bInit = true;
        }


        /// <summary>
        /// 初始化对象
        /// </summary>
        private void _InitComponent()
        {
            // AddComponent attaches a new BattleNoticeSystem every time it runs; the _bInit guard
            // keeps this to one per view.
            gameObject.AddComponent<selneRo.GameLogic.Others.BattleNoticeSystem.BattleNoticeSystem>();
            // Caches the panel through the private setter; the NoticePanel getter looks it up
            // again later if this finds nothing.
            NoticePanel = gameObject.GetComponent<BattleNoticePanel>();

            // The out value becomes _iIndirectKillIntervalTime, the window _GetRealAttackID uses
            // to credit indirect kills.
            selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager.GetInstance().GetCombatGloableParam(selneRo.Project.Assets.Scripts.DataManager.GlobalDefine.LUA_PARAM_INDIRECT_KILL_INTERVAL_TIME, out _iIndirectKillIntervalTime);
        }

        /// <summary>
        /// 初始化监听事件
        /// </summary>
        private void _InitListener()
        {
            // Each of these handlers receives a single object argument and casts it to
            // BNoticeEventArgs itself.
            selneRo.GameLogic.Others.BattleNoticeSystem.BattleNoticeEventManager.GetInstance().AddEventListener(BattleNoticeEventDefine.BNoticeEvent.BNE_BATTLE_BEGIN, _OnNotifyBattleBegin);
            selneRo.GameLogic.Others.BattleNoticeSystem.BattleNoticeEventManager.GetInstance().AddEventListener(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, _OnNotifyKillHero);
            selneRo.GameLogic.Others.BattleNoticeSystem.BattleNoticeEventManager.GetInstance().AddEventListener(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_TOWER, _OnNotifyKillTower);
            selneRo.GameLogic.Others.BattleNoticeSystem.BattleNoticeEventManager.GetInstance().AddEventListener(BattleNoticeEventDefine.BNoticeEvent.BNE_COMBAT_IDLE, _OnNotifyCombatIdle);
            selneRo.GameLogic.Others.BattleNoticeSystem.BattleNoticeEventManager.GetInstance().AddEventListener(BattleNoticeEventDefine.BNoticeEvent.BNT_KILL_BOSS, _OnNotifyKillBoss);
            // This level event passes a sender and an argument that _OnNoticeMessage casts to
            // NoticeMsgArgs.
            xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().AddEventListener("level_event_combat_notice_message", new EventHandler<EventArgs>(_OnNoticeMessage));
        }

        /// <summary>
        /// Must mirror _InitListener one for one; any handler left out here would stay registered
        /// on the singleton after this object is destroyed.
        /// </summary>
        private void _RemoveListener()
        {
            selneRo.GameLogic.Others.BattleNoticeSystem.BattleNoticeEventManager.GetInstance().RemoveEventListener(BattleNoticeEventDefine.BNoticeEvent.BNE_BATTLE_BEGIN, _OnNotifyBattleBegin);
            selneRo.GameLogic.Others.BattleNoticeSystem.BattleNoticeEventManager.GetInstance().RemoveEventListener(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_HERO, _OnNotifyKillHero);
            selneRo.GameLogic.Others.BattleNoticeSystem.BattleNoticeEventManager.GetInstance().RemoveEventListener(BattleNoticeEventDefine.BNoticeEvent.BNE_KILL_TOWER, _OnNotifyKillTower);
            selneRo.GameLogic.Others.BattleNoticeSystem.BattleNoticeEventManager.GetInstance().RemoveEventListener(BattleNoticeEventDefine.BNoticeEvent.BNE_COMBAT_IDLE, _OnNotifyCombatIdle);
            selneRo.GameLogic.Others.BattleNoticeSystem.BattleNoticeEventManager.GetInstance().RemoveEventListener(BattleNoticeEventDefine.BNoticeEvent.BNT_KILL_BOSS, _OnNotifyKillBoss);
            // A new delegate wrapping the same method on the same instance compares equal to the
            // one added, so removal matches even though it is a different EventHandler object.
            xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>.GetInstance().RemoveEventListener("level_event_combat_notice_message", new EventHandler<EventArgs>(_OnNoticeMessage));

        }

        /// <summary>
        /// The panel reads this list after NotifyShow; nothing in this class removes entries, so
        /// consuming or clearing them is up to the reader.
        /// </summary>
        public List<NoticeContent> NoticeList
        {
            get { return m_listNotice; }
        }
        #region 事件处理函数
        /// <summary>
        /// 战斗开始事件
        /// </summary>
        private void _OnNotifyBattleBegin(object param)
        {
            BNoticeEventArgs noticeArgs = param as BNoticeEventArgs;

            int iContentId = (int)noticeArgs.SubNoticeID;

            string strContent = _GetNoticeDescByID(iContentId);

            // Battle start has no attacker or defender, so both IDs are -1 and the count and item
            // fields stay zero.
            NoticeContent content = _CreateNoticeContent(-1, -1, strContent);

            content.NoticeType = noticeArgs.SubNoticeID;
            content.AttackTeamID = noticeArgs.AttackTeamID;
            content.bPlayKillAnim = false;

            m_listNotice.Add(content);

            NoticePanel.NotifyShow();

        }

        /// <summary>
        /// Generic level message: only its ID is used, so NoticeType, AttackTeamID and
        /// bPlayKillAnim keep NoticeContent's defaults.
        /// </summary>
        private void _OnNoticeMessage(object sender, object param)
        {
            selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.NoticeMsgArgs msgArgs =
                param as selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.NoticeMsgArgs;

            int iContentId = msgArgs.Id;

            string strContent = _GetNoticeDescByID(iContentId);

            NoticeContent content = _CreateNoticeContent(-1, -1, strContent);

            m_listNotice.Add(content);

            NoticePanel.NotifyShow();

        }

        #region 杀多个英雄相关
        /// <summary>
        /// Serves two main notice IDs, KILL_HERO and BUY_SINGLE_EQUIPMENT, checked independently;
        /// any other main ID passes both checks and adds nothing.
        /// </summary>
        private void _OnNotifyKillHero(object param)
        {
            BNoticeEventArgs noticeArgs = param as BNoticeEventArgs;

            BattleNoticeDefine.MainNoticeID mainNoticeID = noticeArgs.NoticeID;

            if (mainNoticeID == BattleNoticeDefine.MainNoticeID.KILL_HERO)//杀英雄
            {
                int iContentId1 = (int)noticeArgs.SubNoticeID;

                string strContent1 = _GetNoticeDescByID(iContentId1);

                // In score mode the credited attacker may be replaced by the defender's last
                // recent damager; in other modes it is AttackID unchanged.
                int iInAttackID1 = _GetRealAttackID(noticeArgs.AttackID, noticeArgs.DefendID);
                // Sub-notice IDs below 10030 use the three-argument overload, leaving AttackSENum,
                // DefSENum and BuySEId at zero; IDs of 10030 and above copy the event's two counts
                // and set BuySEId to 0.
                if ((int)noticeArgs.SubNoticeID < 10030)
                {
                    // The first-blood branch leaves the defender as -1 and turns the kill
                    // animation off, while other kill notices keep both.
                    if (noticeArgs.SubNoticeID == BattleNoticeDefine.SubNoticeID.FirstBlood)
                    {
                        NoticeContent content1 = _CreateNoticeContent(iInAttackID1, -1, strContent1);
                        content1.NoticeType = BattleNoticeDefine.SubNoticeID.ULTRA_KILL;

                        content1.bPlayKillAnim = false;
                        content1.AttackTeamID = noticeArgs.AttackTeamID;
                        m_listNotice.Add(content1);

                        NoticePanel.NotifyShow();
                    }
                    else
                    {
                        // Ordinary kills keep the defender ID so the panel has both sides and
                        // plays the kill animation.
                        NoticeContent content1 = _CreateNoticeContent(iInAttackID1, noticeArgs.DefendID, strContent1);
                        content1.NoticeType = noticeArgs.SubNoticeID;
                        content1.bPlayKillAnim = true;
                        content1.AttackTeamID = noticeArgs.AttackTeamID;
                        m_listNotice.Add(content1);
                        NoticePanel.NotifyShow();
                    }

                }
                else
                {
                    if (noticeArgs.SubNoticeID == BattleNoticeDefine.SubNoticeID.FirstBlood)
                    {
                        // Same shape as the first-blood case above, but carrying the attacker and
                        // defender counts from the event.
                        NoticeContent content1 = _CreateNoticeContent(iInAttackID1, -1, strContent1, noticeArgs.AttackSENum, noticeArgs.DefendSENum, 0);
                        content1.NoticeType = BattleNoticeDefine.SubNoticeID.ULTRA_KILL;

                        content1.bPlayKillAnim = false;
                        content1.AttackTeamID = noticeArgs.AttackTeamID;
                        m_listNotice.Add(content1);

                        NoticePanel.NotifyShow();
                    }
                    else
                    {
                        NoticeContent content1 = _CreateNoticeContent(iInAttackID1, noticeArgs.DefendID, strContent1, noticeArgs.AttackSENum, noticeArgs.DefendSENum, 0);
                        content1.NoticeType = noticeArgs.SubNoticeID;
                        content1.bPlayKillAnim = true;
                        content1.AttackTeamID = noticeArgs.AttackTeamID;
                        m_listNotice.Add(content1);
                        NoticePanel.NotifyShow();
                    }

                }
            }

            // Equipment notices arrive through the kill-hero event; per the comments below,
            // DefendID holds the item, so it never becomes DefID and the defender slot stays -1.
            if (mainNoticeID == BattleNoticeDefine.MainNoticeID.BUY_SINGLE_EQUIPMENT)//英雄买神装
            {
                int iContentId = (int)noticeArgs.SubNoticeID;

                string strContent = _GetNoticeDescByID(iContentId);


                //noticeArgs.AttackID  购买者
                //noticeArgs.DefendID  物品id

                int iInAttackID = _GetRealAttackID(noticeArgs.AttackID, noticeArgs.DefendID);

                // Below 10030 the counts and item are dropped; at 10030 and above, only
                // BuySuperEquip and GetGodEquip pass DefendID on as BuySEId, and every other
                // sub-ID gets 0.
                if ((int)noticeArgs.SubNoticeID < 10030)
                {
                    NoticeContent content = _CreateNoticeContent(iInAttackID, -1, strContent);
                    content.NoticeType = noticeArgs.SubNoticeID;

                    content.bPlayKillAnim = false;
                    content.AttackTeamID = noticeArgs.AttackTeamID;
                    m_listNotice.Add(content);

                    NoticePanel.NotifyShow();
                }
                else if (noticeArgs.SubNoticeID == BattleNoticeDefine.SubNoticeID.BuySuperEquip)
                {
                    NoticeContent content = _CreateNoticeContent(iInAttackID, -1, strContent, noticeArgs.AttackSENum, noticeArgs.DefendSENum, noticeArgs.DefendID);
                    content.NoticeType = noticeArgs.SubNoticeID;

                    content.bPlayKillAnim = false;
                    content.AttackTeamID = noticeArgs.AttackTeamID;
                    m_listNotice.Add(content);

                    NoticePanel.NotifyShow();
                }
                else if (noticeArgs.SubNoticeID == BattleNoticeDefine.SubNoticeID.GetGodEquip)
                {
                    NoticeContent content = _CreateNoticeContent(iInAttackID, -1, strContent, noticeArgs.AttackSENum, noticeArgs.DefendSENum, noticeArgs.DefendID);
                    content.NoticeType = noticeArgs.SubNoticeID;

                    content.bPlayKillAnim = false;
                    content.AttackTeamID = noticeArgs.AttackTeamID;
                    m_listNotice.Add(content);

                    NoticePanel.NotifyShow();
                }
                else
                {
                    // Any other sub-ID of 10030 or above still gets the counts, but no item.
                    NoticeContent content = _CreateNoticeContent(iInAttackID, -1, strContent, noticeArgs.AttackSENum, noticeArgs.DefendSENum, 0);
                    content.NoticeType = noticeArgs.SubNoticeID;

                    content.bPlayKillAnim = false;
                    content.AttackTeamID = noticeArgs.AttackTeamID;
                    m_listNotice.Add(content);

                    NoticePanel.NotifyShow();
                }
            }
        }
        #endregion

        /// <summary>
        /// 杀塔事件
        /// </summary>
        private void _OnNotifyKillTower(object param)
        {
            BNoticeEventArgs noticeArgs = param as BNoticeEventArgs;

            int iContentId = (int)noticeArgs.SubNoticeID;

            string strContent = _GetNoticeDescByID(iContentId);


            // Tower kills pass AttackID straight through, without the score-mode reattribution
            // applied to hero kills.
            NoticeContent content = _CreateNoticeContent(noticeArgs.AttackID, noticeArgs.DefendID, strContent);

            content.NoticeType = noticeArgs.SubNoticeID;
            content.bPlayKillAnim = false;
            content.AttackTeamID = noticeArgs.AttackTeamID;
            m_listNotice.Add(content);

            NoticePanel.NotifyShow();

        }
        /// <summary>
        /// 杀boss
        /// </summary>
        private void _OnNotifyKillBoss(object param)
        {
            BNoticeEventArgs noticeArgs = param as BNoticeEventArgs;

            int iContentId = (int)noticeArgs.SubNoticeID;

            string strContent = _GetNoticeDescByID(iContentId);


            // Boss notices carry no attacker or defender; only the text, sub-notice type and team
            // reach the panel.
            NoticeContent content = _CreateNoticeContent(-1, -1, strContent);

            content.NoticeType = noticeArgs.SubNoticeID;
            content.bPlayKillAnim = false;
            content.AttackTeamID = noticeArgs.AttackTeamID;
            m_listNotice.Add(content);

            NoticePanel.NotifyShow();

        }

        private void _OnNotifyCombatIdle(object param)
        {
            BNoticeEventArgs noticeArgs = param as BNoticeEventArgs;

            // This is the only handler with a null check. The others dereference noticeArgs directly
            // and will throw if the argument is not a BNoticeEventArgs.
            if (noticeArgs == null)
            {
                return;
            }

            // An attacker other than the main hero's master ID yields a normal notice; for the
            // main hero only ExitGame is handled, with a dialog instead of a notice, and any other
            // sub-ID is dropped.
            if (noticeArgs.AttackID != selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager.GetInstance().GetMainHeroMasterID())
            {
                int iContentId = (int)noticeArgs.SubNoticeID;

                string strContent = _GetNoticeDescByID(iContentId);

                NoticeContent content = _CreateNoticeContent(noticeArgs.AttackID, noticeArgs.DefendID, strContent);

                content.NoticeType = noticeArgs.SubNoticeID;
                content.bPlayKillAnim = false;
                content.AttackTeamID = noticeArgs.AttackTeamID;
                m_listNotice.Add(content);

                NoticePanel.NotifyShow();
            }
            else if (noticeArgs.SubNoticeID == BattleNoticeDefine.SubNoticeID.ExitGame)
            {
                // Message text 1008 comes from the UI string table; pressing OK on the dialog
                // calls _OnClickReconnect.
                string strContent = UIStringHelper.GetUIStringInfo(1008);

                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(selneRo.Project.UIScript.UIDefine.MessageOKPrefab).ShowMessage(strContent, _OnClickReconnect, MessageTipType.Default);
            }

        }

        private void _OnClickReconnect()
        {

            // The || short-circuits, so Isconnected is never called on a null socket; with a live
            // connection pressing OK does nothing.
            if (selneRo.Project.Assets.Scripts.RemoteScript.RemoteManager.GetInstance().combatSocket == null ||
                selneRo.Project.Assets.Scripts.RemoteScript.RemoteManager.GetInstance().combatSocket.Isconnected() == false)
            {
                selneRo.Project.Assets.Scripts.RemoteScript.RemoteManager.GetInstance().ReConnectGameServer();
            }
        }

        /// <summary>
        /// 获取战斗提示内容
        /// </summary>
        private string _GetNoticeDescByID(int iID)
        {
            // Starts empty so a non-positive ID, which skips the lookup, or an ID the data manager
            // has no entry for, yields an empty string.
            string strContent = string.Empty;

            NoticeData NoticeData = null;

            if (iID > 0)
            {
                NoticeDataManager.GetInstance().GetData(iID, out NoticeData);
            }

            if (NoticeData != null)
            {
                strContent = NoticeData.ContentDesc;
            }

            return strContent;
        }

        /// <summary>
        /// 获取英雄战斗数据
        /// </summary>
        private selneRo.Project.Assets.Scripts.DataManager.Combat.CombatCharInfo _GetCombatCharInfoByInstanceID(int iInstaceHeroID)
        {
            // Maps an instance ID to the character's RoleID and TeamID, then fetches combat data
            // by that team and hero pair; an instance FindCharactor does not find gives null.
            selneRo.Project.Assets.Scripts.DataManager.Combat.CombatCharInfo info = null;
            var dynamicCharactor = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(iInstaceHeroID);

            if (dynamicCharactor == null)
            {
                return null;
            }

            int iHeroID = dynamicCharactor.staticData.RoleID;
            int iTeamID = dynamicCharactor.TeamID;

            info = selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager.GetInstance().GetComBatCharByHero(iTeamID,iHeroID);

            return info;
        }

        /// <summary>
        /// 获取玩家头像
        /// </summary>
        private string _GetHeroIconByInstanceID(int iInstanceID)
        {
            // Only friendly champions, hostile champions and monsters get an icon, read from
            // dynamic character data by RoleID; other role types, unknown instances and missing
            // data all give an empty string.
            string strHeroIcon = string.Empty;

            var dynamicCharactor = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(iInstanceID);

            if (dynamicCharactor == null)
            {
                return string.Empty;
            }

            if (dynamicCharactor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_FRIENDLY_CHAMPION
                || dynamicCharactor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_HOSTILE_CHAMPION
                || dynamicCharactor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_MONSTER)
            {
                DynamicCharactorData data = selneRo.Project.Assets.Scripts.DataManager.CharactorData.DynamicCharactorDataMgr.GetInstance().GetData(dynamicCharactor.staticData.RoleID);

                if (data == null)
                {
                    return string.Empty;
                }
                strHeroIcon = data.Icon;
            }
            else
            {
                strHeroIcon = string.Empty;
            }

            return strHeroIcon;
        }

        /// <summary>
        /// 创建NoticeContent信息
        /// </summary>
        private NoticeContent _CreateNoticeContent(int attackId, int defId, string info)
        {
            // Short form for notices with no count or equipment data: the two counts and BuySEId
            // are all set to zero.
            NoticeContent content = new NoticeContent()
            {
                AttackID = attackId,
                DefID = defId,
                Info = info,
                AttackSENum = 0,
                DefSENum = 0,
                BuySEId = 0
            };
            return content;
        }

        /// <summary>
        /// Full form: kill and equipment callers pass the event's AttackSENum and DefendSENum, plus
        /// an item ID for BuySuperEquip and GetGodEquip, or 0 otherwise.
        /// </summary>
        private NoticeContent _CreateNoticeContent(int attackId, int defId, string info,int iAttackSENum, int iDefSENum,int iBuySEId)
        {
            NoticeContent content = new NoticeContent()
            {
                AttackID = attackId,
                DefID = defId,
                Info = info,
                AttackSENum = iAttackSENum,
                DefSENum = iDefSENum,
                BuySEId = iBuySEId
            };
            return content;
        }
        #endregion

        /// <summary>
        /// In score mode, when the attacker is found and is not a friendly champion, returns the
        /// defender's last recorded damager if that hit is recent enough; otherwise returns
        /// iAttackID. Example: with an interval of 5, elapsed time 120 and info.AttackTime 117, 120
        /// - 117 = 3 &lt; 5, so info.AttackInstanceID is returned; at AttackTime 114 the gap is 6
        /// and the original attacker stays. An attacker FindCharactor cannot find also keeps its
        /// own ID.
        /// </summary>
        private int _GetRealAttackID(int iAttackID, int iDefID) 
        {
            int iResult = iAttackID;

            //在积分赛模式下，尝试获取造成秒杀的英雄
            if (selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager.GetInstance().comBatModel == selneRo.Project.Assets.Scripts.DataManager.Combat.CombatModel.Score)
            {
                var defDynChar = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(iAttackID);
                if (defDynChar != null && defDynChar.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_FRIENDLY_CHAMPION)//只有当attacker不是英雄的时候，才去做这层判定
                {
                    // A null result means no damage source is recorded for this defender, and the
                    // original attacker is kept.
                    DamageSourceInfo info = CombatDamageManager.GetInstance().GetEndAttackID(iDefID);
                    if (info != null)
                    {
                        // Elapsed battle time, counted from combatStarteTime, which the next line
                        // compares against info.AttackTime.
                        float fDuration = UnityEngine.Time.time - selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager.GetInstance().combatStarteTime;

                        // The comparison is strict, so a gap exactly equal to the interval keeps
                        // the original attacker.
                        if ((fDuration - info.AttackTime) < _iIndirectKillIntervalTime)
                        {
                            iResult = info.AttackInstanceID;
                        }
                    }
                }
            }

            return iResult;
        }

        /// <summary>
        /// 显示组件
        /// </summary>
        public BattleNoticePanel NoticePanel
        {
            // If the cached panel is null, including a destroyed one that Unity reports as null,
            // it is looked up again on this GameObject, so handlers can call NotifyShow even if
            // _InitComponent found no panel.
            get
            {
                if (m_NoticePanel == null)
                {
                    m_NoticePanel = gameObject.GetComponent<BattleNoticePanel>();
                }
                return m_NoticePanel;
            }
            private set { m_NoticePanel = value; }
        }
    }
}
