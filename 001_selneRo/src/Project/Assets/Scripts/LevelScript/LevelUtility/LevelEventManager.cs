using System;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Singleton that routes level events by id through one dispatcher.
    /// </summary>
    public class LevelEventManager : TSingleton<LevelEventManager>, IDisposable
    {
        private TEventDispatcher<object> m_eventDispatcher;

        public LevelEventManager()
        {
            m_eventDispatcher = new TEventDispatcher<object>();
        }

        /// <summary>
        /// Disposing the dispatcher drops every listener added through this manager.
        /// </summary>
        public void Dispose()
        {
            m_eventDispatcher.Dispose();
        }

        /// <summary>
        /// The enum is cast to int, so each enum value owns its own listener list in the
        /// dispatcher.
        /// </summary>
        public void AddEventListener(LevelEventDefine eEventID, EventHandler<EventArgs> function)
        {
            m_eventDispatcher.AddListener((int)eEventID, function);
        }

        /// <summary>
        /// Pass the same delegate that was added, or nothing is removed.
        /// </summary>
        public void RemoveEventListener(LevelEventDefine eEventID, EventHandler<EventArgs> function)
        {
            m_eventDispatcher.RemoveListener((int)eEventID, function);
        }

        public void RaiseEvent(LevelEventDefine eEventID, object sender, EventArgs param)
        {
            m_eventDispatcher.RaiseEvent((int)eEventID, sender, param);
        }
        /// <summary>
        /// Attaches to the owner of the main hero rather than to the hero itself. It returns false
        /// when the callback is null, or when either the hero or its owner cannot be found. In that
        /// case nothing is attached, and the caller must retry once the characters exist.
        /// </summary>
        public  bool AddBattleGoldListener(UnityEngine.Events.UnityAction<int,int> OnBattleGoldChanged)
        {
            if (OnBattleGoldChanged == null) return false;
            DynamicCharactor instance = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID());
            if (instance == null) return false;
            // The gold data lives on the owner, which is looked up by the hero's OwnerID.
            instance = DynamicCharactorMgr.GetInstance().FindCharactor(instance.OwnerID);
            if (instance == null)
            {
                return false;
            }
          

            // Key 2541 must match the key used in RemoveBattleGoldListener, or the callback stays
            // attached.
            instance.DynamicData.AddDataChangeListener(2541, OnBattleGoldChanged);
            return true;
        }
        /// <summary>
        /// Walks the same hero-to-owner path as AddBattleGoldListener. It returns quietly when any
        /// link is missing.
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
