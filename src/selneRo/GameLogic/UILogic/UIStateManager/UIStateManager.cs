/*
 * Tracks which step a repeated polish flow is in and which steps may come next, so UI code can
 * ignore requests that arrive out of order. UIStateManager owns one ManyPolishStateController,
 * created on first use; callers move it with SetCurrentState and read the allowed successors
 * through nextStateList. The allowed transitions form a loop that starts at RequestPolish, may
 * repeat polishing, and ends with ShowGive, which leads back to RequestPolish.
 */
using System;
using System.Collections.Generic;
using xGameUtility;

namespace selneRo.GameLogic.UILogic.UIStateManager
{

    public class ManyPolishStateController : IDisposable
    {
        public enum StateType
        {
            None = 0,
            RequestPolish,
            NotifyPolishResult,
            ShowSelectAttr,
            RequstSelectAttr,
            NotifySelectAttrResult,
            ShowGive,
        }
        /// <summary>
        /// Starts at None; the next-state list stays empty until the first accepted
        /// SetCurrentState.
        /// </summary>
        public ManyPolishStateController.StateType currentState { get; private set; }

        private List<StateType> mNextStateList = new List<StateType>();
        /// <summary>
        /// A read-only view over the live list, so it reflects later transitions without being
        /// fetched again.
        /// </summary>
        public IList<StateType> nextStateList { get { return mNextStateList.AsReadOnly(); } }
        public void SetCurrentState(StateType type)
        {
            // None is always accepted as a reset, any state is accepted while the current state is
            // None, and otherwise the target must differ from the current state and be in the
            // allowed list; e.g. from RequestPolish, ShowSelectAttr is ignored silently while
            // NotifyPolishResult is accepted.
            if (type == StateType.None || currentState == StateType.None
                || (currentState != type && IsVaildNextState(type)))
            {
                currentState = type;
                UpdateNextState();
            }
        }

        public bool IsVaildNextState(StateType state)
        {
            return mNextStateList.Contains(state);
        }

        private void UpdateNextState()
        {
            mNextStateList.Clear();
            switch (this.currentState)
            {
                case ManyPolishStateController.StateType.None:
                    mNextStateList.Add(StateType.RequestPolish);
                    break;
                case ManyPolishStateController.StateType.RequestPolish:
                    mNextStateList.Add(StateType.NotifyPolishResult);
                    break;
                case ManyPolishStateController.StateType.NotifyPolishResult:
                    mNextStateList.Add(ManyPolishStateController.StateType.RequestPolish);
                    mNextStateList.Add(StateType.ShowSelectAttr);
                    break;
                case ManyPolishStateController.StateType.ShowSelectAttr:
                    mNextStateList.Add(ManyPolishStateController.StateType.NotifyPolishResult);
                    mNextStateList.Add(ManyPolishStateController.StateType.RequstSelectAttr);
                    break;
                case ManyPolishStateController.StateType.RequstSelectAttr:
                    mNextStateList.Add(ManyPolishStateController.StateType.NotifySelectAttrResult);
                    break;
                case ManyPolishStateController.StateType.NotifySelectAttrResult:
					mNextStateList.Add(ManyPolishStateController.StateType.ShowGive);
                    break;
                case StateType.ShowGive:
                    mNextStateList.Add(StateType.RequestPolish);
                    break;
                default:
                    break;
            }
        }

        public void Dispose()
        {
            // Clears only the successor list and keeps currentState, so until
            // SetCurrentState(None) is called a non-None state accepts no transitions.
            mNextStateList.Clear();
        }

    }

    /// <summary>
    /// UI状态管理器
    /// </summary>
    public class UIStateManager : TSingleton<UIStateManager>, IDisposable
    {
        private ManyPolishStateController mManyPolishCtrl;

        public ManyPolishStateController manyPolishCtrl
        {
            get
            {
                // Created on first access; Dispose does not drop this reference, so the same
                // controller is returned afterwards.
                if (mManyPolishCtrl == null)
                {
                    mManyPolishCtrl = new ManyPolishStateController();
                }
                return mManyPolishCtrl;
            }
        }

        public void Dispose()
        {
            if (mManyPolishCtrl != null)
            {
                mManyPolishCtrl.Dispose();
            }
        }
    }
}
