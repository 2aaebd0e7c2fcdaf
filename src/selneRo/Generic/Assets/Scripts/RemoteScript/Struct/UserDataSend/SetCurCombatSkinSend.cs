/*
 * Sends the current combat skin id. Init stores the first argument, and Write emits it as one int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class SetCurCombatSkinSend : AutoISender<SetCurCombatSkinSend>,ISender
    {
        private int _curSkinId;

        public SetCurCombatSkinSend()
        { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(_curSkinId);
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
            // No length or null check: an empty array throws IndexOutOfRangeException, a null one
            // NullReferenceException, and a non-int InvalidCastException, all escaping Init.
            _curSkinId = (int)datas[0];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
