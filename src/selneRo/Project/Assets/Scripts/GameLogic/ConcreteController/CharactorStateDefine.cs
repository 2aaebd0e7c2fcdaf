namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control). STATE_HOLD
    /// is the under-control flag. The other names have no such flag and get ids below that
    /// range, so reading them fails and setting them does nothing.
    /// </summary>
    public static class CharactorStateDefine
    {
        public const int CS_CAN_CHANGEENEMY = 3024;
        public const int CS_CAN_BETARGET = 3025;
        public const int STATE_HOLD = 3029;
        public const int STATE_INVINCIBLE = 1;
    }
}
