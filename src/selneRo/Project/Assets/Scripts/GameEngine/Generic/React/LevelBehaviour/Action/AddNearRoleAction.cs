/*
 * Level behaviour action that spawns RoleID for TeamID at spawn point SpawnPosistion through the
 * near-field server's SpawnSolder. It yields Success without checking whether the spawn worked.
 */
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;


namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Action
{
    [ReactNode]
    [xReactNode("添加近场角色行为")]
    public class AddNearRoleAction : LevelNode
    {
        [ReactVar("角色ID")]
        public int RoleID;

        [ReactVar("出生点索引")]
        public int SpawnPosistion;

        [ReactVar("队伍ID")]
        public int TeamID;

        public override IEnumerator<NodeResult> NodeTask()
        {
            TSingleton<NearFieldServer>.GetInstance().SpawnSolder(RoleID, TeamID, SpawnPosistion);
            yield return NodeResult.Success;
         
        }

        public override string ToString()
        {
            return string.Format("[Action]ID为{0}的角色出生于{1}号出生点", RoleID,SpawnPosistion);
        }
    }
}
