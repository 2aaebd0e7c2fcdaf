/*
 * Sends a request for gem page information with no body: Write adds no fields and Init accepts any
 * arguments.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Gem.Send
{
    class ReqGemPageInfoSend : ISender
    {
        public ReqGemPageInfoSend()
        { }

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
