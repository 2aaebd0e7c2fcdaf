/*
 * Sends a player suggestion: a type byte, a counted list of unsigned ids and a length-prefixed
 * UTF-8 text. Init takes the type, the list and the text from the argument array; Write lays them
 * out in that order.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using System.Text;
using selneRo.GameLogic.Others.UserSuggestSystem;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class CommitUserSuggestSend : ISender
    {
        private SuggestType suggestType;
        private List<UInt32> mCommitList;
        private string suggestContent = string.Empty;
        public bool Write(BaseStructSend send)
        {
            try
            {
                //writeByte operation
                send.WriteByte((byte)(suggestType + 1));
                // The type goes out shifted by one, so an enum value of 0 is sent as 1. A null
                // list writes a count of 0 and no ids; the count is a ushort, so lists longer than
                // 65535 entries do not fit.
                if (mCommitList != null)
                {
                    send.WriteUnshort((ushort)mCommitList.Count);
                    for (int i = 0; i < mCommitList.Count; i++)
                    {
                        send.WriteUint(mCommitList[i]);
                    }
                }
                else
                {
                    send.WriteUnshort((ushort)0);
                }
                // The prefix is the UTF-8 byte count, not the character count: "hé" gives 3. A
                // count above 32767 wraps negative in the short cast, and then no text follows. A
                // null text makes GetBytes throw, which the catch turns into a false return.
                short buflen = (short)Encoding.UTF8.GetBytes(suggestContent).Length;
                send.WriteShort(buflen);
                if (buflen > 0)
                    send.WriteFixedString(suggestContent, buflen);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            //先检测数据是否有效
            if (datas.Length < 3)
            {
                return false;
            }
            suggestType = (SuggestType)datas[0];
            mCommitList = datas[1] as List<UInt32>;
            // A non-list or non-string entry becomes null through as rather than throwing.
            suggestContent = datas[2] as string;
            return true;

        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
