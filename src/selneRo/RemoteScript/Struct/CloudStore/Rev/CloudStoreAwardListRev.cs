/*
 * Decodes the award history for one cloud store key and stores it in CloudSystem. Read takes the
 * key, a short count and that many records, each made of a period int, a name string and a
 * purchase count. Read calls setAwardList itself, so the data is already in place before Invoke
 * raises the UI event carrying the key.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.Others.CloudSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;



namespace selneRo.RemoteScript.Struct.CloudStore.Rev {

    class CloudStoreAwardListRev : AutoIReceriver<CloudStoreAwardListRev>, IReceriver {
        private int size;
        private int keyId;

        public CloudStoreAwardListRev() {
        }

        public bool Read(BaseStructRev mRev) {
            List<CloudAwardInfo> awardInfos = new System.Collections.Generic.List<CloudAwardInfo>();
            try {
                keyId = mRev.ReadInt();
                size= mRev.ReadShort();
                awardInfos.Clear();
                // A zero or negative count skips the loop, and an empty list is still stored. A
                // count of 2 reads two period/name/count triples.
                if (size > 0) {
                    for (int i = 0; i < size; i++) {
                        CloudAwardInfo info = new CloudAwardInfo();
                        info.period = mRev.ReadInt();
                        info.name = mRev.ReadBString();
                        info.buyNum = mRev.ReadInt();
                        awardInfos.Add(info);
                    }
                }
                TSingleton<CloudSystem>.GetInstance().setAwardList(awardInfos);
            }
            catch (Exception ex) {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke() {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCloudAwardList, keyId);
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
