/*
 * A request with no payload. Write adds nothing to the buffer, and all three methods return true
 * for any input.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class UserFrameDataSend : AutoISender<UserFrameDataSend>,ISender
    {
        public UserFrameDataSend()
        {
        }

        /// <summary>
        /// Nothing is serialized, so no field of this type reaches the wire.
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
