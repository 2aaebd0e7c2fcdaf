/*
 * A scene action that looks up team TeamID in CombatDataRemoteManager, takes the hero ID of its
 * first team member, and spawns that character through CharactorHelper.AddRole with the configured
 * positions, AI resource and attribute ratio. If the spawn fails the node disables itself.
 */
using React;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;

namespace selneRo.ReactNode
{
    [xReactNode("添加BOSS行为")]
    [ReactNode()]
    public class AddBossAction : SceneNode
    {
        [ReactVar("英雄索引")]
        public int PlayerUserIndex;
        [ReactVar("出生点索引")]
        public int SpawnPosition;
        [ReactVar("重生点索引")]
        public int RespawnPosistion;
        [ReactVar("目标点索引")]
        public int DestPosistion;
        [ReactVar("属性加成比")]
        public float attrRat;
        [ReactVar("队伍ID")]
        public int TeamID;
        [ReactVar("AI")]
        public string   AIRes = string.Empty;

        public override IEnumerator<NodeResult> NodeTask()
        {
            // Stays 0 when the team is not found, has no members, or its first member has no
            // combatHero; AddRole is still called, with 0.
            int iRoleID = 0;
            CombatTeamInfo info = null;
            // Short-circuit order matters: info is dereferenced only after GetTeamInfo returns
            // true, and index 0 only after the count check.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(TeamID, out info) && info.teamCharList.Count > 0
                && null != info.teamCharList[0].combatHero)
            {
                iRoleID = info.teamCharList[0].combatHero.hero_id;
            }
            var role = CharactorHelper.AddRole(iRoleID, RespawnPosistion, SpawnPosition, DestPosistion, TeamID, AIRes.Trim(), attrRat);
            if (null == role)
            {
                enabled = false;
                yield return NodeResult.Failure;
                yield break;
            }

            yield return NodeResult.Success;
        }

        override public string ToString()
        {
            // PlayerUserIndex appears only in this label; the spawned ID comes from the team data.
            return string.Format("[Action]索引为{0}的BOSS出生于{1}号出生点，重生于{2}号出生点",
                PlayerUserIndex, SpawnPosition, RespawnPosistion);
        }
    }
}
