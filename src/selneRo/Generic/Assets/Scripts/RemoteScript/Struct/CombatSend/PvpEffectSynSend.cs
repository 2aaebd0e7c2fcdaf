/*
 * Lays out an effect on a unit as two ints followed by six shorts for a source and a target
 * position. Init sets no fields and ShouldSend returns false for every input, so nothing here
 * fills the coordinates and Write would emit their default zeros.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpEffectSynSend : AutoISender<PvpEffectSynSend>
    {
        int unitId;
		int effctId;
		short x;
		short y;
		short z;
		short xTarget;
		short yTarget;
		short zTarget;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(unitId);
                send.WriteInt(effctId); 
                send.WriteShort(x);
                send.WriteShort(y);
                send.WriteShort(z); 
                send.WriteShort(xTarget);
                send.WriteShort(yTarget);
                send.WriteShort(zTarget);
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
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return false;
        }
    }
}
