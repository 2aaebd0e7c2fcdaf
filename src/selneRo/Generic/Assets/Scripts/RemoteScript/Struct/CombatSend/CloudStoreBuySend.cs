/*
 * Builds a cloud store purchase request from three ints: item key, quantity and cost type. Init
 * copies them from datas by position and needs at least three elements, each a boxed int. Write
 * then emits them in that same order.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend {
    class CloudStoreBuySend : AutoISender<CloudStoreBuySend>, ISender {
        private int keyId;
        private int buyNum;
        private int costType;
        public CloudStoreBuySend() {
        }

        public bool Write(BaseStructSend send) {
            send.WriteInt(keyId);
            send.WriteInt(buyNum);
            send.WriteInt(costType);
            return true;
        }

        public bool Init(object[] datas) {
            if (datas.Length < 3) {
                return false;
            }
            keyId = (int)datas[0];
            buyNum = (int)datas[1];
            costType = (int)datas[2];
            return true;
        }

        public bool ShouldSend(object[] datas) {
            return true;
        }
    }
}
