namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.LevelBehaviour
{
    /// <summary>
    /// Bits of a character's visibility mask: bit 0 makes it seen by its friends.
    /// </summary>
    [System.Flags]
    public enum ActorVisibleMask
    {
        AVT_FRIEND = 1 << 0,
    }
}
