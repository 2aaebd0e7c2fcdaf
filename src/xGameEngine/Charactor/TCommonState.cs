using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace xGameEngine.Charactor
{
    /// <summary>
    /// State flag ids the AI halo controllers read and set on a character: whether it is alive,
    /// and whether it may move; the same flags as ECharacterState's.
    /// </summary>
    public static class TCommonState
    {
        public const int STATE_ALIVE = (int)ECharacterState.CHARACTERSTATE_ALIVE;
        public const int STATE_SHIFTABLE = 3001;
    }
}
