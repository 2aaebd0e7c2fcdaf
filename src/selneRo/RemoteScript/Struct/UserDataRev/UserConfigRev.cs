/*
 * Receives a config string and routes it by the number before its first underscore. A prefix of 10
 * or more goes to ServerConfigManager. A smaller prefix or one that is not a number goes to the
 * ConfigManager in the Others.Config namespace.
 */
using System;
using selneRo.GameLogic.Others.Config;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.UserDataRev
{
	internal class UserConfigRev : IReceriver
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
			string[] configParts = this.config.Split(new char[]
			{
				'_'
			});
			int configPrefix = 0;
			// For example, "12_a" parses to 12 and goes to the server manager, while "3_b" and
			// "x_c" go to the other manager. A string with no underscore is parsed as a whole, and
			// a negative prefix also counts as below 10.
			if (int.TryParse(configParts[0], out configPrefix))
			{
				if (configPrefix >= 10)
				{
					TSingleton<ServerConfigManager>.GetInstance().OnServerNotifyConfig(this.config);
				}
				else
				{
					TSingleton<global::selneRo.GameLogic.Others.Config.ConfigManager>.GetInstance().OnServerNotifyConfig(this.config);
				}
			}
			else
			{
				TSingleton<global::selneRo.GameLogic.Others.Config.ConfigManager>.GetInstance().OnServerNotifyConfig(this.config);
			}
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private string config;
	}
}
