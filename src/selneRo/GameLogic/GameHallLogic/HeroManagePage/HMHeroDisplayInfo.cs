namespace selneRo.GameLogic.GameHallLogic.HeroManagePage
{
    /// <summary>
    /// What the hero manage screen's header shows for a hero; HeroManagePageMgr fills it.
    /// </summary>
    public class HMHeroDisplayInfo
    {
        public string heroName;
        public int rareLevel;
        public int starNum;
    }
}
