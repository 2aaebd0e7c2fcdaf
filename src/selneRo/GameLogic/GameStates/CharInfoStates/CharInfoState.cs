/*
 * Character info screen states that hold no fields, so a UI listener tells them apart only by the
 * CharInfoStateType argument of the event. The two concrete states share the abstract base and
 * differ only in the type they report and pass.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;

namespace selneRo.GameLogic.GameStates.CharInfoStates
{
    /// <summary>
    /// Each state reports its type and raises the matching UI enter or exit event carrying that
    /// type.
    /// </summary>
    public abstract class CharInfoBaseState
    {
        /// <summary>
        /// Each subclass must return the same type that it passes in OnEnter and OnExit. The views
        /// keep the two in step by hand.
        /// </summary>
        public abstract CharInfoStateType GetStateType();
        public abstract void OnEnter();
        public abstract void OnExit();
    }

    /// <summary>
    /// A top-level class with no access modifier is internal, so only code in this assembly can
    /// create it.
    /// </summary>
    class CharInfoDecorationView: CharInfoBaseState
    {
        public override CharInfoStateType GetStateType()
        {
            return CharInfoStateType.Decoration;
        }

        /// <summary>
        /// Enter and exit raise different event IDs with the same type argument, so a listener
        /// needs both IDs to tell whether the view opened or closed.
        /// </summary>
        public override void OnEnter()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_CharInfoStateEnter, CharInfoStateType.Decoration);
        }

        public override void OnExit()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_CharInfoStateExit, CharInfoStateType.Decoration);
        }
    }

    class CharInfoDataView: CharInfoBaseState
    {
        public override CharInfoStateType GetStateType()
        {
            return CharInfoStateType.Data;
        }

        public override void OnEnter()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_CharInfoStateEnter, CharInfoStateType.Data);
        }

        public override void OnExit()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_CharInfoStateExit, CharInfoStateType.Data);
        }
    }
}
