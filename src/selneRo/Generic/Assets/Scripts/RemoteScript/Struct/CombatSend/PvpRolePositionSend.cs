/*
 * Sends an actor's position as an int ID, three unscaled floats and a state byte. When
 * ClientReverseZ is set, Init negates Z and replaces the angle with 180 minus it, so z 5 and angle
 * 30 become -5 and 150. ShouldSend waits for the level to load, then passes any found non-hero
 * actor. Heroes pass only when they are the main hero or owned by it.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpRolePositionSend : AutoISender<PvpRolePositionSend>
    {
        int mActorId;
		float mTargetX;
		float mTargetZ;
		float mAngle;
		byte mState;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(mActorId);
				send.WriteFloat(mTargetX);
				send.WriteFloat(mTargetZ);
				send.WriteFloat(mAngle);
				send.WriteByte(mState);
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
			
			// datas[0] must be a boxed int, datas[1] to datas[3] boxed floats and datas[4] a boxed
			// byte.
			mActorId = (int)datas[0];
			mTargetX = (float)datas[1];
			
			if (TSingleton<GameConfigMgr>.GetInstance().ClientReverseZ == true)
			{
				mTargetZ = -(float)datas[2];
				mAngle = 180.0f - (float)datas[3];
			}
			else
			{
				mTargetZ = (float)datas[2];
				mAngle = (float)datas[3];
			}
			
			mState = (byte)datas[4];
			
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
			if (datas.Length < 4)
			{
				return false;
			}
			
			if (!TSingleton<LevelInfoManager>.GetInstance().m_AllLoaded.Value)
			{
				return false;
			}
			
			int mActorId = (int)datas[0];
			DynamicCharactor ch = DynamicCharactorMgr.GetInstance().FindCharactor(mActorId);
			
			// Monsters and other non-hero actors pass regardless of owner.
			if (ch != null && ch.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ROLE_HERO)
			{
				return true;
			}
			
			// An actor that cannot be found also passes.
			if (mActorId != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()
			    && ch != null
			    && ch.OwnerID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
			{
				return false;
			}
			
			return true;
        }
    }
}
