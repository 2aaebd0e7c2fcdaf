/*
 * Social screen modes, explicitly numbered from Normal 0 to NearFriends 4.
 */
#region


#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStates.SocialStates
{
    public enum SocialStateType
    {
        Normal = 0,
        AddFriends = 1,
        ApplyFriends = 2,
        MyFriends = 3,
        NearFriends = 4,
    }
}
