/*
 * A request with no payload: Write adds nothing to the send buffer, and every method returns true
 * whatever it is given.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    // 请求更新角色声望
    class RenewCharCreditSend : ISender
    {
        public RenewCharCreditSend()
        {
        }


        /// <summary>
        /// Nothing is serialized, so this request cannot fail at the write step.
        /// </summary>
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
