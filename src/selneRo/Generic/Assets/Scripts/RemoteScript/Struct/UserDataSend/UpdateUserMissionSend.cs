/*
 * A request with no fields: Write writes nothing, and Init and ShouldSend return true whatever
 * they are given.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class UpdateUserMissionSend : AutoISender<UpdateUserMissionSend>, ISender
    {
        public UpdateUserMissionSend()
        {
        }

        /// <summary>
        /// No bytes are appended, so serialization cannot fail for this request.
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
