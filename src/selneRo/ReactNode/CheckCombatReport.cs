/*
 * Behaviour-tree condition that compares a team's kill count for heroes or soldiers against Value,
 * using the configured comparison method. Kill counts come from LevelInfoManager's team
 * statistics, and a team with no statistics yields Failure.
 */
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using React;
using System.Collections.Generic;
using xGameUtility;

namespace selneRo.ReactNode
{
    [React.xReactNode("检查队伍击杀")]
    [React.ReactNode]
    public class CheckCombatReport : SceneNode
    {
        [ReactVar]
        public int TeamID;

        public CompareMethod method = CompareMethod.Equal;

        public ActorType actorType = ActorType.Hero;

        [ReactVar]
        public int Value;
        public override IEnumerator<NodeResult> NodeTask()
        {
            TeamStatics team;
            if (!TSingleton<LevelInfoManager>.GetInstance().GetTeamStatics(TeamID, out team))
            {
                yield return NodeResult.Failure;
            }

            // For any actorType other than Hero or Soldier the count stays 0 and is compared as
            // such.
            int KillNum=0;

            if (actorType == ActorType.Hero)
            {
                KillNum = team.m_KillRoles[xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.HERO].Value;
            }
            else if (actorType == ActorType.Soldier)
            {
                KillNum = team.m_KillRoles[xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.SOLDIER].Value;
            }
            if (method == CompareMethod.Equal)
            {
                yield return (KillNum != Value) ? NodeResult.Failure : NodeResult.Success;
               
            }
            else if (method == CompareMethod.Greater)
            {
                // Greater is strict: 3 kills against Value 2 succeeds, while 2 kills fails.
                yield return KillNum <= Value ? NodeResult.Failure : NodeResult.Success;
                
            }
            else if (method == CompareMethod.GreaterEqual)
            {
                yield return KillNum < Value ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.Less)
            {
                yield return KillNum >= Value ? NodeResult.Failure : NodeResult.Success;
                
            }
            else if (method == CompareMethod.LessEqual)
            {
                // LessEqual: 2 kills against Value 2 succeeds, while 3 fails.
                yield return KillNum > Value ? NodeResult.Failure : NodeResult.Success;
                
            }
            // Failure for a comparison method that none of the branches above handles.
            yield return NodeResult.Failure;
        }

        public override string ToString()
        {
            return string.Format("[Action] 检查队伍{0}击杀{1}个{2}",TeamID,Value, actorType);
        }
    }
}
