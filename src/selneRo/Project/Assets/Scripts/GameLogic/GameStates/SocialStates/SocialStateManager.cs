/*
 * Switches the social screen among its view states. SetState gets the state for a SocialStateType
 * through GetState, which creates states on demand and caches most of them in _stateDic. It then
 * calls Exit on the current state and Enter on the new one before making the new one current.
 * Dispose clears the cache and the current state without calling Exit.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.GameStates.SocialStates;
using selneRo.GameLogic.UILogic;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStates.SocialStates
{
    public class SocialStateManager:TSingleton<SocialStateManager>,IDisposable
    {
        private SocialBaseState _currentState;

        private Dictionary<SocialStateType, SocialBaseState> _stateDic = new Dictionary<SocialStateType, SocialBaseState>(); 

        public void SetState(SocialStateType type)
        {
            // Asking for the current type again is a no-op, so no duplicate Exit and Enter calls
            // occur.
            if (_currentState != null && _currentState.GetStateType() == type)
            {
                return;
            }

            SocialBaseState newState = GetState(type);
            if (newState == null)
            {
                return;
            }

            if (_currentState != null)
            {
                _currentState.Exit();
            }

            newState.Enter();

            _currentState = newState;
        }

        public SocialStateType GetCurrentState()
        {
            // _currentState is null before the first successful SetState and after Dispose, so
            // calling this at those times throws NullReferenceException.
            return _currentState.GetStateType();
        }

        public void Dispose()
        {
            _stateDic.Clear();
            _currentState = null;
        }

        private SocialBaseState GetState(SocialStateType type)
        {
            // NearFriends is the only listed type whose state is not stored in _stateDic, so each
            // lookup of it returns a new NearFriendsView. SetState still recognizes it as current,
            // because it compares by type.
            if (_stateDic.ContainsKey(type))
            {
                return _stateDic[type];
            }

            switch (type)
            {
                case SocialStateType.Normal:
                {
                    FriendsNormalView state = new FriendsNormalView();
                    _stateDic[type] = state;
                    return state;
                }

                case SocialStateType.MyFriends:
                {
                    MyFriendsView state = new MyFriendsView();
                    _stateDic[type] = state;
                    return state;
                }

                case SocialStateType.AddFriends:
                {
                    AddFriendsView state = new AddFriendsView();
                    _stateDic[type] = state;
                    return state;
                }

                case SocialStateType.ApplyFriends:
                {
                    ApplyFriendsView state = new ApplyFriendsView();
                    _stateDic[type] = state;
                    return state;
                }

                case SocialStateType.NearFriends:
                {
                    return new NearFriendsView();
                }

                default:
                    // Unlisted types yield null, and SetState then keeps the current state.
                    return null;
            }
        }
    }
}
