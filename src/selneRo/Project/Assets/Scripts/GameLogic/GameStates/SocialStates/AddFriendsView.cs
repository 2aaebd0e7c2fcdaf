/*
 * The add-friends social view state. Enter raises the SocialStateEnter event with
 * SocialStateType.AddFriends.
 */
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStates.SocialStates
{
    class AddFriendsView:SocialBaseState
    {
        public override void Enter()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_SocialStateEnter, SocialStateType.AddFriends);
        }

        public override void Exit()
        {
            // The search list is cleared before the exit event is raised, so listeners reacting to
            // the exit already see it empty.
            FriendSystem.FriendSystem.Instance.ClearSearchList();
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_SocialStateExit, SocialStateType.AddFriends);
        }

        public override SocialStateType GetStateType()
        {
            return SocialStateType.AddFriends;
        }
    }
}
