/*
 * Request to open a URL that carries no data: Init, ShouldSend and Write all return true and write
 * nothing.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    internal class ReqOpenUrlSend : ISender
    {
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
