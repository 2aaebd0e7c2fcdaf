/*
 * The hero character-info view state. OnEnter and OnExit raise the CharInfoStateEnter and
 * CharInfoStateExit UI events with CharInfoStateType.Hero. UI listeners can tell which view
 * changed, because CharInfoStateManager.SetState triggers these hooks.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;

namespace selneRo.GameLogic.GameStates.CharInfoStates
{
    class CharInfoHeroView : CharInfoBaseState
    {
        public override CharInfoStateType GetStateType()
        {
            return CharInfoStateType.Hero;
        }

        public override void OnEnter()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_CharInfoStateEnter, CharInfoStateType.Hero);
        }

        public override void OnExit()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_CharInfoStateExit, CharInfoStateType.Hero);
        }
    }
}
