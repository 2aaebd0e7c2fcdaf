/*
 * The friend-application social view state. Enter and Exit raise the SocialStateEnter and
 * SocialStateExit UI events with SocialStateType.ApplyFriends. SocialStateManager creates this
 * state for that type, caches it, and calls these hooks.
 */
using xGameUtility;
using selneRo.GameLogic.UILogic;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStates.SocialStates
{
    class ApplyFriendsView:SocialBaseState
    {
        public override void Enter()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_SocialStateEnter, SocialStateType.ApplyFriends);
        }

        public override void Exit()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_SocialStateExit, SocialStateType.ApplyFriends);
        }

        public override SocialStateType GetStateType()
        {
            return SocialStateType.ApplyFriends;
        }
    }
}
