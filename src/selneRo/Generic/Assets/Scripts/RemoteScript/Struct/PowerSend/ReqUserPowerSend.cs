/*
 * Request for the player's power that carries no data: every method returns true, so nothing is
 * written and the request is always sent.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerSend
{
    internal class ReqUserPowerSend : ISender
    {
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
