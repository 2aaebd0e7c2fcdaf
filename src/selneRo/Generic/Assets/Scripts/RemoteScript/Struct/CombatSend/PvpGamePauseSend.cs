/*
 * Sends a pause or resume request for one team as two bytes, built by Init from a team ID and a
 * flag.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpGamePauseSend : AutoISender<PvpGamePauseSend>
    {
        byte m_PauseTeamID;	// 暂停游戏队伍ID
		byte m_Pause;		// 游戏是否暂停，1暂停，0取消暂停
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(m_PauseTeamID);
                send.WriteByte(m_Pause);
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
			if (datas.Length < 2)
			{
				return false;
			}
						
			// datas[0] must be a boxed int and datas[1] a boxed bool, or the unboxing casts throw;
			// only the low byte of the team ID is kept.
			m_PauseTeamID = (byte)(int)datas[0];
			m_Pause = (byte)((bool)datas[1] ? 1 : 0);
			
			return true;
        }

        public bool ShouldSend(object[] datas)
        {	
			return true;
        }
    }
}
