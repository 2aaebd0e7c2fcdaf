namespace selneRo.GameLogic.GameHallLogic.HeroManagePage
{
    /// <summary>
    /// What the hero manage screen shows of a hero: its name, rarity and star level.
    /// </summary>
    public class HMHeroDisplayInfo
    {
        public string heroName = string.Empty;
        public int rareLevel;
        public int starNum;
    }
}
