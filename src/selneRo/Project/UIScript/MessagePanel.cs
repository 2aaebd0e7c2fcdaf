/*
 * Shows the player's pending friend requests and mails in one scrolling table, rebuilding each
 * list from the friend and mail systems when the panel is shown and again whenever those systems
 * report a change. Listeners are registered once in Awake and removed in OnDestroy, so they stay
 * attached while the panel is hidden; the friend-list and friend-result handlers return early when
 * the object is inactive, but the mail handlers do not. The two counts cached in fields feed
 * _CheckMessageCount, which toggles the "no messages" warning. Hiding plays an exit clip in a
 * coroutine before the base hide runs, and Show cancels that coroutine so a quick reopen is not
 * hidden afterwards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using selneRo;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.GameLogic.UILogic;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class MessagePanel : NGUIBasePanel
    {
        enum MessageType
        {
            Mail,
            FriendApply,
        }

        private string EnterAnimation = "MsgAnimation";
        /// <summary>
        /// _DelayHide plays this clip and waits for its length before the base hide runs.
        /// </summary>
        private string ExitAnimation = "MsgBackAnimation";

        /// <summary>
        /// Row templates copied from XDataMessagePanel in Awake; while either is null, the matching
        /// list update returns without building rows.
        /// </summary>
        private GameObject MailItemPrefab;
        private GameObject FriendApplyItemPrefab;

        /// <summary>
        /// Parents of the generated rows; children are reused by index, so child i always shows
        /// entry i of the list passed to the update.
        /// </summary>
        private Transform transFriendApplyRoot;
        private Transform transMailRoot;

        private GameObject objNoMsgWarn;

        /// <summary>
        /// mTable is the outer table that stacks the two sections; the inner tables lay out the
        /// rows of their own section.
        /// </summary>
        private UITable mTable;
        private UITable mFriendApplyTable;
        private UITable mMailTable;

        /// <summary>
        /// Kept separately so a friend event can update its count without re-reading mail, and the
        /// reverse; _CheckMessageCount sums them.
        /// </summary>
        private int iFriendApplyCount;
        private int iMailCount;

        private Animation mAnimation;

        ///////////////////////////////////////////////////
        public MessagePanel()
        {
        }

        public override void Show()
        {
            // The coroutine is stopped by name, matching the string form used in Hide; without
            // this, a hide started just before would call base.Hide after the panel had been
            // reopened.
            StopCoroutine("_DelayHide");
            base.Show();
            _InitWhenShow();
        }

        public override bool Hide()
        {
            // Returns true at once although base.Hide only runs after the exit clip has finished.
            StartCoroutine("_DelayHide");
            return true;
        }

        protected override void Awake()
        {
            //init prefab form data-script
            XDataMessagePanel panelData = GetComponent<XDataMessagePanel>();
            // Without this data component the prefabs stay null, and both list updates do nothing.
            if (panelData != null)
            {
				enabled = panelData.enabled;
                MailItemPrefab = panelData.MailItemPrefab;
                FriendApplyItemPrefab = panelData.FriendApplyItemPrefab;
            }

            // Components and listeners are set up before base.Awake runs.
            _Init();

            base.Awake();
        }

        protected override void OnDestroy()
        {
            // Unregisters every callback added in _InitListener, so the singletons no longer hold
            // delegates to this destroyed panel.
            _RemoveListener();

            base.OnDestroy();
        }

        //---------------------------------------------
        private void _Init()
        {
            _InitComponet();
            _InitListener();
        }

        private void _InitComponet()
        {
            // May be null; _DelayHide then hides immediately.
            mAnimation = animation;

            Transform transPanel = transform;

            mTable = transPanel.Find("Center/ListPanel/Table").GetComponent<UITable>();
            // Each section root is optional: the list updates return early when their root is
            // null.
            transFriendApplyRoot = transPanel.Find("Center/ListPanel/Table/FriendApply");
            if (transFriendApplyRoot != null)
            {
                mFriendApplyTable = transFriendApplyRoot.GetComponent<UITable>();
            }
            transMailRoot = transPanel.Find("Center/ListPanel/Table/Mail");
            if (transMailRoot != null)
            {
                mMailTable = transMailRoot.GetComponent<UITable>();
            }

            objNoMsgWarn = transPanel.Find("Center/Label_Warn").gameObject;

            GameObject btnReturn = transPanel.Find("Right/Btn_Return").gameObject;
            if (btnReturn != null)
            {
                UIEventListener.Get(btnReturn).onClick = _OnClickReturn;
            }
        }		

		private void _InitListener()
        {
            // Registered once here rather than in Show, so the handlers below also run while the
            // panel is hidden.
            TSingleton<MailSystem>.GetInstance().AddMailCountChangeListener(_OnMailCountChanged);
            TSingleton<MailSystem>.GetInstance().AddDeleteMailListener(_OnDeleteMail);
            TSingleton<MailSystem>.GetInstance().AddMailOperationCallback(_OnGetAccessory);

            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EUILogic_SC_GetApplyFriend, _OnNotifyApplyListUpdated);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EUILogic_SC_ConfirmFriend, _OnNotifyAgreeApplyResult);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EUILogic_SC_DenyFriend, _OnNotifyRefuseApplyResult);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.EUILogic_SC_RemoveFriendSuccess, _OnNotifyRemoveApply);
        }

        private void _RemoveListener()
        {
            TSingleton<MailSystem>.GetInstance().RemoveMailCountChangeListner(_OnMailCountChanged);
            TSingleton<MailSystem>.GetInstance().RemoveDeleteMailListener(_OnDeleteMail);
            TSingleton<MailSystem>.GetInstance().RemoveMailOperationCallback(_OnGetAccessory);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EUILogic_SC_GetApplyFriend, _OnNotifyApplyListUpdated);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EUILogic_SC_ConfirmFriend, _OnNotifyAgreeApplyResult);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EUILogic_SC_DenyFriend, _OnNotifyRefuseApplyResult);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.EUILogic_SC_RemoveFriendSuccess, _OnNotifyRemoveApply);
        }

        //---------------------------------------------
        private void _InitWhenShow()
        {
            // Reading the lists directly on each Show picks up friend updates that
            // _OnNotifyApplyListUpdated skipped while the panel was inactive.
            List<FriendData> applyList = FriendSystem.Instance.ApplyList;
            // The friend request and mail counts are cached for _CheckMessageCount.
            iFriendApplyCount = applyList.Count;
            iMailCount = TSingleton<MailSystem>.GetInstance().MailCount;
            _UpdateFriendApplyList(applyList);

            List<MailInfo> mailList = TSingleton<MailSystem>.GetInstance().MailList;
            _UpdateMailList(mailList);

            _CheckMessageCount();

            // Runs after the rows are built, so they are drawn from the state held before the read
            // request is sent.
            _RequestReadMail();
        }

        private void _OnClickReturn(GameObject go)
        {
            //返回大厅
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GameState_Lobby);
        }

        /// <summary>
        /// iLast is not used; the whole list is rebuilt and resorted rather than patched.
        /// </summary>
        private void _OnMailCountChanged(int iCur, int iLast)
        {
            iMailCount = iCur;
            List<MailInfo> mailList = TSingleton<MailSystem>.GetInstance().MailList;
            _UpdateMailList(mailList);

            _CheckMessageCount();
        }

        /// <summary>
        /// The count is re-read from MailSystem instead of being derived from the deleted IDs.
        /// </summary>
        private void _OnDeleteMail(int iInstanceID, int iLastID)
        {
            int iCount = TSingleton<MailSystem>.GetInstance().MailCount;
            iMailCount = iCount;
            List<MailInfo> mailList = TSingleton<MailSystem>.GetInstance().MailList;
            _UpdateMailList(mailList);

            _CheckMessageCount();
        }

        /// <summary>
        /// Non-positive instance IDs are ignored. Only the first mail whose InstanceID matches is
        /// used; when none matches, nothing happens.
        /// </summary>
        private void _OnGetAccessory(int iInstanceID)
        {
            if (iInstanceID <= 0)
            {
                return;
            }

            var itor = TSingleton<MailSystem>.GetInstance().GetMailByFilterFun(mail => mail.InstanceID == iInstanceID);
            if (itor.MoveNext())
            {
                MailInfo mail = itor.Current;
                //领取附件后，若为自动删除邮件，则直接请求删除
                if (mail.IsAutoDelete == 1)
                {
                    TSingleton<MailSystem>.GetInstance().RequestDeletMail(iInstanceID);
                }
                else
                {
                    // Broadcast reaches every descendant row, so each row script compares the ID
                    // with its own mail; rows without UpdateMsgItemShow are skipped because of
                    // DontRequireReceiver.
                    transform.BroadcastMessage("UpdateMsgItemShow", iInstanceID, SendMessageOptions.DontRequireReceiver); 
                }
            }
        }

        private void _OnNotifyApplyListUpdated(object param)
        {
            Debug.Log("message panel   notify apply list ");
            // While inactive the update is skipped; _InitWhenShow reads the list again on the next
            // Show.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            List<FriendData> applyList = FriendSystem.Instance.ApplyList;
            iFriendApplyCount = applyList.Count;
            _UpdateFriendApplyList(applyList);

            _CheckMessageCount();
        }

		private void _OnNotifyAgreeApplyResult(object param)
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}

            // param is treated as a boxed int: 0 shows a fixed string, any other value is looked
            // up in ErrorManager, and an unknown code shows no message.
            if((int)param == 0)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(344), MessageTipType.Default);
            }
            else
            {
                ErrorData error = null;
                TSingleton<ErrorManager>.GetInstance().GetData((int)param, out error);
                if(error != null)
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(error.ErrorDesc, MessageTipType.Default);
                }
            }
		}

		private void _OnNotifyRefuseApplyResult(object param)
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}

            // Same result handling as the agree case, with a different string for success.
            if((int)param==0)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(345), MessageTipType.Default);
            }
            else
            {
                ErrorData error = null;
                TSingleton<ErrorManager>.GetInstance().GetData((int)param, out error);
                if(error != null)
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(error.ErrorDesc, MessageTipType.Default);
                }
            }
		}

        private void _OnNotifyRemoveApply(object param)
        {
            int iInstanceID = (int)param;
            if (iInstanceID > 0)
            {
            }
        }
        ///////////
        private IEnumerator _DelayHide()
        {
            // Waiting for the clip's own length, for example 0.3 s for a 0.3 s clip, keeps the
            // panel visible until the exit animation has finished.
            if (mAnimation != null)
            {
                Helper.UIAnimationHelper.Instance.PlayAnimation(mAnimation, ExitAnimation, true);
                float waitTime = mAnimation[ExitAnimation].length;
                yield return new WaitForSeconds(waitTime);
            }
            base.Hide();
        }

        private void _UpdateFriendApplyList(List<FriendData> applyList)
        {
            if (applyList == null || transFriendApplyRoot == null || FriendApplyItemPrefab == null)
            {
                return;
            }

            int count = applyList.Count;
            // PreparePrefab must leave at least count children under the root, since GetChild(i)
            // is called for every index below.
            UIHelper.PreparePrefab(transFriendApplyRoot, count, FriendApplyItemPrefab);

            for (int i = 0; i < count; ++i)
            {
                FriendData friendData = applyList[i];
                Transform item = transFriendApplyRoot.GetChild(i);
                // The row script receives the data through SendMessage; a row without
                // UpdateApplyItem is left unchanged.
                item.SendMessage("UpdateApplyItem", friendData, SendMessageOptions.DontRequireReceiver);
            }

            if (mFriendApplyTable != null)
            {
                // repositionNow makes NGUI re-lay this section's rows on its next update.
                mFriendApplyTable.repositionNow = true;
            }

            // Coroutines cannot be started on an inactive GameObject, so the outer relayout is
            // only scheduled when the panel is active.
            if (gameObject.activeSelf)
            {
                StartCoroutine("_Resposition");
            }
        }

        private void _UpdateMailList(List<MailInfo> mailList)
        {
            if (mailList == null || transMailRoot == null || MailItemPrefab == null)
            {
                return;
            }

            // Sorted in place before the rows are built, so row 0 holds the newest mail.
            _SortMailList(mailList);

            int count = mailList.Count;
            UIHelper.PreparePrefab(transMailRoot, count, MailItemPrefab);

            for (int i = 0; i < count; ++i)
            {
                MailInfo mail = mailList[i];
                Transform item = transMailRoot.GetChild(i);
                item.SendMessage("UpdateMailItem", mail, SendMessageOptions.DontRequireReceiver);
            }

            if (mMailTable != null)
            {
                mMailTable.repositionNow = true;
            }

            if (gameObject.activeSelf)
            {
                StartCoroutine("_Resposition");
            }
        }

        //最新的消息在最上方
        private void _SortMailList(List<MailInfo> list)
        {
            if (list == null)
            {
                return;
            }

            // Later ReceiveTime sorts first: times 100, 300, 200 become 300, 200, 100. Equal times
            // return 0, and since List.Sort is unstable, such mails may swap places between
            // rebuilds.
            list.Sort((mail1, mail2) =>
            {
                if (mail1.ReceiveTime > mail2.ReceiveTime)
                {
                    return -1;
                }
                else
                {
                    return mail1.ReceiveTime < mail2.ReceiveTime ? 1 : 0;
                }
            });
        }

        private void _RequestReadMail()
        {
            IList<MailInfo> mailList = TSingleton<MailSystem>.GetInstance().MailList;
            // One unread mail is enough: the whole MailInstanceIDList goes out in a single
            // request, and the loop stops there.
            for (int i = 0; i < mailList.Count; ++i)
            {
                MailInfo mail = mailList[i];
                if (null != mail && 0 == mail.IsRead)
                {
                    TSingleton<MailSystem>.GetInstance().RequestReadMailList(TSingleton<MailSystem>.GetInstance().MailInstanceIDList);
                    break;
                }
            }
        }

        private IEnumerator _Resposition()
        {
            // The 0.1 s delay gives the inner tables time to lay out their rows first, so the
            // outer table stacks sections whose heights are current.
            yield return new WaitForSeconds(0.1f);

            if (mTable != null)
            {
                mTable.repositionNow = true;
            }
        }

        private void _CheckMessageCount()
        {
            // For example, 0 requests and 0 mails show the warning, while 2 requests and 1 mail
            // hide it; a negative sum leaves the warning as it is.
            int iCount = iFriendApplyCount + iMailCount;
            if(iCount < 0)
            {
                return;
            }

            if (iCount == 0)
            {
                if (objNoMsgWarn != null)
                {
                    NGUITools.SetActive(objNoMsgWarn, true);
                }
            }
            else
            {
                if (objNoMsgWarn != null)
                {
                    NGUITools.SetActive(objNoMsgWarn, false);
                }
            }
        }
    }
}
