/*
 * Heal message: Init copies the source unit, target, heal type, heal value and skill effect ID
 * from five slots. Write sends them as short, short, byte, int, int. ShouldSend lets only the main
 * team leader report heals, with one exception for NEW_PLAYER_MONSTER sources.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpAddHealSynSend : AutoISender<PvpAddHealSynSend>
    {
        short unitId;
        short targetId;
        byte healType;
        int healValue;

        int skillEffectId;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort(unitId);
                send.WriteShort(targetId);
                send.WriteByte(healType);

                send.WriteInt(healValue);

                send.WriteInt(skillEffectId);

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
            if (datas.Length < 5)
                return false;

            unitId = (short)datas[0];
            targetId = (short)datas[1];
            healType = (byte)datas[2];

            healValue = (int)datas[3];

            skillEffectId = (int)datas[4];


            return true;
        }

        public bool ShouldSend(object[] datas)
        {

            if (datas.Length < 5)
                return false;

            int actorid = (short)datas[0];


            // An actor ID that matches no character blocks sending before any other test runs.
            DynamicCharactor oUnit = DynamicCharactorMgr.GetInstance().FindCharactor(actorid);
            if (oUnit == null)
            {
                return false;
            }

            // In the exception case, a NEW_PLAYER_MONSTER healing the main hero with a heal type
            // other than 1 is sent by any client. For example, type 2 on the main hero returns
            // true here, while type 1 falls through to the leader check.
            if (oUnit.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.NEW_PLAYER_MONSTER)
            {

                int targetActorId = (short)datas[1];
                // Index 2 must be a boxed byte, matching the healType cast in Init.
                int healHpId = (byte)datas[2];

                if (targetActorId == xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID() && healHpId != 1)
                {
                    return true;
                }
            }
            if (!xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager>.GetInstance().IsMainTeamLeader())
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
