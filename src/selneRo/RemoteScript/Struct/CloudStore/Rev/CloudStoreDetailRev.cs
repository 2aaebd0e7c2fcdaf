using System;
using xGameUtility;
using selneRo.GameLogic.Others.CloudSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct.CloudStore.Rev {
    /// <summary>
    /// Receives live purchase state for one store entry.
    /// </summary>
    class CloudStoreDetailRev : AutoIReceriver<CloudStoreDetailRev>, IReceriver {

        /// <summary>
        /// One instance is reused; on an error reply its fields keep the previous values and Invoke
        /// still raises them.
        /// </summary>
        private CloudDetailInfo detailInfo = new CloudDetailInfo();


        public CloudStoreDetailRev() {
        }

        public bool Read(BaseStructRev mRev) {
            try {

                int error = mRev.ReadInt();
                // Fields follow only when the error is zero.
                if (error == 0) {
                    detailInfo.keyId = mRev.ReadInt();
                    detailInfo.hasBuyTimes = mRev.ReadInt();
                    detailInfo.winnerId = mRev.ReadInt();

                }
                else {
                    ErrorData ed;
                    if (TSingleton<ErrorManager>.GetInstance().GetData(error, out ed)) {
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, ed.ErrorDesc);
                    }
                }
                
            }
            catch (Exception ex) {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }

            return true;
        }

        public void Invoke() {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCloudDetailInfo, detailInfo);
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
