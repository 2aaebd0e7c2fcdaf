/*
 * Reads the server's reply to setting the hero weapon, a single int error code. Invoke branches on
 * a code of 0, which its inline comment marks as success, and ShouldInvoke always allows the call.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class SetHeroWeaponRev : AutoIReceriver<SetHeroWeaponRev>
    {
        int errorCode;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                errorCode = mRev.ReadInt();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (errorCode == 0)
            {//成功
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
