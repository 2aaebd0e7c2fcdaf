/*
 * Sends a skill key event as an int skill id, a 16-bit target and a state byte, in that order.
 * Init copies them from the argument array and fails if the main hero cannot be found or is not
 * valid per CharactorHelper. ShouldSend only checks the array length.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpSkillStartKeySend : AutoISender<PvpSkillStartKeySend>, ISender
    {
        private int skillId;
        private Int16 targetid;
        private byte state;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // 技能id
                send.WriteInt(skillId);

                // 目标对象
                send.WriteShort(targetid);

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
            if (datas.Length < 3)
            {
                return false;
            }

            // 技能id
            skillId = (int)datas[0];

            // 目标单位actorId
            targetid = (Int16)datas[1];

            // 状态
            state = (byte)datas[2];

            // 角色对象
            Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor character = Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID());
            // The fields are assigned before this check, so a failed Init still leaves them
            // overwritten with the new arguments.
            if (!CharactorHelper.IsValid(character))
            {
                 return false;
            } 
            
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 3)
            {
                return false;
            }

            return true;
        }
    }
}
