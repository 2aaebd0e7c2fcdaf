/*
 * Shows or hides a floating invite button according to pending group invites and the current game
 * state. Update checks every frame: the button appears while MsgInviteDataMgr holds invites, no
 * team battle is running, the match-wait panel is not showing and the state is not one of several
 * excluded ones, and otherwise it is hidden. A GroupIsInvited event can show it at once, and
 * clicking the button switches to the group invite state. The event listener is added in Awake and
 * removed in OnDestroy.
 */
using UnityEngine;
using xGameUtility;
using PlayerUIManager;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.UIScript
{
    public class InviteMessagePanel : NGUIBasePanel
    {
        GameObject objMessage;
        bool bReqFriendData = false;

        protected override void Awake()
        {
            XDataInviteMessagePanel data = this.GetComponent<XDataInviteMessagePanel>();
            if (null != data)
            {
                this.enabled = data.enabled;
                objMessage = data.Message;
            }
            _Init();
            base.Awake();
        }

        public override void Show()
        {
            base.Show();          
        }

        protected override void OnDestroy()
        {
            _RemoveListener();
            base.OnDestroy();
        }

        void Update()
        {
            if (TSingleton<MsgInviteDataMgr>.GetInstance().m_listMsgInvite.Count > 0 && TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.TEAMBATTLE)
            {
                MatchWaitPanel pnl = UIManager.Instance.GetPanelWithType<MatchWaitPanel>();
                // A match-wait panel that was never created counts as not showing.
                if (null == pnl || !UIManager.Instance.GetPanel<MatchWaitPanel>(UIDefine.MatchWaitPrefab).IsShowing)
                {
                    if (TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.PVE && TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.FRIENDSOCIETY
                        && TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.LOGINING
                        && TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.CONFIRMRETRACT)
                    {
                        ShowInviteMessage(true);
                        // Timed-out invites are pruned only on frames where the button is shown.
                        TSingleton<MsgInviteDataMgr>.GetInstance().ClearOutTimeInfo();
                        return;
                    }
                }
            }
            // Any failed check hides the button, so it is turned off on every frame it is not
            // wanted.
            ShowInviteMessage(false);
        }

        #region 组织逻辑
        void _Init()
        {
            _InitComponent();
            _InitListener();
        }

        void _InitComponent()
        {
            Transform tran = this.transform;
            GameObject objBtn = tran.Find("TopLeft/Message/Flag").gameObject;
            if (null != objBtn)
            {
                UIEventListener.Get(objBtn).onClick = _OnClickInviteMsg;
            }
        }

        void _InitListener()
        {
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.GroupIsInvited, _OnNotifyInviteGroupInfo);
        }

        void _RemoveListener()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.GroupIsInvited, _OnNotifyInviteGroupInfo);
        }

        void _OnNotifyInviteGroupInfo(object param)
        {
            //判断目前是不是在10V10中，如果是的话，就不需要显示了
            if (TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.TEAMBATTLE)
            {
                MatchWaitPanel pnl = UIManager.Instance.GetPanelWithType<MatchWaitPanel>();
                // This check differs from the one in Update because it ignores the invite list and
                // does not exclude FRIENDSOCIETY, so the next Update may hide the button again.
                if (null == pnl || !UIManager.Instance.GetPanel<MatchWaitPanel>(UIDefine.MatchWaitPrefab).IsShowing)
                {
                    if (TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.PVE 
                        && TSingleton<GameStateManager>.GetInstance().CurrentState != (GameState.LOGINING)
                        && TSingleton<GameStateManager>.GetInstance().CurrentState != (GameState.CONFIRMRETRACT))
                        ShowInviteMessage(true);
                }
            }
        }
        #endregion

        #region 界面初始化
        void _InitWhenShow()
        {
            NGUITools.SetActive(objMessage, true);
        }
        #endregion

        #region 界面逻辑监听
        /// <summary>
        /// 显示由消息弹出按钮为显示方式
        /// </summary>
        /// <param name="isShow"></param>
        void ShowInviteMessage(bool isShow)
        {
            NGUITools.SetActive(objMessage, isShow);
            // The friend list is requested once per panel lifetime, the first time the button is
            // shown.
            if (!bReqFriendData)
                if (isShow)
                {
                    selneRo.Project.Assets.Scripts.GameLogic.FriendSystem.FriendSystem.Instance.RequestNewFriendDataList();
                    bReqFriendData = true;
                }
        }

        void _OnClickInviteMsg(GameObject go)
        {
            // The click only changes the game state, and the pending invites are not touched here.
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GROUPINVITE);
        }
        #endregion
    }
}
