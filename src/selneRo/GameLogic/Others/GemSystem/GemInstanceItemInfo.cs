/*
 * Represents one owned gem: its server instance ID, the item ID it is an instance of, and its type
 * taken from the battle prop SubClass. It also lists the gem pages it is equipped on. Adding or
 * removing a page is deduplicated. Only when the list actually changes is the instance ID reported
 * through GemSystem's item manager.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow;
using selneRo.DataManager.Gem;
using xGameUtility;

namespace selneRo.GameLogic.Others.GemSystem
{
    public class GemInstanceItemInfo
    {

        public GemInstanceItemInfo(int insId, int itemId)
        {
            instanceID = insId;
            itemID = itemId;
            Init();
        }

        public int instanceID
        {
            get;
            private set;
        }

        public int itemID
        {
            get;
            private set;
        }

        private List<int> _equipPageList = new List<int>();
        /// <summary>
        /// This is the live list; changing it directly bypasses the change notification.
        /// </summary>
        public List<int> equipPageList
        {
            get
            {
                return _equipPageList;
            }
        }

        /// <summary>
        /// True while the gem sits on at least one page.
        /// </summary>
        public bool isEquipped
        {
            get
            {
                return (equipPageList.Count > 0);
            }
        }

        public GemItemInfo.GemType type
        {
            get;
            private set;
        }

        private void Init()
        {
            BattleProp data = TSingleton<BattlePropManager>.GetInstance().GetData(itemID);
            if (data != null)
            {
                // With no battle prop row, type stays at the enum default 0, which matches no
                // named GemType.
                type = (GemItemInfo.GemType)(data.SubClass);
            }
        }

        internal void AddEquipPage(int pageId)
        {
            if (!equipPageList.Contains(pageId))
            {
                equipPageList.Add(pageId);
                NotifyGemInfoChanged();
            }
        }

        internal void RemoveEquipPage(int pageId)
        {
            if (equipPageList.Contains(pageId))
            {
                equipPageList.Remove(pageId);
                NotifyGemInfoChanged();
            }
        }

        public bool IsEquipInPage(int pageId)
        {
            return equipPageList.Contains(pageId);
        }

        private void NotifyGemInfoChanged()
        {
            TSingleton<GemSystem>.GetInstance().itemMgr.RaiseOwnGemInfoChanged(this.instanceID);
        }

        /// <summary>
        /// Returns the shared, cached item description for this gem's item ID.
        /// </summary>
        public GemItemInfo GetItemInfo()
        {
            return TSingleton<GemSystem>.GetInstance().itemMgr.GetItemInfo(this.itemID);
        }
    }
}
