/*
 * Declares the winning team for the level. NodeTask compares TeamID with the stored WinTeam; when
 * they differ, it stores TeamID and raises the combat-end event. It reports Success either way.
 */
using UnityEngine;
using System.Collections;
using React;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [ReactNode]
    [xReactNode("设置获胜队伍")]
    public class SetTeamWinAction : SceneNode
    {
        [ReactVar]
        public int TeamID;

        /// <summary>
        /// Reused for every raise; WinTeam is rewritten before each one.
        /// </summary>
        CombatEndArgs e = new CombatEndArgs();

        public override IEnumerator<NodeResult> NodeTask()
        {
            // COMBAT_END is raised only when the winner changes, so running the node again with
            // the same team does nothing.
            if (TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value != TeamID)
            {

                TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value = TeamID;

                e.WinTeam = TeamID;
                // The event carries no sender actor, only the winning team in the args.
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_END, null, e);

            }

            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action] 设置队伍{0}获胜 ", TeamID);
        }
    }
}
