/*
 * Sends a charge request that holds only the chosen config ID, as an int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
	internal class UserChargeSend : AutoISender<UserChargeSend>, ISender
	{
		private int mConfigId;

		public bool Write(BaseStructSend send)
		{
			try
			{
				send.WriteInt(this.mConfigId);
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.WriteError(this, ex);
				return false;
			}
			return true;
		}

		public bool ShouldSend(object[] datas)
		{
			return true;
		}

		public bool Init(object[] datas)
		{
			// Fails when no arguments are given; the first argument must be a boxed int, since
			// unboxing from any other type throws.
			if (datas == null || datas.Length < 1)
			{
				return false;
			}
			this.mConfigId = (int)datas[0];
			return true;
		}
	}
}
