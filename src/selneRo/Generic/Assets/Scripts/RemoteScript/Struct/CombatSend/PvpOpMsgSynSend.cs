/*
 * Sends an actor operation as an int ID and two status bytes. ShouldSend passes operations on the
 * main hero or on a unit it owns. For any other actor that is found, it passes only when an
 * optional fourth entry equals MsgOptType.MsgOpt_Untie. That fourth entry steers the filter but is
 * neither stored nor written.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpOpMsgSynSend : AutoISender<PvpOpMsgSynSend>
    {
        int m_actorId;
		byte m_actorStatus;
		byte m_TargetType;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_actorId);
                send.WriteByte(m_actorStatus);
                send.WriteByte(m_TargetType);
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
			
			m_actorId = (int)datas[0];
			// datas[1] and datas[2] must be boxed chars, each narrowed to its low byte.
			m_actorStatus = (byte)(char)datas[1];
			m_TargetType = (byte)(char)datas[2];
			
			return true;
        }

        public bool ShouldSend(object[] datas)
        {
			if (datas.Length < 3)
			{
				return false;
			}
			
			int actorId = (int)datas[0];
			// An actor that cannot be found is never reported, whatever the operation type.
			DynamicCharactor ch = DynamicCharactorMgr.GetInstance().FindCharactor(actorId);
			if (ch == null)
			{
				return false;
			}
			
			if (actorId != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()
			    && ch.OwnerID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()
			    )
			{
				// With only three entries, an operation on another player's actor is dropped.
				if (datas.Length > 3)
				{
					int op_type = (int)datas[3];
					if (op_type == (int)MsgOptType.MsgOpt_Untie)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			
			return true;
        }
    }
}
