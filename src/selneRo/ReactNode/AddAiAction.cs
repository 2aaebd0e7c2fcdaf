/*
 * A scene action that spawns a character with CharactorHelper.AddRole from the configured ID,
 * spawn, respawn and destination indices, team, AI resource and attribute ratio, then sets its
 * visibility, hide state and facing. If the spawn fails the node disables itself; otherwise it
 * yields Success once.
 */
using React;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;

namespace selneRo.ReactNode
{
    [ReactNode()]
    [xReactNode("添加AI行为")]
    public class AddAiAction : SceneNode
    {
        [ReactVar("AI索引")]
        public int ID;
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
        public string AIRes = string.Empty;
        [ReactVar("可见")]
        public bool isvisibility = true;
        public override IEnumerator<NodeResult> NodeTask()
        {
            // For these two IDs only, hero level data is loaded through ActorLevelDataManager
            // before spawning.
            if (211 == ID || 214 == ID)
            {
                TSingleton<ActorLevelDataManager>.GetInstance().LoadHerolLevel(ID, false);
            }
            // AIRes is trimmed so surrounding whitespace in the configured name is not passed to
            // AddRole.
            var role = CharactorHelper.AddRole(ID, RespawnPosistion, SpawnPosition, DestPosistion, TeamID, AIRes.Trim(), attrRat);
            if (null == role)
            {
                enabled = false;
                yield return NodeResult.Failure;
                yield break;
            }

            // When not visible, the whole GameObject is deactivated, yet the state and rotation
            // below are still applied.
            if (!isvisibility)
            {
                role.transform.gameObject.SetActive(false);
            }
            // STATUS_HIDESELF is cleared on every spawned role, visible or not.
            role.SetState((int)xGameData.Charactor.CharactorDataDefine.ECHARSTATUS.STATUS_HIDESELF, false);
            // A fixed facing of -90 degrees around Y, whatever the spawn point.
            role.transform.rotation = UnityEngine.Quaternion.Euler(0, -90, 0);

            yield return NodeResult.Success;
        }

        override public string ToString()
        {
            return string.Format("[Action]索引为{0}的BOSS出生于{1}号出生点，重生于{2}号出生点",
                ID, SpawnPosition, RespawnPosistion);
        }
    }
}
