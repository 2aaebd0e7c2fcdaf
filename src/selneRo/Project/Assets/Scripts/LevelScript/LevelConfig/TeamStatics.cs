/*
 * Keeps per-team battle statistics as int notifiers: score, money, towers, gold, dragon counts and
 * per-role kill, death and hero-kill tables. The team ID given at construction picks the camp and
 * tags events. Setting ActiveActorID fires a listener that raises ELE_ACTIVE_ACTOR_CHANGED on
 * LevelEventManager. Dispose detaches listeners and empties the role tables.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameUtility;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelConfig
{
    public class TeamStatics : IDisposable
    {
        public Vector3 m_campLoc = new Vector3();

        public TSimpleNotifier<int> m_Srore;
        public TSimpleNotifier<int> m_Money;
        /// <summary>
        /// Keyed by role type; the constructor fills entries for enum values 0 through 13, so
        /// indexing with a value outside that range throws KeyNotFoundException.
        /// </summary>
        public Dictionary<CharactorDataDefine.EACTORROLETYPE, TSimpleNotifier<int>> m_KillRoles;
        public Dictionary<CharactorDataDefine.EACTORROLETYPE, TSimpleNotifier<int>> m_DeadRoles;

        public TSimpleNotifier<int> m_RemainTowers;
        public TSimpleNotifier<int> m_TotalGold;

        public TSimpleNotifier<int> m_SmallDragonNum;

        public TSimpleNotifier<int> m_largeDragonNum;

        public TSimpleNotifier<int> m_TeamHeroKillSoidler;
        public Dictionary<CharactorDataDefine.EACTORROLETYPE, TSimpleNotifier<int>> m_TeamHeroKillRoles;

        /// <summary>
        /// Starts at -1 before any actor is set; the constructor subscribes _OnActiveHeroChanged to
        /// it.
        /// </summary>
        private TSimpleNotifier<int> m_activeActorID;
        private int m_iTeamID;

        private TeamStatics()
        {
            m_Srore = new TSimpleNotifier<int>(0);
            m_Money = new TSimpleNotifier<int>(0);
            m_RemainTowers = new TSimpleNotifier<int>(0);
            m_TotalGold = new TSimpleNotifier<int>(0);
            m_SmallDragonNum = new TSimpleNotifier<int>(0);
            m_largeDragonNum = new TSimpleNotifier<int>(0);
            m_activeActorID = new TSimpleNotifier<int>(-1);
            m_KillRoles = new Dictionary<CharactorDataDefine.EACTORROLETYPE, TSimpleNotifier<int>>();
            m_DeadRoles = new Dictionary<CharactorDataDefine.EACTORROLETYPE, TSimpleNotifier<int>>();
            m_TeamHeroKillRoles = new Dictionary<CharactorDataDefine.EACTORROLETYPE, TSimpleNotifier<int>>();
            m_TeamHeroKillSoidler = new TSimpleNotifier<int>(0);
            // Creates one zero counter per role value 0..13 in each of the three tables, cast to
            // the enum.
            for (int i = 0; i < 14; i++)
            {
                m_KillRoles.Add((CharactorDataDefine.EACTORROLETYPE)i, new TSimpleNotifier<int>(0));
                m_DeadRoles.Add((CharactorDataDefine.EACTORROLETYPE)i, new TSimpleNotifier<int>(0));
                m_TeamHeroKillRoles.Add((CharactorDataDefine.EACTORROLETYPE)i, new TSimpleNotifier<int>(0));
            }
            m_activeActorID.AddListener(_OnActiveHeroChanged);
        }

        /// <summary>
        /// Chains to the private constructor first, so all notifiers and tables exist before
        /// m_iTeamID is stored.
        /// </summary>
        public TeamStatics(int iTeamID)
            : this()
        {
            m_iTeamID = iTeamID;
        }

        public int ActiveActorID
        {
            get { return m_activeActorID.Value; }

            // In observer mode the assignment is dropped silently, so the active actor keeps its
            // value and no change event is raised.
            set
            {
                //观战模式下，不允许这样设置
                if(TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
                {
                    return;
                }
                m_activeActorID.Value = value;
            }
        }

        public CampType TeamCamp
        {
            get
            {
                // IDs other than 1 and 2 fall back to CAMP_TYPE_A: m_iTeamID 2 yields CAMP_TYPE_B,
                // while 1, 0 or 3 yield CAMP_TYPE_A.
                CampType byRet = CampType.CAMP_TYPE_A;

                if (m_iTeamID == 1)
                {
                    byRet = CampType.CAMP_TYPE_A;
                }
                if (m_iTeamID == 2)
                {
                    byRet = CampType.CAMP_TYPE_B;
                }
                return byRet;
            }
        }


        /// <summary>
        /// Removes listeners from the active actor, score, money and each kill and death role
        /// entry, then clears all three role tables.
        /// </summary>
        public void Dispose()
        {
            m_activeActorID.RemoveAllListener();
            m_Srore.RemoveAllListener();
            m_Money.RemoveAllListener();
            foreach (KeyValuePair<CharactorDataDefine.EACTORROLETYPE, TSimpleNotifier<int>> kv in m_KillRoles)
            {
                kv.Value.RemoveAllListener();
            }
            m_KillRoles.Clear();
            m_TeamHeroKillRoles.Clear();
            foreach (KeyValuePair<CharactorDataDefine.EACTORROLETYPE, TSimpleNotifier<int>> kv in m_DeadRoles)
            {
                kv.Value.RemoveAllListener();
            }
            m_DeadRoles.Clear();
        }

        /// <summary>
        /// Fills pooled args with the team ID, the new actor instance ID and the previous one, then
        /// raises ELE_ACTIVE_ACTOR_CHANGED with a null sender. Example: switching from actor 7 to
        /// 12 on team 2 sends TeamID 2, ActorInstID 12, LastInstID 7.
        /// </summary>
        private void _OnActiveHeroChanged(int iCur, int iLast)
        {
            ActiveActorChangeArgs args = TEventArgs<ActiveActorChangeArgs>.AutoCreate();
            args.TeamID = m_iTeamID;
            args.ActorInstID = iCur;
            args.LastInstID = iLast;
            LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTIVE_ACTOR_CHANGED, null, args);
        }
    }
}
