/*
 * A request with no fields: Write writes nothing, and every method returns true.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class StoreConfigSend : AutoISender<StoreConfigSend>, ISender
    {
        public StoreConfigSend()
        {
        }

        /// <summary>
        /// Leaves the send buffer untouched and reports success.
        /// </summary>
        public bool Write(BaseStructSend send)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }
    }
}
