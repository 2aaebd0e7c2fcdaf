/*
 * Keeps the client's mail list in step with the server and exposes change notifications. The
 * Request methods only send protocol commands. The matching OnServerNotify methods apply the
 * server's answers to m_listMails and update the unread flag, the mail count and the deleted-id
 * notifiers, or run the attachment callbacks. Mails are found by instance id with a linear search,
 * and the list itself is handed out through MailList and the indexer.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using UnityEngine;
using selneRo.DataManager.Others;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System.Collections;

namespace selneRo.GameLogic.Others {
    /// <summary>
    /// One attachment of a mail: its item type, item id and amount.
    /// </summary>
    public class MailItem {
        public MailItemType type = MailItemType.None;
        public int id = 0;
        public int count = 0;
    }

    public class MailInfo {
        /// <summary>
        /// Internal so MailSystem can clear or replace it; outside code only gets the read-only
        /// wrapper from Accessories.
        /// </summary>
        internal List<MailItem> m_listAccessory = new List<MailItem>();

        private int _IsAutoDel = 0;
        /// <summary>
        /// Read state is kept as an int and compared against EMailReadStatus values.
        /// </summary>
        private int _IsRead = 0;

        private MailType m_eType;
        private int m_iInstanceID = 0;
        private string m_strTitle = string.Empty;
        private string m_strContext = string.Empty;
        private long m_iReceiveTime = 0;

        public MailType Type {
            get { return m_eType; }
            internal set { m_eType = value; }
        }

        public int InstanceID {
            get { return m_iInstanceID; }
            internal set { m_iInstanceID = value; }
        }

        public long ReceiveTime {
            get { return m_iReceiveTime; }
            internal set { m_iReceiveTime = value; }
        }

        public string Title {
            get { return m_strTitle; }
            internal set { m_strTitle = value; }
        }

        public string Message {
            get { return m_strContext; }
            internal set { m_strContext = value; }
        }

        public IList<MailItem> Accessories {
            // AsReadOnly wraps the current list instance. A later Clear shows through a wrapper
            // fetched earlier, but assigning a new list to m_listAccessory does not.
            get { return m_listAccessory.AsReadOnly(); }
        }

        public int IsAutoDelete {
            get { return _IsAutoDel; }
            internal set { _IsAutoDel = value; }
        }

        public int IsRead {
            get { return _IsRead; }
            internal set { _IsRead = value; }
        }

        public int param0 {
            get;
            internal set;
        }
    }

    /// <summary>
    /// 邮件系统
    /// </summary>
    public class MailSystem : TSingleton<MailSystem>, System.IDisposable {
        /// <summary>
        /// Unread flag written by the notify handlers and CheckHasUnreadMail; listeners observe it
        /// through the notifier.
        /// </summary>
        public TSimpleNotifier<bool> hasUnReadMail = new TSimpleNotifier<bool>(false);

        private List<MailInfo> m_listMails = new List<MailInfo>();
        /// <summary>
        /// Filled alongside m_listMails whenever a new mail arrives, and exposed as
        /// MailInstanceIDList.
        /// </summary>
        private List<int> m_listInstanceID = new List<int>();

        private TSimpleNotifier<int> m_iMailCount = new TSimpleNotifier<int>(0);
        /// <summary>
        /// Starts at -1. It is set to a mail's instance id just before that mail is removed from
        /// the list.
        /// </summary>
        private TSimpleNotifier<int> m_iDeleteMailID = new TSimpleNotifier<int>(-1);

        /// <summary>
        /// Callback chain run with an instance id after the server confirms that mail's attachments
        /// were collected.
        /// </summary>
        private UnityEngine.Events.UnityAction<int> m_acGetAccessoryCallback = null;

        public MailSystem() {

        }

        /// <summary>
        /// Removes every notifier listener and the attachment callbacks, and empties the mail list;
        /// UI code has to register again after this.
        /// </summary>
        public void Dispose() {
            this.hasUnReadMail.Clear();
            this.hasUnReadMail.RemoveAllListener();
            this.m_iMailCount.RemoveAllListener();
            this.m_iDeleteMailID.RemoveAllListener();
            this.m_listMails.Clear();
            this.m_acGetAccessoryCallback = null;
        }

        #region wrap event
        public void AddMailCountChangeListener(UnityEngine.Events.UnityAction<int,int> listener)
        {
            this.m_iMailCount.AddListener(listener);
        }

        public void RemoveMailCountChangeListner(UnityEngine.Events.UnityAction<int,int> listener)
        {
            this.m_iMailCount.RemoveListener(listener);
        }
        #endregion

        #region request call back
        /// <summary>
        /// 向服务器请求邮件更新
        /// </summary>
        /// <param name="type">一般情况下传递Mail_None，type字段只在GM发邮件有用</param>
        public void RequestUpdateMailList(MailType type) {
            // The mail type is sent as a single byte.
            TSingleton<NetManager>.GetInstance().SendToServerMailNoticeProtcal((byte)EMailCommand.OT_MAILNOTICE_CG_GETMAILLIST,
                (byte)type);
        }

        public void RequestGetMailAccessories(int iInstanceID) {
            TSingleton<NetManager>.GetInstance().SendToServerMailNoticeProtcal((byte)EMailCommand.OT_MAILNOTICE_CG_RECEIVEMAILITEMATTACHMENT
                , iInstanceID);
        }

        public void RequestDeletMail(int iInstanceID) {
            // The request is only sent for a mail held locally. The local copy is removed later,
            // in OnServerNotifyDeleteMail, not here.
            MailInfo info = this._GetMailByInstanceID(iInstanceID);
            if (info != null) {
                TSingleton<NetManager>.GetInstance().SendToServerMailNoticeProtcal(
                    (byte)EMailCommand.OT_MAILNOTICE_CG_DELETEMAIL, iInstanceID);
            }
        }

        public void RequestReadMailList(List<int> listInstanceID) {
            if (listInstanceID == null) {
                return;
            }

            // The id count goes out as one byte ahead of the ids, so a list should hold at most
            // 255 ids. An empty list still sends a request, with count 0.
            int mailCount = listInstanceID.Count;
            TSingleton<NetManager>.GetInstance().SendToServerMailNoticeProtcal(
                (byte)EMailCommand.OT_MAILNOTICE_CG_READED, (byte)mailCount, listInstanceID);
        }

        public void AddDeleteMailListener(UnityEngine.Events.UnityAction<int, int> listener) {
            this.m_iDeleteMailID.AddListener(listener);
        }

        public void RemoveDeleteMailListener(UnityEngine.Events.UnityAction<int, int> listener) {
            this.m_iDeleteMailID.RemoveListener(listener);
        }

        /// <summary>
        /// Yields matching mails lazily from the live list. It indexes by position at each step, so
        /// mails added or removed during enumeration change which ones are visited instead of
        /// throwing.
        /// </summary>
        public IEnumerator<MailInfo> GetMailByFilterFun(TGetMailByFilterFun filter) {
            int index = 0;
            while (index < m_listMails.Count) {
                if (filter(m_listMails[index])) {
                    yield return m_listMails[index];
                }
                ++index;
            }
        }

        public delegate bool TGetMailByFilterFun(MailInfo arg0);
        #endregion

        #region property
        /// <summary>
        /// Indexes at or past the end return null, but a negative index still reaches the list and
        /// throws.
        /// </summary>
        public MailInfo this[int index] {
            get {
                if (index >= m_listMails.Count) {
                    return null;
                }
                return m_listMails[index];
            }
        }

        public List<MailInfo> MailList {
            get { return this.m_listMails; }
        }

        public int MailCount {
            get { return this.m_listMails.Count; }
        }

        public List<int> MailInstanceIDList {
            get { return m_listInstanceID; }
        }
        #endregion

        public void AddMailOperationCallback(UnityEngine.Events.UnityAction<int> callback) {
            if (m_acGetAccessoryCallback == null) {
                m_acGetAccessoryCallback = callback;
            } else
                m_acGetAccessoryCallback += callback;
        }

        public void RemoveMailOperationCallback(UnityEngine.Events.UnityAction<int> callback) {
            // Removing a callback that was never added leaves the chain unchanged.
            if (m_acGetAccessoryCallback != null) {
                m_acGetAccessoryCallback -= callback;
            }
        }

        /// <summary>
        /// Scans from the start and stops at the first unread mail; reaching the end means none is
        /// unread. Example: with states [read, unread, read], the loop breaks at i = 1, the i &gt;=
        /// length test fails, and the flag stays true.
        /// </summary>
        public void CheckHasUnreadMail() {
            if (this.m_listMails != null) {
                if (this.m_listMails.Count == 0) {
                    this.hasUnReadMail.Value = false;
                }
                else {
                    int i = 0;
                    int length = this.m_listMails.Count;

                    for (; i < length; i++) {
                        if (this.m_listMails[i].IsRead == (int)EMailReadStatus.OT_MAILNOTICE_READ_EMAILTYPE_UNREAD) {
                            if (hasUnReadMail.Value == false) {
                                this.hasUnReadMail.Value = true;
                            }
                            break;
                        }
                    }

                    if (i >= length) {
                        this.hasUnReadMail.Value = false;
                    }
                }
            }
        }

        #region notify from server
        internal void OnServerNotifyUpdateMail(MailInfo info) {
            // A mail whose instance id is already stored is ignored, so a repeated notification
            // neither duplicates it nor raises the count.
            MailInfo oldMail = this._GetMailByInstanceID(info.InstanceID);
            if (oldMail != null) {
				return;
            }

            if (oldMail == null) {
                oldMail = info;
                this.m_listMails.Add(info);
                this.m_listInstanceID.Add(info.InstanceID);
                // The count notifier is raised by one for each newly added mail.
                this.m_iMailCount.Value += 1;

                // A new unread mail sets the flag; a read one leaves it as it was.
                if (info.IsRead == (int)EMailReadStatus.OT_MAILNOTICE_READ_EMAILTYPE_UNREAD
                    && hasUnReadMail.Value == false) {
                        this.hasUnReadMail.Value = true;
                }
            }

            oldMail.ReceiveTime = info.ReceiveTime;
            oldMail.Title = info.Title;
            oldMail.Message = info.Message;
            oldMail.m_listAccessory = info.m_listAccessory;
            oldMail.param0 = info.param0;
        }

        internal void OnServerNotifyUpdateReadMail(List<int> listInstanceID) {
            if (listInstanceID == null) {
                return;
            }

            for (int i = 0; i < listInstanceID.Count; ++i) {
                int instanceID = listInstanceID[i];
                MailInfo mail = this._GetMailByInstanceID(instanceID);
                if (mail != null) {
                    // Ids with no local mail are skipped.
                    mail.IsRead = (int)EMailReadStatus.OT_MAILNOTICE_READ_EMAILTYPE_READED;
                }
            }

            hasUnReadMail.Value = false;
        }
	
        internal void OnServerNotifyDeleteMail(int iInstanceID) {
            MailInfo mail = this._GetMailByInstanceID(iInstanceID);
            if (mail != null) {
                // The deleted id is published before the mail is removed. The unread flag is only
                // recomputed when the removed mail was unread, since removing a read mail cannot
                // change it.
                this.m_iDeleteMailID.Value = iInstanceID;
                this.m_listMails.Remove(mail);
                this.m_iMailCount.Value -= 1;
                if(mail.IsRead == (int)EMailReadStatus.OT_MAILNOTICE_READ_EMAILTYPE_UNREAD)
                {
                    this.CheckHasUnreadMail();
                }
            }
        }

        internal void OnServerNotifyGetAccessories(int iInstanceID) {
            MailInfo mail = this._GetMailByInstanceID(iInstanceID);
            if (mail != null) {
                // Attachments are cleared locally before the callbacks run, so callbacks see an
                // empty Accessories list for this mail.
                mail.m_listAccessory.Clear();
                if (m_acGetAccessoryCallback != null) {
                    // Callbacks are run one by one from a snapshot of the invocation list, so
                    // changes to the chain during a callback don't affect this round.
                    Delegate[] callbacks = m_acGetAccessoryCallback.GetInvocationList();
                    for (int i = 0; i < callbacks.Length; ++i) {
                        (callbacks[i] as UnityEngine.Events.UnityAction<int>)(iInstanceID);
                    }
                }
            }
            else {
                // An unknown id only logs an error, and no callback runs.
                DevDebug.LogError(string.Format("未找到邮件{0} ", iInstanceID));
            }
        }
        #endregion

        #region GM

        internal void GMRequestSendMail() {
        }

        public void GMAddMail(MailInfo info) {
        }

        public void GMRemoveMail(int InstanceID) {
        }

        public void GMGetMailAccessory(int InstanceID) {
        }
        #endregion

        private MailInfo _GetMailByInstanceID(int instanceID) {
            // Returns the first mail with this instance id, or null.
            return m_listMails.Find((mail) => { return mail.InstanceID == instanceID; });
        }


    }
}
