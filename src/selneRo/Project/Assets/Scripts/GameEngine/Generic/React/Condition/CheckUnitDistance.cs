/*
 * A condition that gathers characters of role type roletype on a chosen team side and succeeds as
 * soon as any one of them lies at a distance from the actor that satisfies method against Value.
 * Selection runs first, filling currentTargetList from the manager's list; then a comparison loop
 * runs over the kept candidates. Distance comes from xGameObjectUtility.DistanceWithBound, which
 * is given both positions and both collider radii. Both lists are fields reused between
 * evaluations and cleared by this method.
 */
using React;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using xGameUtility.Helper;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;


namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
    [ReactNode()]
    [xReactNode("角色距离判断")]
    public class CheckUnitDistance : BaseActorNode
    {
        [ReactVar]
        public float Value;
        /// <summary>
        /// Chooses the comparison; with a value outside the five handled cases, no loop runs and
        /// the node fails.
        /// </summary>
        public CompareMethod method;
        public EACTORROLETYPE roletype;
        /// <summary>
        /// Counts list entries visited in the current scan, null ones included; reset to zero at
        /// the start of each evaluation.
        /// </summary>
        private int icount;
        /// <summary>
        /// Enemy means a different team with TeamID up to 2, self means the actor's team with
        /// TeamID up to 2, and other means a different team with TeamID above 2.
        /// </summary>
        public TargetTeamType targetteam = TargetTeamType.Team_Enemy;
        /// <summary>
        /// Characters that passed the team and role tests in this evaluation.
        /// </summary>
        private List<DynamicCharactor> currentTargetList = new List<DynamicCharactor>();
        /// <summary>
        /// Scratch list the manager fills; it is cleared once filtering is done.
        /// </summary>
        private List<DynamicCharactor> targeList = new List<DynamicCharactor>();
        public override IEnumerator<NodeResult> NodeTask()
        {
            if ((0 == m_actorID))
            {
                yield return NodeResult.Failure;
            }

            if (null == m_actor && !_InitParam())
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
            icount = 0;
            currentTargetList.Clear();
            // The manager fills targeList; only entries passing the team and role tests below are
            // kept.
            DynamicCharactorMgr.GetInstance().getAliveActorByFilter(targeList);
            for (int i = 0; i < targeList.Count; i++)
            {
                // The scan stops after as many entries as GetNumberActor reports; e.g. with 5
                // reported and 8 in the list, indices 0 to 4 are examined and 5 to 7 are skipped.
                if (DynamicCharactorMgr.GetInstance().GetNumberActor() <= icount)
                {
                    break;
                }

                DynamicCharactor role = targeList[i];
                // Incremented before the null check, so null entries still count toward the limit.
                ++icount;
                if (null == role)
                {
                    continue;
                }
                if (targetteam == TargetTeamType.Team_Enemy)
                {
                    // In every branch, a role is kept only when its static RoleType equals
                    // roletype.
                    if (role.TeamID != m_actor.TeamID && role.TeamID <= 2 && roletype == role.staticData.RoleType)
                    {
                        currentTargetList.Add(role);
                    }
                }
                else if (targetteam == TargetTeamType.Team_Self)
                {
                    if (role.TeamID == m_actor.TeamID && role.TeamID <= 2 && roletype == role.staticData.RoleType)
                    {
                        currentTargetList.Add(role);
                    }
                }
                else if (targetteam == TargetTeamType.Team_Other)
                {
                    if (role.TeamID != m_actor.TeamID && role.TeamID > 2 && roletype == role.staticData.RoleType)
                    {
                        currentTargetList.Add(role);
                    }
                }
            }
            targeList.Clear();
            // With no matching character, the node fails before any distance is computed.
            if (currentTargetList.Count <= 0)
            {
                yield return NodeResult.Failure;
            }
            // The actor's own radius is read once and reused for every candidate.
            float fSelfBound = m_actor.colliderRaidus;
            if (method == CompareMethod.Equal)
            {
                for (int i = 0; i < currentTargetList.Count; i++)
                {
                    float fEnmeyBound = currentTargetList[i].colliderRaidus;
                    // Each candidate's distance uses both positions and both collider radii; the
                    // first candidate that satisfies the comparison yields Success.
                    float fDist = xGameObjectUtility.DistanceWithBound(m_actor.transform.position, fSelfBound, currentTargetList[i].transform.position, fEnmeyBound);
                    // Exact float equality: a distance of 2.9999 does not match a Value of 3.
                    if (fDist == Value)
                    {
                        yield return NodeResult.Success;
                    }
                }

            }
            else if (method == CompareMethod.Greater)
            {
                for (int i = 0; i < currentTargetList.Count; i++)
                {
                    float fEnmeyBound = currentTargetList[i].colliderRaidus;
                    float fDist = xGameObjectUtility.DistanceWithBound(m_actor.transform.position, fSelfBound, currentTargetList[i].transform.position, fEnmeyBound);
                    if (fDist > Value)
                    {
                        yield return NodeResult.Success;
                    }
                }
            }
            else if (method == CompareMethod.GreaterEqual)
            {
                for (int i = 0; i < currentTargetList.Count; i++)
                {
                    float fEnmeyBound = currentTargetList[i].colliderRaidus;
                    float fDist = xGameObjectUtility.DistanceWithBound(m_actor.transform.position, fSelfBound, currentTargetList[i].transform.position, fEnmeyBound);
                    if (fDist >= Value)
                    {
                        yield return NodeResult.Success;
                    }
                }
            }
            else if (method == CompareMethod.Less)
            {
                for (int i = 0; i < currentTargetList.Count; i++)
                {
                    float fEnmeyBound = currentTargetList[i].colliderRaidus;
                    float fDist = xGameObjectUtility.DistanceWithBound(m_actor.transform.position, fSelfBound, currentTargetList[i].transform.position, fEnmeyBound);
                    if (fDist < Value)
                    {
                        yield return NodeResult.Success;
                    }
                }
            }
            else if (method == CompareMethod.LessEqual)
            {
                for (int i = 0; i < currentTargetList.Count; i++)
                {
                    float fEnmeyBound = currentTargetList[i].colliderRaidus;
                    float fDist = xGameObjectUtility.DistanceWithBound(m_actor.transform.position, fSelfBound, currentTargetList[i].transform.position, fEnmeyBound);

                    if (fDist <= Value)
                    {
                        yield return NodeResult.Success;
                    }
                }
            }
            // Reached when no candidate satisfied the comparison or method matched no branch.
            yield return NodeResult.Failure;
        }

        override public string ToString()
        {
            // Arguments fill the placeholders out of order: targetteam goes to {3}, roletype to
            // {2}, method to {0} and Value to {1}.
            return string.Format("[Condition] {3}的{2}与自己的距离 {0} 于 {1}",
            method, Value, roletype, targetteam);
        }
    }
}
