namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    /// <summary>
    /// Masks a hero change sets on the two heroes: focusing the enemy view and keeping the dead
    /// from fading.
    /// </summary>
    [System.Flags]
    public enum ACTORSTATE_Masks
    {
        ACTORSTATE_FOCUSENEMYTVIEW = 1 << 0,
        ACTORSTATE_DEADFADEDISABLE = 1 << 1,
    }
}
