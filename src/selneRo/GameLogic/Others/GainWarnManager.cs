/*
 * Keeps boolean notifier flags for the red dots on the gem, gem equip, talent, store and store
 * hero screens, plus a list of hero IDs that gained a talent. DealGainByTreasure looks up each
 * gained prop ID in the battle prop data and raises the flags for its class. The Cancel methods
 * lower the flags again. Every flag starts false in the constructor, and Dispose resets the flags
 * and drops their listeners.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using selneRo;
using selneRo.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp;

namespace selneRo.GameLogic.Others
{

    /// <summary>
    /// 各系统红点提示管理
    /// </summary>
    public class GainWarnManager : TSingleton<GainWarnManager>, IDisposable
    {

        /// <summary>
        /// 符文
        /// </summary>
        public TSimpleNotifier<bool> GemWarn;
        /// <summary>
        /// 符文装备
        /// </summary>
        public TSimpleNotifier<bool> GemEquipWarn;
        /// <summary>
        /// 天赋
        /// </summary>
        public TSimpleNotifier<bool> TalentWarn;
        /// <summary>
        /// 商城
        /// </summary>
        public TSimpleNotifier<bool> StoreWarn;
        /// <summary>
        /// 商城英雄
        /// </summary>
        public TSimpleNotifier<bool> StoreHeroWarn;

        /// <summary>
        /// 有新天赋的英雄列表
        /// </summary>
        private List<int> mHeroTalentList = new List<int>();

        public GainWarnManager()
        {
            GemWarn = new TSimpleNotifier<bool>(false);
            GemEquipWarn = new TSimpleNotifier<bool>(false);
            TalentWarn = new TSimpleNotifier<bool>(false);
            StoreWarn = new TSimpleNotifier<bool>(false);
            StoreHeroWarn = new TSimpleNotifier<bool>(false);
        }

        /// <summary>
        /// Returns a read-only wrapper, so callers can read the hero IDs but only RemoveHeroTalent
        /// and ClearHeroTalentList change them.
        /// </summary>
        public IList<int> HeroTalentList
        {
            get { return mHeroTalentList.AsReadOnly(); }
        }



        /// <summary>
        /// A null list does nothing, and IDs with no battle prop data are skipped. A talent prop
        /// also records its UserHero once, so gaining two talents for hero 3 leaves the list as
        /// [3].
        /// </summary>
        public void DealGainByTreasure(List<int> gainList)
        {
            if (gainList == null)
                return;

            for (int i = 0, count = gainList.Count; i < count; i++)
            {
                int id = gainList[i];
                BattleProp itemData = TSingleton<BattlePropManager>.GetInstance().GetData(id);
                if (itemData != null)
                {
                    PropClassType type = itemData.ClassType;
                    _InitSetGainWarnState(type);
                    if(type == PropClassType.Talent)
                    {
                        int heroId = itemData.UserHero;
                        if(!mHeroTalentList.Contains(heroId))
                        {
                            mHeroTalentList.Add(heroId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inscription props raise both gem flags, hero props raise both store flags and talent
        /// props raise the talent flag. Any other class type changes nothing.
        /// </summary>
        private void _InitSetGainWarnState(PropClassType itemType)
        {
            if (itemType == PropClassType.Inscription)
            {
                // Each flag is written only while it is still false, so repeated gains never
                // reassign a flag that is already raised.
                if (!GemWarn.Value)
                    GemWarn.Value = true;
                if(!GemEquipWarn.Value)
                    GemEquipWarn.Value = true;
            }
            else if(itemType == PropClassType.Hero)
            {
                if(!StoreWarn.Value)
                    StoreWarn.Value = true;
                if(!StoreHeroWarn.Value)
                    StoreHeroWarn.Value = true;
            }
            else if(itemType == PropClassType.Talent)
            {
                if(!TalentWarn.Value)
                    TalentWarn.Value = true;
            }
        }


        /// <summary>
        /// 符文红点消失
        /// </summary>
        public void CancelGemWarn()
        {
            if(GemWarn.Value)
                GemWarn.Value = false;
        }

        public void CancelGemEquipWarn()
        {
            if (GemEquipWarn.Value)
                GemEquipWarn.Value = false;
        }

        public void CancelStoreWarn()
        {
            if(StoreWarn.Value)
                StoreWarn.Value = false;
        }

        public void CancelTalentWarn()
        {
            if(TalentWarn.Value)
                TalentWarn.Value = false;
        }

        /// <summary>
        /// Leaving the store hero view also clears the store flag. CancelStoreWarn, by contrast,
        /// leaves StoreHeroWarn raised.
        /// </summary>
        public void CancelStoreHeroWarn()
        {
            if(StoreHeroWarn.Value)
                StoreHeroWarn.Value = false;

            if (StoreWarn.Value)
                StoreWarn.Value = false;
        }

        public void RemoveHeroTalent(int heroId)
        {
            // Unknown hero IDs are ignored.
            if (mHeroTalentList.Contains(heroId))
                mHeroTalentList.Remove(heroId);
        }

        public void ClearHeroTalentList()
        {
            mHeroTalentList.Clear();
        }


        public void Dispose()
        {
            mHeroTalentList.Clear();

            // Each flag is reset while its listeners are still attached, and only then are the
            // listeners removed.
            GemWarn.Value = false;
            GemWarn.RemoveAllListener();

            GemEquipWarn.Value = false;
            GemEquipWarn.RemoveAllListener();

            StoreWarn.Value = false;
            StoreWarn.RemoveAllListener();

            TalentWarn.Value = false;
            TalentWarn.RemoveAllListener();

            StoreHeroWarn.Value = false;
            StoreHeroWarn.RemoveAllListener();
        }
    }
}
