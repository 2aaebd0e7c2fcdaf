/*
 * Reports a joystick state byte for one actor, but only for the local main hero or a unit the main
 * hero owns. ShouldSend looks up the actor and checks ownership. Init narrows the ID to ushort,
 * and Write sends it followed by the state byte.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpJoyStateSynSend : AutoISender<PvpJoyStateSynSend>
    {
        ushort actor_id;
		byte state;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
				send.WriteUnshort(actor_id);
                send.WriteByte(state);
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
			
			// datas[0] must be a boxed int and datas[1] a boxed byte; a boxed int in datas[1]
			// would make the unboxing cast throw.
			actor_id = (ushort)(int)datas[0];
			state = (byte)datas[1];
			
			return true;
        }

        public bool ShouldSend(object[] datas)
        {
			if (datas.Length < 2)
			{
				return false;
			}
			
			int actorId = (int)datas[0];
			// An actor that cannot be found is never reported.
			DynamicCharactor ch = DynamicCharactorMgr.GetInstance().FindCharactor(actorId);
			if (ch == null)
			{
				return false;
			}
			
			if (actorId != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()
			    && ch.OwnerID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()
			    )
				return false;
			
			return true;
        }
    }
}
