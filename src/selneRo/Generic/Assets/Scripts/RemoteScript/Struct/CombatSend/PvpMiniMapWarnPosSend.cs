/*
 * Sends a minimap warning point as two floats, a type byte and a team byte. This sender implements
 * ISender directly rather than AutoISender, and its Init alone among these senders rejects a null
 * datas array.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpMiniMapWarnPosSend : ISender
    {
        float x;
		float y;
		byte byteType;
		int teamId;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteFloat(x);
                send.WriteFloat(y);
                send.WriteByte(byteType);
                send.WriteByte((byte)teamId); 
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
			if (datas == null)
				return false;
			
			if (datas.Length < 4)
				return false;
			
			// Expects a boxed float, float, byte and int, in that order; Write cuts teamId to its
			// low byte.
			x = (float)datas[0];
			y = (float)datas[1];
			byteType = (byte)datas[2];
			teamId = (int)datas[3];
			
            return true;
        }
    }
}
