/*
 * Parses a batch of mails and forwards each one to MailSystem.OnServerNotifyUpdateMail. Read
 * decodes a byte count of mails. Each mail has an id, receive time, type, title, message, two flag
 * bytes, an int-counted list of attachments and one int parameter. Attachment item types and
 * message placeholders are resolved through BattlePropManager during the read. Invoke walks the
 * parsed list in order and then releases it, so each Invoke needs a Read before it.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.MailAndNoticeRev
{
    class NotifyUpdateMailListRev : AutoIReceriver<NotifyUpdateMailListRev>
    {
        private byte m_iMailCount;
        private List<MailInfo> m_listMail;
        public bool Read(BaseStructRev mRev)
        {
            // A new list is built on each Read, so mails from an earlier message are never mixed
            // in.
            m_listMail = new List<MailInfo>();
            try
            {
                m_iMailCount = mRev.ReadByte();
                for (int i = 0; i < m_iMailCount; i++)
                {
                    MailInfo info = new MailInfo();
                    info.InstanceID = mRev.ReadInt();
                    info.ReceiveTime = mRev.ReadInt64();
                    info.Type = (MailType)mRev.ReadByte();
                    info.Title = mRev.ReadBString();
                    info.Message = mRev.ReadBString();
                    info.IsAutoDelete = mRev.ReadByte();
                    info.IsRead = mRev.ReadByte();
                    // Unlike the mail count, the attachment count is a full int.
                    int accessoryCount = mRev.ReadInt();
                    for (int j = 0; j < accessoryCount; j++)
                    {
                        MailItem item = new MailItem();
                        item.id = mRev.ReadInt();
                        item.count = mRev.ReadInt();
                        // Each attachment carries a third byte that is read only to advance the
                        // stream. Dropping this read would shift every later field.
                        mRev.ReadByte();
                        // The item type comes from the local BattleProp table, not the packet. An
                        // id missing from the table gets MailItem_None.
                        item.type = GetItemType(item.id);
                        info.m_listAccessory.Add(item);
                    }
                    info.param0 = mRev.ReadInt();
                    // Only param0 is passed, so only the |PARAM20| placeholder (20 + index 0) can
                    // be replaced in these messages.
                    info.Message = DealParamMessage(info.Message, info.param0);
                    m_listMail.Add(info);
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            for (int i = 0; i < m_listMail.Count; i++)
            {
                TSingleton<MailSystem>.GetInstance().OnServerNotifyUpdateMail(m_listMail[i]);
            }
            // Nulling the field after forwarding means a second Invoke without a new Read throws
            // on Count.
            m_listMail = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        /// <summary>
        /// Maps an item id to a mail item type by casting the BattleProp ClassType value. The
        /// numeric values of the two types must line up.
        /// </summary>
        private MailItemType GetItemType(int itemId)
        {
            BattleProp battleProp = TSingleton<BattlePropManager>.GetInstance().GetData(itemId);
            if (battleProp != null)
            {
                return (MailItemType)battleProp.ClassType;
            }
            return MailItemType.MailItem_None;
        }

        /// <summary>
        /// Replaces |PARAMn| placeholders with item names, where the i-th parameter fills n = 20 +
        /// i. For example, params {1001, 1002} turn |PARAM20| into the name of item 1001 and
        /// |PARAM21| into the name of item 1002. Null or empty text comes back unchanged.
        /// </summary>
        private string DealParamMessage(string msg, params int[] paramArray)
        {
            string content = msg;
            if (string.IsNullOrEmpty(content))
            {
                return content;
            }
            if (paramArray == null)
            {
                return content;
            }
            int paramCount = paramArray.Length;
            for (int i = 0; i < paramCount; i++)
            {
                BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(paramArray[i]);
                // A parameter with no BattleProp entry leaves its placeholder in the text as is.
                if (prop != null)
                {
                    string paramStr = string.Format("|PARAM{0}|", 20 + i);
                    if (content.Contains(paramStr))
                    {
                        content = content.Replace(paramStr, prop.Name);
                    }
                }
            }
            return content;
        }
    }
}
