/*
 * Asks the server for one cloud store entry, identified by a single int key. Init reads the key
 * from datas[0] and rejects an empty array. Write sends whatever Init last stored, so Init has to
 * run first.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend {
    class CloudStoreDetailSend : AutoISender<CloudStoreDetailSend>, ISender {
        private int keyId;

        public CloudStoreDetailSend() {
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
