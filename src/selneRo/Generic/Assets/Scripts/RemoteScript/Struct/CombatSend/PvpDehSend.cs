/*
 * Sends an int followed by a byte, which Init takes from the first two array slots; ShouldSend
 * imposes no condition.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpDehSend : AutoISender<PvpDehSend>
    {
        int res;
        byte type;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(res);
                send.WriteByte(type);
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
            // Fewer than two slots returns false without changing either field.
            if (datas.Length < 2)
                return false;

            res = (int)datas[0];
            // The second element must be a boxed byte, not an int, or unboxing throws
            // InvalidCastException.
            type = (byte)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
