/*
 * Supplies the left-hand value of a trigger condition raised by a heal event, and the base class's
 * Process then compares it against the target value. The sender must be a DynamicCharactor and the
 * event arguments must be a HealEventArg. For the Agent* source types, the character whose ID is
 * carried in arg.iRaiserID is looked up through DynamicCharactorMgr, while the Raiser* types read
 * the sender directly. Heal details come straight from the arguments, and any source type not
 * handled here falls through to the shared PassedValue handling.
 */
using System;
using xGameEngine.TriggerEvent;
using xGameData.TriggerEvent;
using static xGameData.TriggerEvent.TriggerDefine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.GameLogic.CharactorTriggerTag;
namespace selneRo.GameLogic.CharactorEventTrigger.ConcreteConditionProcesser
{
    class CharactorHealConditionProcesser : CharactorTirggerConditionProcesser
    {
        public CharactorHealConditionProcesser()
        {

        }

        protected override int _GetSourceValue(TriggerConditionData conditionData, object sender, EventArgs args, Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor context)
        {
            DynamicCharactor source = sender as DynamicCharactor;
            // Both casts are checked before the source type is examined, so a wrong sender or
            // argument type yields -1 even for PassedValue, which the shared fallback would
            // otherwise answer.
            if (source == null)
            {
                return -1;
            }
            HealEventArg arg = args as HealEventArg;
            if (arg == null)
            {
                return -1;
            }
            if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserType)
            {
                // If no character is found for iRaiserID, this branch gives -1, while the
                // attribute, buff and tag branches below give 0 for the same miss.
                DynamicCharactor agent = DynamicCharactorMgr.GetInstance().FindCharactor(arg.iRaiserID);
                if (agent == null)
                {
                    return -1;
                }
                return (int)agent.staticData.RoleType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserMid)
            {
                // The ID and team come straight from the event arguments with no lookup, so they
                // stay available even when no character with that ID is found.
                return arg.iRaiserID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserTeamType)
            {
                return arg.iRaiserTeamID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserSpecialAttribute)
            {
                DynamicCharactor agent = DynamicCharactorMgr.GetInstance().FindCharactor(arg.iRaiserID);
                if (agent == null)
                {
                    return 0;
                }
                // SourceValue is not compared here; it names which dynamic attribute to read, and
                // the value read becomes the source.
                int iIndex = conditionData.SourceValue;
                int iValue = 0;
                agent.DynamicData.GetValue(iIndex, out iValue);
                return iValue;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.RaiserType)
            {
                return (int)source.staticData.RoleType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.RaiserMid)
            {
                return source.InstanceID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.RaiserTeamType)
            {
                return source.TeamID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.RaiserSpecialAttribute)
            {
                int iIndex = conditionData.SourceValue;
                int iValue = 0;
                source.DynamicData.GetValue(iIndex, out iValue);
                return iValue;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.HealType)
            {
                return arg.eHealType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.HealValue)
            {
                return arg.iHealValue;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.SourceType)
            {
                return arg.iSourceID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.RaiserBuffStackCount)
            {
                // SourceValue is reused as the buff ID, and the helper gives 0 when the character
                // has no such effect.
                return _GetCharactorBuffOverlay(source, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserBuffStackCount)
            {
                DynamicCharactor agent = DynamicCharactorMgr.GetInstance().FindCharactor(arg.iRaiserID);
                if (agent == null)
                {
                    return 0;
                }
                return _GetCharactorBuffOverlay(agent, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.RaiserTagStackOverlay)
            {
                // For tags, the helper gives -1 when the character has no matching tag, whereas a
                // missing looked-up character in the next branch gives 0.
                return _GetCharactorTagOverlay(source, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserTagStackOverlay)
            {
                DynamicCharactor agent = DynamicCharactorMgr.GetInstance().FindCharactor(arg.iRaiserID);
                if (agent == null)
                {
                    return 0;
                }
                return _GetCharactorTagOverlay(agent, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserDistance)
            {
                DynamicCharactor agent = DynamicCharactorMgr.GetInstance().FindCharactor(arg.iRaiserID);
                if (null == agent)
                {
                    return -1;
                }

                // Distance between the looked-up character and the sender, truncated toward zero
                // by the cast, so 3.7 units becomes 3.
                return (int)UnityEngine.Vector3.Distance(agent.transform.position, source.transform.position);
            }

            // The fallback resolves only PassedValue, returning SourceValue itself; every other
            // unhandled type gives -1.
            return _GetCommonSourcValue(conditionData, sender, args);
        }
    }
}
