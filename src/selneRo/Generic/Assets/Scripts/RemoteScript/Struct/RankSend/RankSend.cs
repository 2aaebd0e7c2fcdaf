/*
 * Builds the client's outgoing ranking requests. Each sender takes its arguments from an object
 * array in Init and writes them to a BaseStructSend in Write. ShouldSend always allows the send.
 * Write only serializes what Init stored, so Init must run first. Senders without fields write an
 * empty payload and accept any arguments.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.RankSend
{
    /// <summary>
    /// 挑战列表
    /// </summary>
    class GetCanChallengeListSend : Project.Assets.Scripts.RemoteScript.AutoISender<GetCanChallengeListSend>
    {
        public GetCanChallengeListSend()
        {
        }

        /// <summary>
        /// Writes no payload, because this request has no arguments.
        /// </summary>
        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {

            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
    /// <summary>
    /// 请求自己的排名信息
    /// </summary>
    class GetMyRankSend : Project.Assets.Scripts.RemoteScript.AutoISender<GetMyRankSend>
    {
        /// <summary>
        /// The ranking type, written as a plain int.
        /// </summary>
        private int type;

        public GetMyRankSend()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                send.WriteInt(type);
            }
            catch (System.Exception exception)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.WriteError(this, exception);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            // An empty argument array rejects the request and leaves type unchanged.
            if (datas.Length < 1)
            {
                return false;
            }

            // Unboxing requires a boxed int exactly; a boxed long or short throws
            // InvalidCastException, which Init does not catch.
            type = (int)datas[0];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
    /// <summary>
    /// 请求自己的修低裂排名信息
    /// </summary>
    class GetMyRankXDLSend : Project.Assets.Scripts.RemoteScript.AutoISender<GetMyRankXDLSend>
    {
        /// <summary>
        /// Requests the movement counters; it has no payload.
        /// </summary>
        public GetMyRankXDLSend()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
    /// <summary>
    /// 获取排行榜
    /// </summary>
    class GetRankListSend : Project.Assets.Scripts.RemoteScript.AutoISender<GetRankListSend>
    {
        private int type;
        private int startIndex;
        private int endIndex;

        public GetRankListSend()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                // Three ints in the order type, start index, end index.
                send.WriteInt(type);
                send.WriteInt(startIndex);
                send.WriteInt(endIndex);
            }
            catch (System.Exception exception)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.WriteError(this, exception);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            // All three arguments are required; otherwise nothing is stored and Init returns
            // false.
            if (datas.Length < 3)
            {
                return false;
            }

            type = (int)datas[0];
            // Each of the three values follows the same exact-int unboxing rule as GetMyRankSend.
            startIndex = (int)datas[1];
            endIndex = (int)datas[2];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
    /// <summary>
    /// Requests the challenge log; Write has no fields to write and returns true.
    /// </summary>
    class GetRankLogSend : Project.Assets.Scripts.RemoteScript.AutoISender<GetRankLogSend>
    {
        public GetRankLogSend()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
            }
            catch (System.Exception exception)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.WriteError(this, exception);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
    /// <summary>
    /// Requests the rank reward; it has no payload.
    /// </summary>
    class GetRankRewardSend : Project.Assets.Scripts.RemoteScript.AutoISender<GetRankRewardSend>
    {
        public GetRankRewardSend()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }

    /// <summary>
    /// Requests the remaining reward time; it has no payload.
    /// </summary>
    class RankRewardTimeReq : Project.Assets.Scripts.RemoteScript.AutoISender<RankRewardTimeReq>
    {
        public RankRewardTimeReq()
        {
        }

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
