/*
 * Builds the list of hero ids the user can play, ordered by each hero's sequence id on the store
 * hero page. The getter rebuilds the list on every read until UpdateCurrentHeroList sets the
 * updated flag; from then on it returns the cached list until Dispose clears the flag.
 */
using System.Collections.Generic;
using System.Linq;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Utility;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    /*选英雄列表的存储器*/
    public class HeroListView
    {
        /*英雄选择中的使用的英雄ID列表*/
        private List<int> mCurrentHeroList = new List<int>();
        /*免费英雄的英雄ID*/
        private static int[] _FreeHeros = new int[] { 211, 214 };

        /*标志 列表是否被更新了*/
        private bool mUpdated;

        /*列表*/
        public List<int> SelectHeroList
        {
            get
            {
                // Rebuilding here does not set mUpdated, so each read rebuilds again until
                // UpdateCurrentHeroList is called.
                if (!mUpdated)
                    GetSortedHeros();
                return this.mCurrentHeroList;
            }
        }
        /*更新列表信息*/
        public void UpdateCurrentHeroList()
        {
            GetSortedHeros();
            mUpdated = true;    //标志列表已被更新
        }

        public void Dispose()
        {
            mUpdated = false;  //清除列表更新标志
        }

        /*获取列表信息*/
        private void GetSortedHeros()
        {
            this.mCurrentHeroList.Clear();
            //排序来源：商城页签
            //把英雄加入排序列表
            foreach (CharHeroData hero in TSingleton<UserData>.GetInstance().CanUseHeroList)
            {
                mCurrentHeroList.Add(hero.hero_id);
            }
            // List.Sort is not stable, so heroes with equal store sequence ids have no fixed order
            // between them.
            mCurrentHeroList.Sort(SortByStoreSequence);     //列表排序
        }
        /*按照商城的页签排序*/
        public static int SortByStoreSequence(int heroA, int heroB)
        {
            // Each comparison asks the store page for both heroes' sequence ids, and the lower id
            // sorts first.
            int storeHeroA = TSingleton<StoreLogic>.GetInstance().storeHeroPage.GetStoreSequenceID(heroA);
            int storeHeroB = TSingleton<StoreLogic>.GetInstance().storeHeroPage.GetStoreSequenceID(heroB);
            return storeHeroA.CompareTo(storeHeroB);
        }

        /*判断是否为免费英雄*/
        private static bool _IsFreeHero(int heroRoleId)
        {
            // A linear search of the fixed free-hero array using LINQ Contains.
            return _FreeHeros.Contains(heroRoleId);
        }
    }
}
