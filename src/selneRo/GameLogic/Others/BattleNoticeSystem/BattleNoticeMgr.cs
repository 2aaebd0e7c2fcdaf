/*
 * Keeps battle notices in a first-in, first-out queue and raises the battle notice UI event for
 * each one added; the UI then takes them out with GetNotice. It also answers the lookups that
 * notice content and the view need: notice text from the notice table, icon names for a character
 * instance, whether an instance is a building, and which attacker gets credit for a kill. The
 * indirect kill interval used for that credit is read once, from the level's combat parameters,
 * when the manager is constructed.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using xGameData.Charactor;
using selneRo.DataManager.BattleNotice;
using selneRo.GameLogic.GameStrategy.Combat;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.UIDataManager;

namespace selneRo.GameLogic.Others.BattleNoticeSystem
{
    public class BattleNoticeMgr : xGameUtility.TSingleton<BattleNoticeMgr>, IDisposable
    {
        /// <summary>
        /// Compared directly with seconds measured through UnityEngine.Time in GetRealAttackID.
        /// Only InitData sets it.
        /// </summary>
        private int mIndirectKillTime;

        Queue<BattleNoticeContent> mNoticeList = new Queue<BattleNoticeContent>();

        public BattleNoticeMgr()
        {
            InitData();
        }

        //间接击杀时间
        public int IndirectKillTime
        {
            get
            {
                return mIndirectKillTime;
            }
        }


        private void InitData()
        {
            TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_INDIRECT_KILL_INTERVAL_TIME,out mIndirectKillTime);
        }

        /// <summary>
        /// Wraps a server DefineID in a notice (type Other, empty text), then follows the same
        /// enqueue-and-raise path as AddNotice.
        /// </summary>
        internal void OnServerNotifyNotice(BattleNoticeDefine.DefineID id)
        {
            BattleNoticeContent content = new BattleNoticeContent(id);
            mNoticeList.Enqueue(content);
            // The notice is queued here and announced to the UI once below.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyBattleNotice, content);
            
        }

        /// <summary>
        /// A null notice is dropped without raising the UI event.
        /// </summary>
        public void AddNotice(BattleNoticeContent notice)
        {
            if (notice != null)
            {
                mNoticeList.Enqueue(notice);
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyBattleNotice, notice);
            }
        }

        /// <summary>
        /// Removes and returns the oldest notice, or returns null when the queue is empty, so a
        /// caller can poll until it gets null.
        /// </summary>
        public BattleNoticeContent GetNotice()
        {
            if (mNoticeList == null || mNoticeList.Count <= 0)
            {
                return null;
            }

            return mNoticeList.Dequeue();
        }

        internal void ClearNoticeQueue()
        {
            mNoticeList.Clear();
        }

        /// <summary>
        /// Passes kill credit to the defender's last damage source only in PVE, only when the
        /// attacker is not a player, and only if that hit came within mIndirectKillTime. Example:
        /// combat began at Time.time 100 and it is now 130, so timeSpan is 30. A hit logged at
        /// AttackTime 27 with an interval of 5 gives 3 &lt; 5, so that source's instance ID is
        /// returned. In every other case the given attackId comes back unchanged.
        /// </summary>
        public int GetRealAttackID(int attackId, int defendId)
        {
            int result = attackId;

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(attackId);
                if (charactor != null && charactor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.ACTORROLETYPE_Player)
                {
                    DamageSourceInfo attackInfo = TSingleton<CombatDamageManager>.GetInstance().GetEndAttackID(defendId);
                    if (attackInfo != null)
                    {
                        float timeSpan = UnityEngine.Time.time - TSingleton<CombatDataRemoteManager>.GetInstance().combatStarteTime;
                        if (timeSpan - attackInfo.AttackTime < mIndirectKillTime)
                        {
                            result = attackInfo.AttackInstanceID;
                        }
                    }
                }
            }
            return result;
        }

       
        /// <summary>
        /// An ID of 0 or below skips the table, and a missing row leaves data null. Both cases
        /// return an empty string.
        /// </summary>
        public string GetNoticeDescByID(int noticeId)
        {
            string result = string.Empty;
            NoticeData data = null;
            if (noticeId > 0)
            {
                TSingleton<NoticeDataManager>.GetInstance().GetData(noticeId, out data);
            }
            if (data != null)
            {
                result = data.ContentDesc;
            }
            return result;
        }

        /// <summary>
        /// A player gets the head image of the skin its combat hero uses; any other role gets the
        /// Icon from its dynamic character data. An unknown instance, or a missing record, gives an
        /// empty string.
        /// </summary>
        public string GetHeroIconByInstanceID(int id)
        {
            string result = string.Empty;
            DynamicCharactor info = DynamicCharactorMgr.GetInstance().FindCharactor(id);
            if (info != null)
            {
                if (info.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ACTORROLETYPE_Player)
                {
                  
                    CombatCharInfo combatCharInfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetCombatCharByHeroInstanceID(id);
                    if (combatCharInfo != null)
                    {
                        result = HeroPictureManager.GetSkinHeadName(combatCharInfo.combatHero.heroSkin_id);
                    }

                }
                else
                {
                    var dynamicCharactorData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(info.staticData.RoleID);

                    if (dynamicCharactorData != null)
                    {
                        result = dynamicCharactorData.Icon; 
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Two fixed role IDs map to fixed skin heads. Every other role uses its dynamic character
        /// Icon, and an unknown instance gives an empty string.
        /// </summary>
        public string GetTeachHeroIconByInstanceID(int id)
        {
            string result = string.Empty;
            DynamicCharactor info = DynamicCharactorMgr.GetInstance().FindCharactor(id);
            if (info != null)
            {
                if (info.staticData.RoleID == 223)
                {
                    result = HeroPictureManager.GetSkinHeadName(21400);
                }
                else if (info.staticData.RoleID == 224)
                {
                    result = HeroPictureManager.GetSkinHeadName(21100);
                }
                else
                {
                    var dynamicCharactorData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(info.staticData.RoleID);
                    if (dynamicCharactorData != null)
                    {
                        result = dynamicCharactorData.Icon;
                    }
                }
            }

            return result;
        }
        // 判断是否建筑物；
        public bool IsBuild(int instanceId)
        {
            // Returns false both for roles that are not buildings and for instance IDs that
            // DynamicCharactorMgr cannot find.
            DynamicCharactor info = DynamicCharactorMgr.GetInstance().FindCharactor(instanceId);
            if ( info != null ){
                if (info.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ACTORROLETYPE_Building)
                {
                    return true;
                }
                return false;
            }
                return false;
        }

        /// <summary>
        /// Empties the queue only; the indirect kill interval keeps its value.
        /// </summary>
        public void Dispose()
        {
            mNoticeList.Clear();
        }
    }
}
