/*
 * Area effect kinds numbered 1 to 4, so 0 matches none.
 */
#region


#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
    public enum AROUNDEFFECT
    {
        NULL_EFFECT = 1,
        SAFE_EFFECT,
        WARN_EFFECT,
        DAM_EFFECT
    }
}
