/*
 * Supplies condition source values for triggers whose args are AIDestoryInfo, reading them from
 * the sender character or from the args. If either object has the wrong type, -1 is returned
 * before the source type is even checked.
 */
using UnityEngine;
using System;
using selneRo;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.TriggerEvent;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.GameLogic.CharactorEventTrigger.ConcreteConditionProcesser
{
    class AIDestoryCondProcesser : CharactorTirggerConditionProcesser
    {
        protected override int _GetSourceValue(TriggerConditionData conditionData, object sender, System.EventArgs args, DynamicCharactor context)
        {
            var disPlayCharactor =  sender as DynamicCharactor;
            if (disPlayCharactor == null)
            {
                // -1 stands in for a value whenever sender is not a DynamicCharactor, whatever
                // source type the condition asks for.
                return -1;
            }
            var dd = args as AIDestoryInfo;
            if (dd == null)
            {
                return -1;
            }
            // SourceType yields the character's static RoleType as an int, and DestoryAIRoleID
            // comes from the args rather than from the character.
            if (conditionData.SourceType == TriggerConditionSourceType.SourceType)
            {
                return (int)(disPlayCharactor).staticData.RoleType;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DisPlayCharactorID)
            {
                return disPlayCharactor.InstanceID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DisPlayCharactor_TeamID)
            {
                return disPlayCharactor.TeamID;
            }
            else if (conditionData.SourceType == TriggerConditionSourceType.DestoryAIRoleID)
            {
                return dd.AIRoleID;
            }
            // Any other source type is handed to the base class's common lookup with the original
            // sender and args.
            return _GetCommonSourcValue(conditionData, sender, args);
        }

        public AIDestoryCondProcesser()
            : base()
        {
        }
    }
}
