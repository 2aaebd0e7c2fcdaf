/*
 * Supplies the source value for conditions on a hit event, where the event arguments must be a
 * DamageInfo that names an attacker and a defender by ID. Both characters are looked up through
 * DynamicCharactorMgr once, before the source type is examined. Each branch then reads the
 * attacker for Agent* types or the defender for HitTarget* types. The sender is not inspected and
 * is only passed on to the shared fallback, while damage type and damage ID come straight from the
 * DamageInfo.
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
    class CharactorHitTargetConditionProcesser : CharactorTirggerConditionProcesser
    {
        public CharactorHitTargetConditionProcesser()
        {

        }

        protected override int _GetSourceValue(TriggerConditionData conditionData, object sender, EventArgs args, Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor context)
        {
            // The sender is not cast or checked; only an argument that is not a DamageInfo
            // short-circuits to -1.
            DamageInfo info = args as DamageInfo;
            if (info == null)
            {
                return -1;
            }

            // Either lookup may return null, and each branch tests only the character it uses, so
            // a missing defender does not stop attacker-based types from resolving.
            DynamicCharactor source = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserType)
            {
                // Identity branches answer -1 for a missing character, whereas the attribute, buff
                // and tag branches below answer 0.
                return source != null ? (int)source.staticData.RoleType : -1;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserMid)
            {
                return source != null ? source.InstanceID : -1;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserTeamType)
            {
                return source != null ? source.TeamID : -1;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.HitTargetType)
            {
                return target != null ? (int)target.staticData.RoleType : -1;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.HitTargetMid)
            {
                return target != null ? target.InstanceID : -1;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.HitTargetTeamType)
            {
                return target != null ? target.TeamID : -1;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.HitDamageType)
            {
                // These two fields are read from the DamageInfo itself and need neither character
                // to exist.
                return (int)info.eSourceType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.HitDamageID)
            {
                return info.iSourceID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserSpecialAttribute)
            {
                if (source == null)
                {
                    return 0;
                }
                // SourceValue selects which dynamic attribute to read rather than being compared.
                int iIndex = conditionData.SourceValue;
                int iValue = 0;
                source.DynamicData.GetValue(iIndex, out iValue);
                return iValue;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.HitTargetSpecialAttribute)
            {
                if (target == null)
                {
                    return 0;
                }
                int iIndex = conditionData.SourceValue;
                int iValue = 0;
                target.DynamicData.GetValue(iIndex, out iValue);
                return iValue;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.HitTargetBuffStackCount)
            {
                if (target == null)
                {
                    return 0;
                }
                // SourceValue serves as the buff ID, and the helper yields the stack count of the
                // first matching effect or 0.
                return _GetCharactorBuffOverlay(target, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserBuffStackCount)
            {
                if (source == null)
                {
                    return 0;
                }
                return _GetCharactorBuffOverlay(source, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserTagStackOverlay)
            {
                if (source == null)
                {
                    return 0;
                }
                return _GetCharactorTagOverlay(source, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.HitTargetTagStackOverlay)
            {
                if (target == null)
                {
                    return 0;
                }
                // SourceValue serves as the tag ID; when the defender exists but lacks the tag,
                // the helper gives -1 rather than 0.
                return _GetCharactorTagOverlay(target, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AgentRaiserDistance)
            {
                // Both characters must exist; for example, an attacker at (0,0,0) and a defender
                // at (3,4,0) give a distance of 5, and fractions are dropped by the cast.
                if (source == null)
                {
                    return -1;
                }
                if (target == null)
                {
                    return -1;
                }

                return (int)UnityEngine.Vector3.Distance(source.transform.position, target.transform.position);
            }

            // Only PassedValue resolves here, to SourceValue; Raiser* types and any other unlisted
            // type give -1.
            return _GetCommonSourcValue(conditionData, sender, args);
        }
    }
}
