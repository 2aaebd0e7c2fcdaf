/*
 * Sends the request for the player's own cloud store purchase list. The message carries no fields,
 * so Write adds nothing and Init accepts any arguments, even an empty array.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend {
    class CloudStoreBuyListSend : AutoISender<CloudStoreBuyListSend>, ISender {

        public CloudStoreBuyListSend() {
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
