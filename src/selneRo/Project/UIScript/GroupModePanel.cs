/*
 * Lets the player pick a match mode to play with one chosen friend. Show stores the FriendData and
 * binds the mode buttons once. Each mode click (2V2, 3V3, solo, god) builds a GroupModeInfo for
 * that friend, records the chosen map and player-number modes in shared singletons and raises the
 * group-invite UI event. It then hides this panel, marks the player as owner and switches the game
 * state to GroupMode_Enter. The rank button only shows a message.
 */
using UnityEngine;
using selneRo.DataManager.HonorData;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Helper;
using selneRo.RemoteScript;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class GroupModePanel : NGUIBasePanel
    {
        /// <summary>
        /// Friend passed to the latest Show; every mode click does nothing while it is null.
        /// </summary>
        private FriendData mFriendData;

        private bool _bInit;
        /// <summary>
        /// Rank button, kept as a field, unlike the other mode buttons, which are only bound.
        /// </summary>
        private GameObject mBtnTianTi;

        protected override void Awake()
        {
            base.Awake();
        }

        public void Show(FriendData friendData)
        {
            base.Show();
            // Buttons are bound on the first Show only, while mFriendData is replaced on every
            // call.
            if (!_bInit)
            {
                _Init();
            }
            mFriendData = friendData;
            _InitWhenShow();
        }

        public override bool Hide()
        {
            return base.Hide();
        }

        private void _OnClick2V2(GameObject go)
        {
            if (mFriendData != null)
            {
                GroupModeInfo item = default(GroupModeInfo);
                item.CharID = mFriendData.CharID;
                // The 2V2 button selects the Combat3V3 map mode with the Combat3V3_2 player-number
                // mode.
                item.MapMode = CombatMapMode.Combat3V3;
                item.TeamMode = CombatTeamMode.SendAndWait;
                TSingleton<GroupInviteDataMgr>.GetInstance().CurSelGroupMode = CombatMapMode.Combat3V3;
                TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.Combat3V3_2;
                // The invite event is raised after the shared mode values are set and before the
                // panel hides and the game state changes.
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.OpenGroupInvite, item);
                Hide();
                TSingleton<GroupInviteDataMgr>.GetInstance().isOwner = true;
                TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GroupMode_Enter);
            }
        }

        private void _OnClick3V3(GameObject go)
        {
            if (mFriendData != null)
            {
                Debug.Log("_OnClick3V3");
                GroupModeInfo item = default(GroupModeInfo);
                item.CharID = mFriendData.CharID;
                // This button maps to Combat5V5 for both the map and the player-number mode.
                item.MapMode = CombatMapMode.Combat5V5;
                item.TeamMode = CombatTeamMode.SendAndWait;
                TSingleton<GroupInviteDataMgr>.GetInstance().CurSelGroupMode = CombatMapMode.Combat5V5;
                TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.Combat5V5;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.OpenGroupInvite, item);
                Hide();
                TSingleton<GroupInviteDataMgr>.GetInstance().isOwner = true;
                TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GroupMode_Enter);
            }
        }

        private void _OnClickTianTi(GameObject go)
        {
            // Shows UI string 30 as a long message box. No invite is sent, no state changes, and
            // it works without a friend set.
            string rankedMessage = UIStringHelper.GetUIStringInfo(30);
            PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(rankedMessage, MessageTipType.Long);
        }

        private void _OnClickSolo(GameObject go)
        {
            Debug.Log("click solo");
            if (mFriendData != null)
            {
                GroupModeInfo item = default(GroupModeInfo);
                item.CharID = mFriendData.CharID;
                // Solo uses CombatSolo for both the map and the player-number mode.
                item.MapMode = CombatMapMode.CombatSolo;
                item.TeamMode = CombatTeamMode.SendAndWait;
                TSingleton<GroupInviteDataMgr>.GetInstance().CurSelGroupMode = CombatMapMode.CombatSolo;
                TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CombatSolo;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.OpenGroupInvite, item);
                Hide();
                TSingleton<GroupInviteDataMgr>.GetInstance().isOwner = true;
                TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GroupMode_Enter);
            }
        }

        private void _InitWhenShow()
        {
        }

        private void _Init()
        {
            _InitComponent();
            _bInit = true;
        }

        private void _InitComponent()
        {
            UnityEngine.Transform oTrans = base.transform;
            // Button_2V2, Button_3V3, Button_solo and Button_Rank must exist, since gameObject is
            // read from each Find result. Only Button_God is optional, because its Transform is
            // checked first.
            GameObject btn2V2 = oTrans.Find("Button_2V2").gameObject;
            if (btn2V2 != null)
            {
                UIEventListener.Get(btn2V2).onClick = _OnClick2V2;
            }
            GameObject btn3V3 = oTrans.Find("Button_3V3").gameObject;
            if (btn3V3 != null)
            {
                UIEventListener.Get(btn3V3).onClick = _OnClick3V3;
            }
            GameObject btnSolo = oTrans.Find("Button_solo").gameObject;
            if (btnSolo != null)
            {
                UIEventListener.Get(btnSolo).onClick = _OnClickSolo;
            }
            mBtnTianTi = oTrans.Find("Button_Rank").gameObject;
            if (mBtnTianTi != null)
            {
                UIEventListener.Get(mBtnTianTi).onClick = _OnClickTianTi;
            }
            UnityEngine.Transform God = oTrans.Find("Button_God");
            if (God != null)
            {
                UIEventListener.Get(God.gameObject).onClick = OnClickGod;
            }
        }

        private void OnClickGod(GameObject go)
        {
            if (mFriendData != null)
            {
                Debug.Log("_OnClickGod");
                GroupModeInfo item = default(GroupModeInfo);
                item.CharID = mFriendData.CharID;
                // God mode pairs the CombatGod map with the Combat5V5 player-number mode.
                item.MapMode = CombatMapMode.CombatGod;
                item.TeamMode = CombatTeamMode.SendAndWait;
                TSingleton<GroupInviteDataMgr>.GetInstance().CurSelGroupMode = CombatMapMode.CombatGod;
                TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.Combat5V5;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.OpenGroupInvite, item);
                Hide();
                TSingleton<GroupInviteDataMgr>.GetInstance().isOwner = true;
                TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GroupMode_Enter);
            }
        }
    }
}
