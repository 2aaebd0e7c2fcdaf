/*
 * Sends a role's ID, level and experience as three ints, copied unchanged from datas; ShouldSend
 * accepts every input.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpRoleLevelUpSynSend : AutoISender<PvpRoleLevelUpSynSend>
    {
        int roleId;
		int roleLv;
		int roleExp;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(roleId);
                send.WriteInt(roleLv); 
                send.WriteInt(roleExp); 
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
			if (datas.Length < 3)
			{
                return false;
			}
			
			// Each entry must be a boxed int, or the unboxing cast throws.
			roleId = (int)datas[0];
			roleLv = (int)datas[1];
			roleExp = (int)datas[2];
			
			return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
