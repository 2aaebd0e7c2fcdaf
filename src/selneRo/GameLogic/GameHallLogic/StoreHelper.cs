/*
 * Store helpers based on server time and item data. Two formatters turn the time left before an
 * end time into text built from UI string IDs. HasExpire gives the same expiry test as a bool. Two
 * checks decide whether an item needs a hero bought first and whether it should show as owned.
 * Every time method measures from ServerTime.CurServerTime with the same Ticks test, so all three
 * agree on the moment an offer ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.DataManager;
using selneRo.DataManager.HeroSkins;
using selneRo.DataManager.UIString;
using selneRo.DataManager.WeaponData;
using selneRo.GameLogic.Others.CloudSystem;
using selneRo.GameLogic.Store;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.Prop;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.GameHallLogic
{
    /// <summary>
    /// 商城辅助功能
    /// </summary>
    public class StoreHelper
    {
        /// <summary>
        /// 获取限时英雄购买剩余时间字符串
        /// </summary>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static string GetBuyRemainTimeString(DateTime endTime)
        {
            // This is negative once endTime has passed, and TimeSpan components then carry the
            // sign, which is why Ticks is tested before any unit.
            TimeSpan span = endTime - ServerTime.CurServerTime;
            // A zero or negative remaining time shows the expired text.
            if (span.Ticks > 0)
            {
                // The unit is chosen by the largest non-zero component. Days counts whole days, so
                // Hours stays within 0 to 23.
                if (span.Days > 0)
                {
                    // For example, 1 day 2 h 3 min 4 s gives 1, string 282, 2, string 283, a line
                    // break, then 03, string 284, 04, string 285. Only minutes and seconds are
                    // zero-padded.
                    return String.Format("{0}{1}", span.Days, TSingleton<UIStringDataManager>.GetInstance().GetString(282))
                           + String.Format("{0}{1}", span.Hours, TSingleton<UIStringDataManager>.GetInstance().GetString(283))
                           + "\n" + String.Format("{0}{1}", span.Minutes.ToString("D2"), TSingleton<UIStringDataManager>.GetInstance().GetString(284))
                           + String.Format("{0}{1}", span.Seconds.ToString("D2"), TSingleton<UIStringDataManager>.GetInstance().GetString(285));
                }
                else if (span.Hours > 0)
                {
                    // This branch has no line break, so 2 h 5 min 9 s gives 2, string 283, 05,
                    // string 284, 09, string 285 on one line.
                    return String.Format("{0}{1}", span.Hours, TSingleton<UIStringDataManager>.GetInstance().GetString(283))
                           + String.Format("{0}{1}", span.Minutes.ToString("D2"), TSingleton<UIStringDataManager>.GetInstance().GetString(284))
                           + String.Format("{0}{1}", span.Seconds.ToString("D2"), TSingleton<UIStringDataManager>.GetInstance().GetString(285));
                }
                else if (span.Minutes > 0)
                {
                    return String.Format("{0}{1}", span.Minutes.ToString("D2"), TSingleton<UIStringDataManager>.GetInstance().GetString(284))
                           + String.Format("{0}{1}", span.Seconds.ToString("D2"), TSingleton<UIStringDataManager>.GetInstance().GetString(285));
                }
                else
                {
                    // This is also reached for spans under one second, so 0.4 s left shows 00 with
                    // string 285 rather than the expired text.
                    return String.Format("{0}{1}", span.Seconds.ToString("D2"), TSingleton<UIStringDataManager>.GetInstance().GetString(285));
                }
            }

            return "已过期";
        }

        /// <summary>
        /// Shows only the largest unit, after prefix string 371, for example 2 days or 05 minutes.
        /// </summary>
        public static string GetBuyRemainTimeString2(DateTime endTime)
        {
            // Lower units are dropped, not rounded, so 1 day 23 h shows 1 with string 282.
            TimeSpan span = endTime - ServerTime.CurServerTime;
            if (span.Ticks > 0)
            {
                if (span.Days > 0)
                {
                    return String.Format("{0}{1}{2}", TSingleton<UIStringDataManager>.GetInstance().GetString(371), span.Days, TSingleton<UIStringDataManager>.GetInstance().GetString(282));
                }
                else if (span.Hours > 0)
                {
                    return String.Format("{0}{1}{2}", TSingleton<UIStringDataManager>.GetInstance().GetString(371), span.Hours, TSingleton<UIStringDataManager>.GetInstance().GetString(283));
                }
                else if (span.Minutes > 0)
                {
                    return String.Format("{0}{1}{2}", TSingleton<UIStringDataManager>.GetInstance().GetString(371), span.Minutes.ToString("D2"), TSingleton<UIStringDataManager>.GetInstance().GetString(284));
                }
                else
                {
                    // A span of 0.4 s still counts as positive here and shows string 371, then 00,
                    // then string 285.
                    return String.Format("{0}{1}{2}", TSingleton<UIStringDataManager>.GetInstance().GetString(371), span.Seconds.ToString("D2"), TSingleton<UIStringDataManager>.GetInstance().GetString(285));
                }
            }

            return "已过期";
        }

        /// <summary>
        /// 判断是否已经过期
        /// </summary>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static bool HasExpire(DateTime endTime)
        {
            // At exactly endTime the span is zero, so the item already counts as expired, the same
            // moment the formatters switch to the expired text.
            TimeSpan span = endTime - ServerTime.CurServerTime;
            if (span.Ticks > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查购买物品是否需要购买对应英雄。皮肤、
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public static bool CheckNeedBuyHero(StoreItem.BelongingType itemType, int itemID)
        {
            // Only skins and weapons can need a hero. Every other type falls through to false at
            // the end.
            if (itemType == StoreItem.BelongingType.Skin)
            {
                HeroSkinsData skinDataBase = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(itemID);
                // An unknown skin ID is not treated as needing a hero.
                if(null == skinDataBase)
                {
                    return false;
                }
                //1代表该皮肤是基础皮肤无需单独购买。
                if (skinDataBase.SkinType == 1) 
                {
                    return false;
                }

                // Only the skin's own hero decides, and owning other heroes does not matter.
                int heroRoleId = skinDataBase.HeroID;
                bool has = TSingleton<UserItemOwnStateMgr>.GetInstance().GetItemOwnState(StoreItem.BelongingType.Hero, heroRoleId);
                
                return !has;
            }
            else if (itemType == StoreItem.BelongingType.Weapon)
            {
                // 武器由多个英雄能用--每个英雄属性不一样
                List<int> listHero = WeaponHelper.GetWeaponCanUseHeroList(itemID);
                // If the hero list is empty, the loop is skipped and buying the hero is required.
                if(null == listHero)
                {
                    // A null list, unlike an empty one, means no hero is needed.
                    return false;
                }

                // Owning any one listed hero is enough. For example, with heroes 5 and 8 listed
                // and only 8 owned, the second pass returns false.
                for(int i = 0; i < listHero.Count; ++i)
                {
                    bool has = TSingleton<UserItemOwnStateMgr>.GetInstance().GetItemOwnState(StoreItem.BelongingType.Hero, listHero[i]);
                    if (has)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 检查是否显示已拥有
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public static bool CheckShowOwned(StoreItem.BelongingType itemType, int itemID)
        {
            // 永久物品--显示已拥有
            bool bOverlap = GamePropHelper.Instance.IsOverlappedItem(itemType);
            // When IsOverlappedItem is true the result is false without consulting
            // TimeLimitItemMgr, so it depends only on itemType, not itemID.
            if (!bOverlap)
            {
                bool bInPermant = TSingleton<TimeLimitItemMgr>.GetInstance().IsPermanentItem(itemType, itemID);
                return bInPermant;
            }

            return false;
        }
    }
}
