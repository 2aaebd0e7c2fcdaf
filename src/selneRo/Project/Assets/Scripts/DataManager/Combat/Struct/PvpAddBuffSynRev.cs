/*
 * Receives a buff sync naming the target unit, the buff id, the creator id and the creator team,
 * read as four ints in that order. Invoke returns early when the target unit is not found. It also
 * returns early when CharactorBuffActionMgr already reports this buff from this creator on this
 * unit. Otherwise it looks up the SkillEffectData for the buff id.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using xGameData.SkillEffect;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class PvpAddBuffSynRev : AutoIReceriver<PvpAddBuffSynRev>
    {

        int unitId;

        int buffId;

        int creatorId;

        int creatorTeam;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                unitId = mRev.ReadInt();
                buffId = mRev.ReadInt();
                creatorId = mRev.ReadInt();
                creatorTeam = mRev.ReadInt();

            }
            catch (Exception e)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }


        public void Invoke()
        {
            DynamicCharactor charActor = DynamicCharactorMgr.GetInstance().FindCharactor(unitId);

            if (charActor == null)
                return;

            // The duplicate check keys on unit, buff and creator together, so the same buff from a
            // different creator passes this check.
            if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasBuff(unitId, buffId, creatorId))
                return;

            SkillEffectData skillData = null;

            if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(buffId, out skillData))
            {
            }
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
