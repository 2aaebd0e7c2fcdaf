/*
 * Decodes the player's own cloud store purchases and stores them in CloudSystem before the UI is
 * notified. Read fills itemList and calls setMyBuyList while decoding. Invoke only raises the
 * buy-list event with a null argument, so listeners get no data through the event itself.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.Others.CloudSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;



namespace selneRo.RemoteScript.Struct.CloudStore.Rev {

    class CloudStoreBuyListRev : AutoIReceriver<CloudStoreBuyListRev>, IReceriver {
        private int size;

        /// <summary>
        /// One list instance lives as long as the receiver. Each Read clears and refills it, and
        /// setMyBuyList receives that same object every time.
        /// </summary>
        private List<CloudMineItemInfo> itemList = new List<CloudMineItemInfo>();

        public CloudStoreBuyListRev() {
        }

        public bool Read(BaseStructRev mRev) {
            try {
                // An empty body counts as a failed read: it returns false without calling
                // ReadError.
                if (mRev.LeftBytes() <= 0 ) {
                    return false;
                }
                size = mRev.ReadShort();
                itemList.Clear();
                if (size > 0) {
                    for (int i = 0; i < size; i++) {
                        CloudMineItemInfo info = new CloudMineItemInfo();
                        // Each record is four ints (key, show key, item ID, buy count) followed by
                        // one status byte, and they must be read in exactly this order.
                        info.keyId = mRev.ReadInt();
                        info.showKey = mRev.ReadInt();
                        info.itemId = mRev.ReadInt();
                        info.buyNum = mRev.ReadInt();
                        info.buyStatus = mRev.ReadByte();
                        itemList.Add(info);
                    }
                }
                TSingleton<CloudSystem>.GetInstance().setMyBuyList(itemList);
            }
            catch (Exception ex) {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke() {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCloudBuyList, null);
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
