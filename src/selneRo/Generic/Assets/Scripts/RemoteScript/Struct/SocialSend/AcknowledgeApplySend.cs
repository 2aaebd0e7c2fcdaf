/*
 * Sends the player's answer to a friend application. The body is the applicant's char id as an
 * int, the server id as a short, and a decision byte. Init must run first to fill the three
 * fields.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend
{
    class AcknowledgeApplySend : AutoISender<AcknowledgeApplySend>, ISender
    {
        private int charId;
        private short serverId;
        private bool isAgree;

        public AcknowledgeApplySend() { }

        public bool Write(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                send.WriteInt(charId);
                send.WriteShort(serverId);
                // Agree is sent as 1 and refuse as 2, so 0 is never sent.
                byte temp = isAgree ? (byte)1 : (byte)2;
                send.WriteByte(temp);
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
            if (datas == null || datas.Length < 3)
            {
                return false;
            }

            charId = (int)datas[0];
            // datas[1] must be a boxed short. A boxed int fails the unboxing cast and throws.
            serverId = (short)datas[1];
            isAgree = (bool)datas[2];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
