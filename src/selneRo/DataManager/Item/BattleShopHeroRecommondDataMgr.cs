/*
 * Builds the list of recommended item IDs for a hero on the current map from the battle shop show
 * lists; the singleton itself holds no state.
 */
using System.Collections.Generic;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using xGameUtility;

#region using


#endregion

namespace selneRo.DataManager.Item
{


    public class BattleShopHeroRecommondDataMgr : TSingleton<BattleShopHeroRecommondDataMgr>, System.IDisposable
    {
        public BattleShopHeroRecommondDataMgr()
        {
            _Init();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Reads the recommend-class show list for this hero on the map LevelInfoManager reports as
        /// current, and returns null when there is none.
        /// </summary>
        public IList<int> GetHeroRecommondItemList(int iHeroID, int iMapID, bool includeLittleItem)
        {
            BattleShowListData _dataManager = TSingleton<BattleShopShowListMgr>.GetInstance().GetMapBattleShowList(TSingleton<LevelInfoManager>.GetInstance().CurrentMapID).GetPrepareBattleShowListData(ShopItemData.ShopItemClass.ShopItemClass_Recommond, iHeroID);

            if (null == _dataManager)
            {
                return null;
            }

            List<int> IdList = new List<int>();
            // Null or empty lines are skipped. Example: lines [1,2,3] and [4] give 1,2,3,4 with
            // includeLittleItem and 3,4 without, since then only the last ID of each line is
            // taken.
            for (int i = 0; i < _dataManager.LineCount; i++)
            {
                if (null != _dataManager[i] && _dataManager[i].Count > 0)
                {
                    if (includeLittleItem)
                    {
                        for (int j = 0; j < _dataManager[i].Count; j++)
                        {
                            IdList.Add(_dataManager[i][j]);
                        }
                    }
                    else
                    {
                        int iItemID = _dataManager[i][_dataManager[i].Count - 1];
                        IdList.Add(iItemID);
                    }
                }
            }
            return IdList;
        }


        private bool _Init()
        {
            return true;
        }

    }



}
