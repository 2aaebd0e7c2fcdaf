/*
 * Sends a movement order for an actor: target point, facing angle, state and an inferred position,
 * with positions scaled by 100 into shorts. Init converts the floats and mirrors Z and the angle
 * when GameConfigMgr.ClientReverseZ is set. ShouldSend requires the level to be fully loaded and
 * the actor to be the main hero, a unit it owns, or an actor that cannot be found.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpRoleMoveSend : AutoISender<PvpRoleMoveSend>		// 人物移动
    {
        short mActorId;
		short mTargetX;
		short mTargetZ;
		short mAngle;
		byte mState;     //0-有目标点(怪物和英雄追踪时为有目标点) 1-鼠标松开（自己控制时鼠标停住为鼠标松开）
		short mInferPosX;
		short mInferPosZ;
		
      
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort(mActorId);
				send.WriteShort(mTargetX);
				send.WriteShort(mTargetZ);
				send.WriteShort(mAngle);
				send.WriteByte(mState);
				send.WriteShort(mInferPosX);
				send.WriteShort(mInferPosZ);
				
				// Writing a move also sets UsedSkillFlash on LevelInfoManager, as a side effect of
				// serialization.
				TSingleton<LevelInfoManager>.GetInstance().UsedSkillFlash = true;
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
			if (datas.Length < 7)
			{
				return false;
			}
			
			// datas[0] must be a boxed short and datas[4] a boxed byte; the other five entries
			// must be boxed floats.
			mActorId = (short)datas[0];
			// Scaling keeps two decimals, so 12.345 becomes 1234. The scaled value must fit a
			// short, which limits input to about ±327.67.
			mTargetX = (short)((float)datas[1] * 100);
			
			mInferPosX = (short)((float)datas[5] * 100);
			
			if (TSingleton<GameConfigMgr>.GetInstance().ClientReverseZ == true)
			{
				mTargetZ = (short)(-(float)datas[2] * 100);
				
				// The angle is not scaled and is mirrored around 180, so 30 becomes 150. The cast
				// drops the fraction, so 45.7 becomes 134 here.
				mAngle = (short)(180.0f - (float)datas[3]);
				
				// The inferred Z is negated like the target Z.
				mInferPosZ = (short)(-(float)datas[6] * 100);
			}
			else
			{
				mTargetZ = (short)((float)datas[2] * 100);
				
				mAngle = (short)((float)datas[3]);
				
				mInferPosZ = (short)((float)datas[6] * 100);
			}
			
			mState = (byte)datas[4];
			
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
			// Only four entries are needed here, while Init needs seven.
			if (datas.Length < 4)
			{
				return false;
			}
			
			if (!TSingleton<LevelInfoManager>.GetInstance().m_AllLoaded.Value)
			{
				return false;
			}
			
			short mActorId = (short)datas[0];
			DynamicCharactor ch = DynamicCharactorMgr.GetInstance().FindCharactor(mActorId);
			// An actor that cannot be found is not filtered out and passes.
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
