/*
 * Reads an actor id, a skill id and a one-byte skill level, then passes the level to
 * UseHeroSkillHelper for that character's skill. A short record is reported through ReadError and
 * Read returns false. ShouldInvoke always returns true, so the character lookup in Invoke is the
 * only filter.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class UpgradeHeroSkillRev : AutoIReceriver<UpgradeHeroSkillRev>
    {
        int actor_id;
        int skill_id;
        int skillevel;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                actor_id = mRev.ReadInt();
                skill_id = mRev.ReadInt();
                // The skill level is one unsigned byte, 0 to 255.
                skillevel = mRev.ReadByte();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // Upgrades for a character not present on this client are dropped.
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(actor_id);
            if (null == charactor)
                return;

            // The level is passed as sent, and nothing here compares it with the skill's current
            // level.
            UseHeroSkillHelper.OnServerNotifyUpdateSkill(skill_id, charactor, skillevel);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
