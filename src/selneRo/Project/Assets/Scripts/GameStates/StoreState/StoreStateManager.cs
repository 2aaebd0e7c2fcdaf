/*
 * Owns one state machine that switches the store screen between category views, each registered
 * under its StoreStateType value as an integer key. The constructor creates and registers the
 * views, and ChangeState and Back then switch among them. Listeners added through the callback
 * methods receive the machine's state-change notifications as two integers. Dispose releases the
 * machine.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using xGameUtility;
using xGameUtility.TFSM;

namespace selneRo.Project.Assets.Scripts.GameStates.StoreState
{
    public class StoreStateManager : TSingleton<StoreStateManager>, IDisposable
    {
        private TFStateMachine<StoreStateContext> m_fsm = new TFStateMachine<StoreStateContext>();

        public StoreStateManager()
        {
            // Walks each enum value from StoreState_Default up to, but not including,
            // StoreState_Max, so a value at or after StoreState_Max is never registered.
            for (StoreStateType type = StoreStateType.StoreState_Default; type < StoreStateType.StoreState_Max; ++type)
            {
                StoreBaseStateView storeState = _CreateState(type);
                // A type with no case in _CreateState yields null and gets no state under its key.
                if (null != storeState)
                {
                    m_fsm.AddState((int)type, storeState);
                }
            }
        }

        public StoreBaseStateView CurrentState
        {
            // Null when there is no current state or it is not a StoreBaseStateView.
            get { return m_fsm.CurrentState as StoreBaseStateView; }
        }

        public StoreBaseStateView LastState
        {
            get { return m_fsm.PrevState as StoreBaseStateView; }
        }

        public StoreItem.BelongingType CurrentPropType
        {
            get;
            set;
        }

        public void AddStoreStateChangedCallback(UnityAction<int,int> listener)
        {
            m_fsm.AddStateChangeListener(listener);
        }

        public void RevemoStoreStateChangedCallback(UnityAction<int,int> listener)
        {
            m_fsm.RemoveStateChangeListener(listener);
        }

        /// <summary>
        /// 改变主状态
        /// </summary>
        public bool ChangeState( StoreStateType type )
        {
            return _ChangeState(type);
        }

        /// <summary>
        /// 返回
        /// </summary>
        public void Back()
        {
            // Does nothing when the machine has no previous state.
            if ( null != m_fsm.PrevState )
            {
                // Each view's Index returns its own StoreStateType value, which is also its
                // registration key, so this cast finds the right state.
                _ChangeState((StoreStateType)m_fsm.PrevState.Index);
            }
        }
        
        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {

        }

        /// <summary>
        /// 资源释放
        /// </summary>
        public void Dispose()
        {
            m_fsm.Dispose();
        }

        

        private StoreBaseStateView _CreateState(StoreStateType type)
        {
            switch (type)
            {
                case StoreStateType.StoreState_Default:
                    return new StoreDefaultView();

                case StoreStateType.StoreState_Hero:
                    return new StoreHeroView();

                case StoreStateType.StoreState_Equipment:
                    return new StoreEquipmentView();

                case StoreStateType.StoreState_Package:
                    return new StorePackageView();

                case StoreStateType.StoreState_Prop:
                    return new StorePropView();

                case StoreStateType.StoreState_Other:
                    return new StoreOtherView();
            }
            // Null tells the constructor to skip this type.
            return null;
        }

        private bool _ChangeState(StoreStateType type)
        {
            // Every change made through this manager passes both flags as false, and the machine's
            // result is returned as is.
            return m_fsm.ChangeState((int)type, false, false);
        }
    }
}
