namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect
{
    /// <summary>
    /// Trigger types of the trigger buffs: the 1-based position of the highest set bit of the
    /// buff's BuffTriggerCheck. 1 to 4 are the defending side of damage and 6 to 9 the attacking
    /// side; the crit types close each side (5 and 10), the others follow.
    /// </summary>
    public static class STriggerTypeDefine
    {
        public const int DEF_AMY_CRIT = 5;
        public const int ATK_AMY_CRIT = 10;
        public const int ATK_AMY_BUFF = 11;
        public const int DEF_AMY_BUFF = 12;
        public const int ACTOR_LEVEL_UP = 13;
        public const int ON_KILL = 14;
        public const int ON_KILL_HERO = 15;
        public const int ON_KILL_TOWER = 16;
        public const int FM_HALO = 17;
        public const int FM_HALO_END = 18;
        public const int ON_SLEEP = 19;
        public const int ON_ATTACK = 20;
        public const int ON_START_ATTACK = 21;
    }
}
