/*
 * The near-friends social view state. Enter and Exit raise the SocialStateEnter and
 * SocialStateExit UI events with SocialStateType.NearFriends. SocialStateManager does not cache
 * this state: it creates a new instance each time that type is looked up.
 */
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameLogic.GameStates.SocialStates;

namespace selneRo.GameLogic.GameStates.SocialStates
{
    class NearFriendsView : SocialBaseState
    {
        public override void Enter()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_SocialStateEnter, SocialStateType.NearFriends);
        }

        public override void Exit()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_SocialStateExit, SocialStateType.NearFriends);
        }

        public override SocialStateType GetStateType()
        {
            return SocialStateType.NearFriends;
        }
    }
}
