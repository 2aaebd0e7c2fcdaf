/*
 * Describes a gem item from static data: name, icon, colour type, level, next level item and the
 * stat it grants. Init reads the battle prop row for level, type, icon and name. It reads
 * GemSystem's data manager for the next level item ID, so that manager must be loaded first.
 * GemItemMgr.GetItemInfo caches one instance per item ID.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow;
using xGameUtility;
using selneRo.DataManager.Gem;

namespace selneRo.GameLogic.Others.GemSystem
{
    public class GemItemInfo
    {
        public enum GemType
        {
            Red = 1,
            Blue = 2,
            Green = 3,
            Purple = 4,
            /// <summary>
            /// The spelling the gem list uses.
            /// </summary>
            GemType_Red = Red,
        }

        /// <summary>
        /// Level at which a gem counts as max level, e.g. level 5 gives isMaxLevel true and level 4
        /// gives false.
        /// </summary>
        public const int MAX_GEM_LEVEL = 5;

        public GemItemInfo(int itemId)
        {
            itemID = itemId;
            Init();
        }

        public int itemID
        {
            get;
            private set;
        }

        public string name
        {
            get;
            private set;
        }

        public string icon
        {
            get;
            private set;
        }

        public GemType type
        {
            get;
            private set;
        }

        public int level
        {
            get;
            private set;
        }

        public int nextLevelItemID
        {
            get;
            private set;
        }

        public bool isMaxLevel
        {
            get;
            private set;
        }

        private GemAttributeInfo mAttrInfo;
        public GemAttributeInfo attributeInfo
        {
            get
            {
                return mAttrInfo;
            }
        }

        private void Init()
        {
            // The attribute info is built even when no battle prop row exists, so attributeInfo is
            // never null.
            mAttrInfo = new GemAttributeInfo(itemID);
            BattleProp itemData = TSingleton<BattlePropManager>.GetInstance().GetData(itemID);
            if (itemData != null)
            {
                level = itemData.SpellLevel;
                // The SubClass number is cast straight to GemType, e.g. 2 gives Blue.
                type = (GemType)(itemData.SubClass);
                icon = itemData.Icon;
                name = itemData.Name;
                isMaxLevel = (level == MAX_GEM_LEVEL);

                GemData gemData = TSingleton<GemSystem>.GetInstance().dataMgr.GetGemData(itemID);
                if (gemData != null)
                {
                    // Without a gem row, nextLevelItemID stays 0.
                    nextLevelItemID = gemData.nextLevelItemID;
                }
            }
        }
    }
}
