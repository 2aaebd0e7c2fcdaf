/*
 * Reads the owning actor's gold from its dynamic data and compares it with Value using the chosen
 * CompareMethod. It first rejects an unset actor id, then lazily resolves the actor through
 * _InitParam, and disables itself if that fails. The yields do not end the coroutine, so a caller
 * that keeps pulling after an early Failure runs on into the later steps.
 */
using React;
using System.Collections.Generic;
using xGameData.Charactor;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;


namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
     /// <summary>
     /// Compares the actor's gold, not any team-wide total, against Value.
     /// </summary>
     [ReactNode()]
    [xReactNode("队伍属性条件")]
    internal class CheckTeamAttribute : BaseActorNode
    {
        [ReactVar]
        public int Value;
        [ReactVar("Compare Method")]
        public CompareMethod method;
        /// <summary>
        /// Holds the last gold read; it is overwritten on every tick that gets past the data
        /// lookup.
        /// </summary>
        private int iAttribute;

        public override IEnumerator<NodeResult> NodeTask()
        {
            // An actor id of 0 fails without disabling the node, so it is tried again on later
            // ticks.
            if ((0 == m_actorID))
            {
                yield return  NodeResult.Failure;
            }

            // _InitParam runs only while m_actor is still null; once the actor resolves, later
            // ticks skip this call.
            if (null == m_actor && !_InitParam())
            {
                enabled = false;
                yield return  NodeResult.Failure;
            }
            int actorMoney = 0;
            // A missing gold entry disables the node permanently.
            if (!m_actor.DynamicData.GetValue((int)EACTORDATA.ACTORDATA_GOLD, out actorMoney))
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
           iAttribute = actorMoney;

            // Each branch yields the inverse of the failing test, so Greater fails on iAttribute
            // <= Value. With gold 100 and Value 100, Equal and GreaterEqual pass and Greater
            // fails.
            if (method == CompareMethod.Equal)
            {
                yield return (iAttribute != Value) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.Greater)
            {
                yield return (iAttribute <= Value) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.GreaterEqual)
            {
                yield return (iAttribute < Value) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.Less)
            {
                yield return (iAttribute >= Value) ? NodeResult.Failure : NodeResult.Success;
            }
            else if (method == CompareMethod.LessEqual)
            {
                yield return (iAttribute > Value) ? NodeResult.Failure : NodeResult.Success;
            }
            // Reached when method matches none of the five cases, or when the caller pulls again
            // after a comparison result.
            yield return NodeResult.Failure;
        }

        override public string ToString()
        {
            return string.Format("[Condition] 队伍属性 {0} {2} 于 {1} ",
                "金钱", Value, method);
        }
    }
}
