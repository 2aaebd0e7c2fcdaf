/*
 * Turns a death event into one integer for a trigger condition, chosen by SourceType. The sender
 * must be a DynamicCharactor and the args a DeadEventArgs, or -1 is returned. Defender values are
 * read from the dead sender itself. Attacker values come either from the args or, for self-define
 * values, overlays and distance, from a live lookup of iAttackActorID in DynamicCharactorMgr.
 * Unmatched source types go to the base class's common lookup with the original sender and args.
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
    /// Reads condition values for a death event. The sender is the dead character, so it serves
    /// directly as the defender with no id lookup.
    /// </summary>
    class CharactorDeadConditionProcesser : CharactorTirggerConditionProcesser
    {
        protected override int _GetSourceValue(TriggerConditionData conditionData, object sender, System.EventArgs args, DynamicCharactor context)
        {
            // The sender is checked before the args. Both checks must pass before any source type
            // gets a value, common ones included.
            DynamicCharactor disPlayCharactor = sender as DynamicCharactor;
            if (disPlayCharactor == null)
            {
                return -1;
            }
            var dd = args as DeadEventArgs;            
            if (dd == null)
            {
                return -1;
            }
            if (conditionData.SourceType == TriggerConditionSourceType.AttackerType)
            {
                // Attacker type, id and team come from the event args, so they remain readable
                // even when the attacker no longer exists.
                return dd.eAttackerType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerID)
            {
                return dd.iAttackActorID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerTeamID)
            {
                return dd.iAttackerTeam;
            }            
            else if (conditionData.SourceType == TriggerConditionSourceType.DefendType)
            {
                // The dead character's role type, id and team are read straight from the sender.
                // No lookup is needed, so these cannot fail once the sender cast has succeeded.
                return (int)disPlayCharactor.staticData.RoleType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DefendID)
            {
                return disPlayCharactor.InstanceID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DefenderTeamID)
            {
                return disPlayCharactor.TeamID;
            }            

            else if (conditionData.SourceType == TriggerConditionSourceType.DamageOriginID)
            {
                // Origin id and type come from the args. Damage-only sources such as
                // DamageRealValue, IsCritical and SourceFromType are not matched here and fall
                // through to the common lookup.
                return dd.iSourceID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DamageOriginType)
            {
                return (int)dd.eSourceType;
            }            

            else if (conditionData.SourceType == TriggerConditionSourceType.Attacker_SelfDefineValue)
            {
                //获取攻击者的属性值
                DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(dd.iAttackActorID);
                if(owner == null)
                {
                    return 0;
                }
                // SourceValue is the slot index into the attacker's dynamic data, and it is read
                // only after the attacker has been found.
                int valueIndex = conditionData.SourceValue;
                int value = 0;
                owner.DynamicData.GetValue(valueIndex, out value);
                return value;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.Defender_SelfDefineValue)
            {
                // Defender self-define values come from the dead sender's own dynamic data. Unlike
                // the attacker branch, this one has no 0 fallback for a missing character.
                int valueIndex = conditionData.SourceValue;
                int value = 0;
                disPlayCharactor.DynamicData.GetValue(valueIndex, out value);
                return value;
            }            
            else if(conditionData.SourceType == TriggerConditionSourceType.DefenderBuffOverlay)
            {
                // Defender overlays use the sender directly, so they never hit the 0 fallback for
                // a missing character.
                return _GetCharactorBuffOverlay(disPlayCharactor, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerBuffOverlay)
            {
                // Attacker overlays need a live lookup by id. If the attacker has been removed, 0
                // is returned, and a condition cannot tell that apart from a real count of 0.
                DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(dd.iAttackActorID);
                if (owner == null)
                {
                    return 0;
                }
                return _GetCharactorBuffOverlay(owner, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerTagOverlay)
            {
                // Tags follow the same pattern: SourceValue picks the tag, and a missing attacker
                // yields 0.
                DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(dd.iAttackActorID);
                if (owner == null)
                {
                    return 0;
                }
                return _GetCharactorTagOverlay(owner, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DefenderTagOverlay)
            {
                //获取防御者的属性值
                return _GetCharactorTagOverlay(disPlayCharactor, conditionData.SourceValue);
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.AttackerDefenderDistance)
            {
                // Only the attacker can be missing here; the dead sender was already checked, so
                // -1 means the attacker is gone.
                var attacker = DynamicCharactorMgr.GetInstance().FindCharactor(dd.iAttackActorID);
                if (attacker == null)
                {
                    return -1;
                }
                // The distance is measured to the dead character's current transform position and
                // truncated to an integer.
                return (int)(Vector3.Distance(attacker.transform.position, disPlayCharactor.transform.position));
            }

            // The original sender and args are passed on. Both have already passed the type checks
            // at the top of the method.
            return _GetCommonSourcValue(conditionData, sender, args);
        }

        public CharactorDeadConditionProcesser()
            : base()
        {
        }
    }
}
