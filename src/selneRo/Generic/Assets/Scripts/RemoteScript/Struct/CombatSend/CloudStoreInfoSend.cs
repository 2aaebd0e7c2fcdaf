/*
 * Requests the overall cloud store listing. The message has no payload, so Write writes nothing,
 * and Init and ShouldSend always return true.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend {
    class CloudStoreInfoSend : AutoISender<CloudStoreInfoSend>, ISender {

        public CloudStoreInfoSend() {
        }

        public bool Write(BaseStructSend send) {
            return true;
        }

        public bool Init(object[] datas) {
            return true;
        }

        public bool ShouldSend(object[] datas) {
            return true;
        }
    }
}
