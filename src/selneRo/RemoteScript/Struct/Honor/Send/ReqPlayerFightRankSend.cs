/*
 * Requests a span of the overall player fight ranking. Init takes the start and end from the
 * arguments, and Write sends them as two ints in that order.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Send
{
    class ReqPlayerFightRankSend : ISender
    {
        int start;
        int end;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(start);
                send.WriteInt(end);
            }
            catch(Exception e)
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
            // Null or fewer than two entries returns false; extra entries are ignored.
            if (datas == null || datas.Length < 2)
            {
                return false;
            }

            // Both values must be boxed ints, or the unboxing cast throws.
            start = (int)datas[0];
            end = (int)datas[1];

            return true;
        }

        #endregion
    }
}
