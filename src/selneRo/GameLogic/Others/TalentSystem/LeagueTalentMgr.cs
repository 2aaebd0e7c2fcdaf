/*
 * Keeps each hero's league talent state, keyed by hero id, and tells listeners when it changes.
 * Data comes in two ways. Server config callbacks, hooked by Init and unhooked by Dispose, create
 * an entry for a hero that has none, and OnServerNotifyHeroTalent sets a hero's active talents. A
 * reset is split into steps: PrepareResetTalent refunds stones and clears the list locally,
 * RequestResetHeroTalent sends the request and remembers the hero, and
 * OnServerNotifyResetHeroTalent reports success or calls SyncActivedList(true) on error.
 */
using System.Collections.Generic;
using selneRo.GameLogic.Others.Config;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.Config.Struct;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.Others.TalentSystem
{
    public class LeagueTalentMgr : System.IDisposable
    {
        /// <summary>
        /// Hero id of the reset waiting for a server reply; 0 means none. Only one pending reset is
        /// tracked, so a second request overwrites the first.
        /// </summary>
        private int mTempResetHeroId = 0;
        private Dictionary<int, HeroTalentInfo> mTalentDict = new Dictionary<int, HeroTalentInfo>();

        public UnityEngine.Events.UnityAction<int> onHeroTalentInfoChanged;//英雄id value
        public UnityEngine.Events.UnityAction<int> onResetTalentOK;//英雄id value

        public LeagueTalentMgr()
        {
        }

        internal void Init()
        {
            // Config callbacks reach this manager only after Init; Dispose removes the hook again.
            AddListener();
        }

        private void AddListener()
        {
            ServerConfigManager scm = TSingleton<ServerConfigManager>.GetInstance();
            scm.onReceiveCallback += OnReceiverConfig;
        }

        private void RemoveListener()
        {
            ServerConfigManager scm = TSingleton<ServerConfigManager>.GetInstance();
            scm.onReceiveCallback -= OnReceiverConfig;
        }

        private void OnReceiverConfig(int type)
        {
            // Types above 1000000 carry a hero id, recovered by subtraction: type 1000012 gives
            // heroId 12. Smaller types are ignored.
            if (type > 1000000)
            {
                LeagueHeroTalentConfigData confData = TSingleton<ServerConfigManager>.GetInstance().GetConfigData<LeagueHeroTalentConfigData>(type);
                int heroId = type - 1000000;
                HeroTalentInfo info = GetTalent(heroId);
                // Only a hero with no entry yet is filled from config. Existing entries, such as
                // those set by OnServerNotifyHeroTalent, are left unchanged.
                if(info ==null)
                {
                    info = new HeroTalentInfo(heroId,TalentType.League);
                    AddTalent(heroId, info);
                    info.SetActiveTalentList(confData.activeTalentList);
                    RaiseHeroTalentInfoChanged(heroId);
                }
            }
        }

        public HeroTalentInfo GetTalent(int heroId)
        {
            if(mTalentDict.ContainsKey(heroId))
            {
                return mTalentDict[heroId];
            }
            return null;
        }

        internal void AddTalent(int heroId, HeroTalentInfo info)
        {
            // An existing id has its entry replaced instead of throwing as Dictionary.Add would.
            if(mTalentDict.ContainsKey(heroId))
            {
                mTalentDict[heroId] = info;
            }
            else
            {
                mTalentDict.Add(heroId, info);
            }
        }

        public void PrepareResetTalent(int heroId)
        {
            if (mTalentDict.ContainsKey(heroId))
            {
                // The stone total is worked out from the current active list before that list is
                // cleared.
                List<int> cacheList = mTalentDict[heroId].ActivedTalentList;
                if (cacheList != null)
                {
                    int totalStones = TSingleton<TalentSystem>.GetInstance().GetDepleteTalentStoneTotalStone(cacheList);
                    HeroTalentInfo info = GetTalent(heroId);
                    if (info != null)
                    {
                        // The refund has to come before ClearActivedTalentList, because the total
                        // was computed from the list being cleared. The change event then lets
                        // listeners refresh.
                        info.RevertTalentStone(totalStones);
                        info.SyncActivedList(false);
                        info.ClearActivedTalentList();
                        RaiseHeroTalentInfoChanged(heroId);
                    }
                }
            }
        }

        public void RequestHeroTalent()
        {
            NetManager nm = TSingleton<NetManager>.GetInstance();
            nm.SendToSeverMainProtcol((short)EPlayerSubProtcol.LEAGUE_HERO_TALENT, null);
        }

        //通知英雄当前已经激活的天赋
        internal void OnServerNotifyHeroTalent(int heroId, List<int> activeList)
        {
            // A null list is ignored and leaves the hero's data unchanged.
            if (activeList == null)
                return;
            HeroTalentInfo info = GetTalent(heroId);
            if (info == null)
            {
                // Created with the one-argument constructor, unlike the config path, which passes
                // TalentType.League.
                info = new HeroTalentInfo(heroId);
            }
            info.SetActiveTalentList(activeList);     
            AddTalent(heroId, info);   
            RaiseHeroTalentInfoChanged(heroId);
        }

        public void RequestResetHeroTalent(int costType,int heroId,List<int> activeList)
        {
            if(heroId>0)
            {
                NetManager nm = TSingleton<NetManager>.GetInstance();
                nm.SendToSeverMainProtcol((short)EPlayerSubProtcol.LEAGUE_RESET_TALENT, costType, heroId, activeList);
                // The hero id is remembered only when a request is sent; ids of zero or below send
                // nothing and leave any pending id as it was.
                mTempResetHeroId = heroId;
            }
        }

        internal void OnServerNotifyResetHeroTalent(int result)
        {
            HeroTalentInfo info = GetTalent(mTempResetHeroId);
            // Result 0 means success. Any other value is shown as an error message and resyncs the
            // hero's list with true. Both paths then raise the change event and clear the pending
            // id.
            if (result == 0)
            {
                RaiseResetTalentOK(mTempResetHeroId);
            }
            else
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
                if (info != null)
                {
                    info.SyncActivedList(true);
                }
            }
            RaiseHeroTalentInfoChanged(mTempResetHeroId);
            mTempResetHeroId = 0;
        }

        internal void RaiseHeroTalentInfoChanged(int heroId)
        {
            if(onHeroTalentInfoChanged !=null)
            {
                onHeroTalentInfoChanged(heroId);
            }
        }

        internal void RaiseResetTalentOK(int heroId)
        {
            if(onResetTalentOK !=null)
            {
                onResetTalentOK(heroId);
            }
        }

        public void Dispose()
        {
            mTalentDict.Clear();
            // Unhooks the config callback; subscribers to onHeroTalentInfoChanged and
            // onResetTalentOK are kept.
            RemoveListener();
        }
    }
}
