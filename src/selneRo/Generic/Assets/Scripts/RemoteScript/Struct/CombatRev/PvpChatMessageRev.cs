/*
 * Reads a sender character id and a quick chat message id from a server message and raises a UI
 * event carrying both, so the UI can show the chat message result.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using UnityEngine;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Passes a quick chat message id and its sender to the UI.
    /// </summary>
    class PvpChatMessageRev : AutoIReceriver<PvpChatMessageRev>, IReceriver
    {
        private int charID;
        private int messageID;

        public PvpChatMessageRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Wire order is sender id, then message id, both four-byte ints.
                charID = mRev.ReadInt();
                messageID = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                // A failed read is reported and false is returned, leaving any field read before
                // the failure set.
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            ChatMessageParam param;
            // A new parameter object is made on each call and filled from the fields Read stored.
            param = new ChatMessageParam();

            param.charID = charID;
            param.messageID = messageID;

            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyBPChatMessageResult, param);
        }

        public bool ShouldInvoke()
        {

            // No condition is checked, so every message that reads successfully is passed on.
            return true;
        }
    }
}
