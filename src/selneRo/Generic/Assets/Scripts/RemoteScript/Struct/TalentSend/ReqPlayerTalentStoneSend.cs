/*
 * A bodiless request for the player's talent stones: Init, ShouldSend and Write all succeed
 * without reading or writing any data.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.TalentSend
{
    class ReqPlayerTalentStoneSend : ISender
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
