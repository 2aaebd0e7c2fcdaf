using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
	/// <summary>
	/// Sends an empty body; the message type alone asks the server to resend the ban and pick
	/// state.
	/// </summary>
	internal class RefreshBanSend : AutoISender<RefreshBanSend>, ISender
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
