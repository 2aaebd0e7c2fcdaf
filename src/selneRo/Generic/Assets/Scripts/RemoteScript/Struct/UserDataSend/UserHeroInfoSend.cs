/*
 * A payload-free request: every method returns true, and Write adds nothing to the send buffer.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class UserHeroInfoSend : AutoISender<UserHeroInfoSend>,ISender
    {
        public UserHeroInfoSend()
        {
        }

        /// <summary>
        /// Writes nothing, so the request body depends on nothing stored here.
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
