/*
 * Requests a span of one hero's fight ranking. Init stores the hero id, start and end, and Write
 * sends them as three ints in that order.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Send
{
    class ReqHeroFightRankSend : ISender
    {
        int heroId;
        int start;
        int end;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(heroId);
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
            // A null array or fewer than three entries returns false and keeps the old values.
            if (datas == null || datas.Length < 3)
            {
                return false;
            }

            // Each entry must be a boxed int, or the unboxing cast throws.
            heroId = (int)datas[0];
            start = (int)datas[1];
            end = (int)datas[2];

            return true;
        }

        #endregion
    }
}
