/*
 * Sends an item pickup as an actor ID and a drop ID, both read from datas as boxed ints.
 * ShouldSend passes only pickups by the local main hero, so pickups by other units, including
 * units the hero owns, are not reported.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpPickUpItemSend : AutoISender<PvpPickUpItemSend>
    {
        int actorId;
		int drop_Id;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(actorId);
                send.WriteInt(drop_Id);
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
			
			actorId = (int)datas[0];
			drop_Id = (int)datas[1];
			
			return true;
        }

        public bool ShouldSend(object[] datas)
        {
			if (datas.Length < 2)
			{
				return false;
			}
			
			int tmp_actorId = (int)datas[0];
			if (tmp_actorId != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
				return false;
			
			return true;
        }
    }
}
