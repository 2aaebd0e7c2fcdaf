/*
 * Sends an item use as pack type, pack ID, slot index and two short parameters, where the pack ID
 * is also the acting character's ID. Init and ShouldSend filter separately. Init requires the
 * character to exist on the player's team and, if it is a hero, to be the main hero. ShouldSend
 * passes the main hero at once; any other actor must be a teammate whose AI type is the normal
 * helper.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpUsePropSynSend : AutoISender<PvpUsePropSynSend>
    {
        int backPackType;
		int backPackId;
		byte backPackIndex;
		short param1;
		short param2;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(backPackType);
                send.WriteInt(backPackId); 
                send.WriteByte(backPackIndex); 
                send.WriteShort(param1);
                send.WriteShort(param2); 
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
			if (datas.Length < 5)
			{
				return false;
			}
			
			backPackType = (int)datas[0];
			backPackId = (int)datas[1];
			// datas[2] is a boxed int cut to its low byte; datas[3] and datas[4] must be boxed
			// shorts.
			backPackIndex = (byte)(int)datas[2];
			param1 = (short)datas[3];
			param2 = (short)datas[4];
			
			// backPackId doubles as the acting character's instance ID for this lookup.
			DynamicCharactor ch = DynamicCharactorMgr.GetInstance().FindCharactor(backPackId);
			
			if (ch == null)
			{
				return false;
			}
			
			if (ch.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
			{
				return false;
			}
			
			if (ch.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ROLE_HERO
			    && ch.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
			{
				return false;
			}
			
			return true;
        }

        public bool ShouldSend(object[] datas)
        {
			// Only four entries are checked here, while Init reads five.
			if (datas.Length < 4)
			{
				return false;
			}
			
			int tmp_actorId = (int)datas[1];
			if (tmp_actorId == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
				return true;
			
			DynamicCharactor ch = DynamicCharactorMgr.GetInstance().FindCharactor(tmp_actorId);
			if (ch == null)
			{
				return false;
			}
			
			if (ch.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
				return false;
			
			if (ch.AIType != xGameData.Charactor.CharactorDataDefine.EACTORAITYPE.EACTORAITYPE_NORMAL_HELPER)
			{
				return false;
			}
			
			return true;
        }
    }
}
