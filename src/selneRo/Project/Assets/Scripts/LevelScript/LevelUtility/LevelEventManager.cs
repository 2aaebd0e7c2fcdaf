/*
 * Routes level events through one dispatcher owned by a singleton: listeners subscribe,
 * unsubscribe and are raised by LevelEventDefine, whose integer value is the dispatcher key.
 * String overloads translate a name to the enum first, so string and enum callers reach the same
 * listeners. Two helpers attach or detach a callback for data key 2541 on the owner of the main
 * hero's master charactor.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class LevelEventManager : TSingleton<LevelEventManager>, IDisposable
    {
        private TEventDispatcher<object> m_eventDispatcher;

        public LevelEventManager()
        {
            m_eventDispatcher = new TEventDispatcher<object>();
        }

        public void Dispose()
        {
            m_eventDispatcher.Dispose();
        }

        public void AddEventListener(LevelEventDefine eEventID, EventHandler<EventArgs> function)
        {
            m_eventDispatcher.AddListener((int)eEventID, function);
        }

        public void RemoveEventListener(LevelEventDefine eEventID, EventHandler<EventArgs> function)
        {
            m_eventDispatcher.RemoveListener((int)eEventID, function);
        }

        /// <summary>
        /// param defaults to null and is passed to the dispatcher unchanged.
        /// </summary>
        public void RaiseEvent(LevelEventDefine eEventID, object sender, EventArgs param = null)
        {
            m_eventDispatcher.RaiseEvent((int)eEventID, sender, param);
        }


        /// <summary>
        /// The screens name level events by string: an ELE_ name as LevelEventDefine spells it, or
        /// one of the level_event_/actor_event_ names below.
        /// </summary>
        private static readonly Dictionary<string, LevelEventDefine> s_eventNames = new Dictionary<string, LevelEventDefine>
        {
            { "level_event_combat_start", LevelEventDefine.ELE_COMBAT_START },
            { "level_event_combat_end", LevelEventDefine.ELE_COMBAT_END },
            { "level_event_combat_notice_message", LevelEventDefine.ELE_COMBAT_NOTICE_MESSAGE },
            { "level_event_actor_spawn", LevelEventDefine.ELE_ACTOR_SPAWN },
            { "level_event_actor_dead", LevelEventDefine.ELE_ACTOR_DEAD },
            { "level_event_actor_respawn", LevelEventDefine.ELE_ACOTR_RESPAWN },
            { "level_event_active_actor", LevelEventDefine.ELE_ACTIVE_ACTOR_CHANGED },
            { "level_event_actor_buttoninput_controll", LevelEventDefine.ELE_ACTOR_BUTTONINPUT_CONTEOLL },
            { "level_event_camera_shake", LevelEventDefine.ELE_CAMERA_SHAKE },
            { "level_event_camera_up", LevelEventDefine.ELE_CAMERA_UP },
            { "level_event_camera_down", LevelEventDefine.ELE_CAMERA_DOWN },
            { "actor_event_damage", LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE },
            { "actor_event_change_target", LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET },
            { "actor_event_req_change_action", LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION },
        };

        /// <summary>
        /// Looks the name up in s_eventNames first, then falls back to Enum.Parse, which matches
        /// member names case-sensitively and throws ArgumentException for an unknown name; a
        /// numeric string such as "3" parses to that value even if no member has it. Example:
        /// "level_event_actor_respawn" maps to ELE_ACOTR_RESPAWN from the table, while
        /// "ELE_CAMERA_UP" comes from Enum.Parse. A null name throws ArgumentNullException from
        /// TryGetValue.
        /// </summary>
        private static LevelEventDefine _ToDefine(string name)
        {
            LevelEventDefine eEventID;
            return s_eventNames.TryGetValue(name, out eEventID) ? eEventID : (LevelEventDefine)Enum.Parse(typeof(LevelEventDefine), name);
        }

        public void AddEventListener(string name, EventHandler<EventArgs> function) { AddEventListener(_ToDefine(name), function); }
        public void RemoveEventListener(string name, EventHandler<EventArgs> function) { RemoveEventListener(_ToDefine(name), function); }
        public void RaiseEvent(string name, object sender, EventArgs param) { RaiseEvent(_ToDefine(name), sender, param); }
        /// <summary>
        /// Resolves the main hero's master ID to a charactor, then that charactor's OwnerID to a
        /// second charactor, and subscribes the callback to data key 2541 on the second one's
        /// DynamicData. Returns false for a null callback or when either lookup finds nothing, true
        /// once subscribed.
        /// </summary>
        public  bool AddBattleGoldListener(UnityEngine.Events.UnityAction<int,int> OnBattleGoldChanged)
        {
            if (OnBattleGoldChanged == null) return false;
            DynamicCharactor instance = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID());
            if (instance == null) return false;
            instance = DynamicCharactorMgr.GetInstance().FindCharactor(instance.OwnerID);
            if (instance == null)
            {
                return false;
            }
          

            instance.DynamicData.AddDataChangeListener(2541, OnBattleGoldChanged);
            return true;
        }
        /// <summary>
        /// Repeats the same two lookups at call time, so it detaches from whichever owner resolves
        /// now; if the main hero or its owner changed since AddBattleGoldListener, the callback
        /// stays on the earlier charactor. Returns quietly when DynamicData is null.
        /// </summary>
        public void RemoveBattleGoldListener(UnityEngine.Events.UnityAction<int,int> OnBattleGoldChanged) 
        {
            if (OnBattleGoldChanged == null) return;
           DynamicCharactor instance =  DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID());
           if (instance == null) return;
           instance = DynamicCharactorMgr.GetInstance().FindCharactor(instance.OwnerID);
           if (instance == null || instance.DynamicData == null)
           {
               return;
           }
             instance.DynamicData.RemoveDataChangeListener(2541, OnBattleGoldChanged);
 
        }
    }
}
