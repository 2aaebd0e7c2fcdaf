/*
 * Sends a registration request. Init takes the name and the password from the first two arguments,
 * and Write writes each as a fixed string field of length 32, name first. A write failure is
 * reported and returns false.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class UserRegisterSend : AutoISender<UserRegisterSend>, ISender
    {
        private string user_name;
        private string user_pw;

        public UserRegisterSend()
        {

        }


        public bool Write(BaseStructSend baseStructSend)
        {

            try
            {
                baseStructSend.WriteFixedString(user_name, 32);
                baseStructSend.WriteFixedString(user_pw, 32);
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool Init(params object[] datas)
        {
            // Only the length is checked: fewer than two arguments returns false, a null array
            // throws, and non-string values throw on the cast.
            if (datas.Length < 2)
            {
                return false;
            }
            user_name = (string)datas[0];
            user_pw = (string)datas[1];
            return true;
        }

        public bool ShouldSend(object[] datas) { return true; }
    }
}
