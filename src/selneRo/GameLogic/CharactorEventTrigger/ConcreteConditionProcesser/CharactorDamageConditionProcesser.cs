/*
 * Turns a damage event into one integer for a trigger condition, chosen by SourceType. Only the
 * args are type-checked. The sender is never inspected and is passed unchanged to the common
 * lookup for any source type not matched here. Fixed fields of DamageInfo are returned directly.
 * Self-define values, buff and tag overlays and the attacker-defender distance look up the
 * attacker or defender by id in DynamicCharactorMgr at the time of the call.
 */
using UnityEngine;
using System;
using selneRo;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.TriggerEvent;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.GameLogic.CharactorEventTrigger.ConcreteConditionProcesser
{
    /// <summary>
    /// Reads condition values from DamageInfo. Most values come straight from the args; only the
    /// self-define, overlay and distance sources look up live characters by id.
    /// </summary>
    class CharactorDamageConditionProcesser : CharactorTirggerConditionProcesser
    {
        protected override int _GetSourceValue(TriggerConditionData conditionData, object sender, System.EventArgs args, DynamicCharactor context)
        {
            // If the args are null or of another type, every source type returns -1, including the
            // common ones handled by the base class.
            DamageInfo damageArg = args as DamageInfo;
            if (damageArg == null)
            {
                return -1;
            }
            // The type, id and team of both sides are read from the args, so they stay available
            // even after those characters have been removed from the manager.
            if (conditionData.SourceType == TriggerConditionSourceType.AttackerType)
            {
                return damageArg.eAttackerType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerID)
            {
                return damageArg.iAttackID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerTeamID)
            {
                return damageArg.iAttackTeamID;
            }            
            else if (conditionData.SourceType == TriggerConditionSourceType.DefendType)
            {
                return damageArg.eDefencerType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DefendID)
            {
                return damageArg.iDefencerID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DefenderTeamID)
            {
                return damageArg.iDefencerTeamID;
            }            
            else if (conditionData.SourceType == TriggerConditionSourceType.DamageOriginID)
            {
                return damageArg.iSourceID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DamageOriginType)
            {
                // Enum-typed fields are cast to int so they can be compared with the condition's
                // integer values. eSourceIDType below is converted the same way.
                return (int)damageArg.eSourceType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DamageRealValue)
            {
                // iDamage is returned as stored in the args, with no rounding or clamping here.
                return damageArg.iDamage;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.IsCritical)
            {
                // Critical is encoded as 1 or 0 so it can be compared like any other integer.
                return damageArg.bCritical ? 1:0;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.SourceFromType)
            {
                return (int)damageArg.eSourceIDType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.Attacker_SelfDefineValue)
            {
                //获取攻击者的属性值
                DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(damageArg.iAttackID);
                // A vanished attacker yields 0 rather than -1, so a condition comparing against 0
                // will match a missing character; the same holds for the other lookups returning
                // 0.
                if (owner == null)
                {
                    return 0;
                }
                // SourceValue selects which slot of the character's dynamic data to read. It is an
                // index, not a threshold, and both self-define branches use it this way.
                int valueIndex = conditionData.SourceValue;
                int value = 0;
                owner.DynamicData.GetValue(valueIndex, out value);
                return value;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.Defender_SelfDefineValue)
            {
                //获取防御者的属性值
                DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(damageArg.iDefencerID);
                if (owner == null)
                {
                    return 0;
                }
                int valueIndex = conditionData.SourceValue;
                int value = 0;
                owner.DynamicData.GetValue(valueIndex, out value);
                return value;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DefenderBuffOverlay)
            {
                //获取防御者的属性值
                DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(damageArg.iDefencerID);
                if (owner == null)
                {
                    return 0;
                }                
                // For overlay sources, SourceValue names the buff whose overlay is counted. The
                // defender's id decides whose buffs are read.
                return _GetCharactorBuffOverlay(owner, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerBuffOverlay)
            {
                // This is the same lookup as the defender branch but by attacker id. The attacker
                // and defender branches differ only in which id from the args they use.
                DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(damageArg.iAttackID);
                if (owner == null)
                {
                    return 0;
                }
                return _GetCharactorBuffOverlay(owner, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerTagOverlay)
            {
                DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(damageArg.iAttackID);
                if (owner == null)
                {
                    return 0;
                }
                // Tag overlays follow the buff pattern, with SourceValue selecting a tag instead
                // of a buff.
                return _GetCharactorTagOverlay(owner, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DefenderTagOverlay)
            {
                //获取防御者的属性值
                DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(damageArg.iDefencerID);
                if (owner == null)
                {
                    return 0;
                }
                return _GetCharactorTagOverlay(owner, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerDefenderDistance)
            {
                // Distance returns -1 when either side is gone, which keeps it apart from a true
                // distance of 0.
                var attacker = DynamicCharactorMgr.GetInstance().FindCharactor(damageArg.iAttackID);
                if (attacker == null)
                {
                    return -1;
                }
                // The defender is looked up only after the attacker is found, so a missing
                // attacker returns -1 without a second lookup.
                var defencer = DynamicCharactorMgr.GetInstance().FindCharactor(damageArg.iDefencerID);
                if (defencer == null)
                {
                    return -1;
                }
                // The distance is truncated, not rounded: 4.99 world units becomes 4.
                return (int)(Vector3.Distance(attacker.transform.position, defencer.transform.position));
            }            

            // The sender goes to the common lookup exactly as received, because this method never
            // casts or checks it.
            return _GetCommonSourcValue(conditionData, sender, args);
        }

        public CharactorDamageConditionProcesser()
            : base()
        {
        }
    }
}
