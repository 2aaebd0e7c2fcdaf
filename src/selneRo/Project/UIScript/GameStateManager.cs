/*
 * Central state machine for the game's screens. ChangeState looks up or creates the GameBaseState
 * for a GameState, calls OnExit on the current state, raises a start-change UI event and calls
 * OnPreEnter on the new state. It then enters the new state at once, or from a later Update if the
 * current state's wait panel is active. Entering calls OnEnter, makes the new state current,
 * updates CurrentStateNotifier and raises an entered event. State objects are created once per
 * GameState and reused, and only one transition can be pending at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.GameLogic.UILogic;
using selneRo.Project.UIScript;

namespace selneRo.Project.UIScript
{
    public class GameStateManager : xGameUtility.TSingleton<GameStateManager>, IDisposable
    {
        /// <summary>
        /// The state whose OnEnter ran last; null until the first completed transition and again
        /// after Dispose.
        /// </summary>
        private GameBaseState mCurrentState = null;
        /// <summary>
        /// Pending target held between ChangeState and _EnterNextState; while it is non-null, every
        /// further ChangeState call is refused.
        /// </summary>
        private GameBaseState mNextState = null;
        /// <summary>
        /// Starts at GAME_STATE_NONE and is only set in _EnterNextState, so it changes after
        /// OnEnter, not when a change begins.
        /// </summary>
        private xGameUtility.TSimpleNotifier<GameState> mCurrentStateNotifier = new xGameUtility.TSimpleNotifier<GameState>(GameState.GAME_STATE_NONE);
        /// <summary>
        /// Cache of created states, one instance per GameState, filled by _GetState.
        /// </summary>
        private Dictionary<GameState, GameBaseState> mGameStates = new Dictionary<GameState, GameBaseState>();

        public GameStateManager()
        {
        }

        /// <summary>
        /// Reports GAME_STATE_NONE when no state has been entered yet.
        /// </summary>
        public GameState CurrentState
        {
            get {
                if (null != mCurrentState) {
                    return mCurrentState.StateType;
                } 
                return GameState.GAME_STATE_NONE;
            }
        }

        public xGameUtility.TSimpleNotifier<GameState> CurrentStateNotifier
        {
            get
            {
                return mCurrentStateNotifier;
            }
        }

        /// <summary>
        /// Returns true once the transition has started, even if entering is deferred to Update.
        /// </summary>
        public bool ChangeState(GameState nextStateType)
        {
            // Example: before any transition CurrentState is NONE, so a request for
            // GAME_STATE_NONE returns false here.
            if (CurrentState == nextStateType) {
                return false;
            }

            // A deferred transition still waiting on the wait panel blocks new requests until
            // Update completes it.
            if (null != mNextState) {
                return false;
            }

            // An unmapped GameState yields null, which also leaves mNextState null, so later calls
            // are not blocked.
            mNextState = _GetState(nextStateType);
            if (null == mNextState) {
                return false;
            }

            if (null != mCurrentState) {
                // The old state exits before the new one is pre-entered, so whatever it tears down
                // in OnExit is already gone during any wait.
                mCurrentState.OnExit(mNextState.StateType);
            }

            // mCurrentState is still the old state here, so the event carries both the old and the
            // new type.
            _NotifyChangeState();

            // CurrentState still reports the state being left, so OnPreEnter receives the previous
            // state.
            mNextState.OnPreEnter(CurrentState);

            // With no active wait panel, the new state is entered within this same call.
            if (false == _ShouldWaitChange()) {
                _EnterNextState();
            }

            return true;
        }

        /// <summary>
        /// Deferred transitions finish only here, so this needs regular calls. The current state is
        /// ticked first, even after its OnExit while a transition is pending. The pending
        /// transition then completes once the wait panel is no longer active.
        /// </summary>
        public void Update()
        {            
            if (null != mCurrentState) {
                mCurrentState.Update();
            }

            if (null != mNextState) {
                if (_ShouldWaitChange()) {
                    return;
                }

                _EnterNextState();
            }
        }

        /// <summary>
        /// Drops the cached states and both references; the notifier keeps its last value, and no
        /// OnExit is called.
        /// </summary>
        public void Dispose()
        {
            mGameStates.Clear();
            mCurrentState = null;
            mNextState = null;
        }

        /// <summary>
        /// True only when the current state has a wait panel and that panel is active. The base
        /// class supplies no panel, so states that do not override _RegisterWaitPanel never wait.
        /// </summary>
        private bool _ShouldWaitChange()
        {
            if (null != mCurrentState && null != mCurrentState.WaitPanel && mCurrentState.WaitPanel.IsActive) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// lastState is read before mCurrentState is replaced, so OnEnter and the end event both
        /// see the state that was left.
        /// </summary>
        private void _EnterNextState()
        {
            if (null != mNextState) {
                GameState lastState = CurrentState;
                GameState nextState = mNextState.StateType;

                // During OnEnter, CurrentState and the notifier still report the old state.
                mNextState.OnEnter(lastState);

                mCurrentState = mNextState;
                CurrentStateNotifier.Value = mNextState.StateType;

                // Cleared before the end event so that a handler can start another ChangeState
                // without being refused as pending.
                mNextState = null;

                _NotifyChangeStateEnd(lastState, nextState);
            }
        }

        /// <summary>
        /// Returns the cached instance or builds one from the switch; a GameState with no case
        /// returns null and nothing is cached.
        /// </summary>
        private GameBaseState _GetState(GameState state)
        {
            if (mGameStates.ContainsKey(state)) {
                return mGameStates[state];
            }

            GameBaseState gameState = null;
            switch (state) {
                case GameState.GAME_STATE_LOGIN:
                    gameState = new LoginView();
                    break;
                case GameState.GAME_STATE_HALL:
                {
                    gameState = new HallView();
                }
                    break;

                case GameState.GAME_STATE_TUTORIAL:
                    {
                        gameState = new TutorialView();
                    }
                    break;

                case GameState.GAME_STATE_BATTLE_SUMMARY:
                    gameState = new BattleView();
                    break; 
                case GameState.GAME_STATE_CREATE_PLAYER:
                    gameState = new CreatePlayerView();
                    break;
                case GameState.GAME_STATE_RANK_CHANLLENGE:
                    gameState = new RankChallengeView();
                    break;
                case GameState.GAME_STATE_STROE:
                    gameState = new StoreView();
                    break;
                case GameState.GAME_STATE_SUGGEST:
                    gameState = new SuggestView();
                    break;
                case GameState.GAME_STATE_PACKAGE_AWARD:
                    gameState = new PackageAwardView();
                    break;
                case GameState.GAME_STATE_PLAYER_DEPOT:
                    gameState = new PlayerDepotView();
                    break;
                case GameState.GAME_STATE_MISSION_REWARD:
                    gameState = new MissionRewardView();
                    break;
                case GameState.GAME_STATE_MATCH_WAIT:
                    gameState = new MatchWaitView();
                    break;
                case GameState.GAME_STATE_SELECT_HERO:
                    gameState = new SelectHeroView();
                    break;
                case GameState.GAME_STATE_LOADING:
                    gameState = new LoadingLevelView();
                    break;
                case GameState.GAME_STATE_SOCIAL:
                    gameState = new SocialView();
                    break;
                case GameState.GAME_STATE_STRENGTHEN:
                    gameState = new StrengthenView();
                    break;
                case GameState.GAME_STATE_MESSAGE_BOX:
                    gameState = new MessageView();
                    break;
                case GameState.GAME_STATE_PLAYER:
                    gameState = new PlayerView();
                    break;
                case GameState.GAME_STATE_PVP_MODE:
                    gameState = new PVPModeView();
                    break;
                case GameState.GAME_STATE_AMULET:
                    gameState = new AmuletView();
                    break;
                case GameState.GAME_STATE_INSCRIPTION:
                    gameState = new InscriptionView();
                    break;
                case GameState.GAME_STATE_PVE:
                    gameState = new PVEView();
                    break;
                case GameState.GAME_STATE_NEAR:
                    gameState = new NearView();
                    break;
                case GameState.GAME_STATE_HONOR:
                    gameState = new HonorView();
                    break;
                case GameState.GAME_STATE_CHAR_INFO:
                    gameState = new CharInfoView();
                    break;
                case GameState.GAME_STATE_GROUP_INVITE:
                    gameState = new GroupInviteView();
                    break;
                case GameState.GAME_STATE_MSG_INVITE:
                    gameState = new MsgInviteView();
                    break;
                case GameState.GAME_STATE_TALENT:
                    gameState = new TalentView();
                    break;
                case GameState.GAME_STATE_ROOMLIST:
                    gameState = new RoomListView();
                    break;
                case GameState.GAME_STATE_HERO_MANAGE:
                    gameState = new HeroManageView();
                    break;
                case GameState.GAME_STATE_CREATE_ROOM:
                    gameState = new CreateRoomView();
                    break;
                case GameState.GAME_STATE_CUSTOM_ROOM:
                    gameState = new CustomRoomView();
                    break;
                default:
                    break;
            }

            // Only non-null states are cached; the ContainsKey check above keeps Add from meeting
            // a duplicate key.
            if (null != gameState) {
                mGameStates.Add(state, gameState);
            }

            return gameState;
        }

        /// <summary>
        /// Raises GAME_STATE_START_CHANGE through UILogicManager; does nothing if no target is
        /// pending.
        /// </summary>
        private void _NotifyChangeState()
        {
            if (null == mNextState) {
                return;
            }
            GameStateChangeParam param = new GameStateChangeParam();
            param.lastStateType = CurrentState;
            param.nextStateType = mNextState.StateType;

            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.GAME_STATE_START_CHANGE, param);
        }

        /// <summary>
        /// Raises GAME_STATE_ENETER with the types captured in _EnterNextState, after the new state
        /// is current.
        /// </summary>
        private void _NotifyChangeStateEnd(GameState lastState, GameState nextState)
        {
            GameStateChangeParam param = new GameStateChangeParam();
            param.lastStateType = lastState;
            param.nextStateType = nextState;

            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.GAME_STATE_ENETER, param);
        }
    }
}
