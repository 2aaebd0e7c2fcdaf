/*
 * Sends a single byte flag. Init ignores its arguments and sets the byte to 1, and Write emits it.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class UserEndFristLoginSend : ISender
    {
        /// <summary>
        /// Stays 0 until Init runs, so a Write before Init sends 0 instead of 1.
        /// </summary>
        byte EndFristLogin;
    
        public UserEndFristLoginSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(EndFristLogin);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
			// Fixed at 1 no matter what datas holds, so even null is accepted.
			EndFristLogin = 1;
			
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
