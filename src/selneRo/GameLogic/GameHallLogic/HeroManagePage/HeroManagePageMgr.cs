using xGameUtility;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using selneRo.GameLogic.Others.TalentSystem;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;

namespace selneRo.GameLogic.GameHallLogic.HeroManagePage
{
    /// <summary>
    /// The hero the hero manage screen shows, and what its header displays for a hero: name,
    /// rarity and star level.
    /// </summary>
    public class HeroManagePageMgr : TSingleton<HeroManagePageMgr>
    {
        private int mCurShowHeroID;

        public int CurShowHeroID
        {
            get { return mCurShowHeroID; }
        }

        public void SetShowHero(int heroId)
        {
            mCurShowHeroID = heroId;
        }

        /// <summary>
        /// Null for a hero the hero table does not hold. The rarity is the store's; a hero the
        /// store does not sell shows rarity 0.
        /// </summary>
        public HMHeroDisplayInfo GetHeroDisplayInfo(int heroId)
        {
            DynamicCharactorData heroData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(heroId);
            if (heroData == null)
            {
                return null;
            }
            HMHeroDisplayInfo info = new HMHeroDisplayInfo();
            info.heroName = heroData.Name;
            StoreItem storeItem = TSingleton<GameStoreDataManager>.GetInstance().GetStoreItemByTmplID(StoreItem.BelongingType.Hero, heroId);
            if (storeItem != null)
            {
                info.rareLevel = storeItem.RareLevel;
            }
            info.starNum = TSingleton<TalentSystem>.GetInstance().GetHeroStarLevel(heroId);
            return info;
        }
    }
}
