/*
 * Sends a text command with the main hero's ID appended, written as a short length followed by
 * that many characters.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpGmCommandSend : AutoISender<PvpGmCommandSend>
    {
        string msg;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                // The suffix is added to the stored msg itself, so each Write call lengthens it
                // again. For example, msg "abc" with hero ID 7 becomes "abc 7", and a length of 5
                // is sent.
                msg += string.Format(" {0}", TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID());
                send.WriteShort((short)msg.Length);
                send.WriteFixedString(msg, msg.Length);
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
			if (datas.Length < 1)
			{
				return false;
			}
			
			msg = (string)datas[0];
			
			return true;
        }

        public bool ShouldSend(object[] datas)
        {
			return true;
        }
    }
}
