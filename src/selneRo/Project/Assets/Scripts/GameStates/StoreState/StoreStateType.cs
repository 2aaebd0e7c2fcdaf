/*
 * Store tabs: Default 0, Hero 1, then implicit values up to StoreState_Max at 6.
 */
#region


#endregion

namespace selneRo.Project.Assets.Scripts.GameStates.StoreState
{
    public enum StoreStateType
    {
        StoreState_Default = 0,
        StoreState_Hero = 1,
        StoreState_Equipment,
        StoreState_Package,
        StoreState_Prop,
        StoreState_Other,
        StoreState_Max,
    }
}
