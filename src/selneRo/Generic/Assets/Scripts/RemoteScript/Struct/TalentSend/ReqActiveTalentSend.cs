/*
 * Builds a talent activation request. Init takes the talent id and the cost type from the caller's
 * argument array, and Write puts them on the wire as an int followed by one byte. Init must run
 * before Write.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.TalentSend
{
    class ReqActiveTalentSend : ISender
    {
        private int talentId;
        private byte costType;
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(talentId);
                send.WriteByte(costType);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // Fewer than two arguments makes Init fail. A boxed int passed as the cost type
            // throws, because unboxing needs an exact byte.
            if (datas == null || datas.Length < 2)
            {
                return false;
            }
            talentId = (int)datas[0];
            costType = (byte)datas[1];
            return true;
        }
    }
}
