/*
 * Decodes the full cloud store catalogue and stores it in CloudSystem. Read takes a short count
 * and that many item records, then hands the filled list to setCloudItemList. Invoke raises the
 * store-info UI event with a null argument.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.Others.CloudSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;



namespace selneRo.RemoteScript.Struct.CloudStore.Rev {

    class CloudStoreInfoRev : AutoIReceriver<CloudStoreInfoRev>, IReceriver {
        private int size;

        /// <summary>
        /// This list is reused across messages: Read clears it and refills it rather than
        /// allocating a new one.
        /// </summary>
        private List<CloudItemInfo> itemList = new List<CloudItemInfo>();

        public CloudStoreInfoRev() {
        }

        public bool Read(BaseStructRev mRev) {
            try {
                size = mRev.ReadShort();
                itemList.Clear();
                // A count of zero or below leaves the list empty, and that empty list is still
                // stored.
                if (size > 0) {
                    for (int i = 0; i < size; i++) {
                        CloudItemInfo info = new CloudItemInfo();
                        // Each record is nine ints followed by four strings, read strictly in this
                        // order. Adding or moving a field here shifts every later read.
                        info.keyId = mRev.ReadInt();
                        info.itemId = mRev.ReadInt();
                        info.costType = mRev.ReadInt();
                        info.costUnit = mRev.ReadInt();
                        info.cfgMaxBuyTimes = mRev.ReadInt();
                        info.cfgMaxTimesPerOne = mRev.ReadInt();
                        info.hasBuyTimes = mRev.ReadInt();
                        info.sortType = mRev.ReadInt();
                        info.winnerId = mRev.ReadInt();
                        info.beginTime = mRev.ReadBString();
                        info.endTime = mRev.ReadBString();
                        info.buyBeginTime = mRev.ReadBString();
                        info.buyEndTime = mRev.ReadBString();
                        // colIdx is not sent on the wire, so every item starts at -1 here.
                        info.colIdx = -1;
                        itemList.Add(info);
                    } 
                }
                TSingleton<CloudSystem>.GetInstance().setCloudItemList(itemList);
            }
            catch (Exception ex) {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke() {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCloudStoreInfo, null);
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
