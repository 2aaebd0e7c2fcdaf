/*
 * Evaluates one trigger condition for a character. Process asks the subclass for a source value
 * drawn from the event, resolves a target value from the condition data and the owning character,
 * and compares the two with the condition's operator. Subclasses override only _GetSourceValue and
 * reuse the protected helpers here for PassedValue, buff stack counts and tag stack counts. These
 * helpers query the buff and tag singleton managers by the character's InstanceID. Lookups that
 * fail produce sentinel values of -1 or 0, which are compared like any other integer.
 */
using System;
using System.Collections.Generic;
using xGameEngine.TriggerEvent;
using xGameData.TriggerEvent;
using static xGameData.TriggerEvent.TriggerDefine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using System.Collections;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.GameLogic.CharactorTriggerTag;

namespace selneRo.GameLogic.CharactorEventTrigger.ConcreteConditionProcesser
{
    abstract class CharactorTirggerConditionProcesser : IEventTriggerConditionProcesser<DynamicCharactor>
    {
        protected CharactorTirggerConditionProcesser()
        {

        }

        public bool Process(DynamicCharactor context, TriggerConditionData conditionData, object sender, EventArgs arg)
        {
            // Without an owning character no target can be resolved, so the condition is false
            // before either value is computed.
            if (context == null)
            {
                return false;
            }

            int iSourceValue = _GetSourceValue(conditionData, sender, arg, context);
            int iTargetValue = _GetTargetValue(context, conditionData, arg);
            // An operator not matched below leaves the result false; for example, Geater with
            // source 5 and target 3 gives true, while LessOrEqual gives false.
            bool bResult = false;
            if (conditionData.CompareType == TriggerConditionCompareType.Equal)
            {
                bResult = (iSourceValue == iTargetValue);
            }
            else if (conditionData.CompareType == TriggerConditionCompareType.NotEqual)
            {
                bResult = (iSourceValue != iTargetValue);
            }
            else if (conditionData.CompareType == TriggerConditionCompareType.Geater)
            {
                bResult = (iSourceValue > iTargetValue);
            }
            else if (conditionData.CompareType == TriggerConditionCompareType.GeaterOrEqual)
            {
                bResult = (iSourceValue >= iTargetValue);
            }
            else if (conditionData.CompareType == TriggerConditionCompareType.Less)
            {
                bResult = (iSourceValue < iTargetValue);
            }
            else if (conditionData.CompareType == TriggerConditionCompareType.LessOrEqual)
            {
                bResult = (iSourceValue <= iTargetValue);
            }

            return bResult;
        }

        virtual protected int _GetTargetValue(DynamicCharactor context, TriggerConditionData conditionData, EventArgs args)
        {
            // TriggerValue compares against the constant in TargetValue, and the Myself* types
            // read the owning character, with TargetValue reused as the attribute index, tag ID or
            // buff ID.
            if (conditionData.TargetType == TriggerConditionTargetType.TriggerValue)
            {
                return conditionData.TargetValue;
            }
            else if (conditionData.TargetType == TriggerConditionTargetType.MyselfMid)
            {
                return context.InstanceID;
            }
            else if (conditionData.TargetType == TriggerConditionTargetType.MyselfTeamType)
            {
                return context.TeamID;
            }
            else if (conditionData.TargetType == TriggerConditionTargetType.MyselfType)
            {
                return (int)context.staticData.RoleType;
            }
            else if (conditionData.TargetType == TriggerConditionTargetType.MyselfSpecialAttribute)
            {
                int iIndex = conditionData.TargetValue;
                int iValue = 0;
                context.DynamicData.GetValue(iIndex, out iValue);
                return iValue;
            }
            else if (conditionData.TargetType == TriggerConditionTargetType.MyselfTagStackCount)
            {
                return _GetCharactorTagOverlay(context, conditionData.TargetValue);
            }
            else if (conditionData.TargetType == TriggerConditionTargetType.MyselfBuffStackCount)
            {
                return _GetCharactorBuffOverlay(context, conditionData.TargetValue);
            }

            // Unlisted target types give -1, so Geater with a source of 0 is then true.
            return -1;
        }

        abstract protected int _GetSourceValue(TriggerConditionData conditionData, object raiser, EventArgs args, DynamicCharactor context);
        protected int _GetCommonSourcValue(TriggerConditionData conditionData, object raiser, EventArgs args)
        {
            // Shared fallback for every subclass: PassedValue makes the configured SourceValue
            // itself the source.
            if (conditionData.SourceType == TriggerConditionSourceType.PassedValue)
            {
                return conditionData.SourceValue;
            }

            return -1;
        }

        protected int _GetCharactorBuffOverlay(DynamicCharactor charactor, int buffID)
        {
            // Asks the buff manager for this character's effects with the given ID; a null
            // enumerator means none and yields 0.
            IEnumerator e = TSingleton<CharactorBuffActionMgr>.GetInstance().GetCharactorEffectByID(charactor.InstanceID, buffID);
            if (e == null)
            {
                return 0;
            }

            // Only the first enumerated effect is read, because the loop returns on its first
            // pass, and an empty enumeration falls through to 0.
            while (e.MoveNext())
            {
                DynamicActorBuff buff = e.Current as DynamicActorBuff;
                return buff.Overlay;
            }

            return 0;
        }

        protected int _GetCharactorTagOverlay(DynamicCharactor charactor, int tagID)
        {
            // Finds the character's tag whose data ID equals tagID and returns its current
            // overlap; with no match the result is -1, unlike the buff helper's 0.
            CharactorTagActor actor = TSingleton<CharactorTagManager>.GetInstance().GetActorTagByFilter(charactor.InstanceID, (tag)=>
                { return tag.Data.ID == tagID;});
            if (actor != null)
            {
                return actor.CurrentOverlap;
            }

            return -1;
        }
    }
}
