/*
 * Chat message sent as a single int ID, which Init takes from the first slot of datas and Write
 * sends; no text is written with it.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpChatMessageSend : AutoISender<PvpChatMessageSend>
    {
        int strID;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(strID);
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
            // An empty array returns false; the first element must be a boxed int.
            if (datas.Length < 1)
                return false;

            strID = (int)datas[0];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
