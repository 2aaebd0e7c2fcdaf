/*
 * Sends the challenge list request with an empty body; Init and ShouldSend accept any input, null
 * included, because they never read it.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.RemoteScript.Struct.Challenge.Send
{
	internal class ReqChallengeListSend : AutoISender<ReqChallengeListSend>, ISender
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
