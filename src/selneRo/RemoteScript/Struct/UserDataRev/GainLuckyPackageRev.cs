/*
 * Decodes the items granted by a lucky package and raises NotifyGainLuckyPackage with the first
 * item and the ItemIDAgo value.
 */
namespace selneRo.RemoteScript.Struct.UserDataRev
{
    using System;
    using System.Collections.Generic;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.Prop.GameProp;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class GainLuckyPackageRev : AutoIReceriver<GainLuckyPackageRev>
    {
        private int ItemIDAgo;
        private int itemID;
        private int itemCount;
        private int limitedTime;
        private List<ItemSuitParam> itemList;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.itemList = new List<ItemSuitParam>();
                this.itemList.Clear();
                this.ItemIDAgo = mRev.ReadInt();
                // The item count is a single byte, so at most 255 entries follow; each entry is an
                // item id, a count and a limited time, all ints.
                for (byte itemNum = mRev.ReadByte(), i = 0; i < itemNum; i++)
                {
                    // The itemID, itemCount and limitedTime fields are overwritten for each entry
                    // and end up holding the last entry's values.
                    this.itemID = mRev.ReadInt();
                    this.itemCount = mRev.ReadInt();
                    this.limitedTime = mRev.ReadInt();

                    // If any granted item has the same id as ItemIDAgo, that value is cleared to 0
                    // for the UI; for example, ItemIDAgo 501 with a granted item 501 gives 0.
                    if (itemID == ItemIDAgo)
                        ItemIDAgo = 0;

                    ItemSuitParam item = new ItemSuitParam();
                    item.itemID = itemID;
                    item.itemCount = itemCount;
                    item.limitedTime = limitedTime;
                    item.returnPrice = 0;
                    this.itemList.Add(item);

                }
            }
            catch (Exception sock)
            {
                ConnectProtocoolHelper.ReadError(this, sock);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            LuckyPackageParam param = default(LuckyPackageParam);
            param.itemIDAgo = ItemIDAgo;
            // Only the first decoded item is sent, so this needs at least one entry from Read.
            param.gainItem = itemList[0];
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyGainLuckyPackage, param);
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
