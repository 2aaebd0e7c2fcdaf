/*
 * Reads the player's current power and a type value, two ints in that order, and Invoke hands both
 * to the power system's initialisation callback.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerReceiver
{
    using System;

    internal class GetUserPowerRev : IReceriver
    {
        private int currentPower;
        private int type;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                currentPower = mRev.ReadInt();
                // The type follows the power on the wire, so these two reads must stay in this
                // order.
                type = mRev.ReadInt();
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<selneRo.GameLogic.Others.PowerSystem.PowerSystem>.GetInstance().OnServerNotifyInitUserPower(currentPower, type);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
