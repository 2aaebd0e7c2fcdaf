/*
 * Relays a single character property change. Read takes a type int and a value int, and Invoke
 * passes the pair unchanged to UserData's update handler.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class UpdateCharInfoRev : AutoIReceriver<UpdateCharInfoRev>, IReceriver
    {
        private int updateType;
        private int updateValue;

        public UpdateCharInfoRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                updateType = mRev.ReadInt();
                // Both ints are required; if either read throws, Read returns false and Invoke
                // gets nothing new.
                updateValue = mRev.ReadInt();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }


        public void Invoke()
        {
            TSingleton<UserData>.GetInstance().OnServerNotifyUpdateUserProperty(updateType, updateValue);
        }


        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
