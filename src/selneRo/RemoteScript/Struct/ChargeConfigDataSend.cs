/*
 * Sends the charge configuration request as an empty message; no input is checked or written, so
 * any arguments are accepted.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
	internal class ChargeConfigDataSend : AutoISender<ChargeConfigDataSend>, ISender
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
