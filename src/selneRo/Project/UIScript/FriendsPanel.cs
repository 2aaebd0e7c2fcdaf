/*
 * Hosts the friends screen as a small state machine over four sub-panels: my friends, add friends,
 * group mode and near friends. Awake makes sure each sub-panel has its component, adding one when
 * missing, and subscribes to the state-change events of the first two. Those events, back
 * navigation and Show all funnel into SetState, which hides the panel for the old state before
 * showing the one for the new state. Hide moves to None and finishes the real hide only after the
 * exit animation's length has passed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using selneRo;
using selneRo.DataManager.HonorData;
using selneRo.GameLogic.GameHallLogic.ChatSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Helper;
using selneRo.RemoteScript;
using xGameUtility;
using FriendSystem = selneRo.Project.Assets.Scripts.GameLogic.FriendSystem.FriendSystem;

namespace selneRo.Project.UIScript
{
    public class FriendsPanel : NGUIBasePanel
    {
        public string EnterAnimation = "FriendsAniamtion";

        /// <summary>
        /// Name of the Animation clip whose length sets the hide delay.
        /// </summary>
        private string ExitAnimation = "FriendsBackAniamtion";

        private MyFriendsPanel myFriendsPanel;

        private AddFriendsPanel addFriendsPanel;

        private GroupModePanel groupModePanel;

        private NearFriendsPanel nearFriendPanel;

        private bool _bInit;

        /// <summary>
        /// Active sub-panel state; SetState is the only place it changes.
        /// </summary>
        private FriendsUIState CurrentState;

        /// <summary>
        /// Friend chosen in MyFriendsPanel, kept so the group-mode sub-panel receives it on entry.
        /// </summary>
        private FriendData CurrentFriendData;

        private UnityEngine.Animation mAnimation;

        protected override void Awake()
        {
            XDataFriendsPanel component = GetComponent<XDataFriendsPanel>();
            // Without XDataFriendsPanel every sub-panel reference stays null, and each state
            // switch below skips its Show and Hide.
            if (component != null)
            {
                enabled = component.enabled;
                // Get-or-add: the referenced object keeps an existing MyFriendsPanel or gets a new
                // one, so the field is filled whenever the XData reference is set.
                myFriendsPanel = component.myFriendsPanel.gameObject.GetComponent<MyFriendsPanel>();
                if (myFriendsPanel == null)
                {
                    myFriendsPanel = component.myFriendsPanel.gameObject.AddComponent<MyFriendsPanel>();
                }
                addFriendsPanel = component.addFriendsPanel.gameObject.GetComponent<AddFriendsPanel>();
                if (addFriendsPanel == null)
                {
                    addFriendsPanel = component.addFriendsPanel.gameObject.AddComponent<AddFriendsPanel>();
                }
                groupModePanel = component.groupModePanel.gameObject.GetComponent<GroupModePanel>();
                if (groupModePanel == null)
                {
                    groupModePanel = component.groupModePanel.gameObject.AddComponent<GroupModePanel>();
                }
                nearFriendPanel = component.nearFriendsPanel.gameObject.GetComponent<NearFriendsPanel>();
                if (nearFriendPanel == null)
                {
                    nearFriendPanel = component.nearFriendsPanel.gameObject.AddComponent<NearFriendsPanel>();
                }
            }
            base.Awake();
            // Setup runs here instead of in Show, so listeners are attached once even if the panel
            // is shown many times.
            if (!_bInit)
            {
                _Init();
            }
        }

        public override void Show()
        {
            base.Show();
            // Coroutines can only start on an active object. StopAllCoroutines also cancels a
            // pending _DelayHide, so a quick re-show is not hidden when the old delay ends.
            if (base.gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
                StartCoroutine("_InitWhenShow");
            }
        }

        private IEnumerator _InitWhenShow()
        {
            if (!_bInit)
            {
                // Only when _Init has not run yet is the state switch pushed to the end of the
                // frame.
                yield return new UnityEngine.WaitForEndOfFrame();
            }
            // Every show lands on MyFriends. If that is already the current state, SetState
            // returns without showing the sub-panel again.
            SetState(FriendsUIState.MyFriends);
            yield return new UnityEngine.WaitForSeconds(0.1f);
            if (mAnimation != null)
            {
            }
        }

        public override bool Hide()
        {
            StopAllCoroutines();
            if (IsShow)
            {
                SetState(FriendsUIState.None);
            }
            StartCoroutine("_DelayHide");
            // Returns true at once, although base.Hide runs only after the delay.
            return true;
        }

        protected override void OnDestroy()
        {
            _RemoveListener();
            base.OnDestroy();
        }

        private IEnumerator _DelayHide()
        {
            if (mAnimation != null)
            {
                // The wait equals the exit clip's length, so a 0.5 second clip delays base.Hide by
                // 0.5 seconds. Without an Animation component the hide happens immediately.
                float waitTime = mAnimation[ExitAnimation].length;
                yield return new UnityEngine.WaitForSeconds(waitTime);
            }
            base.Hide();
        }

        /// <summary>
        /// Back navigation: from MyFriends it leaves the screen by changing the game state, and
        /// AddFriends handles its own back step. The other two states return to MyFriends.
        /// </summary>
        public void OnReturnFriendsPanel()
        {
            switch (CurrentState)
            {
                case FriendsUIState.MyFriends:
                {
                    TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.StateRandomMatching);
                    break;
                }
                case FriendsUIState.AddFriends:
                {
                    if (addFriendsPanel != null)
                    {
                        addFriendsPanel.OnReturn();
                    }
                    break;
                }
                case FriendsUIState.GroupMode:
                {
                    SetState(FriendsUIState.MyFriends);
                    break;
                }
                case FriendsUIState.NearFriends:
                {
                    SetState(FriendsUIState.MyFriends);
                    break;
                }
            }
        }

        private void _Init()
        {
            _InitComponent();
            _InitListener();
            _bInit = true;
        }

        private void _InitComponent()
        {
            // Legacy Animation shortcut; it is null when the panel has no Animation component,
            // which makes _DelayHide skip its wait.
            mAnimation = transform.animation;
        }

        private void _InitListener()
        {
            if (myFriendsPanel != null)
            {
                myFriendsPanel.StateChanged += _MyFriendsPanelStateChanged;
            }
            if (addFriendsPanel != null)
            {
                addFriendsPanel.StateChanged += _AddFriendsPanelStateChanged;
            }
        }

        private void _RemoveListener()
        {
            if (myFriendsPanel != null)
            {
                myFriendsPanel.StateChanged -= _MyFriendsPanelStateChanged;
            }
        }

        private void _MyFriendsPanelStateChanged()
        {
            if (myFriendsPanel != null)
            {
                FriendsUIState nextState = myFriendsPanel.NextState;
                if (nextState == FriendsUIState.GroupMode)
                {
                    // Stored before SetState because entering GroupMode passes CurrentFriendData
                    // to the group-mode panel.
                    CurrentFriendData = myFriendsPanel.CurrentFriendData;
                }
                SetState(nextState);
            }
        }

        private void _AddFriendsPanelStateChanged()
        {
            if (addFriendsPanel != null)
            {
                FriendsUIState nextState = addFriendsPanel.NextState;
                SetState(nextState);
            }
        }

        public void SetState(FriendsUIState type)
        {
            // Asking for the current state again does nothing, so the sub-panel is not hidden and
            // shown again.
            if (CurrentState == type)
            {
                return;
            }
            // NearFriends is intercepted: it triggers the third-party invite and returns.
            // CurrentState is left unchanged and the current sub-panel stays visible.
            if (type == FriendsUIState.NearFriends)
            {
                ThirdPtf.FBInvite("https://fb.me/YOUR_APP_LINK_ID", string.Empty);
                return;
            }
            // Exit runs before enter, so the old sub-panel is hidden before the new one is shown.
            // For example, MyFriends to GroupMode hides myFriendsPanel, then shows groupModePanel
            // with CurrentFriendData.
            _OnExit(CurrentState);
            _OnEnter(type);
            CurrentState = type;
        }

        private void _OnEnter(FriendsUIState state)
        {
            FriendsUIState friendsUIState = state;
            switch (friendsUIState)
            {
                case FriendsUIState.MyFriends:
                {
                    if (myFriendsPanel != null)
                    {
                        myFriendsPanel.Show();
                    }
                    break;
                }
                case FriendsUIState.AddFriends:
                {
                    if (addFriendsPanel != null)
                    {
                        addFriendsPanel.Show();
                    }
                    break;
                }
                case FriendsUIState.GroupMode:
                {
                    if (groupModePanel != null)
                    {
                        groupModePanel.Show(CurrentFriendData);
                    }
                    break;
                }
                case FriendsUIState.NearFriends:
                {
                    if (nearFriendPanel != null)
                    {
                        nearFriendPanel.Show();
                    }
                    int channelType = ThirdPtfMgr.Instance.GetChannelType();
                    break;
                }
            }
        }

        private void _OnExit(FriendsUIState state)
        {
            FriendsUIState friendsUIState = state;
            switch (friendsUIState)
            {
                case FriendsUIState.MyFriends:
                {
                    if (myFriendsPanel != null)
                    {
                        myFriendsPanel.Hide();
                    }
                    break;
                }
                case FriendsUIState.AddFriends:
                {
                    if (addFriendsPanel != null)
                    {
                        addFriendsPanel.Hide();
                    }
                    break;
                }
                case FriendsUIState.GroupMode:
                {
                    if (groupModePanel != null)
                    {
                        groupModePanel.Hide();
                    }
                    break;
                }
                case FriendsUIState.NearFriends:
                {
                    if (nearFriendPanel != null)
                    {
                        nearFriendPanel.Hide();
                    }
                    break;
                }
            }
        }
    }
}
