/*
 * Requests league hero talent data with an empty body: every method returns true without touching
 * its arguments or the send buffer.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.Talent.Send
{
    class ReqLeagueHeroTalentSend : ISender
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
