/*
 * Sends an activation code string. Init stores the first argument, and Write writes it with
 * WriteBString.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class PublicGameActiveSend : ISender
    {
        private string _activeCode;

        public PublicGameActiveSend() { }
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteBString(_activeCode);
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
            // Only emptiness is checked. A null array throws NullReferenceException here, and a
            // non-string first entry throws InvalidCastException.
            if(datas.Length<1)
                return false;

            _activeCode = (string)datas[0];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
