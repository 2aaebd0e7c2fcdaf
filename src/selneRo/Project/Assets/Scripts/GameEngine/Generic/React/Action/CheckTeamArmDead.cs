/*
 * Behaviour-tree condition that succeeds when a team has no living heroes or soldiers left. It
 * gathers them with the manager's team filter into a reused list, then builds the same set again
 * with a hand-written predicate. It logs an error if the two lists differ, and only the first list
 * decides the result.
 */
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using React;
using System.Collections.Generic;
using xGameUtility;
using System.Linq;
using selneRo.Utility;
using xGameEngine.Charactor;


namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [ReactNode]
    [xReactNode("检查队伍战斗单位是否都死亡")]
    public class CheckTeamArmDead : SceneNode
    {
        [ReactVar]
        public int TeamID;

        private List<DynamicCharactor> m_tempList = new List<DynamicCharactor>();

        public override IEnumerator<NodeResult> NodeTask()
        {

            DynamicCharactorMgr.GetInstance().getAliveType2ActorByFilter_Team(TeamID,
               xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.HERO, xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.SOLDIER, m_tempList);
            //测试
            List<DynamicCharactor> m_tempList2 = new List<DynamicCharactor>();
            m_tempList2.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
                (actor => {
                    // Same criteria as the team filter above: alive, on TeamID, and role HERO or
                    // SOLDIER.
                    if (actor.Alive.Value == true)
                    {
                        if (actor.TeamID == TeamID)
                        {
                            if (actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.HERO || actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.SOLDIER)
                                return true;
                        }
                    }

                    return false;
                }
             ), m_tempList2);
            if (!DynamicCharactorMgr.CharListEquar(m_tempList, m_tempList2))
            {
                DevDebug.LogError("CheckTeamArmDead: error");
            }
            else
            {
                DevDebug.Log("CheckTeamArmDead:" + m_tempList.Count);
            }

            // An empty list means the whole team is dead; a single living soldier yields Failure.
            if (m_tempList.Count == 0)
            {
                yield return NodeResult.Success;
            }
            else
            {
                yield return NodeResult.Failure;
            }
        }

        public override string ToString()
        {
            return string.Format("[Action] 检查队伍{0}战斗单位是否都死亡", TeamID);
        }
    }
}
