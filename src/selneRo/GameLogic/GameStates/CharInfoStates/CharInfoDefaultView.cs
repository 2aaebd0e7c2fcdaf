/*
 * The default character-info view state. OnEnter and OnExit raise the
 * UILogicEvent_CharInfoStateEnter and UILogicEvent_CharInfoStateExit UI events tagged with
 * CharInfoStateType.Default. CharInfoStateManager.SetState calls these hooks when this view
 * becomes current or stops being current.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;

namespace selneRo.GameLogic.GameStates.CharInfoStates
{
    class CharInfoDefaultView : CharInfoBaseState
    {
        public override CharInfoStateType GetStateType()
        {
            return CharInfoStateType.Default;
        }

        public override void OnEnter()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_CharInfoStateEnter, CharInfoStateType.Default);
        }

        public override void OnExit()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_CharInfoStateExit, CharInfoStateType.Default);
        }
    }
}
