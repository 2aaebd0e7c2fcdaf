/*
 * Declares the abstract set of requests a combat mode must handle: picking up drops, trading with
 * the in-battle shop, and using items from a bag. It also provides a shared drop-box roll for
 * those modes. The roll is a lazy iterator: callers drive it with MoveNext and collect each
 * yielded box entry, so no item is chosen until enumeration runs.
 */
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.Prop;
using System.Collections;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat.EventProcesser
{
    public abstract class BaseEventProcesser
    {
        public abstract bool RequestPickItem(DynamicCharactor pickActor, DynamicCharactor dropActor);

        public abstract bool RequestPickItem(DynamicCharactor pickActor, int dorpID);

        public abstract bool RequestBuyBattleShopItem(DynamicCharactor pickActor, int item_modelId);

        public abstract bool CheckBuyBattleShopItem(DynamicCharactor pickActor, int item_modelId);

        public abstract bool RequestSellBattleShopItem(DynamicCharactor pickActor, int backpackIndex);

        public abstract bool RequestUseItem(DynamicCharactor userActor, int type, int index, short param1, short param2);

        public abstract PropUseSkillHelper.UseSkillCheck CanUseItemSkill(DynamicCharactor userActor, int type, int index, short param1, short param2);

        /// <summary>
        /// Rolls the box found by iDropBoxID and yields the chosen BoxItemData entries. An unknown
        /// box, or a box of any other ratio type, yields nothing.
        /// </summary>
        protected virtual IEnumerator _SelectItems(int iDropBoxID)
        {
            var data = TSingleton<BoxDataManager>.GetInstance().GetData(iDropBoxID);
            if (data == null)
            {
                //error no found boxid
                yield break;
            }

            // Mutex boxes yield at most one entry, picked by relative weight against running
            // cumulative bounds. Example: ratios 1 and 3 give a total of 4 and bounds of 0.25 and
            // 1.0, so a roll of 0.3 misses the first entry and yields the second.
            if (data.RatioType == EBoxRatioType.Mutex)
            {
                float fTotalWeight = 0;
                var iItemCount = data.ItemCount;
                for (int iIndex = 0; iIndex < iItemCount; ++iIndex)
                {
                    fTotalWeight += data[iIndex].Ratio;
                }
                float fRandom = Random.Range(0f, 1f);
                float fInitRation = 0f;
                for (int iIndex = 0; iIndex < iItemCount; ++iIndex)
                {
                    float fRatio = data[iIndex].Ratio / fTotalWeight + fInitRation;
                    if (fRandom < fRatio)
                    {
                        yield return data[iIndex];
                        yield break;
                    }
                    fInitRation = fRatio;
                }
            }
            else if (data.RatioType == EBoxRatioType.Independence)
            {
                // Independence boxes roll every entry on its own and read Ratio as parts per
                // thousand. Ratio 250 gives that entry a 25% chance, and any number of entries,
                // including none, may come out.
                var iItemCount = data.ItemCount;
                for (int iIndex = 0; iIndex < iItemCount; ++iIndex)
                {
                    float fItemRatio = data[iIndex].Ratio / 1000f;
                    float fRandom = Random.Range(0f, 1f);
                    if (fRandom <= fItemRatio)
                    {
                        yield return data[iIndex];
                    }
                }
            }

            yield break;
        }
    }
}
