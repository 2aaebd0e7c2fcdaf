/*
 * Reads one config string from a server message and, when invoked, passes it whole to the server
 * config manager; unlike UserConfigRev, it does not route by a numeric prefix.
 */
using System;
using selneRo.GameLogic.Others.Config;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.UserDataRev
{
	internal class NotifyUserConfig2Rev : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.config = mRev.ReadBString();
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.ReadError(this, ex);
				return false;
			}
			return true;
		}

		public void Invoke()
		{
			TSingleton<ServerConfigManager>.GetInstance().OnServerNotifyConfig(this.config);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private string config;
	}
}
