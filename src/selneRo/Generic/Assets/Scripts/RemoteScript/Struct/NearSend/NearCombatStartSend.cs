/*
 * Sends a combat-start packet with an int duration followed by a long end time point. Init ignores
 * its data and always sets 7200000 and 0, so every packet carries the same values.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearSend
{
    class NearCombatStartSend : AutoISender<NearCombatStartSend>
    {
        private int mEndTime;
        private long mEndTimePoint;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // With a null send nothing is written, and the method still returns true.
                if (send != null)
                {
                    send.WriteInt(mEndTime);
                    send.WriteLong(mEndTimePoint);
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            mEndTime = 7200000;
            mEndTimePoint = 0;
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
