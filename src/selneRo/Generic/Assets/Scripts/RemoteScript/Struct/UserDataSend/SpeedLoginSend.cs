/*
 * A request with no payload. Write adds nothing, and Init and ShouldSend return true for any
 * arguments.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class SpeedLoginSend : AutoISender<SpeedLoginSend>,ISender
    {
        public SpeedLoginSend()
        {
        }

        /// <summary>
        /// Returns true without writing, so the buffer is left unchanged.
        /// </summary>
        public bool Write(BaseStructSend send)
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
