/*
 * Singleton that switches the hero-manage page between its states. Each state object is created
 * the first time it is requested and then reused from a dictionary keyed by the enum. ChangeState
 * runs the old state's OnExit and then the new state's OnEnter, records the new state, and
 * publishes its type through a notifier that others can observe. Update forwards per-frame calls
 * to the active state, so the owner must call it each frame.
 */
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.HeroManagePage;

namespace selneRo.Project.UIScript
{
    public class HeroManagePageStateMgr : TSingleton<HeroManagePageStateMgr>, System.IDisposable
    {
        HeroManagePageBaseState mCurrentState = null;
        public HeroManagePageState CurrentState {
            get
            {
                // Before any change there is no state object, but Default is still reported.
                if (mCurrentState != null) {
                    return mCurrentState.StateType;
                }
                return HeroManagePageState.Default;
            }
        }

        /// <summary>
        /// Starts at Default to agree with CurrentState before any change.
        /// </summary>
        TSimpleNotifier<HeroManagePageState> mCurrentStateNotifier =
            new TSimpleNotifier<HeroManagePageState>(HeroManagePageState.Default);
        public TSimpleNotifier<HeroManagePageState> CurrentStateNotifier { get { return mCurrentStateNotifier; } }
        Dictionary<HeroManagePageState, HeroManagePageBaseState> mAllStates = new Dictionary<HeroManagePageState, HeroManagePageBaseState>();


        public void Dispose()
        {

        }


        public bool ChangeState(HeroManagePageState nextStateType)
        {
            // Because CurrentState reads Default when nothing is active, requesting Default before
            // any other state returns false with no callbacks.
            if (CurrentState == nextStateType)
            {
                return false;
            }

            HeroManagePageBaseState nextState = _GetState(nextStateType);
            // Enum values with no case in _GetState give null, so the current state is left
            // untouched.
            if (nextState == null)
            {
                return false;
            }

            //退出当前状态
            if (mCurrentState != null)
            {
                mCurrentState.OnExit(nextState.StateType);
            }

            // OnEnter runs before mCurrentState is replaced, so CurrentState still yields the
            // previous type, e.g. Default then Weapon passes Default; moving the assignment above
            // would pass the new type.
            nextState.OnEnter(CurrentState);
            mCurrentState = nextState;
            // Listeners are told only after the new state's OnEnter has finished.
            CurrentStateNotifier.Value = nextState.StateType;

            return true;
        }

        public void Update()
        {
            if (mCurrentState != null)
            {
                mCurrentState.Update();
            }
        }



        /// <summary>
        /// Each type's object is built once and reused. Unhandled types return null and are not
        /// cached, so they are tried again on every request.
        /// </summary>
        private HeroManagePageBaseState _GetState(HeroManagePageState state)
        {
            if(mAllStates.ContainsKey(state))
            {
                return mAllStates[state];
            }

            HeroManagePageBaseState newStateObj = null;
            switch(state)
            {
                case HeroManagePageState.Default: 
                {
                    newStateObj = new HM_DefaultState();
                    break;
                }
                case HeroManagePageState.Rune:
                {
                    newStateObj = new HM_RuneState();
                    break;
                }
                case HeroManagePageState.Talent:
                {
                    newStateObj = new HM_TalentState();
                    break;
                }
                case HeroManagePageState.Weapon:
                {
                    newStateObj = new HM_WeaponState();
                    break;
                }
                case HeroManagePageState.Skill:
                {
                    newStateObj = new HM_SkillState();
                    break;
                }
                case HeroManagePageState.Skin:
                {
                    newStateObj = new HM_SkinState();
                    break;
                }
            }

            if(newStateObj != null)
            {
                mAllStates.Add(state, newStateObj);
            }

            return newStateObj;
        }



    }
}
