/*
 * Requests a skill upgrade, writing actor id and skill id as two ints. Init takes them from the
 * first two arguments. ShouldSend passes only when the actor is the main hero or the main hero's
 * master, according to LevelInfoManager.
 */
using System;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class UpgradeHeroSkillSend : AutoISender<UpgradeHeroSkillSend>, ISender
    {
        private int skill_id;
        private int actor_id;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // 角色id
                send.WriteInt(actor_id);

                // 技能id
                send.WriteInt(skill_id);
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

            // 角色id
            actor_id = (int)datas[0];

            // 技能id
            skill_id = (int)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 2)
            {
                return false;
            }

            // 角色id
            int actorId = (int)datas[0];
            if (actorId != xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() && actorId != xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID())
            {
                return false;
            }

            return true;
        }
    }
}
