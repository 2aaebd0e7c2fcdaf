using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    /// <summary>
    /// 领取兑换体验卡
    /// </summary>
    class ReqLeagueTicketSend : ISender
    {


        /// <summary>
        /// Claims the exchange trial card. The request has no body.
        /// </summary>
        public ReqLeagueTicketSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }
 
    }
}
