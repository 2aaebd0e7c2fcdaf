/*
 * Builds the request for one cloud store key's award list, and the request carries a single int.
 * Init must succeed before Write: it takes the key from the first element of datas, which must be
 * a boxed int or the cast throws.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend {
    class CloudStoreAwardListSend : AutoISender<CloudStoreAwardListSend>, ISender {

        private int keyId;
        public CloudStoreAwardListSend() {
        }

        public bool Write(BaseStructSend send) {
            send.WriteInt(keyId);
            return true;
        }

        public bool Init(object[] datas) {
            if (datas.Length < 1) {
                return false;
            }
            keyId = (int)datas[0];
            return true;
        }

        public bool ShouldSend(object[] datas) {
            return true;
        }
    }
}
