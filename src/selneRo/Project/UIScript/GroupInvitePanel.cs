/*
 * Drives a group-invite screen for team battles. On Show it sets the map mode, either from the
 * owner's own choice or from the invitation being answered. It then turns on the matching 1v1, 2v2
 * or 3v3 slot layout, and for the owner it fills a list of online friends who can be invited.
 * Listeners registered once in Awake and removed in OnDestroy handle UI logic events for invites,
 * members, ready, start, exit, kick and reconnect, plus friend info changes. Each updates the
 * active layout, the per-friend invite state in GroupInviteDataMgr, or sends the player back home.
 * Hide resets the layout and clears the shared group data.
 */
namespace selneRo.Project.UIScript
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using xGameUtility;
    using selneRo;
    using selneRo.GameLogic.UILogic;
    using static selneRo.GameLogic.UILogic.UILogicEventDefine;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.DataManager.Friend;
    using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
    using selneRo.Project.Assets.Scripts.GameStates;
    using selneRo.Project.Helper;

    public class GroupInvitePanel : NGUIBasePanel
    {
        /// <summary>
        /// Guards _Init so component lookup and listener registration happen only once per
        /// instance.
        /// </summary>
        private bool bInit;
        /// <summary>
        /// Member char id that arrived while the panel was inactive; _SetGroupPlayerInfo shows it
        /// when greater than zero, and Hide resets it to 0.
        /// </summary>
        private int iThirdFriendID;
        /// <summary>
        /// Reused buffer: _GetCanInvitedFriendsList clears and refills this same instance on every
        /// call, so callers always get this list and not a copy.
        /// </summary>
        private List<FriendData> mCanInvitedFriendsList = new List<FriendData>();
        private GameObject objLeftList;
        private Transform mFriendListRoot;
        /// <summary>
        /// Prefab loaded in _InitComponent and cloned by PreparePrefab for each invitable friend
        /// row.
        /// </summary>
        private GameObject mGroupInviteItem;
        private string EnterAnimation = "EnterAnimation";
        /// <summary>
        /// Name of the exit clip played by _DelayHide; that clip's length decides how long the hide
        /// waits.
        /// </summary>
        private string ExitAnimation = "BackAnimation";
        private UILabel lbReady;
        private GameObject obj1V1;
        private GameObject obj2V2;
        private GameObject obj3V3;
        /// <summary>
        /// Component on whichever slot layout is currently active; set only by _ChooseGroupType, so
        /// every event handler checks it for null before use.
        /// </summary>
        private GroupInviteType CurrentGroupType;
        private Animation mAnimation;

        /// <summary>
        /// Maps the combat map mode to one layout: both 3v3 modes share obj3V3, and any other mode
        /// hides all three layouts and leaves CurrentGroupType as it was from an earlier show.
        /// </summary>
        private void _ChooseGroupType(CombatMapMode combatModel)
        {
            bool show1V1;
            bool show2V2;
            bool show3V3;
            show1V1 = show2V2 = show3V3 = false;
            if (combatModel == CombatMapMode.CMM_GROUP_1V1)
            {
                show1V1 = true;
            }
            else if (combatModel == CombatMapMode.CMM_GROUP_2V2)
            {
                show2V2 = true;
            }
            else if (combatModel == CombatMapMode.CMM_GROUP_3V3_ARENA)
            {
                show3V3 = true;
            }
            else if (combatModel == CombatMapMode.CMM_GROUP_3V3)
            {
                show3V3 = true;
            }

            // All three are set every time so that at most the matching layout stays active, e.g.
            // switching from 2v2 to 1v1 turns obj2V2 off.
            NGUITools.SetActive(this.obj1V1, show1V1);
            NGUITools.SetActive(this.obj2V2, show2V2);
            NGUITools.SetActive(this.obj3V3, show3V3);

            if (show1V1)
            {
                this.CurrentGroupType = this.obj1V1.GetComponent<GroupInviteType>();
            }
            if (show2V2)
            {
                this.CurrentGroupType = this.obj2V2.GetComponent<GroupInviteType>();
            }
            if (show3V3)
            {
                this.CurrentGroupType = this.obj3V3.GetComponent<GroupInviteType>();
            }
            // Receives the chosen component, or the previous or null one when no layout matched;
            // _SetGroupPlayerInfo returns early on null.
            this._SetGroupPlayerInfo(this.CurrentGroupType);
        }

        /// <summary>
        /// Plays the exit clip and waits its length before hiding; it calls base.Hide directly, so
        /// the layout reset and ClearData in this class's Hide do not run on this path.
        /// </summary>
        private System.Collections.IEnumerator _DelayHide()
        {
            if (this.mAnimation != null)
            {
                UIAnimationHelper.Instance.PlayAnimation(this.mAnimation, this.ExitAnimation, true, 1f);
                float waitTime = this.mAnimation.animation[this.ExitAnimation].length;
                yield return new WaitForSeconds(waitTime);
            }
            // Without an Animation component the coroutine reaches here at once and hides with no
            // delay.
            base.Hide();
        }

        /// <summary>
        /// Rebuilds the list straight away, because Unity runs a coroutine up to its first yield
        /// inside StartCoroutine, then after 0.2 s forces a redraw of the filled rows.
        /// </summary>
        private System.Collections.IEnumerator _DelayUpdateFriendList()
        {
            this._UpdateFriendList();
            yield return new WaitForSeconds(0.2f);
            this._FreshUI();
        }

        /// <summary>
        /// Marks every widget under the list root as changed so NGUI redraws rows whose content was
        /// set through SendMessage.
        /// </summary>
        private void _FreshUI()
        {
            foreach (UIWidget widget in this.mFriendListRoot.GetComponentsInChildren<UIWidget>())
            {
                widget.MarkAsChanged();
            }
        }

        /// <summary>
        /// Keeps only friends whose status is Online, e.g. 5 friends with 2 online give a list of 2
        /// rows.
        /// </summary>
        private List<FriendData> _GetCanInvitedFriendsList()
        {
            this.mCanInvitedFriendsList.Clear();
            List<FriendData> friendList = FriendSystem.Instance.FriendList;
            for (int i = 0; i < friendList.Count; i++)
            {
                if (friendList[i].CurrentStatus == FriendStatus.Online)
                {
                    this.mCanInvitedFriendsList.Add(friendList[i]);
                }
            }
            return this.mCanInvitedFriendsList;
        }

        /// <summary>
        /// Looks up child objects by fixed paths under this panel and wires the Ready and Return
        /// buttons; the paths must match the prefab hierarchy.
        /// </summary>
        private void _InitComponent()
        {
            this.mAnimation = base.animation;
            Transform transform = base.transform;
            this.objLeftList = transform.Find("Left/Left").gameObject;
            this.mFriendListRoot = transform.Find("Left/Left/FriendsList/Root");
            // The row prefab is loaded once here and reused on every list rebuild.
            this.mGroupInviteItem = (GameObject) FS.LoadUI("UIPrefab/MainInterface/GroupInvite/GroupInviteItem", typeof(GameObject));
            this.obj1V1 = transform.Find("Player/1v1").gameObject;
            this.obj2V2 = transform.Find("Player/2v2").gameObject;
            this.obj3V3 = transform.Find("Player/3v3").gameObject;
            this.lbReady = transform.Find("ReadyButton/Label").GetComponent<UILabel>();
            GameObject o = transform.Find("ReadyButton").gameObject;
            if (o != null)
            {
                UIEventListener.Get(o).onClick = new UIEventListener.VoidDelegate(this._OnClickReady);
            }
            GameObject objReturn = transform.Find("TopRight/Button_Return").gameObject;
            if (objReturn != null)
            {
                UIEventListener.Get(objReturn).onClick = new UIEventListener.VoidDelegate(this._OnClickReturn);
            }
        }

        private void _InitListener()
        {
            FriendSystem.Instance.AddFriendInformationCallBack(new UnityAction<FriendData>(this.OnNotifyFriendInfoChanged));
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EVENT_group_invite_result, new Action<object>(this._OnResponseInviteResult));
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EVENT_notify_team_member, new Action<object>(this._OnNotifyInTeamPlayerInfo));
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EVENT_group_start_result, new Action<object>(this._OnGroupStartResult));
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EVENT_groupexit_result, new Action<object>(this._OnExitGroupResult));
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EVENT_notify_ready_result, new Action<object>(this._OnGroupReadyResult));
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EVENT_notify_group_kick, new Action<object>(this._OnGroupKickResult));
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EVENT_RECONNECT_SUCCESS, new Action<object>(this._OnConnectGSSuccess));
        }

        /// <summary>
        /// Sets the shared combat map mode before the layout is chosen; owners use their selected
        /// mode, members use the mode stored with the invitation from CurTeamnerId.
        /// </summary>
        private void _InitPanel()
        {
            if (TSingleton<GroupInviteDataMgr>.GetInstance().isOwner)
            {
                TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = TSingleton<GroupInviteDataMgr>.GetInstance().CurSelGroupMode;
            }
            else
            {
                int curTeamnerId = TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId;
                MsgInviteDataMgr.MsgInviteData dataAllFromCharId = TSingleton<MsgInviteDataMgr>.GetInstance().GetDataAllFromCharId(curTeamnerId);
                // A negative _combatType leaves MapMode at whatever value it already had.
                if (dataAllFromCharId._combatType >= 0)
                {
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = dataAllFromCharId.mapMode;
                }
            }
        }

        /// <summary>
        /// Order matters: _InitPanel must run before _ChooseGroupType reads MapMode, and an owner's
        /// CurTeamnerId must be set before the list and slots are built.
        /// </summary>
        private void _InitWhenShow()
        {
            this._InitPanel();
            bool isOwner = TSingleton<GroupInviteDataMgr>.GetInstance().isOwner;
            if (this.lbReady)
            {
                // Owners get UI string 144 on the button and members get 145; _OnGroupReadyResult
                // later swaps in 143 once the local player is ready.
                this.lbReady.text = !isOwner ? UIHelper.getString(145) : UIHelper.getString(144);
            }
            if (TSingleton<GroupInviteDataMgr>.GetInstance().isOwner)
            {
                // For an owner, the team leader id becomes its own charId, which the exit and
                // ready handlers then compare against.
                TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId = TSingleton<UserData>.GetInstance().charId;
            }
            base.StartCoroutine(this._DelayUpdateFriendList());
            this._ChooseGroupType(TSingleton<CombatDataRemoteManager>.GetInstance().MapMode);
        }

        /// <summary>
        /// Sends an invite for the clicked row's friend unless that friend is already Invited; rows
        /// for Inviting or None friends can be clicked again and send a new request.
        /// </summary>
        private void _OnClickFriendItem(GameObject go)
        {
            Debug.Log("_OnClickFriendItem");
            GroupInviteItem component = go.GetComponent<GroupInviteItem>();
            if (component != null)
            {
                GroupInviteDataMgr.InviteFriendStateInfo stateInfoFromCharId = TSingleton<GroupInviteDataMgr>.GetInstance().GetStateInfoFromCharId(component.FriendID);
                if (stateInfoFromCharId.state != GroupInviteDataMgr.eInviteState.Invited)
                {
                    // The state record is edited locally and written back through
                    // SetInviteFriendState, then the list is rebuilt so the row can show the
                    // Inviting state.
                    stateInfoFromCharId.state = GroupInviteDataMgr.eInviteState.Inviting;
                    TSingleton<GroupInviteDataMgr>.GetInstance().SetInviteFriendState(stateInfoFromCharId);
                    // TeamMode is always CTM_THREE here, whatever the selected map mode; MapMode
                    // carries the owner's chosen mode.
                    GroupModeInfo param = new GroupModeInfo {
                        CharID = component.FriendID,
                        MapMode = TSingleton<GroupInviteDataMgr>.GetInstance().CurSelGroupMode,
                        TeamMode = CombatTeamMode.CTM_THREE
                    };
                    Debug.Log("modeInfo.CombatModel:" + param.MapMode);
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.EVENT_request_invite, param);
                    this._UpdateFriendList();
                }
            }
        }

        /// <summary>
        /// Owners ask to start the group, and members ask to mark themselves ready using the team
        /// id stored in the leader's invitation.
        /// </summary>
        private void _OnClickReady(GameObject go)
        {
            if (TSingleton<GroupInviteDataMgr>.GetInstance().isOwner)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.EVENT_start_group_ready, null);
            }
            else
            {
                MsgInviteDataMgr.MsgInviteData dataAllFromCharId = TSingleton<MsgInviteDataMgr>.GetInstance().GetDataAllFromCharId(TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId);
                // A team id of -1 sends nothing, so a member without a team id gets no response
                // from the button.
                if (dataAllFromCharId._teamID != -1)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.EVENT_request_group_ready, dataAllFromCharId._teamID);
                }
            }
        }

        private void _OnClickReturn(GameObject go)
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.EVENT_LOAD_REAL_GROUP_INVITE_HALL_PANEL, null);
        }

        /// <summary>
        /// After a reconnect, a visible panel leaves the group screen and returns home instead of
        /// trying to restore the group.
        /// </summary>
        private void _OnConnectGSSuccess(object param)
        {
            if (this.IsShow)
            {
                this._ReturnHall();
            }
        }

        /// <summary>
        /// The parameter is the char id of whoever left the group.
        /// </summary>
        private void _OnExitGroupResult(object param)
        {
            Debug.Log("_OnExitGroupResult");
            int exitCharId = (int) param;
            // If the local player or the team leader left, the whole group is gone, so the panel
            // returns home and shows no further message.
            if (exitCharId == TSingleton<UserData>.GetInstance().charId)
            {
                this._ReturnHall();
            }
            else
            {
                if (exitCharId == TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId)
                {
                    this._ReturnHall();
                }
                else
                {
                    // Another member left: free their slot and reset their invite state to None so
                    // they can be invited again, then rebuild the list.
                    if (this.CurrentGroupType != null)
                    {
                        this.CurrentGroupType.ExitGroup(exitCharId);
                    }
                    GroupInviteDataMgr.InviteFriendStateInfo info = default(GroupInviteDataMgr.InviteFriendStateInfo);
                    info.friendId = exitCharId;
                    info.state = GroupInviteDataMgr.eInviteState.None;
                    TSingleton<GroupInviteDataMgr>.GetInstance().SetInviteFriendState(info);
                    this._UpdateFriendList();
                }
                // Example: owner with charId 10 sees member 20 leave: 20 is neither self nor
                // leader, so the slot clears and the owner gets UI string 387. The error-78 branch
                // only runs for a non-owner and only when the leaver equals CurTeamnerId.
                if (TSingleton<GroupInviteDataMgr>.GetInstance().isOwner)
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(387), MessageTipType.Default);
                }
                else if (exitCharId == TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId)
                {
                    TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(78);
                }
            }
        }

        /// <summary>
        /// Switches to the home state, drops the stored invitation messages for the current leader,
        /// and clears the group data.
        /// </summary>
        private void _ReturnHall()
        {
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GS_HOME);
            TSingleton<MsgInviteDataMgr>.GetInstance().RemoveMsgAllList(TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId);
            TSingleton<GroupInviteDataMgr>.GetInstance().ClearData();
        }

        /// <summary>
        /// If another player was kicked, their slot is freed and their invite state reset to None.
        /// If the local player was kicked, it goes home and sees UI string 386; the invite data is
        /// not cleared on that path.
        /// </summary>
        private void _OnGroupKickResult(object param)
        {
            Debug.Log("_OnGroupKickResult");
            int kickedCharId = (int) param;
            Debug.Log("kick id ===" + kickedCharId + " CurrentGroupType ==" + (this.CurrentGroupType == null));
            if (kickedCharId != TSingleton<UserData>.GetInstance().charId)
            {
                if (this.CurrentGroupType != null)
                {
                    this.CurrentGroupType.KickPlayer(kickedCharId);
                }
                GroupInviteDataMgr.InviteFriendStateInfo info = default(GroupInviteDataMgr.InviteFriendStateInfo);
                info.friendId = kickedCharId;
                info.state = GroupInviteDataMgr.eInviteState.None;
                TSingleton<GroupInviteDataMgr>.GetInstance().SetInviteFriendState(info);
                this._UpdateFriendList();
            }
            else
            {
                TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GS_HOME);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(386), MessageTipType.Default);
            }
        }

        /// <summary>
        /// Only a result of 1 is handled. The ready char id is read from
        /// GroupInviteDataMgr.CurClickReadyCharId, not from the event parameter.
        /// </summary>
        private void _OnGroupReadyResult(object param)
        {
            int readyResult = (int) param;
            if (readyResult == 1)
            {
                Debug.Log("click ready char id =====" + TSingleton<GroupInviteDataMgr>.GetInstance().CurClickReadyCharId);
                int curClickReadyCharId = TSingleton<GroupInviteDataMgr>.GetInstance().CurClickReadyCharId;
                if (this.CurrentGroupType != null)
                {
                    this.CurrentGroupType.SetPlayerState(curClickReadyCharId, GroupPlayerState.Ready);
                }
                // Only the local player's own ready changes the button label.
                if (curClickReadyCharId == TSingleton<UserData>.GetInstance().charId)
                {
                    if (this.lbReady != null)
                    {
                        this.lbReady.text = UIStringHelper.GetUIStringInfo(143);
                    }
                }
            }
        }

        /// <summary>
        /// A result of 0 hides the panel through this class's Hide, which clears the group data,
        /// and then sets IsStartGroup2v2 afterwards so that flag is not part of the clearing.
        /// </summary>
        private void _OnGroupStartResult(object param)
        {
            Debug.Log("_OnGroupStartResult");
            int startResult = (int) param;
            if (startResult == 0)
            {
                this.Hide();
                TSingleton<GroupInviteDataMgr>.GetInstance().IsStartGroup2v2 = true;
                Debug.Log("CombatDataRemoteManager.GetInstance().RealCombatModel:" + TSingleton<CombatDataRemoteManager>.GetInstance().MapMode);
                // Player count follows the map mode: both 3v3 modes give THREE, 1v1 gives ONE, and
                // every other mode, 2v2 included, gives TWO.
                if ((TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_GROUP_3V3_ARENA) || (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_GROUP_3V3))
                {
                    TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPNM_THREE;
                }
                else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CMM_GROUP_1V1)
                {
                    TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPNM_ONE;
                }
                else
                {
                    TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPNM_TWO;
                }
            }
        }

        /// <summary>
        /// While the panel is inactive only the last notified id is kept, and _SetGroupPlayerInfo
        /// shows it on the next Show; when active it is shown in a slot at once.
        /// </summary>
        private void _OnNotifyInTeamPlayerInfo(object param)
        {
            Debug.Log("_OnNotifyInTeamPlayerInfo");
            int memberCharId = (int) param;
            if (!base.gameObject.activeInHierarchy)
            {
                this.iThirdFriendID = memberCharId;
            }
            else if (this.CurrentGroupType != null)
            {
                this.CurrentGroupType.ShowFriendsInfo(memberCharId);
            }
        }

        /// <summary>
        /// Only an owner with an answer of 1 and an active layout shows the friend who answered;
        /// the friend id comes from MsgInviteDataMgr, not from the parameter.
        /// </summary>
        private void _OnResponseInviteResult(object param)
        {
            int inviteAnswer = (int) param;
            if (TSingleton<GroupInviteDataMgr>.GetInstance().isOwner && ((inviteAnswer == 1) && (this.CurrentGroupType != null)))
            {
                int curResponseFriendId = TSingleton<MsgInviteDataMgr>.GetInstance().CurResponseFriendId;
                Debug.Log("friend char id -=============" + curResponseFriendId);
                this.CurrentGroupType.ShowFriendsInfo(curResponseFriendId);
            }
        }

        /// <summary>
        /// Copies the enabled flag from an XDataGroupInvitePanel on the same object if there is
        /// one, then runs the base Awake before the one-time setup.
        /// </summary>
        protected override void Awake()
        {
            XDataGroupInvitePanel component = base.GetComponent<XDataGroupInvitePanel>();
            if (component != null)
            {
                base.enabled = ((Behaviour) component).enabled;
            }
            base.Awake();
            if (!this.bInit)
            {
                this._Init();
            }
        }

        private void _Init()
        {
            this._InitComponent();
            this._InitListener();
            this.bInit = true;
        }

        /// <summary>
        /// Resets the active layout, forgets any pending member id and clears the shared group data
        /// before the base hide.
        /// </summary>
        public override bool Hide()
        {
            if (this.CurrentGroupType != null)
            {
                this.CurrentGroupType.Reset();
            }
            this.iThirdFriendID = 0;
            TSingleton<GroupInviteDataMgr>.GetInstance().ClearData();
            return base.Hide();
        }

        /// <summary>
        /// Unsubscribes from the friend system and UI logic events so that no callbacks reach this
        /// panel after it is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            this._RemoveListener();
            base.OnDestroy();
        }

        private void _RemoveListener()
        {
            FriendSystem.Instance.RemoveFriendInformationCallBack(new UnityAction<FriendData>(this.OnNotifyFriendInfoChanged));
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EVENT_group_invite_result, new Action<object>(this._OnResponseInviteResult));
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EVENT_group_start_result, new Action<object>(this._OnGroupStartResult));
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EVENT_groupexit_result, new Action<object>(this._OnExitGroupResult));
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EVENT_notify_ready_result, new Action<object>(this._OnGroupReadyResult));
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EVENT_notify_group_kick, new Action<object>(this._OnGroupKickResult));
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EVENT_notify_team_member, new Action<object>(this._OnNotifyInTeamPlayerInfo));
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EVENT_RECONNECT_SUCCESS, new Action<object>(this._OnConnectGSSuccess));
        }

        /// <summary>
        /// The base Show runs first, then all per-show state is rebuilt from the data managers.
        /// </summary>
        public override void Show()
        {
            base.Show();
            this._InitWhenShow();
        }

        /// <summary>
        /// Only owners see the invite list; for members the list root is hidden and no rows are
        /// built.
        /// </summary>
        private void _UpdateFriendList()
        {
            if (TSingleton<GroupInviteDataMgr>.GetInstance().isOwner)
            {
                if (this.mFriendListRoot != null)
                {
                    this.mFriendListRoot.gameObject.SetActive(true);
                }
                if (this.objLeftList != null)
                {
                    this.objLeftList.SetActive(true);
                }
                List<FriendData> list = this._GetCanInvitedFriendsList();
                if (((list != null) && (this.mFriendListRoot != null)) && (this.mGroupInviteItem != null))
                {
                    // Sizes the children of the list root to the number of online friends, using
                    // the row prefab.
                    UIHelper.PreparePrefab(this.mFriendListRoot, list.Count, this.mGroupInviteItem);
                    for (int i = 0; i < list.Count; i++)
                    {
                        FriendData data = list[i];
                        // Stops early if the root still has fewer children than entries, so
                        // GetChild is never called past the end.
                        if (this.mFriendListRoot.childCount <= i)
                        {
                            break;
                        }
                        Transform child = this.mFriendListRoot.GetChild(i);
                        // Each row gets its FriendData through SendMessage, and its click handler
                        // is assigned again on each rebuild, replacing the earlier one.
                        child.SendMessage("UpdateItem", data, SendMessageOptions.DontRequireReceiver);
                        UIEventListener.Get(child.gameObject).onClick = new UIEventListener.VoidDelegate(this._OnClickFriendItem);
                    }
                    // Sent to the parent of the root, with no error if nothing handles it.
                    this.mFriendListRoot.parent.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (this.mFriendListRoot != null)
            {
                this.mFriendListRoot.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the layout and fills member slots. A member sees the team leader, CurTeamnerId,
        /// and then any id stored while the panel was hidden.
        /// </summary>
        private void _SetGroupPlayerInfo(GroupInviteType type)
        {
            if (type == null)
            {
                return;
            }
            if (type == null)
            {
                type.gameObject.SetActive(true);
                type = type.gameObject.GetComponent<GroupInviteType>();
            }
            type.Show();
            if (!TSingleton<GroupInviteDataMgr>.GetInstance().isOwner)
            {
                type.ShowFriendsInfo(TSingleton<MsgInviteDataMgr>.GetInstance().CurTeamnerId);
            }
            if (this.iThirdFriendID > 0)
            {
                type.ShowFriendsInfo(this.iThirdFriendID);
            }
        }

        /// <summary>
        /// Reacts to a friend's info change only while this object is active itself: it rebuilds
        /// the list after a delay and notifies each row at once.
        /// </summary>
        private void OnNotifyFriendInfoChanged(FriendData friend)
        {
            if (base.gameObject.activeSelf)
            {
                base.StartCoroutine(this._DelayUpdateFriendList());
                this.SetGroupItemState();
            }
        }

        /// <summary>
        /// Owner only: sends a no-argument "_OnNotifyInviteGroupResult" message to every list row,
        /// and rows without that method ignore it.
        /// </summary>
        private void SetGroupItemState()
        {
            if (TSingleton<GroupInviteDataMgr>.GetInstance().isOwner && this.mFriendListRoot != null)
            {
                int childCount = this.mFriendListRoot.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    Transform child = this.mFriendListRoot.GetChild(i);
                    child.SendMessage("_OnNotifyInviteGroupResult", null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
