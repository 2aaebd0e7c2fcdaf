/*
 * The message character-info view state, declared as CHarInfoMessageView. OnEnter and OnExit raise
 * the CharInfoStateEnter and CharInfoStateExit UI events with CharInfoStateType.Message.
 * CharInfoStateManager creates it for that type and calls these hooks when switching views.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;

namespace selneRo.GameLogic.GameStates.CharInfoStates
{
    class CHarInfoMessageView : CharInfoBaseState
    {
        public override CharInfoStateType GetStateType()
        {
            return CharInfoStateType.Message;
        }

        public override void OnEnter()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_CharInfoStateEnter, CharInfoStateType.Message);
        }

        public override void OnExit()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_CharInfoStateExit, CharInfoStateType.Message);
        }
    }
}
