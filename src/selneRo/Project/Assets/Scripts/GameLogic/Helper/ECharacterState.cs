namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 may move (stuns
    /// clear it), 3023 moved by force (starts false; a unit so moved keeps its facing), 3003
    /// attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden, 3020 attack
    /// forbidden (a tower clears it before it attacks), 3022 turning (stuns clear it), 3024
    /// switching target by itself, 3025 can be targeted, 3027 acting (the FSM changes action only
    /// while it is set), 3029 under control).  The other
    /// names have no such flag and get ids below that range, so reading them fails and setting
    /// them does nothing.
    /// </summary>
    public enum ECharacterState
    {
        CHARACTERSTATE_MOVING = 3023,
        CHARACTERSTATE_CANROTATION = 3022,
        CHARACTERSTATE_CANATTACK = 3020,
        CHARACTERSTATE_CANBEATTACK = 3011,
        CHARACTERSTATE_ALIVE = 3027,
        CHARACTERSTATE_MISS = 1,
        CHARACTERSTATE_BEDAMAGE,
    }
}
