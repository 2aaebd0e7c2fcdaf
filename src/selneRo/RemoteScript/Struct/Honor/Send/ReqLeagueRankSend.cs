/*
 * Requests a span of a league ranking. Init takes the league type, start and end, and Write sends
 * them as three ints in that order.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Send
{
    class ReqLeagueRankSend : ISender
    {
        int leagueType;
        int start;
        int end;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(leagueType);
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
            // Null or fewer than three arguments returns false and leaves the fields unchanged.
            if (datas == null || datas.Length < 3)
            {
                return false;
            }

            // Each entry has to be a boxed int for these unboxing casts to succeed.
            leagueType = (int)datas[0];
            start = (int)datas[1];
            end = (int)datas[2];

            return true;
        }

        #endregion
    }
}
