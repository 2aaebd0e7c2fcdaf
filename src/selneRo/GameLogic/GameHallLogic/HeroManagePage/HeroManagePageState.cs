namespace selneRo.GameLogic.GameHallLogic.HeroManagePage
{
    /// <summary>
    /// Pages of the hero manage screen; the left button named "0" opens page 1 (Rune).
    /// </summary>
    public enum HeroManagePageState
    {
        Default,
        Rune,
        Talent,
        Weapon,
        Skill,
        Skin,
    }
}
