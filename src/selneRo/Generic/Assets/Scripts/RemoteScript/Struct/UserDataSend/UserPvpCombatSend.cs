/*
 * Sends a request with no payload: Init ignores its arguments and Write writes nothing, and both
 * report success.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    internal class UserPvpCombatSend : AutoISender<UserPvpCombatSend>, ISender
    {
        public UserPvpCombatSend() { }

        public bool Write(BaseStructSend send)
        {
            return true;
        }

        public bool Init(params object[] datas)
        {
            return true;
        }


        public bool ShouldSend(object[] datas) { return true; }
    }
}
