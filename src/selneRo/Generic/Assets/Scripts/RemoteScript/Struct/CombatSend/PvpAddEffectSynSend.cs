/*
 * Effect message between actors. Init copies the attacker and defender IDs, an effect ID, a
 * parameter, a target x/z point, a source skill ID and a y rotation from eight slots. Write sends
 * them as short, short, int, int, float, float, int, float. ShouldSend decides whether this client
 * reports the effect, based on who owns the attacker and on team leadership.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using xGameData.Charactor;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpAddEffectSynSend : AutoISender<PvpAddEffectSynSend>
    {
        short attackerID;
        short DefencerID;
        int effectID;
        int param;
        float targetx, targetz;
        int SourceSkillID;

        float rotationy;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {

                send.WriteShort(attackerID);
                send.WriteShort(DefencerID);
                send.WriteInt(effectID);
                send.WriteInt(param);

                send.WriteFloat(targetx);
                send.WriteFloat(targetz);

                send.WriteInt(SourceSkillID);

                send.WriteFloat(rotationy);

            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            // Init needs eight slots, while ShouldSend checks for only four because it reads index
            // 0 alone.
            if (datas.Length < 8)
                return false;
            attackerID = (short)datas[0];
            DefencerID = (short)datas[1];

            effectID = (int)datas[2];
            param = (int)datas[3];

            targetx = (float)datas[4];
            targetz = (float)datas[5];

            SourceSkillID = (int)datas[6];

            rotationy = (float)datas[7];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 4)
                return false;

            // The value is unboxed as a short, then widened to int for the lookup and for the main
            // hero comparison.
            int actorid = (short)datas[0];


            DynamicCharactor oUnit = DynamicCharactorMgr.GetInstance().FindCharactor(actorid);
            if (oUnit == null)
            {
                return false;
            }
            // The player's own main hero, or a unit it owns, is reported without the leader check
            // below.
            if (actorid == TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID() ||
                oUnit.OwnerID == TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return true;
            }

            // Other units go through these checks in order. Summoned soldiers are skipped, then
            // enemy main heroes, then units whose AI type is not AUTONOMICADISPESE. Only the main
            // team leader reports what remains.
            if (oUnit.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.SUMMON_SOLIDER)
            {
                return false;
            }
            if (oUnit.TeamID != xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().PlayerTeamID &&
                oUnit.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MAIN_HERO)
            {
                return false;
            }
            if (oUnit.AIType != CharactorDataDefine.EACTORAITYPE.AUTONOMICADISPESE)
            {
                return false;
            }
            if (!TSingleton<selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager>.GetInstance().IsMainTeamLeader())
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
