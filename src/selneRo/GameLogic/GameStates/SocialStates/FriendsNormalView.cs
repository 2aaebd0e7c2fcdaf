/*
 * The "Normal" social view state. Enter and Exit raise the UILogicEvent_SocialStateEnter and
 * UILogicEvent_SocialStateExit UI events with SocialStateType.Normal. SocialStateManager builds it
 * for that type, caches it, and calls these hooks when the social screen switches views.
 */
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameLogic.GameStates.SocialStates;

namespace selneRo.GameLogic.GameStates.SocialStates
{
    class FriendsNormalView : SocialBaseState
    {
        public override void Enter()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_SocialStateEnter, SocialStateType.Normal);
        }

        public override void Exit()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_SocialStateExit, SocialStateType.Normal);
        }

        public override SocialStateType GetStateType()
        {
            return SocialStateType.Normal;
        }
    }
}
