/*
 * Handles the result of a cloud store purchase, and Read does most of the work. On error code 0 it
 * reads the bought key and quantity, adds the quantity to UserData.cloudBuyTimes and shows UI
 * string 356. On any other code it shows the error's description, but only if ErrorManager finds
 * an entry. Invoke then raises the buy event with the error code, whether or not the purchase
 * succeeded.
 */
using System;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.CloudStore.Rev {
    class CloudStoreBuyRev : AutoIReceriver<CloudStoreBuyRev>, IReceriver {
        private int m_iError;
        private int m_buyKey;
        private int m_buyNum;
        public CloudStoreBuyRev() {
        }

        public bool Read(BaseStructRev mRev) {
            try {
                m_iError = mRev.ReadInt();
                if (m_iError == 0) {
                    m_buyKey = mRev.ReadInt();
                    m_buyNum = mRev.ReadInt();

                    // With cloudBuyTimes at 3 and a quantity of 2, the total becomes 5. This
                    // happens during Read, so it takes effect even if Invoke never runs.
                    TSingleton<UserData>.GetInstance().cloudBuyTimes += m_buyNum;

                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, UIStringHelper.GetUIStringInfo(356));
                }
                else {
                    ErrorData error;
                    if (TSingleton<ErrorManager>.GetInstance().GetData(m_iError, out error)) {
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, error.ErrorDesc);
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
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCloudStoreBuy, m_iError);
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
